using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The order of the composite categories of a member's properties.
    /// </summary>
    public enum MemberCategoryOrders : ushort
    {
        DisplayCustomMemberBracingProperties = 20,
        RoofSolidPlyToPlyLaminationProperties = 21,
        DisplayOpenJoistProperties = 22
    }

    /// <summary>
    /// The first sort hints of the properties of a member's composites.
    /// </summary>
    public enum MemberSortHintValues : ushort
    {
        DisplayCustomMemberBracingProperties = 200
    }

    /// <summary>
    /// How an edge of a member is braced: as the design finds, at a set length, or by a custom
    /// unbraced length given in inches.
    /// </summary>
    public enum CustomBracingOptions
    {
        Length,
        Custom,
        SpecifyInInches
    }

    /// <summary>
    /// The bracing of a member's top and bottom edges where the user sets it.
    /// </summary>
    [Serializable]
    public class CustomMemberBracingProperties : PropertiesBase
    {
        public CustomMemberBracingProperties()
        {
            InitializeDefaultValues();
        }

        public CustomMemberBracingProperties(CustomMemberBracingProperties src)
        {
            UseCustomBracing = src.UseCustomBracing;
            TopBracingSelection = src.TopBracingSelection;
            BottomBracingSelection = src.BottomBracingSelection;
            TopUnbracedLength = src.TopUnbracedLength;
            BottomUnbracedLength = src.BottomUnbracedLength;
            MemberLength = src.MemberLength;
        }

        public bool UseCustomBracing { get; set; }

        public CustomBracingOptions TopBracingSelection { get; set; }

        public CustomBracingOptions BottomBracingSelection { get; set; }

        public float TopUnbracedLength { get; set; }

        public float BottomUnbracedLength { get; set; }

        /// <summary>
        /// The member's length, the most an unbraced length can be.
        /// </summary>
        public float MemberLength { get; set; }

        public override void InitializeDefaultValues()
        {
            UseCustomBracing = false;
            TopBracingSelection = CustomBracingOptions.Length;
            BottomBracingSelection = CustomBracingOptions.Length;
            TopUnbracedLength = 0f;
            BottomUnbracedLength = 0f;
            MemberLength = float.MaxValue;
        }
    }

    /// <summary>
    /// The bracing of a member's edges in the property grid; its owner says, through the
    /// handlers, which parts show and which are read-only.
    /// </summary>
    public class DisplayCustomMemberBracingProperties : DisplayPropertiesBase
    {
        public delegate bool DynamicStateHandler();

        public event DynamicStateHandler UseCustomBracingDynamicBrowsable;
        public event DynamicStateHandler TopBracingReadOnly;
        public event DynamicStateHandler BottomBracingReadOnly;
        public event DynamicStateHandler TopBracingDynamicBrowsable;
        public event DynamicStateHandler BottomBracingDynamicBrowsable;
        public event DynamicStateHandler TopBracingLengthDynamicBrowsable;
        public event DynamicStateHandler BottomBracingLengthDynamicBrowsable;

        private readonly CustomMemberBracingProperties _properties;

        public DisplayCustomMemberBracingProperties(CustomMemberBracingProperties properties)
        {
            _properties = properties;
        }

        [Browsable(false)]
        public ushort CategorySortHint { get; set; }

        [Browsable(false)]
        public ushort BaseSortHint { get; set; }

        private static bool Ask(DynamicStateHandler handler, bool unset)
        {
            return handler == null ? unset : handler();
        }

        [Browsable(false)]
        public bool IsUseCustomBracingBrowsable { get { return Ask(UseCustomBracingDynamicBrowsable, true); } }

        [Browsable(false)]
        public bool IsTopBracingBrowsable { get { return Ask(TopBracingDynamicBrowsable, true); } }

        [Browsable(false)]
        public bool IsBottomBracingBrowsable { get { return Ask(BottomBracingDynamicBrowsable, true); } }

        [Browsable(false)]
        public bool IsTopBracingReadOnly { get { return Ask(TopBracingReadOnly, false); } }

        [Browsable(false)]
        public bool IsBottomBracingReadOnly { get { return Ask(BottomBracingReadOnly, false); } }

        [Browsable(false)]
        public bool IsTopBracingLengthBrowsable { get { return Ask(TopBracingLengthDynamicBrowsable, false); } }

        [Browsable(false)]
        public bool IsBottomBracingLengthBrowsable { get { return Ask(BottomBracingLengthDynamicBrowsable, false); } }

        [DynamicBrowsable("IsUseCustomBracingBrowsable")]
        [RefreshProperties(RefreshProperties.All)]
        public bool UseCustomBracing
        {
            get { return _properties.UseCustomBracing; }
            set { _properties.UseCustomBracing = value; }
        }

        [DynamicBrowsable("IsTopBracingBrowsable")]
        [DynamicReadOnly("IsTopBracingReadOnly")]
        [RefreshProperties(RefreshProperties.All)]
        public CustomBracingOptions TopBracing
        {
            get { return _properties.TopBracingSelection; }
            set { _properties.TopBracingSelection = value; }
        }

        [DynamicBrowsable("IsBottomBracingBrowsable")]
        [DynamicReadOnly("IsBottomBracingReadOnly")]
        [RefreshProperties(RefreshProperties.All)]
        public CustomBracingOptions BottomBracing
        {
            get { return _properties.BottomBracingSelection; }
            set { _properties.BottomBracingSelection = value; }
        }

        [DynamicBrowsable("IsTopBracingLengthBrowsable")]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Distance TopUnbracedLength
        {
            get { return new LormeNix.DisplayProperties.UnitDisplayTypes.Distance(_properties.TopUnbracedLength, 0f, _properties.MemberLength); }
            set { _properties.TopUnbracedLength = value.Value; }
        }

        [DynamicBrowsable("IsBottomBracingLengthBrowsable")]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Distance BottomUnbracedLength
        {
            get { return new LormeNix.DisplayProperties.UnitDisplayTypes.Distance(_properties.BottomUnbracedLength, 0f, _properties.MemberLength); }
            set { _properties.BottomUnbracedLength = value.Value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>
    /// How the plies of a multi-ply member are fastened together, and whether the fastening is
    /// designed.
    /// </summary>
    [Serializable]
    public partial class PlyToPlyLaminationProperties : PropertiesBase
    {
        public PlyToPlyLaminationProperties()
        {
            InitializeDefaultValues();
        }

        public PlyToPlyLaminationProperties(PlyToPlyLaminationProperties src)
        {
            CopyPlyToPlyPropsFrom(src);
            IsUnique = src.IsUnique;
        }

        public bool DesignPlyToPlyConnections { get; set; }

        /// <summary>
        /// Whether this member keeps its own settings rather than the job's.
        /// </summary>
        public bool IsUnique { get; set; }

        /// <summary>
        /// Takes the settings of another (the job's), leaving whether this member is unique.
        /// </summary>
        public void CopyPlyToPlyPropsFrom(PlyToPlyLaminationProperties src)
        {
            DesignPlyToPlyConnections = src.DesignPlyToPlyConnections;
            CopyLaminationSettingsFrom(src);
        }

        public override void InitializeDefaultValues()
        {
            DesignPlyToPlyConnections = false;
            IsUnique = false;
        }
    }

    /// <summary>
    /// The ply-to-ply fastening of a member in the property grid; its owner says, through the
    /// handlers, which parts show.
    /// </summary>
    public class DisplayPlyToPlyLaminationProperties : DisplayPropertiesBase
    {
        public delegate bool DynamicBrowsableHandler();

        public event DynamicBrowsableHandler DesignPlyToPlyConnectionsIsVisible;
        public event DynamicBrowsableHandler PlyToPlyConnectorsListIsVisible;
        public event DynamicBrowsableHandler PlyToPlyFastenerIsVisible;
        public event DynamicBrowsableHandler UniquePropertyIsVisible;

        private readonly PlyToPlyLaminationProperties _properties;

        public DisplayPlyToPlyLaminationProperties(PlyToPlyLaminationProperties properties)
        {
            _properties = properties;
        }

        [Browsable(false)]
        public ushort CategorySortHint { get; set; }

        [Browsable(false)]
        public uint DisplayNameIndent { get; set; }

        /// <summary>
        /// Whether the member is of the maker whose ply-to-ply material lists it offers (part 307).
        /// </summary>
        [Browsable(false)]
        public bool IsDordatixMember { get; set; }

        private static bool Ask(DynamicBrowsableHandler handler)
        {
            return handler == null || handler();
        }

        [Browsable(false)]
        public bool IsDesignPlyToPlyConnectionsBrowsable { get { return Ask(DesignPlyToPlyConnectionsIsVisible); } }

        [Browsable(false)]
        public bool IsUniqueBrowsable { get { return Ask(UniquePropertyIsVisible); } }

        /// <summary>
        /// Whether the list of ply-to-ply connectors shows.
        /// </summary>
        [Browsable(false)]
        public bool IsPlyToPlyConnectorsListBrowsable { get { return Ask(PlyToPlyConnectorsListIsVisible); } }

        /// <summary>
        /// Whether the ply-to-ply fastener shows.
        /// </summary>
        [Browsable(false)]
        public bool IsPlyToPlyFastenerBrowsable { get { return Ask(PlyToPlyFastenerIsVisible); } }

        [DynamicBrowsable("IsDesignPlyToPlyConnectionsBrowsable")]
        [RefreshProperties(RefreshProperties.All)]
        public bool DesignPlyToPlyConnections
        {
            get { return _properties.DesignPlyToPlyConnections; }
            set { _properties.DesignPlyToPlyConnections = value; }
        }

        [DynamicBrowsable("IsUniqueBrowsable")]
        public bool IsUnique
        {
            get { return _properties.IsUnique; }
            set { _properties.IsUnique = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
