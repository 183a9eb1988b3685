namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Creates items and pieces from materials, manual entries and other items, and updates them
    /// (the add materials dialogs, the consolidation and import services use it).
    /// </summary>
    public class ItemCreatorUpdater
    {
    }
}
