namespace Lorrorio.GMF.Flow {
  // Inheriting from a ItemBase
  public class DropdownItemBase<T> : ItemBase {

    /// <summary>
    /// True only for the header item. Items in the list get false from Assign.
    /// </summary>
    public bool ActiveField { get; set; }

    // Should check on the active index in order to choose between
    // The active field or the normal field.
    public virtual void Assign(T data) { }
  }
}
