/*
 * Wraps the list of floor zones together with counts of top and bottom chords and three floor
 * loads named FloorBCDeadLoad, FloorTCDeadLoad and FloorTCLiveLoad.
 */
#nullable enable
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class StructureFloorZones
    {
        public List<StructureFloorZone>? FloorZones { get; set; }
        public int? NumberOfBottomChords { get; set; }
        public int? NumberOfTopChords { get; set; }
        public float? FloorBCDeadLoad { get; set; }
        public float? FloorTCDeadLoad { get; set; }
        public float? FloorTCLiveLoad { get; set; }

        public StructureFloorZones()
        {
        }

        /// <summary>
        /// The zone list is kept by reference, and nothing ties the chord counts to the number of
        /// zones.
        /// </summary>
        public StructureFloorZones(
            List<StructureFloorZone>? floorZones,
            int? numberOfBottomChords,
            int? numberOfTopChords,
            float? floorBCDeadLoad,
            float? floorTCDeadLoad,
            float? floorTCLiveLoad)
        {
            FloorZones = floorZones;
            NumberOfBottomChords = numberOfBottomChords;
            NumberOfTopChords = numberOfTopChords;
            FloorBCDeadLoad = floorBCDeadLoad;
            FloorTCDeadLoad = floorTCDeadLoad;
            FloorTCLiveLoad = floorTCLiveLoad;
        }
    }
}
