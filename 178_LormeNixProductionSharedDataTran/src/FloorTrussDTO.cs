/*
 * Adds a details string and a depth to the truss record.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class FloorTrussDTO : TrussDTO
    {
        public string Details { get; set; }
        public float Depth { get; set; }
    }
}
