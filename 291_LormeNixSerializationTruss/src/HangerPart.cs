/*
 * Describes one hanger or connector: ids and flags for its kind, wall data, its location with min
 * and max bounds, supported trusses and ids, selection and fixing text, parent links, a Girder and
 * settings fields. It holds 45 properties and no logic; the full constructor assigns all 45 in
 * declaration order. Most values are nullable, but DesignFlag, Used, ConnectionType, Fixing,
 * FailedHFIC and SettingFlags use non-nullable declarations.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class HangerPart 
    {
        public Guid? ID { get; set; }

        public bool? IsStandard { get; set; }

        public bool? IsFactoryFitted { get; set; }

        public bool? IsFastenerOnly { get; set; }

        public bool? IsUseActualJointGroup { get; set; }

        public bool? IsWall { get; set; }

        public bool? IsBlockHeel { get; set; }

        public int? Quantity { get; set; }

        /// <summary>
        /// WallJointGroup is a long?, unlike the int? ids elsewhere in this namespace, so assigning
        /// it to an int needs a cast.
        /// </summary>
        public long? WallJointGroup { get; set; }

        public float? WallDepth { get; set; }

        /// <summary>
        /// Location, LocationMin and LocationMax are set separately; nothing checks that Location
        /// lies between the bounds.
        /// </summary>
        public Point2D Location { get; set; }

        public Point2D LocationMin { get; set; }

        public Point2D LocationMax { get; set; }

        public DesignFlag DesignFlag { get; set; }

        public ExternalConnectorUsage Used { get; set; }

        /// <summary>
        /// The CarriedTruss list is held by reference and may be null or empty.
        /// </summary>
        public List<CarriedTruss> FramingTrusses { get; set; }

        public float? FramingTrussDepth { get; set; }

        /// <summary>
        /// InventoryID is a string here, while HangerConnectionInfo stores its InventoryID as a
        /// Guid?.
        /// </summary>
        public string InventoryID { get; set; }

        public Guid? ConsiderListID { get; set; }

        public Guid? MaterialID { get; set; }

        public string SelectedHanger { get; set; }

        public string Name { get; set; }

        public string FixDesc { get; set; }

        public string FixTitle { get; set; }

        public FixingMount? FixingMount { get; set; }

        public bool? IsNail { get; set; }

        public bool? IsGeometricalFitOnly { get; set; }

        public ConnectionFace? ConnectionFace { get; set; }

        /// <summary>
        /// SupportedIDs is a plain List&lt;Guid&gt;, so duplicates and Guid.Empty are accepted.
        /// </summary>
        public List<Guid> SupportedIDs { get; set; }

        public string FixingMessage { get; set; }

        public bool? IsInjected { get; set; }

        public Location? Placement { get; set; }

        /// <summary>
        /// ParentSupporterId and ParentLocation are separate values; no code here resolves the id
        /// or checks the location against it.
        /// </summary>
        public Guid? ParentSupporterId { get; set; }

        public Point2D ParentLocation { get; set; }

        public bool? IsUserSelected { get; set; }

        public string MemberLabel { get; set; }

        public ChordType? ChordType { get; set; }

        public int? TimberGroup { get; set; }

        public bool? IsBearingEnhancer { get; set; }

        /// <summary>
        /// The Girder is stored by reference, so changes to that object appear through every
        /// HangerPart that holds it.
        /// </summary>
        public Girder Girder { get; set; }

        public HngConnectionTypeEnum ConnectionType { get; set; }

        public Fixing Fixing { get; set; }

        /// <summary>
        /// FailedHFIC is a plain bool, so the empty constructor leaves it false rather than null.
        /// </summary>
        public bool FailedHFIC { get; set; }

        public PersistedPropertiesFlags SettingFlags { get; set; }

        public string SettingName { get; set; }

        public HangerPart()
        {
        }

        /// <summary>
        /// With 45 positional parameters and long runs of bool?, Point2D and string, a misplaced
        /// argument compiles and fills the wrong property; lists and referenced objects are stored,
        /// not copied.
        /// </summary>
        public HangerPart(
            Guid? iD,
            bool? isStandard,
            bool? isFactoryFitted,
            bool? isFastenerOnly,
            bool? isUseActualJointGroup,
            bool? isWall,
            bool? isBlockHeel,
            int? quantity,
            long? wallJointGroup,
            float? wallDepth,
            Point2D location,
            Point2D locationMin,
            Point2D locationMax,
            DesignFlag designFlag,
            ExternalConnectorUsage used,
            List<CarriedTruss> framingTrusses,
            float? framingTrussDepth,
            string inventoryID,
            Guid? considerListID,
            Guid? materialID,
            string selectedHanger,
            string name,
            string fixDesc,
            string fixTitle,
            FixingMount? fixingMount,
            bool? isNail,
            bool? isGeometricalFitOnly,
            ConnectionFace? connectionFace,
            List<Guid> supportedIDs,
            string fixingMessage,
            bool? isInjected,
            Location? placement,
            Guid? parentSupporterId,
            Point2D parentLocation,
            bool? isUserSelected,
            string memberLabel,
            ChordType? chordType,
            int? timberGroup,
            bool? isBearingEnhancer,
            Girder girder,
            HngConnectionTypeEnum connectionType,
            Fixing fixing,
            bool failedHFIC,
            PersistedPropertiesFlags settingFlags,
            string settingName)
        {
            ID = iD;
            IsStandard = isStandard;
            IsFactoryFitted = isFactoryFitted;
            IsFastenerOnly = isFastenerOnly;
            IsUseActualJointGroup = isUseActualJointGroup;
            IsWall = isWall;
            IsBlockHeel = isBlockHeel;
            Quantity = quantity;
            WallJointGroup = wallJointGroup;
            WallDepth = wallDepth;
            Location = location;
            LocationMin = locationMin;
            LocationMax = locationMax;
            DesignFlag = designFlag;
            Used = used;
            FramingTrusses = framingTrusses;
            FramingTrussDepth = framingTrussDepth;
            InventoryID = inventoryID;
            ConsiderListID = considerListID;
            MaterialID = materialID;
            SelectedHanger = selectedHanger;
            Name = name;
            FixDesc = fixDesc;
            FixTitle = fixTitle;
            FixingMount = fixingMount;
            IsNail = isNail;
            IsGeometricalFitOnly = isGeometricalFitOnly;
            ConnectionFace = connectionFace;
            SupportedIDs = supportedIDs;
            FixingMessage = fixingMessage;
            IsInjected = isInjected;
            Placement = placement;
            ParentSupporterId = parentSupporterId;
            ParentLocation = parentLocation;
            IsUserSelected = isUserSelected;
            MemberLabel = memberLabel;
            ChordType = chordType;
            TimberGroup = timberGroup;
            IsBearingEnhancer = isBearingEnhancer;
            Girder = girder;
            ConnectionType = connectionType;
            Fixing = fixing;
            FailedHFIC = failedHFIC;
            SettingFlags = settingFlags;
            SettingName = settingName;
        }
    }
}
