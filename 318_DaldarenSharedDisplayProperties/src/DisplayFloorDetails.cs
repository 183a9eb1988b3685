using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The grid wrapper of a floor or interior truss detail, holding the detail's settings.
    /// </summary>
    public interface IDisplayDetailTrussDetailProperty
    {
        IDetailTrussDetailProperty ContainedDetailProperties { get; }
    }

    /// <summary>
    /// The grid of one of the floor and bearing details' shared settings. The settings never
    /// change in place: an edit makes the changed copy (through their New_ methods), keeps it
    /// and tells the owner, who takes ContainedProperties.
    /// </summary>
    public abstract class DisplayInternedDetailProperties<T> : DisplayPropertiesBase, IDisplayDetailTrussDetailProperty where T : InternedDetailProperties<T>
    {
        protected DisplayInternedDetailProperties(T properties)
        {
            ContainedProperties = properties;
        }

        /// <summary>In the category of its own under an owner's (an interior condition's detail), sorted after it.</summary>
        protected DisplayInternedDetailProperties(T properties, string categoryName, ushort categorySortHint)
            : this(properties)
        {
            CategoryName = categoryName;
            CategorySortHint = categorySortHint;
        }

        [Browsable(false)]
        public T ContainedProperties { get; private set; }

        [Browsable(false)]
        public IDetailTrussDetailProperty ContainedDetailProperties => ContainedProperties;

        [Browsable(false)]
        public string CategoryName { get; }

        [Browsable(false)]
        public ushort CategorySortHint { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return typeof(T).Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }

        protected void Change(T changed)
        {
            ContainedProperties = changed;
            PropertyValueChanged?.Invoke(this);
        }

        protected static EnumPicker Picker(Enum value, List<Enum> options)
        {
            return options == null ? new EnumPicker(value) : new EnumPicker(value, options.ToArray());
        }
    }

    /// <summary>
    /// A truss end's ribbons, verticals and cuts: the end detail (among the options the owner
    /// allows) and, when asked, the top ribbon depth of each notch. Part 204's truss details read
    /// the bottom chord's end settings through this base (DisplayEndDetailProperties).
    /// </summary>
    public abstract class DisplayEndDetailProperties : DisplayInternedDetailProperties<EndDetailProperties>
    {
        protected DisplayEndDetailProperties(EndDetailProperties properties, bool showRibbonNotchPositions, bool showOffsets, int firstNotch)
            : base(EndDetailProperties.New(properties))
        {
            ShowOffsets = showOffsets;
            RibbonNotchProperties = new DynamicDisplayProperties("RibbonNotches");
            if (!showRibbonNotchPositions)
                return;
            for (int notch = firstNotch; notch < ContainedProperties.NumberRibbonNotches; notch++)
            {
                int index = notch;
                float depth = index < ContainedProperties.TopRibbonDepths.Count ? ContainedProperties.TopRibbonDepths[index] : 0f;
                var item = new DynamicDisplayItemInfo("TopRibbonDepth" + index, (index + 1).ToString(), new Distance(depth));
                item.ItemValueChanged += (sender, e) =>
                {
                    Change(EndDetailProperties.New_TopRibbonDepth(ContainedProperties, index, ((Distance)e.NewValue).Value));
                    RibbonNotchProperties.PropertyValueChanged?.Invoke(RibbonNotchProperties);
                };
                RibbonNotchProperties.Items.Add(item);
            }
        }

        [Browsable(false)]
        public bool ShowOffsets { get; }

        /// <summary>The notches' depths; edits there are told through its own PropertyValueChanged.</summary>
        [Browsable(false)]
        public DynamicDisplayProperties RibbonNotchProperties { get; }

        /// <summary>The end details offered; all when not set.</summary>
        [Browsable(false)]
        public List<Enum> CustomDisplayBottomChordEndDetailPickerOptions { get; set; }

        public EnumPicker DisplayBottomChordEndDetail
        {
            get { return Picker(ContainedProperties.EndDetail, CustomDisplayBottomChordEndDetailPickerOptions); }
            set { Change(EndDetailProperties.New_EndDetail(ContainedProperties, (EndDetailProperties.EndDetailType)value.CurrentData)); }
        }
    }

    public class DisplayBottomChordEndDetailProperties : DisplayEndDetailProperties
    {
        public DisplayBottomChordEndDetailProperties(EndDetailProperties properties, bool showRibbonNotchPositions, bool showOffsets, int firstNotch)
            : base(properties, showRibbonNotchPositions, showOffsets, firstNotch)
        {
        }
    }

    public class DisplayCantileverEndDetailProperties : DisplayEndDetailProperties
    {
        public DisplayCantileverEndDetailProperties(EndDetailProperties properties, bool showRibbonNotchPositions, bool showOffsets, int firstNotch)
            : base(properties, showRibbonNotchPositions, showOffsets, firstNotch)
        {
        }
    }

    public class DisplayFlushEndDetailProperties : DisplayEndDetailProperties
    {
        public DisplayFlushEndDetailProperties(EndDetailProperties properties, bool showRibbonNotchPositions, bool showOffsets, int firstNotch)
            : base(properties, showRibbonNotchPositions, showOffsets, firstNotch)
        {
        }
    }

    public class DisplayTopChordEndDetailProperties : DisplayInternedDetailProperties<TopChordEndDetailProperties>
    {
        public DisplayTopChordEndDetailProperties(TopChordEndDetailProperties properties)
            : base(TopChordEndDetailProperties.New(properties))
        {
        }

        /// <summary>The top chord end details offered; all when not set.</summary>
        [Browsable(false)]
        public List<Enum> CustomDisplayTopChordEndDetailPickerOptions { get; set; }

        public EnumPicker DisplayTopChordEndDetail
        {
            get { return Picker(ContainedProperties.TopChordEndDetail, CustomDisplayTopChordEndDetailPickerOptions); }
            set { Change(TopChordEndDetailProperties.New_TopChordEndDetail(ContainedProperties, (TopChordEndDetailProperties.TopChordEndDetailType)value.CurrentData)); }
        }
    }

    /// <summary>A top chord bearing between the ends: its place, height and width (unset: the design's).</summary>
    public class DisplayTopChordIntermediateDetailProperties : DisplayInternedDetailProperties<TopChordIntermediateDetailProperties>
    {
        public DisplayTopChordIntermediateDetailProperties(TopChordIntermediateDetailProperties properties)
            : base(TopChordIntermediateDetailProperties.New(properties))
        {
        }

        /// <summary>An interior condition's detail: in its category, along the truss's span.</summary>
        public DisplayTopChordIntermediateDetailProperties(TopChordIntermediateDetailProperties properties, string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay)
            : base(TopChordIntermediateDetailProperties.New(properties), categoryName, categorySortHint)
        {
        }

        public Distance DisplayLocation
        {
            get { return new Distance(ContainedProperties.Location ?? 0f); }
            set { Change(TopChordIntermediateDetailProperties.New_Location(ContainedProperties, value.Value)); }
        }

        public Distance DisplayHeight
        {
            get { return new Distance(ContainedProperties.Height ?? 0f); }
            set { Change(TopChordIntermediateDetailProperties.New_Height(ContainedProperties, value.Value)); }
        }

        public Distance DisplayWidth
        {
            get { return new Distance(ContainedProperties.Width ?? 0f); }
            set { Change(TopChordIntermediateDetailProperties.New_Width(ContainedProperties, value.Value)); }
        }
    }

    /// <summary>A bottom chord bearing between the ends: its place, up to the given limit.</summary>
    public class DisplayBottomChordIntermediateDetailProperties : DisplayInternedDetailProperties<BottomChordIntermediateDetailProperties>
    {
        private readonly float maximumLocation;

        public DisplayBottomChordIntermediateDetailProperties(BottomChordIntermediateDetailProperties properties, float maximumLocation)
            : base(BottomChordIntermediateDetailProperties.New(properties))
        {
            this.maximumLocation = maximumLocation;
        }

        /// <summary>An interior condition's detail: in its category, placed up to the truss's span.</summary>
        public DisplayBottomChordIntermediateDetailProperties(BottomChordIntermediateDetailProperties properties, string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay)
            : base(BottomChordIntermediateDetailProperties.New(properties), categoryName, categorySortHint)
        {
            maximumLocation = spanForMeasureFromDisplay;
        }

        public Distance DisplayLocation
        {
            get { return new Distance(ContainedProperties.Location ?? 0f, 0f, maximumLocation); }
            set { Change(BottomChordIntermediateDetailProperties.New_Location(ContainedProperties, Math.Min(value.Value, maximumLocation))); }
        }
    }

    /// <summary>
    /// A step in a floor truss's top chord: the length of the step floor, up to the span (the side
    /// and whether it runs to the truss end follow from its place). The top chord's depth and ply
    /// are the framing's, for the owner.
    /// </summary>
    public class DisplayTopChordStepDetailProperties : DisplayInternedDetailProperties<TopChordStepFloorDetailProperties>
    {
        private readonly float spanForMeasureFromDisplay;

        public DisplayTopChordStepDetailProperties(TopChordStepFloorDetailProperties properties, float spanForMeasureFromDisplay, float topChordDepth, int topChordPly)
            : base(TopChordStepFloorDetailProperties.NewDescriptive(properties))
        {
            this.spanForMeasureFromDisplay = spanForMeasureFromDisplay;
            TopChordDepth = topChordDepth;
            TopChordPly = topChordPly;
        }

        public DisplayTopChordStepDetailProperties(TopChordStepFloorDetailProperties properties, string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay, float topChordDepth, int topChordPly)
            : base(TopChordStepFloorDetailProperties.NewDescriptive(properties), categoryName, categorySortHint)
        {
            this.spanForMeasureFromDisplay = spanForMeasureFromDisplay;
            TopChordDepth = topChordDepth;
            TopChordPly = topChordPly;
        }

        [Browsable(false)]
        public float TopChordDepth { get; }

        [Browsable(false)]
        public int TopChordPly { get; }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint", false)]
        public Distance DisplayStepFloorLength
        {
            get { return new Distance(ContainedProperties.StepFloorLength, 0f, spanForMeasureFromDisplay); }
            set { Change(TopChordStepFloorDetailProperties.New_StepFloorLength(ContainedProperties, Math.Min(value.Value, spanForMeasureFromDisplay))); }
        }
    }

    /// <summary>A duct chase opening in a floor truss: its width (unset: the support's).</summary>
    public class DisplayChaseDetailProperties : DisplayInternedDetailProperties<ChaseDetailProperties>
    {
        public DisplayChaseDetailProperties(ChaseDetailProperties properties, string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay)
            : base(ChaseDetailProperties.NewDescriptive(properties), categoryName, categorySortHint)
        {
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint", false)]
        public Distance DisplayWidth
        {
            get { return new Distance(ContainedProperties.Width ?? 0f); }
            set { Change(ChaseDetailProperties.New_Width(ContainedProperties, value.Value)); }
        }
    }

    /// <summary>The kinds of webbing grid (the strut truss's).</summary>
    public enum WebbingPropertyDisplayType
    {
        PosiStrut,
        // Part 204's wall truss details: webbing of another kind.
        Other,
    }

    /// <summary>A detail's webbing: its method.</summary>
    public class DisplayWebbingDetailProperties : DisplayInternedDetailProperties<WebbingDetailProperties>
    {
        public DisplayWebbingDetailProperties(WebbingDetailProperties properties, WebbingPropertyDisplayType displayType)
            : base(WebbingDetailProperties.New(properties))
        {
            DisplayType = displayType;
        }

        [Browsable(false)]
        public WebbingPropertyDisplayType DisplayType { get; }

        /// <summary>Whether the webbing is a roof detail's (the owner sets it).</summary>
        [Browsable(false)]
        public bool IsRoofWebbingDetail { get; set; }

        public EnumPicker DisplayWebbingMethod
        {
            get { return new EnumPicker(ContainedProperties.WebbingMethod); }
            set { Change(WebbingDetailProperties.New_WebbingMethod(ContainedProperties, (WebbingMethodEnum)value.CurrentData)); }
        }
    }
}
