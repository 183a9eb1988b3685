namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// None means the structure is not linked.
    /// </summary>
    public enum StructureLinkStatus
    {
        None,
        Child,
        Parent
    }
}
