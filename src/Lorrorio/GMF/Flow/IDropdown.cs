/*
 * Dropdown driven by flow code: select an option by index, and show or hide the options.
 */
namespace Lorrorio.GMF.Flow
{
    public interface IDropdown
    {
        void SetAsActive(int index);

        void DisplayOptions();

        void HideOptions();
    }
}
