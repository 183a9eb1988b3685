using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Units = Daldaren.Shared.Units;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Utilities;
using Daldaren;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Used so that we are not working with the same part of memory
    /// </summary>
    [Serializable]
    public class DisplayHeelDetailProperties : DisplayEndDetailPropertiesBase,
        LormeNix.ModeledTruss.Details.IRoofHeelEndData,
        IDisplayHeelDetailProperties
    {
        /// <summary>
        /// Starts from a freshly constructed HeelDetailProperties, so categorySortHint keeps its
        /// default of 1 and slider length editing stays allowed.
        /// </summary>
        public DisplayHeelDetailProperties()
            : base(new HeelDetailProperties())
        {
        }

        /// <summary>
        /// Wraps a new HeelDetailProperties built from the other display object's contained
        /// properties rather than that instance itself. AllowSliderLengthEdit, MinSliderLength and
        /// the sort hints are not taken from dispProps and start at their field defaults.
        /// </summary>
        public DisplayHeelDetailProperties(DisplayHeelDetailProperties dispProps)
            : base(new HeelDetailProperties(dispProps.ContainedProperties))
        {
        }

        /// <summary>
        /// Wraps a new HeelDetailProperties built from props rather than props itself, so later
        /// edits made through this object land on that new instance and not on the caller's.
        /// </summary>
        public DisplayHeelDetailProperties(HeelDetailProperties props)
            : base(new HeelDetailProperties(props))
        {
        }

        /// <summary>
        /// Stores the sort hints and the materials category name that the DynamicCategorySortHint
        /// attributes below look up by property name. The variables category values go to the base
        /// constructor.
        /// </summary>
        public DisplayHeelDetailProperties(HeelDetailProperties props, int categorySortHint, Strings.ID variablesCategoryName, int variablesSortHint, Strings.ID materialsCategoryName, int materialsCategorySortHint)
            : base(new HeelDetailProperties(props), variablesCategoryName, variablesSortHint)
        {
            this.categorySortHint = categorySortHint;
            this.MaterialsCategoryName = materialsCategoryName;
            this.MaterialsCategorySortHint = materialsCategorySortHint;
        }

        /// <summary>
        /// Casts the inherited containedProperties field with "as", so the getter yields null if
        /// that field holds some other type. Most members below read the wrapped data through this
        /// getter.
        /// </summary>
        [Browsable(false)]
        public HeelDetailProperties ContainedProperties
        {
            get
            {
                return containedProperties as HeelDetailProperties;
            }
            set
            {
                containedProperties = value;
            }
        }

        /// <summary>
        /// Goes through GetBaseProperties, so each read also runs HandleVariableValueChange before
        /// the wrapped properties are returned.
        /// </summary>
        [Browsable(false)]
        public override IRoofTrussDetailProperty ContainedDetailProperties
        {
            get
            {
                return (IRoofTrussDetailProperty)GetBaseProperties();
            }
        }

        /// <summary>
        /// Chooses which stored material selection counts as the heel member. Slider details use
        /// SliderMaterial; OffsetEndVertical, LegDown and BoxGutterWithWeb use EndMemberMaterial.
        /// Every other type, including Auto, Wedge, None and Custom, falls to WedgeMaterial. The
        /// selected inventory material is then passed to SuiteHelpers.Materials.GetMaterial to
        /// produce the IMaterial returned.
        /// </summary>
        [Browsable(false)]
        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial HeelMemberMat
        {
            get
            {
                IInventoryMaterial material;

                switch (ContainedProperties.EndDetailType)
                {
                    case HeelDetailTypes.PartialTCSlider:
                    case HeelDetailTypes.FullTCSlider:
                    case HeelDetailTypes.PartialBCSlider:
                    case HeelDetailTypes.FullBCSlider:
                    case HeelDetailTypes.FullTopWebSlider:
                    case HeelDetailTypes.FullBottomWebSlider:
                        material = ContainedProperties.SliderMaterial.MaterialSelection.SelectedInventoryMaterial;
                        break;
                    case HeelDetailTypes.OffsetEndVertical:
                    case HeelDetailTypes.LegDown:
                    case HeelDetailTypes.BoxGutterWithWeb:
                        material = ContainedProperties.EndMemberMaterial.MaterialSelection.SelectedInventoryMaterial;
                        break;
                    default:
                        material = ContainedProperties.WedgeMaterial.MaterialSelection.SelectedInventoryMaterial;
                        break;
                }

                return SuiteHelpers.Materials.GetMaterial(material);
            }
        }

        [Browsable(false)]
        public override bool DisplayLegDownProps
        {
            get
            {
                return ContainedProperties.EndDetailType == HeelDetailTypes.LegDown;
            }
        }

        /// <summary>
        /// The offset distance and offset-from editors, and the matching IRoofHeelEndData values,
        /// apply only to an OffsetEndVertical detail that does not extend the vertical. For
        /// example, switching ExtendVertical on hides both editors and makes EndOffsetDistance
        /// report 0.
        /// </summary>
        [Browsable(false)]
        public bool DisplayOffsetDist
        {
            get
            {
                return ContainedProperties.EndDetailType == HeelDetailTypes.OffsetEndVertical && !ContainedProperties.ExtendVertical;
            }
        }

        [Browsable(false)]
        public bool DisplayBoxGutterWithWebProperties
        {
            get
            {
                // Driven by the stored UseBoxGutterWithWebProperties flag, not by EndDetailType
                // being BoxGutterWithWeb. This flag gates all five box gutter editors and the
                // matching interface members.
                return ContainedProperties.UseBoxGutterWithWebProperties;
            }
        }

        /// <summary>
        /// These visibility flags defer to the matching Uses* property of the wrapped object. The
        /// interface members below reuse them, so hidden settings are not reported to the model.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplayExtendVertical
        {
            get
            {
                return ContainedProperties.UsesExtendVertical;
            }
        }

        [Browsable(false)]
        public bool ShouldDisplayIncludeWeb
        {
            get
            {
                return ContainedProperties.UsesIncludeWeb;
            }
        }

        [Browsable(false)]
        public bool ShouldDisplayNonEndVerticalHeelType
        {
            get
            {
                return ContainedProperties.UsesNonEndVerticalHeelType;
            }
        }

        /// <summary>
        /// Both conditions must hold. With AllowSliderLengthEdit set to false, the slider length
        /// editor is hidden and IRoofHeelEndData.SliderLength reports 0, even when the detail type
        /// uses a slider length.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplaySliderLength
        {
            get
            {
                return AllowSliderLengthEdit && ContainedProperties.UsesSliderLength;
            }
        }

        [Browsable(false)]
        public bool ShouldDisplayReductionDistance
        {
            get
            {
                return ContainedProperties.UsesReductionDistance;
            }
        }

        /// <summary>
        /// This property applies if ShouldDisplayMemberMaterials is true.
        /// </summary>
        [Browsable(false)]
        public override bool ShouldDisplayEndMemberMaterial
        {
            get
            {
                // Dynamic member materials take precedence: when they are shown, this fixed editor
                // is hidden whatever the detail type.
                if (ShouldDisplayDynamicMemberMaterials)
                {
                    return false;
                }

                // Outside the properties view the editor is also hidden. Only after both checks
                // pass does the detail type's own flag decide.
                if (!ViewedAsProperties)
                {
                    return false;
                }

                return ContainedProperties.UsesEndMemberMaterial;
            }
        }

        /// <summary>
        /// This property applies if ShouldDisplayMemberMaterials is true.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplaySliderMaterial
        {
            get
            {
                if (ShouldDisplayDynamicMemberMaterials)
                {
                    return false;
                }

                if (!ViewedAsProperties)
                {
                    return false;
                }

                // Same gating order as ShouldDisplayEndMemberMaterial, ending in the slider
                // material flag.
                return ContainedProperties.UsesSliderMaterial;
            }
        }

        /// <summary>
        /// This property applies if ShouldDisplayMemberMaterials is true.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplayWedgeMaterial
        {
            get
            {
                if (ShouldDisplayDynamicMemberMaterials)
                {
                    return false;
                }

                if (!ViewedAsProperties)
                {
                    return false;
                }

                // Same gating order again, ending in the wedge material flag.
                return ContainedProperties.UsesWedgeMaterial;
            }
        }

        /// <summary>
        /// Queried from ProgramConfiguration on each access rather than cached, so the detail list
        /// reflects the configuration that is current when the picker is built.
        /// </summary>
        private bool IsAsiaPacific
        {
            get
            {
                return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);
            }
        }

        private bool IsNewZealand
        {
            get
            {
                return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NewZealand);
            }
        }

        /// <summary>
        /// Shares the AllowSliderLengthEdit switch with the slider length editor, so turning slider
        /// length editing off also hides the four-sided wedge editor.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplayUseFourSidedWedge
        {
            get
            {
                return AllowSliderLengthEdit && ContainedProperties.UsesUseFourSidedWedge;
            }
        }

        #region Properties

        /// <summary>
        /// Set by callers; it is held on this display object, not in HeelDetailProperties. Display
        /// objects built through the constructors therefore start with it at true.
        /// </summary>
        [Browsable(false)]
        public bool AllowSliderLengthEdit
        {
            get
            {
                return this.allowSliderLengthEdit;
            }
            set
            {
                this.allowSliderLengthEdit = value;
            }
        }

        #endregion properties

        #region Fields

        /// <summary>
        /// Defaults to true, so the slider length and four-sided wedge editors can show unless a
        /// caller turns this off.
        /// </summary>
        private bool allowSliderLengthEdit = true;
        /// <summary>
        /// Returned by CategorySortHint, which the DynamicCategorySortHint attributes read. The
        /// six-argument constructor overwrites it.
        /// </summary>
        private int categorySortHint = 1;
        /// <summary>
        /// Left at 0 until a caller sets MinSliderLength. It is passed to the slider length
        /// Distance editor and also serves as the floor applied by IRoofHeelEndData.SliderLength.
        /// </summary>
        private float minSliderLength;

        #endregion fields

        #region Category hint set up

        /// <summary>
        /// Fixed to the heel edge type string ID. Unlike CategorySortHint, it has no setter.
        /// </summary>
        [Browsable(false)]
        public override Strings.ID CategoryName
        {
            get
            {
                return Strings.ID.IDS_RoofHeelDetail_Heel_EdgeType;
            }
        }

        [Browsable(false)]
        public override int CategorySortHint
        {
            get
            {
                return this.categorySortHint;
            }
            set
            {
                this.categorySortHint = value;
            }
        }

        /// <summary>
        /// Also held only on this display object. While it stays 0, no floor above zero applies to
        /// the slider length reported to the model.
        /// </summary>
        [Browsable(false)]
        public float MinSliderLength
        {
            get
            {
                return this.minSliderLength;
            }

            set
            {
                this.minSliderLength = value;
            }
        }
        #endregion Category hint set up

        #region Display Properties


        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after a new detail is
        /// picked, so the DynamicBrowsable visibility checks below are evaluated again for the new
        /// type. The attribute arguments name properties as strings, so renaming one of them breaks
        /// the lookup without a compile error.
        /// </summary>
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [RefreshProperties(RefreshProperties.All)]
        [SortHint(0)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_DetailType)]
        [LocDescription(Strings.ID.IDS_RoofTrussDetailProperty_DetailType_Desc)]
        public DetailPicker DisplayHeelDetail
        {
            get
            {
                // Rebuilt on every read, so the offered list follows the current configuration and
                // custom templates each time.
                return CreateDetailPicker();
            }
            set
            {
                // A standard identifier carries its own HeelDetailTypes value; any other
                // identifier is treated as a custom detail template.
                DetailIdentifier detailID = value.Detail;
                if (detailID is StandardHeelDetailIdentifier)
                {
                    ContainedProperties.EndDetailType = ((StandardHeelDetailIdentifier)detailID).DetailType;
                    // Leaving LegDown calls ClearLegDown, while choosing LegDown calls
                    // ResetLegdownProperties instead.
                    if (ContainedProperties.EndDetailType != HeelDetailTypes.LegDown)
                    {
                        ClearLegDown();
                    }
                    else
                    {
                        ContainedProperties.ResetLegdownProperties();
                    }
                }
                else
                {
                    // A custom choice resets the wrapped properties through
                    // InitializeDefaultValues. Only the template's name is used afterwards, when
                    // it is passed to OnIsCustomDetailChange.
                    ContainedProperties.EndDetailType = HeelDetailTypes.Custom;
                    ContainedProperties.InitializeDefaultValues();
                }

                // Runs after either branch with the picked detail's name. DeleteHeelMember passes
                // null through the same hook.
                OnIsCustomDetailChange(value.Detail.DetailName);
            }
        }

        /// <summary>
        /// Builds the picker entries in display order, with region-dependent entries slotted
        /// between the fixed ones. In a configuration that is neither AsiaPacific nor NewZealand,
        /// the standard part is nine entries: Auto, EndVertical, LegDown, Wedge, PartialTCSlider,
        /// FullTCSlider, PartialBCSlider, FullBCSlider and None. Under NewZealand alone,
        /// FullTCSlider and FullBCSlider drop out and FullBottomWebSlider appears, leaving eight.
        /// AddCustomDetailTemplates then runs on the list after None.
        /// </summary>
        private List<DetailIdentifier> CreateDetailIdentifierList()
        {
            List<DetailIdentifier> detailNames = new List<DetailIdentifier>();

            detailNames.Add(StandardHeelDetailIdentifier.Auto);
            detailNames.Add(StandardHeelDetailIdentifier.EndVertical);
            detailNames.Add(StandardHeelDetailIdentifier.LegDown);
            AddDetailIdentifierIfAppropriate(detailNames, StandardHeelDetailIdentifier.BoxGutterWithWeb);
            detailNames.Add(StandardHeelDetailIdentifier.Wedge);
            detailNames.Add(StandardHeelDetailIdentifier.PartialTCSlider);
            AddDetailIdentifierIfAppropriate(detailNames, StandardHeelDetailIdentifier.FullTCSlider);
            AddDetailIdentifierIfAppropriate(detailNames, StandardHeelDetailIdentifier.FullTopWebSlider);
            AddDetailIdentifierIfAppropriate(detailNames, StandardHeelDetailIdentifier.FullBottomWebSlider);
            detailNames.Add(StandardHeelDetailIdentifier.PartialBCSlider);
            AddDetailIdentifierIfAppropriate(detailNames, StandardHeelDetailIdentifier.FullBCSlider);
            detailNames.Add(StandardHeelDetailIdentifier.None);

            AddCustomDetailTemplates(detailNames);

            return detailNames;
        }

        /// <summary>
        /// Adds the identifier only when its type's regional rule passes. BoxGutterWithWeb and
        /// FullTopWebSlider need AsiaPacific; FullBottomWebSlider needs NewZealand; FullTCSlider
        /// and FullBCSlider are left out under NewZealand. An identifier of any other type matches
        /// no case and is not added, so unconditional entries use List.Add directly.
        /// </summary>
        private void AddDetailIdentifierIfAppropriate(List<DetailIdentifier> identifierList,
            StandardHeelDetailIdentifier detailIdentifier)
        {
            switch (detailIdentifier.DetailType)
            {
                case HeelDetailTypes.BoxGutterWithWeb:
                case HeelDetailTypes.FullTopWebSlider:
                    if (IsAsiaPacific)
                    {
                        identifierList.Add(detailIdentifier);
                    }
                    break;
                case HeelDetailTypes.FullBottomWebSlider:
                    if (IsNewZealand)
                    {
                        identifierList.Add(detailIdentifier);
                    }
                    break;
                case HeelDetailTypes.FullTCSlider:
                case HeelDetailTypes.FullBCSlider:
                    if (!IsNewZealand)
                    {
                        identifierList.Add(detailIdentifier);
                    }
                    break;
            }
        }

        /// <summary>
        /// Selects the entry for the stored EndDetailType, while the picker still receives the full
        /// list built above.
        /// </summary>
        internal override DetailPicker CreateDetailPicker()
        {
            List<DetailIdentifier> allDetailNames = CreateDetailIdentifierList();

            switch (ContainedProperties.EndDetailType)
            {
                case HeelDetailTypes.Auto:
                    return new DetailPicker(StandardHeelDetailIdentifier.Auto, allDetailNames);
                case HeelDetailTypes.OffsetEndVertical:
                    return new DetailPicker(StandardHeelDetailIdentifier.EndVertical, allDetailNames);
                case HeelDetailTypes.LegDown:
                    return new DetailPicker(StandardHeelDetailIdentifier.LegDown, allDetailNames);
                case HeelDetailTypes.Wedge:
                    return new DetailPicker(StandardHeelDetailIdentifier.Wedge, allDetailNames);
                case HeelDetailTypes.BoxGutterWithWeb:
                    return new DetailPicker(StandardHeelDetailIdentifier.BoxGutterWithWeb, allDetailNames);
                case HeelDetailTypes.PartialTCSlider:
                    return new DetailPicker(StandardHeelDetailIdentifier.PartialTCSlider, allDetailNames);
                case HeelDetailTypes.FullTCSlider:
                    return new DetailPicker(StandardHeelDetailIdentifier.FullTCSlider, allDetailNames);
                case HeelDetailTypes.FullTopWebSlider:
                    return new DetailPicker(StandardHeelDetailIdentifier.FullTopWebSlider, allDetailNames);
                case HeelDetailTypes.PartialBCSlider:
                    return new DetailPicker(StandardHeelDetailIdentifier.PartialBCSlider, allDetailNames);
                case HeelDetailTypes.FullBCSlider:
                    return new DetailPicker(StandardHeelDetailIdentifier.FullBCSlider, allDetailNames);
                case HeelDetailTypes.FullBottomWebSlider:
                    return new DetailPicker(StandardHeelDetailIdentifier.FullBottomWebSlider, allDetailNames);
                case HeelDetailTypes.Custom:
                    // A custom detail is found by matching names against the list, so its template
                    // has to be among the entries AddCustomDetailTemplates added. With no
                    // CustomDetailData, an empty name is matched. When no entry matches,
                    // FirstOrDefault hands the picker a null selection.
                    string detailName = containedProperties.CustomDetailData == null ? string.Empty : containedProperties.CustomDetailData.DetailName;
                    return new DetailPicker(allDetailNames.Where(identifier => identifier.DetailName == detailName).FirstOrDefault(), allDetailNames);
                case HeelDetailTypes.None:
                    return new DetailPicker(StandardHeelDetailIdentifier.None, allDetailNames);
                // Any type not handled above is shown as Auto.
                default:
                    return new DetailPicker(StandardHeelDetailIdentifier.Auto, allDetailNames);
            }
        }

        /// <summary>
        /// Toggling this also decides whether the offset editors apply, because DisplayOffsetDist
        /// requires ExtendVertical to be false.
        /// </summary>
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_EndVertical_ExtendVertical)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_ExtendVertical_Desc)]
        [SortHint(5)]
        [DynamicBrowsable("ShouldDisplayExtendVertical")]
        public YesNo DisplayExtendVertical
        {
            get
            {
                // YesNo wraps the bool for the grid, and the setter unwraps it again through
                // Value.
                return new YesNo(ContainedProperties.ExtendVertical);
            }
            set
            {
                ContainedProperties.ExtendVertical = value.Value;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_IncludeWeb)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_IncludeWeb_Desc)]
        [SortHint(10)]
        [DynamicBrowsable("ShouldDisplayIncludeWeb")]
        public YesNo DisplayIncludeWeb
        {
            get
            {
                return new YesNo(ContainedProperties.IncludeWeb);
            }
            set
            {
                ContainedProperties.IncludeWeb = value.Value;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_NonEndVertical_HeelProperty)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_NonEndVertical_Desc)]
        [SortHint(15)]
        [DynamicBrowsable("ShouldDisplayNonEndVerticalHeelType")]
        public EnumPicker DisplayNonEndVerticalHeelType
        {
            get
            {
                return new EnumPicker(ContainedProperties.NonEndVerticalHeelType);
            }
            set
            {
                // The picker's CurrentData is cast back to NonEndVerticalHeelTypes, so it has to
                // hold a value of that enum.
                ContainedProperties.NonEndVerticalHeelType = (NonEndVerticalHeelTypes)value.CurrentData;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(20)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_SliderLength)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_SliderLength_Desc)]
        [DynamicBrowsable("ShouldDisplaySliderLength")]
        public Distance DisplaySliderLength
        {
            get
            {
                // Built from the stored length together with MinSliderLength and a 10-inch figure
                // converted by DistanceToInternal; the interface members below convert the same
                // stored lengths with DistanceToSuite. The setter stores Value as given. The
                // minimum is applied only when IRoofHeelEndData.SliderLength is read.
                return new Distance(ContainedProperties.SliderLength, MinSliderLength,
                    UnitsFactory.DefaultInstance.DistanceToInternal(10f, Units.LengthUnits.Inches));
            }
            set
            {
                ContainedProperties.SliderLength = value.Value;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(25)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_OffsetDistance)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_OffsetDistance_Desc)]
        [DynamicBrowsable("DisplayOffsetDist")]
        public Distance DisplayOffsetDistance
        {
            get
            {
                // Same shape as the slider length editor, with 0 in place of MinSliderLength.
                return new Distance(ContainedProperties.OffsetDistance, 0.0f,
                    UnitsFactory.DefaultInstance.DistanceToInternal(10f, Units.LengthUnits.Inches));
            }
            set
            {
                ContainedProperties.OffsetDistance = value.Value;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(27)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_OffsetFrom)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_OffsetFrom_Desc)]
        [DynamicBrowsable("DisplayOffsetDist")]
        public EnumPicker DisplayOffsetFrom
        {
            get
            {
                // IRoofHeelEndData.OffsetFrom later casts this stored OffsetFromDetailTypes value
                // straight to OffsetFromBevel.
                return new EnumPicker(ContainedProperties.OffsetFrom);
            }
            set
            {
                ContainedProperties.OffsetFrom = (OffsetFromDetailTypes)value.CurrentData;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(30)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_ReductionDistance)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_ReductionDistance_Desc)]
        [DynamicBrowsable("ShouldDisplayReductionDistance")]
        public Distance DisplayReductionDistance
        {
            get
            {
                return new Distance(ContainedProperties.ReductionDistance, 0.0f,
                    UnitsFactory.DefaultInstance.DistanceToInternal(10f, Units.LengthUnits.Inches));
            }
            set
            {
                ContainedProperties.ReductionDistance = value.Value;
            }
        }

        /// <summary>
        /// Placed in the materials category through MaterialsCategoryName and
        /// MaterialsCategorySortHint. Its SortHint of 10 therefore orders it among the material
        /// editors, not among the heel settings that share the same hint.
        /// </summary>
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_SliderMaterial)]
        [LocDescription(Strings.ID.IDS_RoofTrussDetailProperty_SliderMaterial_Desc)]
        [SortHint(10)]
        [DynamicCategorySortHint("MaterialsCategoryName", "MaterialsCategorySortHint")]
        [DynamicBrowsable("ShouldDisplaySliderMaterial")]
        public DisplayNonDesignMaterial DisplaySliderMemberMaterial
        {
            get
            {
                // Each read wraps the stored selection in a new DisplayNonDesignMaterial with
                // FacilityAccessor, and the setter keeps only the incoming MaterialSelection.
                return new DisplayNonDesignMaterial(ContainedProperties.SliderMaterial, FacilityAccessor);
            }
            set
            {
                ContainedProperties.SliderMaterial = value.MaterialSelection;
            }
        }

        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_WedgeMaterial)]
        [LocDescription(Strings.ID.IDS_RoofTrussDetailProperty_WedgeMaterial_Desc)]
        [SortHint(15)]
        [DynamicCategorySortHint("MaterialsCategoryName", "MaterialsCategorySortHint")]
        [DynamicBrowsable("ShouldDisplayWedgeMaterial")]
        public DisplayNonDesignMaterial DisplayWedgeMaterialMaterial
        {
            get
            {
                return new DisplayNonDesignMaterial(ContainedProperties.WedgeMaterial, FacilityAccessor);
            }
            set
            {
                ContainedProperties.WedgeMaterial = value.MaterialSelection;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [LocDisplayName(Strings.ID.IDS_RoofHeelDetail_UseFourSidedWedge)]
        [LocDescription(Strings.ID.IDS_RoofHeelDetail_UseFourSidedWedge_Desc)]
        [SortHint(45)]
        [DynamicBrowsable("ShouldDisplayUseFourSidedWedge")]
        public YesNo DisplayUseFourSidedWedge
        {
            get
            {
                return new YesNo(ContainedProperties.UseFourSidedWedge);
            }
            set
            {
                ContainedProperties.UseFourSidedWedge = value.Value;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(50)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_BoxGutterWidth)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_BoxGutterWidth_Desc)]
        [DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
        public Distance DisplayBoxGutterWidth
        {
            get
            {
                // Box gutter width uses 1000 mm converted by DistanceToInternal, where the editors
                // above use 10 inches. Depth and parapet height below take their figures from
                // RoofDetailUtil instead.
                return new Distance(
                    ContainedProperties.BoxGutterWidth, 0.0f, 
                    UnitsFactory.DefaultInstance.DistanceToInternal(1000f, Units.LengthUnits.MM));
            }
            set
            {
                ContainedProperties.BoxGutterWidth = value.Value;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(55)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_BoxGutterDepth)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_BoxGutterDepth_Desc)]
        [DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
        public Distance DisplayBoxGutterDepth
        {
            get
            {
                return new Distance(ContainedProperties.BoxGutterDepth, 0.0f,
                    RoofDetailUtil.BoxGutterDepthMax);
            }
            set
            {
                ContainedProperties.BoxGutterDepth = value.Value;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(60)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_ParapetHeight)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_ParapetHeight_Desc)]
        [DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
        public Distance DisplayParapetHeight
        {
            get
            {
                return new Distance(ContainedProperties.ParapetHeight, 0.0f,
                    RoofDetailUtil.ParapetHeightMax);
            }
            set
            {
                ContainedProperties.ParapetHeight = value.Value;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(65)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_RunDiagWebThrough)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_RunDiagWebThrough_Desc)]
        [DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
        public YesNo DisplayRunDiagonalWebThrough
        {
            get
            {
                return new YesNo(ContainedProperties.RunDiagonalWebThrough);
            }
            set
            {
                ContainedProperties.RunDiagonalWebThrough = value.Value;
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(70)]
        [LocDisplayName(Strings.ID.IDS_RoofTrussDetailProperty_PlaceFillerWeb)]
        [LocDescription(Strings.ID.IDS_RoofTrussHeelDetail_PlaceFillerWeb_Desc)]
        [DynamicBrowsable("DisplayBoxGutterWithWebProperties")]
        public YesNo DisplayPlaceFillerWeb
        {
            get
            {
                return new YesNo(ContainedProperties.PlaceBoxGutterFillerWeb);
            }
            set
            {
                ContainedProperties.PlaceBoxGutterFillerWeb = value.Value;
            }
        }
        #endregion Display Properties

        #region Interface specific impementations
        #region Base Classes and Operators

        /// <summary>
        /// Gets the base props from this instance
        /// </summary>
        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            // Runs HandleVariableValueChange before handing out the wrapped object. Callers
            // reading through this method or ContainedDetailProperties get the object after that
            // step; direct reads of ContainedProperties do not trigger it.
            this.HandleVariableValueChange();
            return this.ContainedProperties;
        }

        /// <summary>
        /// Used as the Name of the property that is being displayed
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                // The name and the type name return the same localized heel edge type text.
                return Strings.Text(Strings.ID.IDS_RoofHeelDetail_Heel_EdgeType);
            }
        }

        /// <summary>
        /// Used as the type of the property that is being displayed
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.IDS_RoofHeelDetail_Heel_EdgeType);
            }
        }

        /// <summary>
        /// This is used to indicate to the settings manager which category this pertains to
        /// </summary>
        public override SettingCategory SettingDefaultCategory
        {
            get
            {
                return DefaultSettingCategories.RoofTrussDetail;
            }
        }

        #endregion Base Classes and Operators

        #region IRoofHeelEndData

        /// <summary>
        /// Use since Data Model can not have a reference to the Contained props
        /// This is casting HeelDetailTypes to RoofHeelEndDetailTypes
        /// </summary>
        LormeNix.ModeledTruss.Details.RoofHeelEndDetailTypes IRoofHeelEndData.EndDetailType
        {
            // OffsetEndVertical becomes Vertical. Custom has no case here, so it falls to the
            // default and is also reported as Vertical, as is any other unlisted type.
            get
            {
                switch (ContainedProperties.EndDetailType)
                {
                    case HeelDetailTypes.Auto:
                        return RoofHeelEndDetailTypes.Auto;
                    case HeelDetailTypes.LegDown:
                        return RoofHeelEndDetailTypes.LegDown;
                    case HeelDetailTypes.OffsetEndVertical:
                        return RoofHeelEndDetailTypes.Vertical;
                    case HeelDetailTypes.BoxGutterWithWeb:
                        return RoofHeelEndDetailTypes.BoxGutterWithWeb;
                    case HeelDetailTypes.Wedge:
                        return RoofHeelEndDetailTypes.Wedge;
                    case HeelDetailTypes.PartialTCSlider:
                        return RoofHeelEndDetailTypes.PartialTCSlider;
                    case HeelDetailTypes.FullTCSlider:
                        return RoofHeelEndDetailTypes.FullTCSlider;
                    case HeelDetailTypes.FullTopWebSlider:
                        return RoofHeelEndDetailTypes.FullTopWebSlider;
                    case HeelDetailTypes.FullBottomWebSlider:
                        return RoofHeelEndDetailTypes.FullBottomWebSlider;
                    case HeelDetailTypes.PartialBCSlider:
                        return RoofHeelEndDetailTypes.PartialBCSlider;
                    case HeelDetailTypes.FullBCSlider:
                        return RoofHeelEndDetailTypes.FullBCSlider;
                    case HeelDetailTypes.None:
                        return RoofHeelEndDetailTypes.None;
                    default:
                        return RoofHeelEndDetailTypes.Vertical;
                }
            }
        }

        /// <summary>
        /// Used as UserData by the Data Model
        /// </summary>
        bool IRoofHeelEndData.ExtendVertical
        {
            get
            {
                // Reports false while the editor is hidden, so an ExtendVertical value stored
                // under another detail type does not reach the model.
                if (!this.ShouldDisplayExtendVertical)
                {
                    return false;
                }

                return ContainedProperties.ExtendVertical;
            }
        }

        /// <summary>
        /// Used as UserData by the Data Model
        /// </summary>
        bool IRoofHeelEndData.IncludeWeb
        {
            get
            {
                if (!this.ShouldDisplayIncludeWeb)
                {
                    return false;
                }

                return ContainedProperties.IncludeWeb;
            }
        }

        /// <summary>
        /// Used as UserData by the Data Model
        /// </summary>
        LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes IRoofHeelEndData.NonEndVerticalHeelType
        {
            get
            {
                // When the setting is hidden, and for any unlisted value, the model receives
                // Standard.
                if (!this.ShouldDisplayNonEndVerticalHeelType)
                {
                    return RoofNonEndVerticalHeelTypes.Standard;
                }

                switch (ContainedProperties.NonEndVerticalHeelType)
                {
                    case NonEndVerticalHeelTypes.Standard:
                        return RoofNonEndVerticalHeelTypes.Standard;
                    case NonEndVerticalHeelTypes.Girder:
                        return RoofNonEndVerticalHeelTypes.Girder;
                    case NonEndVerticalHeelTypes.Birdsmouth:
                        return RoofNonEndVerticalHeelTypes.Birdsmouth;
                    case NonEndVerticalHeelTypes.TaperCut:
                        return RoofNonEndVerticalHeelTypes.TaperCut;
                    case NonEndVerticalHeelTypes.ButterflyCut:
                        return RoofNonEndVerticalHeelTypes.ButterflyCut;
                    default:
                        return RoofNonEndVerticalHeelTypes.Standard;
                }
            }
        }

        /// <summary>
        /// Used as UserData by the Data Model
        /// </summary>
        float IRoofHeelEndData.SliderLength
        {
            get
            {
                // Gated on ShouldDisplaySliderLength, so AllowSliderLengthEdit being false also
                // yields 0 here.
                if (!this.ShouldDisplaySliderLength)
                {
                    return 0.0f;
                }

                //this is to resolve an issue that occurs after we save and re-open a design
                //containedProps.SliderLength is 0.0f and we first need to resolve the minimun
                //that is needed to display and work with it
                if (ContainedProperties.SliderLength < MinSliderLength)
                {
                    // Example: with MinSliderLength at 2 and a stored 0 after reopening, the 2 is
                    // converted with DistanceToSuite and returned, while the stored SliderLength
                    // itself stays 0.
                    return UnitsFactory.DefaultInstance.DistanceToSuite(MinSliderLength);
                }

                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.SliderLength);
            }
        }

        /// <summary>
        /// Used as UserData by the Data Model
        /// </summary>
        float IRoofHeelEndData.EndOffsetDistance
        {
            get
            {
                // Uses the same condition as the offset editors, so with ExtendVertical on the
                // model gets 0 even if a distance was stored.
                if (!this.DisplayOffsetDist)
                {
                    return 0.0f;
                }

                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.OffsetDistance);
            }
        }

        /// <summary>
        /// Used as UserData by the Data Model
        /// </summary>
        LormeNix.ModeledTruss.Details.OffsetFromBevel IRoofHeelEndData.OffsetFrom
        {
            get
            {
                if (!this.DisplayOffsetDist)
                {
                    return LormeNix.ModeledTruss.Details.OffsetFromBevel.None;
                }

                // A direct enum cast by underlying value, so OffsetFromDetailTypes and
                // OffsetFromBevel have to keep matching numeric values for the model to receive
                // the intended member.
                return (LormeNix.ModeledTruss.Details.OffsetFromBevel)ContainedProperties.OffsetFrom;
            }
        }

        /// <summary>
        /// Used as UserData by the Data Model
        /// </summary>
        float IRoofHeelEndData.ReductionDistance
        {
            get
            {
                // Hidden reduction distances report 0; visible ones are converted from the stored
                // value with DistanceToSuite.
                if (!this.ShouldDisplayReductionDistance)
                {
                    return 0.0f;
                }

                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.ReductionDistance);
            }
        }

        /// <summary>
        /// Used as UserData by the Data Model
        /// </summary>
        bool IRoofHeelEndData.UseFourSidedWedge
        {
            get
            {
                return ContainedProperties.UseFourSidedWedge;
            }
        }
        #endregion IRoofHeelEndData

        #region BackToDataModel Methods

        [Browsable(false)]
        public override Guid SettingsID
        {
            get
            {
                return RuntimeSettingTypeIDs.RoofTrussHeelDetailPropertiesID;
            }
        }

        #endregion BackToDataModel Methods
        #endregion Interface specific impementations

        #region IRoofHeelEndData Members
        
        float IRoofHeelEndData.BoxGutterDepth
        {
            get
            {
                // The five box gutter members share the DisplayBoxGutterWithWebProperties gate and
                // report 0 or false when it is off. Distances that pass the gate are converted
                // with DistanceToSuite, like the other lengths above.
                if (!this.DisplayBoxGutterWithWebProperties)
                {
                    return 0.0f;
                }

                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.BoxGutterDepth);
            }
        }
        
        float IRoofHeelEndData.BoxGutterWidth
        {
            get
            {
                if (!this.DisplayBoxGutterWithWebProperties)
                {
                    return 0.0f;
                }

                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.BoxGutterWidth);
            }
        }

        float IRoofHeelEndData.ParapetHeight
        {
            get
            {
                if (!this.DisplayBoxGutterWithWebProperties)
                {
                    return 0.0f;
                }

                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.ParapetHeight);
            }
        }

        bool IRoofHeelEndData.RunDiagonalWebThrough
        {
            get
            {
                if (!this.DisplayBoxGutterWithWebProperties)
                {
                    return false;
                }

                return ContainedProperties.RunDiagonalWebThrough;
            }
        }

        bool IRoofHeelEndData.PlaceBoxGutterFillerWeb
        {
            get
            {
                if (!this.DisplayBoxGutterWithWebProperties)
                {
                    return false;
                }

                return ContainedProperties.PlaceBoxGutterFillerWeb;
            }
        }
        #endregion

        #region IDisplayHeelDetailProperties Members

        /// <summary>
        /// Leaves the heel with no detail. ClearLegDown runs because None is not LegDown, matching
        /// the rule the DisplayHeelDetail setter keeps. The custom detail hook is then told with a
        /// null name.
        /// </summary>
        public void DeleteHeelMember()
        {
            ContainedProperties.EndDetailType = HeelDetailTypes.None;
            ClearLegDown();
            OnIsCustomDetailChange(null);
        }

        public void UpdateHeelDetailProperties(HeelDetailProperties DetailProperties)
        {
             // Replaces the wrapped object with a new HeelDetailProperties built from the
             // argument, so later edits made here do not go to the caller's instance. Unlike the
             // DisplayHeelDetail setter, it calls neither ClearLegDown nor OnIsCustomDetailChange.
             containedProperties = new HeelDetailProperties(DetailProperties);
        }

        #endregion
    }
}
