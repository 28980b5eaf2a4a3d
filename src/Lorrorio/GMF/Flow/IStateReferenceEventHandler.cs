namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Receives the show and hide events of the states it registered for.
    /// </summary>
    public interface IStateReferenceEventHandler
    {
        void OnWillShow(UIStateReference stateReference);

        void OnShown(UIStateReference stateReference);

        void OnWillHide(UIStateReference stateReference);

        void OnHidden(UIStateReference stateReference);

        void OnNoChange(UIStateReference stateReference);
    }
}
