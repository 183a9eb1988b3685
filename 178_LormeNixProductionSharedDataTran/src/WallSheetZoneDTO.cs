/*
 * Adds sheet thickness, full material size and four edge hold-backs to the wall component record,
 * so it also carries ComponentType, Volume and both component lists.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class WallSheetZoneDTO : WallComponentDTO
    {
        public float SheetZoneThickness { get; set; }
        public float MaterialFullWidth { get; set; }
        public float MaterialFullHeight { get; set; }
        public float LeftEdgeHoldBack { get; set; }
        public float RightEdgeHoldBack { get; set; }
        public float TopEdgeHoldBack { get; set; }
        public float BotEdgeHoldBack { get; set; }
    }
}
