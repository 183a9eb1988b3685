namespace Daldaren.Engineering
{
    using System;

    using LormeNix.ModeledTruss;

    public static partial class TrussDesignEngineUtility
    {
        /// <summary>
        /// The library truss a design was made from (the framing model's truss names it so the
        /// library truss can stand for it); Guid.Empty without a design or a library truss.
        /// </summary>
        public static Guid LibraryTrussID(IDesignTruss trussDesign)
        {
            return trussDesign == null ? Guid.Empty : trussDesign.LibraryTrussId;
        }
    }
}
