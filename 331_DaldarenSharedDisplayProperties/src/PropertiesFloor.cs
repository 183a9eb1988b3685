using System;
using Daldaren.Materials;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A level's floor settings that the floors drawn on it take: the sheathing, and the floor live
    /// and (top chord) dead loads.
    /// </summary>
    [Serializable]
    public class PropertiesFloor : PropertiesBase
    {
        public NonDesignMaterialSelection Sheathing { get; set; }

        public float FloorLiveLoad { get; set; }

        public float FloorDeadLoad { get; set; }

        public override void InitializeDefaultValues()
        {
            Sheathing = null;
            FloorLiveLoad = 0f;
            FloorDeadLoad = 0f;
        }
    }

    /// <summary>
    /// Settings that take a level's floor settings: a copy with them applied.
    /// </summary>
    public interface ISetFloorProperties
    {
        PropertiesBase SetProperties(PropertiesFloor propertiesFloor, Guid facilityId);
    }
}
