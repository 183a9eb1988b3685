/*
 * Presents a HeelDetailSettings object, kept in the inherited _containedProperties field, as rows
 * of a property grid. Each Display* property wraps one setting in an editor value such as
 * EnumPicker, YesNo, Distance or DisplayNonDesignMaterial. Each setter writes the edited value
 * back and then calls UpdateLocalProperties. DynamicBrowsable attributes name the boolean
 * properties that show or hide each row, and most of those booleans depend on EndDetailType, so
 * choosing a heel type changes which rows appear. Row labels come from PadDisplayName, which gets
 * CategorySortHint, and HeelMemberMat picks the material selection that belongs to the current
 * heel type.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The constructors decide which concrete settings object is stored: a plain
    /// HeelDetailSettings, or a new object of the same truss-type class as the argument, so later
    /// casts in ContainedProperties see that type.
    /// </summary>
    [Serializable]
    public abstract class DisplayHeelDetailSettingsBase : DisplayEndDetailSettingsBase
    {
        /// <summary>
        /// Backing field for CategorySortHint; it is passed to every padded display name below and
        /// stays 0 until it is set.
        /// </summary>
        private int _categorySortHint;

        public DisplayHeelDetailSettingsBase()
            : base(new HeelDetailSettings())
        {
        }
        /// <summary>
        /// Builds a new HeelDetailSettings from the other object's settings instead of sharing its
        /// instance, so the result is always of the plain HeelDetailSettings type even when the
        /// source held a truss-type subclass.
        /// </summary>
        public DisplayHeelDetailSettingsBase(DisplayHeelDetailSettingsBase dispProps)
            : base(new HeelDetailSettings(dispProps.ContainedProperties))
        {
        }
        /// <summary>
        /// Wraps a new TrussTypeHeelDetailSettings made from props, so the entity type identifier
        /// travels with the settings.
        /// </summary>
        public DisplayHeelDetailSettingsBase(TrussTypeHeelDetailSettings props)
            : base(new TrussTypeHeelDetailSettings(props))
        {
        }
        /// <summary>
        /// Stores a new TrussTypeRafterHeelDetailSettings made from props rather than the props
        /// instance itself.
        /// </summary>
        public DisplayHeelDetailSettingsBase(TrussTypeRafterHeelDetailSettings props)
            : base(new TrussTypeRafterHeelDetailSettings(props))
        {
        }

        [Browsable(false)]
        public HeelDetailSettings ContainedProperties
        {
            // The 'as' cast yields null when the stored object is not a HeelDetailSettings, and
            // nearly every member below dereferences this result without a check.
            get { return _containedProperties as HeelDetailSettings; }
            set { _containedProperties = value; }
        }

        /// <summary>
        /// Returns the material of the member that forms the heel, taken from whichever of the
        /// three material selections matches EndDetailType.
        /// </summary>
        [Browsable(false)]
        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial HeelMemberMat
        {
            get
            {
                IInventoryMaterial inventoryMaterial;
                // The six slider types read SliderMaterial; OffsetEndVertical, LegDown and
                // BoxGutterWithWeb read EndMemberMaterial; any other type, for example Wedge or
                // Auto, falls through to WedgeMaterial.
                switch (ContainedProperties.EndDetailType)
                {
                    case HeelDetailTypes.PartialTCSlider:
                    case HeelDetailTypes.FullTCSlider:
                    case HeelDetailTypes.PartialBCSlider:
                    case HeelDetailTypes.FullBCSlider:
                    case HeelDetailTypes.FullTopWebSlider:
                    case HeelDetailTypes.FullBottomWebSlider:
                        inventoryMaterial = ContainedProperties.SliderMaterial.MaterialSelection.SelectedInventoryMaterial;
                        break;
                    case HeelDetailTypes.OffsetEndVertical:
                    case HeelDetailTypes.LegDown:
                    case HeelDetailTypes.BoxGutterWithWeb:
                        inventoryMaterial = ContainedProperties.EndMemberMaterial.MaterialSelection.SelectedInventoryMaterial;
                        break;
                    default:
                        inventoryMaterial = ContainedProperties.WedgeMaterial.MaterialSelection.SelectedInventoryMaterial;
                        break;
                }
                // The chosen inventory material is turned into an IMaterial by
                // SuiteHelpers.Materials.GetMaterial, for every branch.
                return SuiteHelpers.Materials.GetMaterial(inventoryMaterial);
            }
        }

        [Browsable(false)]
        public override bool DisplayLegDownProps => ContainedProperties.EndDetailType == HeelDetailTypes.LegDown;

        /// <summary>
        /// Shows the offset rows only for OffsetEndVertical with ExtendVertical off; for example,
        /// switching ExtendVertical to yes hides both OffsetDistance and OffsetFrom, which both use
        /// this flag.
        /// </summary>
        [Browsable(false)]
        public bool DisplayOffsetDist =>
            ContainedProperties.EndDetailType == HeelDetailTypes.OffsetEndVertical &&
            !ContainedProperties.ExtendVertical;

        /// <summary>
        /// ExtendVertical and IncludeWeb appear only for the OffsetEndVertical heel type.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplayExtendVertical =>
            ContainedProperties.EndDetailType == HeelDetailTypes.OffsetEndVertical;

        [Browsable(false)]
        public bool ShouldDisplayIncludeWeb =>
            ContainedProperties.EndDetailType == HeelDetailTypes.OffsetEndVertical;

        /// <summary>
        /// True for every heel type except OffsetEndVertical, LegDown and Custom;
        /// ShouldDisplayReductionDistance also builds on this flag.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplayNonEndVerticalHeelType =>
            ContainedProperties.EndDetailType != HeelDetailTypes.OffsetEndVertical &&
            ContainedProperties.EndDetailType != HeelDetailTypes.LegDown &&
            ContainedProperties.EndDetailType != HeelDetailTypes.Custom;

        /// <summary>
        /// Only the partial slider types have a length row; FullTCSlider, FullBCSlider and the web
        /// sliders never show it.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplaySliderLength =>
            ContainedProperties.EndDetailType == HeelDetailTypes.PartialBCSlider ||
            ContainedProperties.EndDetailType == HeelDetailTypes.PartialTCSlider;

        /// <summary>
        /// Both conditions must hold, for example Wedge with TaperCut shows the row, while
        /// OffsetEndVertical with TaperCut does not, because the first flag is false.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplayReductionDistance =>
            ShouldDisplayNonEndVerticalHeelType &&
            (ContainedProperties.NonEndVerticalHeelType == NonEndVerticalHeelTypes.TaperCut ||
             ContainedProperties.NonEndVerticalHeelType == NonEndVerticalHeelTypes.ButterflyCut);

        [Browsable(false)]
        public override bool ShouldDisplayEndMemberMaterial
        {
            get
            {
                // When the inherited ShouldDisplayDynamicMemberMaterials is true, this and the
                // slider and wedge material rows are all hidden whatever the heel type.
                if (ShouldDisplayDynamicMemberMaterials) 
                {
                    return false;
                }
                // Only OffsetEndVertical and LegDown show the end member material row.
                return ContainedProperties.EndDetailType == HeelDetailTypes.OffsetEndVertical ||
                       ContainedProperties.EndDetailType == HeelDetailTypes.LegDown;
            }
        }

        [Browsable(false)]
        public bool ShouldDisplaySliderMaterial
        {
            get
            {
                if (ShouldDisplayDynamicMemberMaterials) 
                {
                    return false;
                }
                // The same six slider types that make HeelMemberMat read SliderMaterial.
                return ContainedProperties.EndDetailType == HeelDetailTypes.PartialBCSlider ||
                       ContainedProperties.EndDetailType == HeelDetailTypes.FullBCSlider ||
                       ContainedProperties.EndDetailType == HeelDetailTypes.PartialTCSlider ||
                       ContainedProperties.EndDetailType == HeelDetailTypes.FullTCSlider ||
                       ContainedProperties.EndDetailType == HeelDetailTypes.FullTopWebSlider ||
                       ContainedProperties.EndDetailType == HeelDetailTypes.FullBottomWebSlider; 
            }
        }

        [Browsable(false)]
        public bool ShouldDisplayWedgeMaterial 
        { 
            get
            {
                if(ShouldDisplayDynamicMemberMaterials) 
                {
                    return false;
                }
                // Only the Wedge type shows this row, even though HeelMemberMat also reads
                // WedgeMaterial for the types that reach its default branch.
                return ContainedProperties.EndDetailType == HeelDetailTypes.Wedge;
            }
        }

        /// <summary>
        /// Requires both the ROOF program configuration and a heel type of Auto or Wedge.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplayUseFourSidedWedge =>
            ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ROOF) &&
            (ContainedProperties.EndDetailType == HeelDetailTypes.Auto ||
             ContainedProperties.EndDetailType == HeelDetailTypes.Wedge);

        /// <summary>
        /// Drives the five box gutter rows: width, depth, parapet height, run diagonal web through,
        /// and place filler web.
        /// </summary>
        [Browsable(false)]
        public bool DisplayBoxGutterWithWebProperties =>
            ContainedProperties.EndDetailType == HeelDetailTypes.BoxGutterWithWeb;

        [Browsable(false)]
        public override string CategoryName => Strings.Text(Strings.ID.HEELDETAIL_PROPERTIES_CATEGORY_NAME);

        /// <summary>
        /// Read by every padded display name, so setting it changes all row labels in this
        /// category.
        /// </summary>
        [Browsable(false)]
        public override int CategorySortHint
        {
            get { return _categorySortHint; }
            set { _categorySortHint = value; }
        }

        /// <summary>
        /// Each of these label properties passes a string ID plus CategorySortHint to
        /// PadDisplayName and is bound by name through a DynamicDisplayName attribute on the
        /// matching row.
        /// </summary>
        [Browsable(false)]
        public string HeelDetailDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.HYD_HEEL_TYPE_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string ExtendVerticalDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.HEELDETAIL_PROPERTIES_EXTEND_VERTICAL_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string IncludeWebDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.HEELDETAIL_PROPERTIES_INCLUDE_WEB_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string NonEndVerticalHeelTypeDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.HEELDETAIL_PROPERTIES_NON_END_VERTICAL_HEEL_TYPE_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string SliderLengthDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.HEELDETAIL_PROPERTIES_SLIDER_LENGTH_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string OffsetDistanceDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.ENDDETAIL_OFFSET_DISTANCE_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string OffsetFromDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.ENDDETAIL_OFFSET_FROM_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string ReductionDistanceDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.HEELDETAIL_PROPERTIES_REDUCTION_DISTANCE_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string SliderMemberMaterialDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.HEELDETAIL_PROPERTIES_SLIDER_MEMBER_MATERIAL_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string WedgeMaterialDisplayName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.HEELDETAIL_PROPERTIES_WEDGE_MATERIAL_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string UseFourSidedWedgeName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.HEELDETAIL_PROPERTIES_USE_FOUR_SIDED_WEDGE_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string BoxGutterWidthName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.ENDDETAIL_BOX_GUTTER_WIDTH_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string BoxGutterDepthName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.ENDDETAIL_BOX_GUTTER_DEPTH_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string ParapetHeightName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.DETAIL_ENDTYPE_PARAPET_HEIGHT_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string RunDiagonalWebThroughName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.DETAIL_ENDTYPE_RUN_DIAGONAL_WEB_THROUGH_DISPLAY_NAME, CategorySortHint);

        [Browsable(false)]
        public string PlaceFillerWebName =>
            RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.DETAIL_ENDTYPE_PLACE_FILLER_WEB_DISPLAY_NAME, CategorySortHint);

        /// <summary>
        /// SortHint 0 puts the heel type first, and RefreshProperties.All makes the grid query
        /// every property again after a change, because most row visibility depends on this value.
        /// </summary>
        [SortHint(0)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(HeelDetailDisplayName))]
        [LocDescription(Strings.ID.HYD_HEEL_TYPE_DESCRIPTION)]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayHeelDetail
        {
            get
            {
                // The inherited DetailTypePicker builds the list with the current EndDetailType
                // selected; entries are then removed according to the program configuration.
                var picker = DetailTypePicker(ContainedProperties.EndDetailType);

                // Outside ROOF, BoxGutterWithWeb and FullTopWebSlider are removed; outside FLOOR,
                // FullBottomWebSlider is removed, so a configuration that is neither loses all
                // three.
                if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ROOF))
                {
                    RemoveEnumIfExists(picker, HeelDetailTypes.BoxGutterWithWeb);
                    RemoveEnumIfExists(picker, HeelDetailTypes.FullTopWebSlider);
                }

                if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.FLOOR))
                {
                    RemoveEnumIfExists(picker, HeelDetailTypes.FullBottomWebSlider);
                }

                return picker;
            }

            set
            {
                // The new type is stored before the two calls so that both read the value just
                // chosen.
                ContainedProperties.EndDetailType = (HeelDetailTypes)value.CurrentData;
                OnIsCustomDetailChange();
                UpdateLocalProperties(ContainedProperties);
            }
        }
        /// <summary>
        /// Removes one enum entry from the picker, doing nothing when IndexOf returns a negative
        /// index. If the entry is selected, selection moves to index 0 first; for example, with
        /// entries A, B, C and C current, index 2 is found, current becomes 0 and C is removed,
        /// leaving A selected.
        /// </summary>
        private static void RemoveEnumIfExists(EnumPicker picker, Enum en)
        {
            var foundIdx = picker.IndexOf(en);
            if (foundIdx >= 0)
            {
                if (foundIdx == picker.CurrentIndex)
                {
                    picker.CurrentIndex = 0;
                }
                picker.RemoveAt(foundIdx);
            }
        }

        [SortHint(5)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(ExtendVerticalDisplayName))]
        [LocDescription(Strings.ID.ENDDETAIL_EXTEND_VERTICAL_DESCRIPTION)]
        [DynamicBrowsable(nameof(ShouldDisplayExtendVertical))]
        public YesNo DisplayExtendVertical
        {
            // Each getter builds a fresh editor value from the current setting, so the grid never
            // holds a reference into ContainedProperties.
            get { return new YesNo(ContainedProperties.ExtendVertical); }
            set
            {
                // Same write-back pattern as the rows below: store the edited value, then call
                // UpdateLocalProperties with the contained settings.
                ContainedProperties.ExtendVertical = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(10)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(IncludeWebDisplayName))]
        [LocDescription(Strings.ID.ENDDETAIL_INCLUDE_WEB_DESCRIPTION)]
        [DynamicBrowsable(nameof(ShouldDisplayIncludeWeb))]
        public YesNo DisplayIncludeWeb
        {
            get { return new YesNo(ContainedProperties.IncludeWeb); }
            set
            {
                ContainedProperties.IncludeWeb = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }


        [SortHint(15)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(NonEndVerticalHeelTypeDisplayName))]
        [LocDescription(Strings.ID.ENDDETAIL_NON_END_VERTICAL_HEEL_TYPE_DESCRIPTION)]
        [DynamicBrowsable(nameof(ShouldDisplayNonEndVerticalHeelType))]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayNonEndVerticalHeelType
        {
            get
            {
                return new EnumPicker(ContainedProperties.NonEndVerticalHeelType);
            }

            set
            {
                ContainedProperties.NonEndVerticalHeelType = (NonEndVerticalHeelTypes)value.CurrentData;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(20)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(SliderLengthDisplayName))]
        [LocDescription(Strings.ID.ENDDETAIL_SLIDER_LENGTH_DESCRIPTION)]
        [DynamicBrowsable(nameof(ShouldDisplaySliderLength))]
        public Distance DisplaySliderLength
        {
            // The allowed range runs from 0 up to 10 in Units.LengthUnits.IF, turned into internal
            // units by DistanceToInternal; offset distance and reduction distance use the same
            // bounds.
            get { return new Distance(ContainedProperties.SliderLength, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(10, Units.LengthUnits.IF) ); }
            set
            {
                ContainedProperties.SliderLength = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(25)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(OffsetDistanceDisplayName))]
        [LocDisplayName(Strings.ID.ENDDETAIL_OFFSET_DISTANCE_DISPLAY_NAME)]
        [DynamicBrowsable(nameof(DisplayOffsetDist))]
        public Distance DisplayOffsetDistance
        {
            get { return new Distance(ContainedProperties.OffsetDistance, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(10, Units.LengthUnits.IF) ); }
            set
            {
                ContainedProperties.OffsetDistance = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(27)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(OffsetFromDisplayName))]
        [LocDescription(Strings.ID.ENDDETAIL_OFFSET_FROM_DESCRIPTION)]
        [DynamicBrowsable(nameof(DisplayOffsetDist))]
        public EnumPicker DisplayOffsetFrom
        {
            get { return new EnumPicker(ContainedProperties.OffsetFrom); }
            set
            {
                // The picker's CurrentData is cast back to OffsetFromDetailTypes, so it must hold
                // a value of that enum.
                ContainedProperties.OffsetFrom = (OffsetFromDetailTypes)value.CurrentData;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(30)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(ReductionDistanceDisplayName))]
        [LocDescription(Strings.ID.HEELDETAIL_PROPERTIES_REDUCTION_DISTANCE_DESCRIPTION)]
        [DynamicBrowsable(nameof(ShouldDisplayReductionDistance))]
        public Distance DisplayReductionDistance
        {
            get { return new Distance(ContainedProperties.ReductionDistance, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(10, Units.LengthUnits.IF) ); }
            set
            {
                ContainedProperties.ReductionDistance = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(35)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(SliderMemberMaterialDisplayName))]
        [LocDescription(Strings.ID.HEELDETAIL_PROPERTIES_SLIDER_MEMBER_MATERIAL_DESCRIPTION)]
        [DynamicBrowsable(nameof(ShouldDisplaySliderMaterial))]
        public DisplayNonDesignMaterial DisplaySliderMemberMaterial
        {
            // The material editor is built from the slider selection and the inherited
            // FacilityAccessor; the setter keeps only the MaterialSelection of the edited value.
            get { return new DisplayNonDesignMaterial(ContainedProperties.SliderMaterial, FacilityAccessor); }
            set
            {
                ContainedProperties.SliderMaterial = value.MaterialSelection;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(40)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(WedgeMaterialDisplayName))]
        [LocDescription(Strings.ID.HEELDETAIL_PROPERTIES_WEDGE_MATERIAL_DESCRIPTION)]
        [DynamicBrowsable(nameof(ShouldDisplayWedgeMaterial))]
        public DisplayNonDesignMaterial DisplayWedgeMaterialMaterial
        {
            // Same pattern as the slider material, applied to WedgeMaterial.
            get { return new DisplayNonDesignMaterial(ContainedProperties.WedgeMaterial, FacilityAccessor); }
            set
            {
                ContainedProperties.WedgeMaterial = value.MaterialSelection;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(45)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(UseFourSidedWedgeName))]
        [LocDescription(Strings.ID.HEELDETAILS_PROPERTIES_USE_FOUR_SIDED_WEDGE_DESCRIPTION)]
        [DynamicBrowsable(nameof(ShouldDisplayUseFourSidedWedge))]
        public YesNo DisplayUseFourSidedWedge
        {
            get { return new YesNo(ContainedProperties.UseFourSidedWedge); }
            set
            {
                ContainedProperties.UseFourSidedWedge = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(50)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(BoxGutterWidthName))]
        [LocDescription(Strings.ID.ENDDETAIL_BOX_GUTTER_WIDTH_DESCRIPTION)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public Distance DisplayBoxGutterWidth
        {
            // Width runs from 0 up to 1000 CM converted to internal units, while depth and parapet
            // height take their maximums from RoofDetailUtil.
            get { return new Distance(ContainedProperties.BoxGutterWidth, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(1000, Units.LengthUnits.CM)); }
            set
            {
                ContainedProperties.BoxGutterWidth = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(55)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(BoxGutterDepthName))]
        [LocDescription(Strings.ID.ENDDETAIL_BOX_GUTTER_DEPTH_DESCRIPTION)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public Distance DisplayBoxGutterDepth
        {
            get { return new Distance(ContainedProperties.BoxGutterDepth, 0f, RoofDetailUtil.BoxGutterDepthMax); }
            set
            {
                ContainedProperties.BoxGutterDepth = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(60)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(ParapetHeightName))]
        [LocDescription(Strings.ID.DETAIL_ENDTYPE_PARAPET_HEIGHT_DESCRIPTION)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public Distance DisplayParapetHeight
        {
            get { return new Distance(ContainedProperties.ParapetHeight, 0f, RoofDetailUtil.ParapetHeightMax); }
            set
            {
                ContainedProperties.ParapetHeight = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(65)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(RunDiagonalWebThroughName))]
        [LocDescription(Strings.ID.DETAIL_ENDTYPE_RUN_DIAGONAL_WEB_THROUGH_DESCRIPTION)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public YesNo DisplayRunDiagonalWebThrough
        {
            get { return new YesNo(ContainedProperties.RunDiagonalWebThrough); }
            set
            {
                ContainedProperties.RunDiagonalWebThrough = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [SortHint(70)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [DynamicDisplayName(nameof(PlaceFillerWebName))]
        [LocDescription(Strings.ID.DETAIL_ENDTYPE_PLACE_FILLER_WEB_DESCRIPTION)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public YesNo DisplayPlaceFillerWeb
        {
            // The filler web row reads and writes PlaceBoxGutterFillerWeb.
            get { return new YesNo(ContainedProperties.PlaceBoxGutterFillerWeb); }
            set
            {
                ContainedProperties.PlaceBoxGutterFillerWeb = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            // Returns the contained settings instance itself, so callers that change it change
            // what this object shows.
            return ContainedProperties;
        }

        /// <summary>
        /// The property name and the type name both return the same localized category text.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.HEELDETAIL_PROPERTIES_CATEGORY_NAME);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.HEELDETAIL_PROPERTIES_CATEGORY_NAME);

        public override SettingCategory SettingDefaultCategory => DefaultSettingCategories.RoofTrussDetail;

        /// <summary>
        /// Only forwards to the base value; Browsable(false) keeps this flag from showing up as a
        /// grid row.
        /// </summary>
        [Browsable(false)]
        public override bool Browsable 
        { 
            get => base.Browsable; 
            set => base.Browsable = value; 
        }
    }
}
