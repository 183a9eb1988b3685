/*
 * Extends the item record with a component type, volume, rough openings and sub-components; both
 * lists start null.
 */
using System.Collections.Generic;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class WallComponentDTO : ItemDTO
    {
        public string ComponentType { get; set; }
        public float Volume { get; set; }
        public List<RoughOpeningHoleDTO> RoughOpeningHoles { get; set; }
        public List<WallSubComponentDTO> WallSubComponents { get; set; }
    }
}
