namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    /// <summary>
    /// One item of a structure's quote in the add materials tree (the structure quote item
    /// adapter holds one for each item, and adds and removes them).
    /// </summary>
    public class QuoteItemModel
    {
    }
}
