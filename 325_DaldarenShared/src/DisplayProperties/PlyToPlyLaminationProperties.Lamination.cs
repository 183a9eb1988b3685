namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The lamination settings that part 087's non-modelled solids read when their plies'
    /// fastening is designed, and the fastener that design chose.
    /// </summary>
    public partial class PlyToPlyLaminationProperties
    {
        public bool AutomaticallyUseScrewsForLargeLoad { get; set; }

        public bool AutomaticallyUseScrewsForThreeOrMore { get; set; }

        public bool AvoidLaminationAtHangerLocation { get; set; }

        /// <summary>
        /// The fastener the last design chose.
        /// </summary>
        public string FastenerName { get; set; }

        /// <summary>
        /// The load above which screws are used.
        /// </summary>
        public float ForLoadsGreaterThan { get; set; }

        public int MaxUniqueSolutions { get; set; }

        public int MinimumLaminationLength { get; set; }

        /// <summary>
        /// The load difference within which one solution serves several loads.
        /// </summary>
        public float UseSameSolutionForLoadsWithin { get; set; }

        private void CopyLaminationSettingsFrom(PlyToPlyLaminationProperties src)
        {
            AutomaticallyUseScrewsForLargeLoad = src.AutomaticallyUseScrewsForLargeLoad;
            AutomaticallyUseScrewsForThreeOrMore = src.AutomaticallyUseScrewsForThreeOrMore;
            AvoidLaminationAtHangerLocation = src.AvoidLaminationAtHangerLocation;
            FastenerName = src.FastenerName;
            ForLoadsGreaterThan = src.ForLoadsGreaterThan;
            MaxUniqueSolutions = src.MaxUniqueSolutions;
            MinimumLaminationLength = src.MinimumLaminationLength;
            UseSameSolutionForLoadsWithin = src.UseSameSolutionForLoadsWithin;
        }
    }
}
