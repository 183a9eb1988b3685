namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Short-sized; Linked is 0 and the default.
    /// </summary>
    public enum StructureLinkType : short
    {
        Linked,
        Versioned,
        Quote,
        Common
    }
}
