namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// The groups of the optionally mandatory fields (OptionallyMandatoryFieldsEnum) the job creator
    /// keeps, one for each of its tabs in their order: the new project's fields, the new order
    /// transaction's, the new structure's.
    /// </summary>
    public enum OptionallyMandatoryFieldsListIndexEnum
    {
        ProjectFields,
        OrderFields,
        StructureFields,
    }
}
