namespace Daldaren.Engineering
{
    using System;

    using LormeNix.Loading;

    /// <summary>
    /// What the analysis asks of a member problem's load case, read from the truss model's load
    /// case of the same value.
    /// </summary>
    public static class LoadCaseComponentUtilities
    {
        /// <summary>
        /// The wind load cases (primary, internal, secondary, external and internal wind, suction).
        /// </summary>
        public static bool IsWindLoadType(LoadCaseComponent loadType)
        {
            string name = Enum.GetName(typeof(LormeNix.Loading.LoadCaseComponent), (int)loadType);
            return name != null && name.IndexOf("Wind", StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// The unbalanced snow load cases (the four plan directions, slippery or not).
        /// </summary>
        public static bool IsSnowUnbalancedLoadType(LoadCaseComponent loadType)
        {
            string name = Enum.GetName(typeof(LormeNix.Loading.LoadCaseComponent), (int)loadType);
            return name != null && name.IndexOf("Snow", StringComparison.Ordinal) >= 0
                && name.IndexOf("Unbalanced", StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// The load cases the internal analyzer applies span by span (pattern loading): the live
        /// loads.
        /// </summary>
        public static bool UsesPatternLoadingForInternalAnalysisEngine(LoadCaseComponent loadType)
        {
            return ((LormeNix.Loading.LoadCaseComponent)(int)loadType).UsesPatternLoading();
        }
    }
}
