namespace Daldaren.Shared.DisplayProperties
{
    // The zone settings the CDT output (part 103) writes: the holdbacks of the sheets from an
    // opening's left, right and bottom edges (with TopEdgeOpeningHoldback, the four edges of its
    // sheet zone), and the temporary sheathing nailers' spacing and whether they go into the
    // opening's subassembly.
    public partial class SheetZoneProperties
    {
        public float LeftEdgeOpeningHoldback { get; private set; }

        public float RightEdgeOpeningHoldback { get; private set; }

        public float BottomEdgeOpeningHoldback { get; private set; }

        /// <summary>The spacing of the temporary nailers set for sheets over openings.</summary>
        public float TemporarySheathingNailerSpacing { get; private set; }

        /// <summary>
        /// How the temporary sheathing nailers that go into the opening's subassembly treat the
        /// opening (part 103 takes them into the subassembly when this, the sheet openings and
        /// the temporary nailer are all Rout).
        /// </summary>
        public SheetOpeningsType TemporarySheetingNailerIncludeInSubassy { get; private set; }

        private void CopyCdtOutputFrom(SheetZoneProperties source)
        {
            LeftEdgeOpeningHoldback = source.LeftEdgeOpeningHoldback;
            RightEdgeOpeningHoldback = source.RightEdgeOpeningHoldback;
            BottomEdgeOpeningHoldback = source.BottomEdgeOpeningHoldback;
            TemporarySheathingNailerSpacing = source.TemporarySheathingNailerSpacing;
            TemporarySheetingNailerIncludeInSubassy = source.TemporarySheetingNailerIncludeInSubassy;
        }
    }

    public partial class RoughOpeningProperties
    {
        /// <summary>
        /// Whether the opening's temporary sheathing nailer (TemporarySheetingNailer) is built
        /// into the opening's subassembly (part 103's CDT output).
        /// </summary>
        public bool TemporarySheetingNailerIncludeInSubassy { get; set; }
    }
}
