namespace Daldaren.Engineering
{
    using LormeNix.Defaults;
    using LormeNix.ModeledTruss;

    /// <summary>
    /// Whether a truss is designed for repetitive member stresses, as its design's basics say
    /// (part 204's truss header shows it in its model data row). Written from its callers.
    /// </summary>
    public static class RepetitiveStressInfoProvider
    {
        /// <summary>
        /// Whether the setting can be told: trusses are designed, with their basics, only through
        /// a loaded design engine.
        /// </summary>
        public static bool IsRepetitiveStressAvailable
        {
            get { return TrussDesignEngineUtility.EngineExists; }
        }

        /// <summary>
        /// The design's repetitive stress setting; false without a design, or where its basics
        /// do not carry the setting (only IBasicsExtended does).
        /// </summary>
        public static bool GetRepetitiveStress(IModeledTrussFrame modeledTrussFrame)
        {
            IDesignTruss design = modeledTrussFrame == null ? null : modeledTrussFrame.TrussDesign;
            if (design == null || design.Defaults == null)
                return false;

            IBasicsExtended basics = design.Defaults.Basics as IBasicsExtended;
            return basics != null && basics.RepStress;
        }
    }
}
