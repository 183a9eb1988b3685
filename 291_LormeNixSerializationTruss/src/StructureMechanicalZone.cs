/*
 * Carries the settings for one mechanical zone in a truss: its size and rectangle, collar tie and
 * stacked bottom chord options, decking, floor and AC loads, design method, thresholds and support
 * flags. All members are nullable or reference-typed auto-properties with no checks. The object
 * may therefore be only partly filled, and any consistency between its values is left to the code
 * that uses it.
 */
namespace LormeNix.Serialization.Truss

{

    public sealed class StructureMechanicalZone
    {
        /// <summary>
        /// Length, Width and Height are stored apart from Rect below. This class neither derives
        /// one from the other nor keeps them in agreement.
        /// </summary>
        public float? Length { get; set; }
        public float? Width { get; set; }
        public float? Height { get; set; }
        public MechZoneCollarTieOption? CollarTieOption { get; set; }
        public float? CollarTieButtCutt { get; set; }
        /// <summary>
        /// The collar tie segment is two separate points, with no check that both are set or that
        /// they differ.
        /// </summary>
        public Point2D CollarTieSegmentStart { get; set; }
        public Point2D CollarTieSegmentEnd { get; set; }
        public MechZoneStackedBCType? StackedBCType { get; set; }
        public float? StackedBCLength { get; set; }
        /// <summary>
        /// StackedBCMaterial reuses the material type used for truss members elsewhere in this
        /// namespace and can be null.
        /// </summary>
        public StructureTrussMemberMaterial StackedBCMaterial { get; set; }
        public float? DeckingThickness { get; set; }
        public bool? MaintainWebs { get; set; }
        public bool? Uninhabitable { get; set; }
        public float? FloorLiveLoad { get; set; }
        public float? FloorDeadLoad { get; set; }
        /// <summary>
        /// The Ac_ properties group the AC load inputs. AcLoadingType selects the load type, but
        /// this class neither clears nor requires any of the other Ac_ values for a given choice.
        /// </summary>
        public MechZoneACLoadType? AcLoadingType { get; set; }
        public float? Ac_UserLoad { get; set; }
        public float? Ac_Userwidth { get; set; }
        public float? Ac_CenterLineLocation { get; set; }
        public MechZoneACAppliedLocation? Ac_AppliedLocation { get; set; }
        public MechZoneDesignMethod? DesignMethod { get; set; }
        public System.Guid? Id { get; set; }
        public float? LowerThresholdHeight { get; set; }
        public float? LowerThresholdOffset { get; set; }
        /// <summary>
        /// CenterLineLocation and Ac_CenterLineLocation are distinct fields; setting one has no
        /// effect on the other.
        /// </summary>
        public float? CenterLineLocation { get; set; }
        public Rect2D Rect { get; set; }
        public float? UnitMass { get; set; }
        public float? UnitCapacity { get; set; }
        public int? RunnerQuantity { get; set; }
        public bool? IsSupportedByTopChord { get; set; }
        public bool? IsSupportedByDecking { get; set; }
        
              /// <summary>
              /// Leaves all properties null so a serializer or caller can fill them one at a time.
              /// </summary>
              public StructureMechanicalZone() { }

        /// <summary>
        /// Copies all 31 arguments into their properties in order, without validation.
        /// </summary>
        public StructureMechanicalZone(float? length, float? width, float? height, MechZoneCollarTieOption? collarTieOption, float? collarTieButtCutt, Point2D collarTieSegmentStart, Point2D collarTieSegmentEnd, MechZoneStackedBCType? stackedBCType, float? stackedBCLength, StructureTrussMemberMaterial stackedBCMaterial, float? deckingThickness, bool? maintainWebs, bool? uninhabitable, float? floorLiveLoad, float? floorDeadLoad, MechZoneACLoadType? acLoadingType, float? ac_UserLoad, float? ac_Userwidth, float? ac_CenterLineLocation, MechZoneACAppliedLocation? ac_AppliedLocation, MechZoneDesignMethod? designMethod, System.Guid? id, float? lowerThresholdHeight, float? lowerThresholdOffset, float? centerLineLocation, Rect2D rect, float? unitMass, float? unitCapacity, int? runnerQuantity, bool? isSupportedByTopChord, bool? isSupportedByDecking) {
            Length = length;
            Width = width;
            Height = height;
            CollarTieOption = collarTieOption;
            CollarTieButtCutt = collarTieButtCutt;
            CollarTieSegmentStart = collarTieSegmentStart;
            CollarTieSegmentEnd = collarTieSegmentEnd;
            StackedBCType = stackedBCType;
            StackedBCLength = stackedBCLength;
            StackedBCMaterial = stackedBCMaterial;
            DeckingThickness = deckingThickness;
            MaintainWebs = maintainWebs;
            Uninhabitable = uninhabitable;
            FloorLiveLoad = floorLiveLoad;
            FloorDeadLoad = floorDeadLoad;
            AcLoadingType = acLoadingType;
            Ac_UserLoad = ac_UserLoad;
            Ac_Userwidth = ac_Userwidth;
            Ac_CenterLineLocation = ac_CenterLineLocation;
            Ac_AppliedLocation = ac_AppliedLocation;
            DesignMethod = designMethod;
            Id = id;
            LowerThresholdHeight = lowerThresholdHeight;
            LowerThresholdOffset = lowerThresholdOffset;
            CenterLineLocation = centerLineLocation;
            Rect = rect;
            UnitMass = unitMass;
            UnitCapacity = unitCapacity;
            RunnerQuantity = runnerQuantity;
            IsSupportedByTopChord = isSupportedByTopChord;
            IsSupportedByDecking = isSupportedByDecking;
        }
    }
}
