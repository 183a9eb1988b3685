using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A level's floor container settings in the grid: the level keeps them, and the floors drawn
    /// on it (step floors, interior conditions of its floor trusses) start from their framing.
    /// </summary>
    [Serializable]
    public class DisplayFloorContainerProperties : CompositeDisplayProperties, ICommonLevelSettings
    {
        public DisplayFloorContainerProperties()
            : this(new FloorContainerProperties())
        {
        }

        public DisplayFloorContainerProperties(FloorContainerProperties properties)
        {
            ContainedProperties = properties;
            CompositeProperties.Add(new DisplayGeneralFloorContainerProperties(properties));
        }

        [Browsable(false)]
        public FloorContainerProperties ContainedProperties { get; }

        [Browsable(false)]
        public TrussFramingProperties TrussFramingProps => ContainedProperties.TrussFramingProps;

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }

    /// <summary>
    /// The general rows of a floor container (its floor trusses' top chord), in a category the
    /// owner names and sorts; read only where a floor drawn in the container shows them.
    /// </summary>
    public class DisplayGeneralFloorContainerProperties : DisplayPropertiesBase
    {
        public DisplayGeneralFloorContainerProperties(FloorContainerProperties properties)
        {
            ContainedProperties = properties;
            IsFloorContainer = true;
        }

        [Browsable(false)]
        public FloorContainerProperties ContainedProperties { get; }

        [Browsable(false)]
        public ushort CategoryHint { get; set; }

        [Browsable(false)]
        public Strings.ID CategoryName { get; set; }

        /// <summary>Shown as the container's own settings (editable), not a drawn floor's.</summary>
        [Browsable(false)]
        public bool IsFloorContainer { get; set; }

        [Browsable(false)]
        private bool NotFloorContainer => !IsFloorContainer;

        [DynamicCategorySortHint("CategoryName", "CategoryHint")]
        [DynamicReadOnly("NotFloorContainer")]
        public Distance DisplayTopChordDepth
        {
            get { return new Distance(ContainedProperties.TrussFramingProps.FloorTrussProps.TopChordDepth); }
            set
            {
                ContainedProperties.TrussFramingProps.FloorTrussProps.TopChordDepth = value.Value;
                PropertyValueChanged?.Invoke(this);
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategoryHint")]
        [DynamicReadOnly("NotFloorContainer")]
        public Quantity DisplayTopChordPly
        {
            get { return new Quantity(ContainedProperties.TrussFramingProps.FloorTrussProps.TopChordPly, 1, int.MaxValue); }
            set
            {
                ContainedProperties.TrussFramingProps.FloorTrussProps.TopChordPly = value.Value;
                PropertyValueChanged?.Invoke(this);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName => GetType().Name;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }

    /// <summary>
    /// A floor's decking in the grid. An edit makes the changed decking (its New method), keeps it
    /// and tells the owner, who takes ContainedProperties.
    /// </summary>
    public class DisplayFloorDeckingProperties : DisplayPropertiesBase
    {
        public DisplayFloorDeckingProperties(FloorDeckingProperties properties)
        {
            ContainedProperties = FloorDeckingProperties.New(properties);
            InFloorContainer = true;
        }

        [Browsable(false)]
        public FloorDeckingProperties ContainedProperties { get; private set; }

        [Browsable(false)]
        public ushort CategoryHint { get; set; }

        /// <summary>The decking of a floor container (else a floor drawn in one).</summary>
        [Browsable(false)]
        public bool InFloorContainer { get; set; }

        [DynamicCategorySortHint("DisplayPropertyName", "CategoryHint", false)]
        public EnumPicker DisplayAttachment
        {
            get { return new EnumPicker(ContainedProperties.Attachment); }
            set { Change(FloorDeckingProperties.New(ContainedProperties.Sheathing, (FloorDeckingProperties.AttachmentType)value.CurrentData, ContainedProperties.Orientation, ContainedProperties.DeckingEdge, ContainedProperties.RowOffset, ContainedProperties.ExternalPerimeterHoldback, ContainedProperties.OverrideSheathing)); }
        }

        [DynamicCategorySortHint("DisplayPropertyName", "CategoryHint", false)]
        public EnumPicker DisplayOrientation
        {
            get { return new EnumPicker(ContainedProperties.Orientation); }
            set { Change(FloorDeckingProperties.New(ContainedProperties.Sheathing, ContainedProperties.Attachment, (DeckingOrientationType)value.CurrentData, ContainedProperties.DeckingEdge, ContainedProperties.RowOffset, ContainedProperties.ExternalPerimeterHoldback, ContainedProperties.OverrideSheathing)); }
        }

        [DynamicCategorySortHint("DisplayPropertyName", "CategoryHint", false)]
        public Distance DisplayRowOffset
        {
            get { return new Distance(ContainedProperties.RowOffset); }
            set { Change(FloorDeckingProperties.New(ContainedProperties.Sheathing, ContainedProperties.Attachment, ContainedProperties.Orientation, ContainedProperties.DeckingEdge, value.Value, ContainedProperties.ExternalPerimeterHoldback, ContainedProperties.OverrideSheathing)); }
        }

        [DynamicCategorySortHint("DisplayPropertyName", "CategoryHint", false)]
        [DynamicBrowsable("InFloorContainer")]
        public Distance DisplayExternalPerimeterHoldback
        {
            get { return new Distance(ContainedProperties.ExternalPerimeterHoldback); }
            set { Change(FloorDeckingProperties.New(ContainedProperties.Sheathing, ContainedProperties.Attachment, ContainedProperties.Orientation, ContainedProperties.DeckingEdge, ContainedProperties.RowOffset, value.Value, ContainedProperties.OverrideSheathing)); }
        }

        private void Change(FloorDeckingProperties changed)
        {
            ContainedProperties = changed;
            PropertyValueChanged?.Invoke(this);
        }

        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.FloorDeckingLabelSettings);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }

    /// <summary>
    /// A floor's loads in the grid, each within the building code's range where one is given. An
    /// edit makes the changed loading (its New method), keeps it and tells the owner, who takes
    /// ContainedProperties.
    /// </summary>
    public class DisplayFloorLoadingProperties : DisplayPropertiesBase
    {
        private readonly BuildingCodeSettingRanges ranges;

        public DisplayFloorLoadingProperties(FloorLoadingProperties properties, bool showUsage, BuildingCodeSettingRanges ranges, IBuildingCode buildingCode)
        {
            ContainedProperties = FloorLoadingProperties.New(properties);
            ShowUsage = showUsage;
            this.ranges = ranges;
            BuildingCode = buildingCode;
            ShowCeilingLoadingProps = true;
        }

        [Browsable(false)]
        public FloorLoadingProperties ContainedProperties { get; private set; }

        [Browsable(false)]
        public IBuildingCode BuildingCode { get; }

        [Browsable(false)]
        public bool ShowUsage { get; }

        [Browsable(false)]
        public ushort CategoryHint { get; set; }

        [Browsable(false)]
        public bool ShowCeilingLoadingProps { get; set; }

        [DynamicCategorySortHint("DisplayPropertyName", "CategoryHint", false)]
        public AreaLoad DisplayLiveLoad
        {
            get { return ranges == null ? new AreaLoad(ContainedProperties.LiveLoadMag) : new AreaLoad(ContainedProperties.LiveLoadMag, ranges.FloorLiveLoadMin, ranges.FloorLiveLoadMax); }
            set { Change(With(liveLoad: value.Value)); }
        }

        [DynamicCategorySortHint("DisplayPropertyName", "CategoryHint", false)]
        public AreaLoad DisplayDeadLoad
        {
            get { return ranges == null ? new AreaLoad(ContainedProperties.DeadLoadTopChrdMag) : new AreaLoad(ContainedProperties.DeadLoadTopChrdMag, ranges.FloorTopChordDeadLoadMin, ranges.FloorTopChordDeadLoadMax); }
            set { Change(With(deadLoadTop: value.Value)); }
        }

        [DynamicCategorySortHint("DisplayPropertyName", "CategoryHint", false)]
        [DynamicBrowsable("ShowCeilingLoadingProps")]
        public AreaLoad DisplayBottomChordDeadLoad
        {
            get { return ranges == null ? new AreaLoad(ContainedProperties.DeadLoadBtmChrdMag) : new AreaLoad(ContainedProperties.DeadLoadBtmChrdMag, ranges.FloorBottomChordDeadLoadMin, ranges.FloorBottomChordDeadLoadMax); }
            set { Change(With(deadLoadBottom: value.Value)); }
        }

        [DynamicCategorySortHint("DisplayPropertyName", "CategoryHint", false)]
        [DynamicBrowsable("ShowUsage")]
        public EnumPicker DisplayUsage
        {
            get { return new EnumPicker(ContainedProperties.FloorUsageCategory); }
            set { Change(With(usage: (AreaUsageCategory)value.CurrentData)); }
        }

        private FloorLoadingProperties With(float? liveLoad = null, float? deadLoadTop = null, float? deadLoadBottom = null, AreaUsageCategory? usage = null)
        {
            FloorLoadingProperties p = ContainedProperties;
            return FloorLoadingProperties.New(p.LiveLoadCategory, liveLoad ?? p.LiveLoadMag, p.ConcentratedLiveLoad, deadLoadTop ?? p.DeadLoadTopChrdMag,
                deadLoadBottom ?? p.DeadLoadBtmChrdMag, p.PartitionLoadMag, p.StorageLoadMag, usage ?? p.FloorUsageCategory, p.FloorPlaneMaterial,
                p.FloorCeilingMaterialType, p.FloorCeilingPlaneMaterial, p.MassDeadLoad);
        }

        private void Change(FloorLoadingProperties changed)
        {
            ContainedProperties = changed;
            PropertyValueChanged?.Invoke(this);
        }

        [Browsable(false)]
        public override string DisplayPropertyName => GetType().Name;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }
}
