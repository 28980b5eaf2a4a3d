namespace Lorrorio.GMF.Flow
{
    public partial struct UIStateReference
    {
        /// <summary>
        /// Takes the name of the configured reference with the same id, so a renamed state shows
        /// its current name. A reference that is not configured keeps its own.
        /// </summary>
        private void UpdateName()
        {
            foreach (UIStateReference known in UIManager.KnownReferences)
            {
                if (known._id == _id && _id != null)
                {
                    _name = known._name;
                    return;
                }
            }
        }
    }
}
