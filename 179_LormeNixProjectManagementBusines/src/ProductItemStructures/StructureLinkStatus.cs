namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// None means the structure is not linked.
    /// </summary>
    public enum StructureLinkStatus
    {
        None,
        Child,
        Parent,
        Family,
        IsAttachedToParentStructure,
        IsLinkedChild,
        IsLinkedParent,
        IsParentStructure,
        LinkOrphan,
        LinkedMaster,
        LinkedSlave,
        MasterFamily,
        NoLinks,
        NoStructures,
        NotLinked,
        SubFamily
    }
}
