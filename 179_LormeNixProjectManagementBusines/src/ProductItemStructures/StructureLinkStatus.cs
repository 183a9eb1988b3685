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
        SubFamily,
        // The multi family planner's names (part 182): the structure a bundle of linked structures
        // shares, and one linked to it.
        BundleOwner,
        BundleMember,
        // The structure's model is linked in a designer session now (part 153's remote check-out
        // refuses it); appended.
        structuresAreCurrentlyLinked
    }
}
