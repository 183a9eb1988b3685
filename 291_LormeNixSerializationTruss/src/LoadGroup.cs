/*
 * Describes a group of hangers as a sealed settable record: hanger counts, spacing, start and end
 * positions, odd-space location, chord type and mode, plus the hanger load cases and carried
 * trusses that belong to it.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class LoadGroup
    {
        public LoadGroup()
        {
        }

        /// <summary>
        /// Stores every argument as given; both lists are kept by reference and are not checked
        /// against each other or against NumberOfHangers.
        /// </summary>
        public LoadGroup(System.Guid? id, int? numberOfHangers, int? numberOfHangersAuto, float? spacing, float? trussStart, float? trussEnd, OddSpaceLocation? oddSpaceLoc, ChordType? chordType, IncomingTrussMode? incomingTrussMode, System.Collections.Generic.List<HangerLoadCase> lCArray, System.Collections.Generic.List<CarriedTruss> trussArray)
        {
            ID = id;
            NumberOfHangers = numberOfHangers;
            NumberOfHangersAuto = numberOfHangersAuto;
            Spacing = spacing;
            TrussStart = trussStart;
            TrussEnd = trussEnd;
            OddSpaceLoc = oddSpaceLoc;
            ChordType = chordType;
            IncomingTrussMode = incomingTrussMode;
            LCArray = lCArray;
            TrussArray = trussArray;
        }

        public System.Guid? ID { get; set; }
        public int? NumberOfHangers { get; set; }
        /// <summary>
        /// NumberOfHangers and NumberOfHangersAuto are independent values; nothing here keeps them
        /// equal or picks one over the other.
        /// </summary>
        public int? NumberOfHangersAuto { get; set; }
        public float? Spacing { get; set; }
        public float? TrussStart { get; set; }
        /// <summary>
        /// TrussStart and TrussEnd are not compared, so an end before the start is stored as is.
        /// </summary>
        public float? TrussEnd { get; set; }
        public OddSpaceLocation? OddSpaceLoc { get; set; }
        public ChordType? ChordType { get; set; }
        public IncomingTrussMode? IncomingTrussMode { get; set; }

        public System.Collections.Generic.List<HangerLoadCase> LCArray { get; set; }
        public System.Collections.Generic.List<CarriedTruss> TrussArray { get; set; }
    }
}
