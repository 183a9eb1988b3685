/*
 * Adds a component type and volume to the item record.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class WallSubComponentDTO : ItemDTO
    {
        public string ComponentType { get; set; }
        public float Volume { get; set; }
    }
}
