/*
 * Holds the full description of one truss structure as a tree of plain data: scalar settings,
 * flags, and nested objects such as bearings, loads, connections and member materials, each
 * another class in this namespace. Nothing here computes or checks values. Every member is an
 * auto-property, so any rule about which combinations are valid lives in the code that fills or
 * reads the object. Almost every value-type member is nullable, which lets a reader tell a value
 * that was never set from one set to false or zero.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss

{

    /// <summary>
    /// Every property has a public getter and setter. An instance can therefore be built through
    /// the parameterless constructor plus setters, or through the all-argument constructor, and
    /// both routes can reach the same state.
    /// </summary>
    public sealed class StructureInformation
    {
        public StructureGeometry StructureGeometry { get; set; }
        /// <summary>
        /// Each bool? flag from here down has three states: true, false, or null when no value was
        /// given. This class supplies no default, so code reading these flags must decide what null
        /// means.
        /// </summary>
        public bool? Girder { get; set; }
        public int? Plies { get; set; }
        /// <summary>
        /// Quantity and PriceQuantity are separate fields with no link in this class, so setting
        /// one leaves the other unchanged.
        /// </summary>
        public int? Quantity { get; set; }
        public int? PriceQuantity { get; set; }
        public float? Spacing { get; set; }
        public string Shapefile { get; set; }
        public bool? Descriptivetruss { get; set; }
        public bool? RepairTruss { get; set; }
        public bool? PiggybackBaseTruss { get; set; }
        public bool? PiggybackCapTruss { get; set; }
        public bool? LayinGable { get; set; } 
        public bool? Stackedrafter { get; set; }
        public bool? Splicedrafter { get; set; }
        public bool? Singlerafter { get; set; }
        public bool? IsAutoStubPossible { get; set; }
        public bool? UseAutoStubLogic { get; set; }
        public bool? ValleyRafter { get; set; }
        public bool? UseStructureDetails { get; set; }
        /// <summary>
        /// Under the parameterless constructor the list properties start as null, not as empty
        /// lists, so readers must check for null before enumerating them.
        /// </summary>
        public List<StructureBearing> StructureBearings { get; set; }
        public List<StructureGableInfillArea> StructureInfillAreas { get; set; }
        public List<StructureAttic> StructureAttics { get; set; }
        public BirdBlockInfo BirdBlockInfo { get; set; }
        public HingePlatedData HingePlatedData { get; set; }
        public List<StructureBevel> StructureBevels { get; set; }
        public List<StructureLoad> StructureUserAppliedLoads { get; set; }
        public StructureDetailCollection StructureDetails { get; set; }
        public StructureFloorZones StructureFloorZones { get; set; }
        public List<StructureTrussConnection> StructureTrussConnections { get; set; }
        public List<StructureTrussMemberMaterial> StructureTrussMemberMaterials { get; set; }
        /// <summary>
        /// This is the only value-type property that is not nullable. It can never be null, and
        /// when left unset it holds default(Guid) instead of signalling absence.
        /// </summary>
        public System.Guid TrussEntityTypeID { get; set; }
        public StructureTrussBasics StructureTrussBasics { get; set; }
        /// <summary>
        /// DropTopSettings and LastAppliedAdvancedDropTopSettings share one type but are
        /// independent properties; assigning one does not update the other.
        /// </summary>
        public DropTopSettings DropTopSettings { get; set; }
        public DropTopSettings LastAppliedAdvancedDropTopSettings { get; set; }
        public List<StructureDropTopChord> StructureDropTopChords { get; set; }
        public List<StructureStubDetail> StructureStubDetails { get; set; }
        public WallOpeningData WallOpeningData { get; set; }
        public LayinGableStudOptions LayinGableStudOptions { get; set; }
        public float? BcButtCutDistance { get; set; }
        public float? TcButtCutDistance { get; set; }
        public InteriorPeakStyle? DefaultPeakStyle { get; set; }
        public HipInfillOverframeData HipInfillOverframeData { get; set; }
        public List<StructureMechanicalZone> MechanicalZones { get; set; }
        public bool? ChangedFromOriginal { get; set; }
        
              /// <summary>
              /// Leaves every property at its default, which is null for all but TrussEntityTypeID.
              /// This lets code that needs a parameterless constructor, such as a serializer,
              /// create the object and fill it through the setters.
              /// </summary>
              public StructureInformation() { }

        /// <summary>
        /// Copies each argument into the property of the same name with no validation or
        /// defaulting. List arguments are stored by reference, so later changes the caller makes to
        /// those lists show through this object.
        /// </summary>
        public StructureInformation(StructureGeometry structureGeometry, bool? girder, int? plies, int? quantity, int? priceQuantity, float? spacing, string shapefile, bool? descriptivetruss, bool? repairTruss, bool? piggybackBaseTruss, bool? piggybackCapTruss, bool? layinGable, bool? stackedrafter, bool? splicedrafter, bool? singlerafter, bool? isAutoStubPossible, bool? useAutoStubLogic, bool? valleyRafter, bool? useStructureDetails, List<StructureBearing> structureBearings, List<StructureGableInfillArea> structureInfillAreas, List<StructureAttic> structureAttics, BirdBlockInfo birdBlockInfo, HingePlatedData hingePlatedData, List<StructureBevel> structureBevels, List<StructureLoad> structureUserAppliedLoads, StructureDetailCollection structureDetails, StructureFloorZones structureFloorZones, List<StructureTrussConnection> structureTrussConnections, List<StructureTrussMemberMaterial> structureTrussMemberMaterials, System.Guid trussEntityTypeID, StructureTrussBasics structureTrussBasics, DropTopSettings dropTopSettings, DropTopSettings lastAppliedAdvancedDropTopSettings, List<StructureDropTopChord> structureDropTopChords, List<StructureStubDetail> structureStubDetails, WallOpeningData wallOpeningData, LayinGableStudOptions layinGableStudOptions, float? bcButtCutDistance, float? tcButtCutDistance, InteriorPeakStyle? defaultPeakStyle, HipInfillOverframeData hipInfillOverframeData, List<StructureMechanicalZone> mechanicalZones, bool? changedFromOriginal) {
            StructureGeometry = structureGeometry;
            Girder = girder;
            Plies = plies;
            Quantity = quantity;
            PriceQuantity = priceQuantity;
            Spacing = spacing;
            Shapefile = shapefile;
            Descriptivetruss = descriptivetruss;
            RepairTruss = repairTruss;
            PiggybackBaseTruss = piggybackBaseTruss;
            PiggybackCapTruss = piggybackCapTruss;
            LayinGable = layinGable;
            Stackedrafter = stackedrafter;
            Splicedrafter = splicedrafter;
            Singlerafter = singlerafter;
            IsAutoStubPossible = isAutoStubPossible;
            UseAutoStubLogic = useAutoStubLogic;
            ValleyRafter = valleyRafter;
            UseStructureDetails = useStructureDetails;
            StructureBearings = structureBearings;
            StructureInfillAreas = structureInfillAreas;
            StructureAttics = structureAttics;
            BirdBlockInfo = birdBlockInfo;
            HingePlatedData = hingePlatedData;
            StructureBevels = structureBevels;
            StructureUserAppliedLoads = structureUserAppliedLoads;
            StructureDetails = structureDetails;
            StructureFloorZones = structureFloorZones;
            StructureTrussConnections = structureTrussConnections;
            StructureTrussMemberMaterials = structureTrussMemberMaterials;
            TrussEntityTypeID = trussEntityTypeID;
            StructureTrussBasics = structureTrussBasics;
            DropTopSettings = dropTopSettings;
            LastAppliedAdvancedDropTopSettings = lastAppliedAdvancedDropTopSettings;
            StructureDropTopChords = structureDropTopChords;
            StructureStubDetails = structureStubDetails;
            WallOpeningData = wallOpeningData;
            LayinGableStudOptions = layinGableStudOptions;
            BcButtCutDistance = bcButtCutDistance;
            TcButtCutDistance = tcButtCutDistance;
            DefaultPeakStyle = defaultPeakStyle;
            HipInfillOverframeData = hipInfillOverframeData;
            MechanicalZones = mechanicalZones;
            ChangedFromOriginal = changedFromOriginal;
        }
    }
}
