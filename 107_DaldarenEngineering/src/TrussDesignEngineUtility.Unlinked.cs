namespace Daldaren.Engineering
{
    using LormeNix.ModeledTruss;

    using Daldaren.ServiceInterfaces;

    // Whether a truss is unlinked, as the framing model export reads it (part 185).
    public static partial class TrussDesignEngineUtility
    {
        /// <summary>
        /// Whether the truss's design is unlinked from the structure (the design's own flag); a
        /// truss without a design is not.
        /// </summary>
        public static bool IsTrussUnlinked(ITrussProfile trussProfile)
        {
            IDesignTruss design = (trussProfile as IModeledTrussFrame)?.TrussDesign;
            return design != null && design.IsUnlinkedTruss;
        }
    }
}
