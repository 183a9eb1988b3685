namespace Daldaren.Shared.DisplayProperties
{
    public sealed partial class AutoSheetZoneProperties
    {
        /// <summary>
        /// Where the wall's sheathing zone is placed up the wall: filling it between its bottom
        /// and top holdbacks (a new wall's), or at ZoneOffset above the wall's bottom, ZoneHeight high.
        /// </summary>
        public SheetZonePlacementType ZonePlacement { get; private set; } = SheetZonePlacementType.Fillbelow;

        /// <summary>Whether the sheets step where the wall's bottom or top steps (Normal) or run straight (None, a new wall's).</summary>
        public SheetZoneSteppedPanelEdgesType SteppedPanelEdges { get; private set; } = SheetZoneSteppedPanelEdgesType.None;
    }
}
