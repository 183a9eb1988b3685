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
        Common,
        // The links that the structure DAC (part 117) reads as a flag set; appended, each its own bit.
        ModelFiles = 4,
        ParentStructure = 8,
        QuoteStructures = 16,
        TractMasterStructures = 32,
        All,
        DependentPrimary,
        File,
        ReiterationToQuote,
        ReleaseToMaster,
        TractQuoteToMaster,
        Transaction,
        // Read by the Management report data provider (part 044), appended.
        MasterShared
    }
}
