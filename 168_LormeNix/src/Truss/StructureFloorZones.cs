/*
 * Holds the ordered list of webbing zones for one floor truss, together with top and bottom chord
 * counts and three floor loads. The list is created lazily by WebbingZones and is written as null
 * when empty, so other code should read it through the property and not the field.
 * ReverseLeftRight mirrors each zone through StructureFloorZone.ReverseLeftRight and then reverses
 * the list order. AreSame compares the settings and zones, and Copy rebuilds the list from fresh
 * zone copies.
 */
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.Truss
{
    /// <summary>
    /// StructureFloorZone holds a list of zones on a floor that can contain different webbing attributes
    /// </summary>
    [Serializable]
    public class StructureFloorZones : ISerializable
    {
        public StructureFloorZones()
        {

        }

        /// <summary>
        /// If the stream supplies a null list, floorZones stays null here and WebbingZones creates
        /// a new list on first access.
        /// </summary>
        public StructureFloorZones(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        public List<StructureFloorZone> WebbingZones
        {
            // Replaces a null list with an empty one on access, so callers of this property never
            // get null, even after deserialization or GetObjectData.
            get
            {
                if (floorZones == null)
                    floorZones = new List<StructureFloorZone>();

                return floorZones;
            }
            set { floorZones = value; }
        }
        public int NumberOfTopChords
        {
            get { return numberOfTopChords; }
            set { numberOfTopChords = value; }
        }

        public int NumberOfBottomChords
        {
            get { return numberOfBottomChords; }
            set { numberOfBottomChords = value; }
        }

        public float FloorBCDeadLoad
        {
            get { return floorBCDeadLoad; }
            set { floorBCDeadLoad = value; }
        }

        public float FloorTCDeadLoad
        {
            get { return floorTCDeadLoad; }
            set { floorTCDeadLoad = value; }
        }

        public float FloorTCLiveLoad
        {
            get { return floorTCLiveLoad; }
            set { floorTCLiveLoad = value; }
        }



        /// <summary>
        /// An empty or null list is left as it is.
        /// </summary>
        public void ReverseLeftRight(float span)
        {
            // this gets complicated because the left/right isn't just assymetrical tag's in when webbing is specified
            // (e.g Left Extends To, right extends to) they are distances
            //
            // we basically have to create the zones on the right-hand side, starting in the mid of the last
            // panel, so we need to run through it backwards.

            if (floorZones != null && floorZones.Count > 0)
            {
                List<StructureFloorZone> reversedZones = new List<StructureFloorZone>();

                // first we need to actually flip the zones
                foreach (StructureFloorZone zone in floorZones)
                {
                    reversedZones.Add(zone.ReverseLeftRight(span));
                }

                // Mirroring turns the leftmost zone into the rightmost, so the list order is
                // reversed as well, and a list ordered left to right stays ordered that way. For
                // span 20 with zones [0..8] and [8..20], the mirrored zones are [12..20] and
                // [0..12], and reversing gives [0..12], [12..20].
                floorZones = reversedZones;

                // now it's a just a matter of reversing all the zones
                floorZones.Reverse();
            }
        }



        /// <summary>
        /// Requires equal zone counts, equal chord counts and loads within 0.1 of each other. It
        /// then looks for each zone of this set anywhere in the other set, using a full comparison
        /// that includes the segment, so order does not matter. The match is not one-to-one: two
        /// identical zones here can both match one zone in the other set. checkFloorZones must not
        /// be null.
        /// </summary>
        public bool AreSame(StructureFloorZones checkFloorZones)
        {
            if (WebbingZones.Count != checkFloorZones.WebbingZones.Count)
                return false;

            if (NumberOfBottomChords != checkFloorZones.NumberOfBottomChords)
                return false;

            if (NumberOfTopChords != checkFloorZones.NumberOfTopChords)
                return false;

            if (!Tolerance.IsNearEqual(FloorBCDeadLoad, checkFloorZones.FloorBCDeadLoad, 0.1f))
                return false;

            if (!Tolerance.IsNearEqual(FloorTCDeadLoad, checkFloorZones.FloorTCDeadLoad, 0.1f))
                return false;

            if (!Tolerance.IsNearEqual(FloorTCLiveLoad, checkFloorZones.FloorTCLiveLoad, 0.1f))
                return false;

            // check the actual zones here
            foreach (StructureFloorZone zone in WebbingZones)
            {
                bool zoneFound = false;
                foreach (StructureFloorZone checkZone in checkFloorZones.WebbingZones)
                {
                    if (zone.AreSame(checkZone, false))
                    {
                        zoneFound = true;
                        break;
                    }
                }
                if (!zoneFound)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the chord counts and loads, then clears this list and fills it with new zones
        /// copied from the source, so no zone object is shared between the two sets. null or this
        /// same instance leaves everything unchanged.
        /// </summary>
        public void Copy(StructureFloorZones from)
        {
            if (from == null) return;
            if (ReferenceEquals(this, from)) return;

            NumberOfTopChords = from.NumberOfTopChords;
            NumberOfBottomChords = from.NumberOfBottomChords;

            FloorBCDeadLoad = from.FloorBCDeadLoad;
            FloorTCDeadLoad = from.FloorTCDeadLoad;
            FloorTCLiveLoad = from.FloorTCLiveLoad;

            WebbingZones.Clear();
            foreach(StructureFloorZone zone in from.WebbingZones)
            {
                StructureFloorZone newZone = new StructureFloorZone();
                newZone.Copy(zone);
                WebbingZones.Add(newZone);
            }
        }
        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // An empty list is set to null before writing, so an empty set is stored as null. This
            // changes the live object, and WebbingZones recreates the list on its next access.
            if (floorZones != null && floorZones.Count == 0)
                floorZones = null;

            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        float floorBCDeadLoad;
        float floorTCDeadLoad;
        float floorTCLiveLoad;
        List<StructureFloorZone> floorZones = new List<StructureFloorZone>();
        /// <summary>
        /// Both chord counts default to one; these initializers also run before deserialization
        /// fills the fields.
        /// </summary>
        int numberOfBottomChords = 1;
        int numberOfTopChords = 1;
    }
}
