namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    //Interface used to identify objects which can host sets and items
    public interface IImportExportItemContainer
    {
        ImportExportSet[] Sets { get; }
        ImportExportEntity[] Items { get; }
    }
}
