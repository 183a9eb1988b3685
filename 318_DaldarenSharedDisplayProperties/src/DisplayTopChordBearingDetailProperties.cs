/*
 * Wraps a TopChordBearingDetailProperties model so a property grid can edit it. Each display
 * property builds an editor value (EnumPicker, Distance, YesNo, DisplayNonDesignMaterial) from the
 * wrapped object, and its setter writes straight back into that object. Two explicitly implemented
 * interfaces expose the same data to design code, turning internal distances into suite units.
 * Under the SteelFabrication2017 configuration, SetupCompositeProperties adds a child end-detail
 * editor, and several interface getters then read the end-detail props instead of the top-level
 * fields. The constructors here leave containedProperties unset, so a derived class must assign it
 * before SetupCompositeProperties runs or any property is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.ModeledTruss.Details;

using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Utilities;


namespace Daldaren.Shared.DisplayProperties
{
    // Inside the namespace, so that part 080's namespace Daldaren.Config does not hide it.
    using Config = LormeNix.Settings.Configuration;
    /// <summary>
    /// A base class for displayable properties of a top chord bearing roof detail.
    /// </summary>
    [Serializable] 
    public abstract class DisplayTopChordBearingDetailProperties : CompositeDisplayProperties, IDisplayRoofTrussDetailProperty, IRoofPosiStrutTopChordBearingData, IDetailTrussTopChordEndData
    {
        /// <summary>
        /// Private accessor over the protected field below. Display properties go through it and
        /// most interface members use the field, but both reach the same object.
        /// </summary>
        [Browsable(false)]
        private TopChordBearingDetailProperties ContainedProperties { get => containedProperties; set => containedProperties = value; }
        [Browsable(false)]
        public bool InEditMode { get => inEditMode; set => inEditMode = value; }

        /// <summary>
        /// The wrapped model. Every getter reads it and every setter writes into it, so grid edits
        /// change this shared object in place rather than a copy.
        /// </summary>
        protected TopChordBearingDetailProperties containedProperties;
        private bool inEditMode = false;

        [Browsable(false)] public abstract IRoofTrussDetailProperty ContainedDetailProperties { get; }
        /// <summary>
        /// CategoryName and CategorySortHint are looked up by string in the DynamicCategorySortHint
        /// attributes below, so renaming either breaks category grouping for every display
        /// property.
        /// </summary>
        [Browsable(false)] public abstract Strings.ID CategoryName { get; }
        [Browsable(false)] public abstract int CategorySortHint { get; }
        public abstract Guid SettingsID { get; }

        public DisplayTopChordBearingDetailProperties() { }

        public DisplayTopChordBearingDetailProperties(DisplayTopChordBearingDetailProperties dispProps) { }

        /// <summary>
        /// The argument is not stored here; a derived constructor has to assign containedProperties
        /// itself.
        /// </summary>
        public DisplayTopChordBearingDetailProperties(TopChordBearingDetailProperties props) { }

        /// <summary>
        /// Requires containedProperties and its EndDetailProps to be set, since the child editor is
        /// built from EndDetailProps.
        /// </summary>
        protected void SetupCompositeProperties()
        {
            // Clearing first means a second call replaces the end-detail editor instead of adding
            // a duplicate one.
            CompositeProperties.Clear();
            if (ProgramConfiguration.IsCurrentConfiguration(Config.SteelFabrication2017))
            {
                // This is just for the end right now
                DisplayTopChordEndDetailProperties endDetailProperties = new DisplayTopChordEndDetailProperties(containedProperties.EndDetailProps);
                // Limits the child picker to None and AddAdditionalTopChord, so PelmetEnd cannot
                // be chosen here even though the EndDetailType getter further down maps it.
                endDetailProperties.CustomDisplayTopChordEndDetailPickerOptions = new List<Enum> { TopChordEndDetailProperties.TopChordEndDetailType.None, TopChordEndDetailProperties.TopChordEndDetailType.AddAdditionalTopChord };
                // Without this subscription, edits made in the child editor would never reach
                // containedProperties.EndDetailProps.
                endDetailProperties.PropertyValueChanged += EndDetailPropertiesChanged;
                CompositeProperties.Add(endDetailProperties);
            }
        }

        /// <summary>
        /// Copies the child editor's model back into the wrapped object; any other kind of
        /// container is ignored.
        /// </summary>
        private void EndDetailPropertiesChanged(IDisplayProperties container)
        {
            if (container is DisplayTopChordEndDetailProperties display)
            {
                // Replaces the EndDetailProps reference with the one held by the child editor.
                // After this, the EndDetailProps-based interface getters further down read the
                // edited values.
                containedProperties.EndDetailProps = display.ContainedProperties;
            }
        }

        /// <summary>
        /// Get/Set the detail type
        /// </summary>
        [DynamicBrowsableConfigAttribute(Config.SteelFabrication2017)]
        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(0)]
        [LocDisplayName(Strings.ID.g_DetailFormatHeader)]
        [LocDescription(Strings.ID.g_Edit_DetailFormatHeaderDescription)]
        public EnumPicker DisplayDetailType
        {
            // The choices depend on RoofDetailUtil.IsFireCutOptionEnabled: with it on, NoRibbon
            // and FireCut are offered; with it off, only NoRibbon is.
            get
            {
                Enum[] possibleValues;
                if (RoofDetailUtil.IsFireCutOptionEnabled)
                {
                     possibleValues = new Enum[] { PosiStrutRoofEndDetailTypes.NoRibbon, PosiStrutRoofEndDetailTypes.FireCut };
                }
                else
                {
                    possibleValues = new Enum[] { PosiStrutRoofEndDetailTypes.NoRibbon };
                }
                return new EnumPicker(ContainedProperties.DetailType, possibleValues);
            }
            set
            {
                // The cast requires CurrentData to hold a PosiStrutRoofEndDetailTypes value; a
                // value of any other enum type throws InvalidCastException.
                ContainedProperties.DetailType = (PosiStrutRoofEndDetailTypes)value.CurrentData;
            }
        }

        [DynamicBrowsableConfigAttribute(Config.SteelFabrication2017)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(10)]
        [LocDisplayName(Strings.ID.g_GapDistance)]
        [LocDescription(Strings.ID.g_Edit_GapDistanceDescription)]
        public Distance DisplayGapDistance
        {
            get
            {
                // The editor is bounded from 0 up to the internal-unit equivalent of 12 in the
                // default unit suite.
                return new Distance(ContainedProperties.GapDistance, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(12.0f));
            }
            set
            {
                ContainedProperties.GapDistance = value.Value;
            }
        }

        [DynamicBrowsableConfigAttribute(Config.SteelFabrication2017)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(20)]
        [LocDisplayName(Strings.ID.g_IncludeBlock)]
        [LocDescription(Strings.ID.g_Edit_IncludeBlockDescription)]
        public YesNo DisplayIncludeBlock
        {
            get
            {
                return new YesNo(ContainedProperties.IncludeBlock);
            }
            set
            {
                ContainedProperties.IncludeBlock = value.Value;
            }
        }

        [DynamicBrowsableConfigAttribute(Config.SteelFabrication2017)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(30)]
        [LocDisplayName(Strings.ID.g_EndVerticalPlies)]
        [LocDescription(Strings.ID.g_Edit_EndVerticalPliesDescription)]
        public EnumPicker DisplayEndVerticalPlies
        {
            get
            {
                // Offers five ply counts, One through Five, with the stored value as the current
                // selection.
                Enum[] possibleValues = new Enum[] { EndVerticalPlyCount.One, EndVerticalPlyCount.Two, EndVerticalPlyCount.Three,
                                                    EndVerticalPlyCount.Four, EndVerticalPlyCount.Five };
                return new EnumPicker(ContainedProperties.EndVerticalPlies, possibleValues);
            }
            set
            {
                // As with the detail type, the cast requires the picker's data to be an
                // EndVerticalPlyCount.
                ContainedProperties.EndVerticalPlies = (EndVerticalPlyCount)value.CurrentData;
            }
        }

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after this one changes, the
        /// same as for the detail type above.
        /// </summary>
        [DynamicBrowsableConfigAttribute(Config.SteelFabrication2017)]
        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(40)]
        [LocDisplayName(Strings.ID.g_VerticalMemberOrientation)]
        [LocDescription(Strings.ID.g_Edit_VerticalMemberOrientationDescription)]
        public EnumPicker DisplayVerticalMemberOrientation
        {
            get
            {
                return new EnumPicker(ContainedProperties.VerticalMemberOrientation);
            }
            set
            {
                ContainedProperties.VerticalMemberOrientation = (MemberOrientationType)value.CurrentData;
            }
        }

        [DynamicBrowsableConfigAttribute(Config.SteelFabrication2017)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(50)]
        [LocDisplayName(Strings.ID.g_LedgerPlacement)]
        [LocDescription(Strings.ID.g_Edit_LedgerPlacementDescription)]
        [Browsable(false)]
        public YesNo DisplayLedgerPlacement
        {
            get
            {
                return new YesNo(ContainedProperties.LedgerPlacement);
            }
            set
            {
                ContainedProperties.LedgerPlacement = value.Value;
            }
        }

        /// <summary>
        /// Beyond the config check, visibility is tied to BrowsableLedgerMaterial through
        /// DynamicBrowsable, so the material row follows the ledger placement flag.
        /// </summary>
        [DynamicBrowsableConfigAttribute(Config.SteelFabrication2017)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(60)]
        [LocDisplayName(Strings.ID.g_LedgerMaterial)]
        [LocDescription(Strings.ID.g_Edit_LedgerMaterialDescription)]
        [DynamicBrowsable(nameof(BrowsableLedgerMaterial))]
        [Browsable(false)]
        public DisplayNonDesignMaterial DisplayLedgerMaterialSelection
        {
            get
            {
                // FacilityAccessor comes from the base class and is handed to the material editor
                // along with the current selection.
                return new DisplayNonDesignMaterial(ContainedProperties.LedgerMaterialSelection, FacilityAccessor);
            }
            set
            {
                ContainedProperties.LedgerMaterialSelection = value.MaterialSelection;
            }
        }

        /// <summary>
        /// Named through nameof in the attribute above; it returns LedgerPlacement, so the ledger
        /// material is browsable only when a ledger is placed.
        /// </summary>
        private bool BrowsableLedgerMaterial
        {
            get
            {
                return ContainedProperties.LedgerPlacement;
            }
        }

        #region Serialized/Deserialization Methods
        /// <summary>
        /// Returns the wrapped model itself, not a copy, so serialization works on the same object
        /// this wrapper edits.
        /// </summary>
        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return containedProperties;
        }
        #endregion

        #region IRoofPosiStrutTopChordBearingData

        int IRoofPosiStrutTopChordBearingData.EndVerticalPlies
        {
            // Returns the underlying integer of the EndVerticalPlyCount enum value.
            get { return (int)ContainedProperties.EndVerticalPlies; }
        }

        float IRoofPosiStrutTopChordBearingData.GapDistance
        {
            get
            {
                // GapDistance is held in internal units; consumers of this interface receive it in
                // suite units.
                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.GapDistance);
            }
        }

        /// <summary>
        /// Gives the space the ledger occupies: ply count times the material's actual width in
        /// suite units. For example, 2 plies of a material whose width converts to 1.5 give 3.0.
        /// Without ledger placement the offset is 0, and the material is not read.
        /// </summary>
        float IRoofPosiStrutTopChordBearingData.LedgerOffsetDistance
        {
            get
            {
                if (ContainedProperties.LedgerPlacement)
                {
                    var ModelMaterial = ContainedProperties.LedgerMaterialSelection;
                    return ModelMaterial.SelectedMaterialPly * UnitsFactory.DefaultInstance.DistanceToSuite(ModelMaterial.SelectedInstanceMaterial.ActualWidth);
                }
                else
                {
                    return 0;
                }
            }
        }

        bool IRoofPosiStrutTopChordBearingData.LedgerPlacement
        {
            get { return ContainedProperties.LedgerPlacement; }
        }


        LormeNix.ModeledTruss.Details.MemberOrientationType IRoofPosiStrutTopChordBearingData.VerticalMemberOrientation
        {
            get
            {
                // Maps the stored orientation onto the LormeNix.ModeledTruss.Details orientation
                // type that the interface requires.
                return ContainedProperties.VerticalMemberOrientation.ConvertToCommonOrientationType();
            }
        }

        /// <summary>
        /// The end-detail props are consulted only under SteelFabrication2017. In any other
        /// configuration, or for an unmatched value, the result is None; for example, a stored
        /// PelmetEnd outside that configuration returns None.
        /// </summary>
        PosiStrutTopChordEndDetailType IRoofPosiStrutTopChordBearingData.EndDetailType
        {
            get
            {
                if (ProgramConfiguration.IsCurrentConfiguration(Config.SteelFabrication2017))
                {
                    switch (containedProperties.EndDetailProps.TopChordEndDetail)
                    {
                        case TopChordEndDetailProperties.TopChordEndDetailType.None:
                            return PosiStrutTopChordEndDetailType.None;
                        case TopChordEndDetailProperties.TopChordEndDetailType.AddAdditionalTopChord:
                            return PosiStrutTopChordEndDetailType.AddAdditionalTopChord;
                        case TopChordEndDetailProperties.TopChordEndDetailType.PelmetEnd:
                            return PosiStrutTopChordEndDetailType.PelmetEnd;
                        default:
                            break;
                    }
                }
                return PosiStrutTopChordEndDetailType.None;
            }
        }

        /// <summary>
        /// Always returns the default fire-cut offset converted to suite units; it reads nothing
        /// from the wrapped object and does not depend on the detail type.
        /// </summary>
        float IRoofPosiStrutTopChordBearingData.FireCutOffset
        {
            get
            {
                return UnitsFactory.DefaultInstance.DistanceToSuite(RoofDetailUtil.DefaultPosiRoofDetailFireCutOffset);
            }
        }
        #endregion

        #region IDetailTrussTopChordEndData Methods
        /// <summary>
        /// Read from the top-level properties, not from EndDetailProps, in every configuration.
        /// </summary>
        AnalyticalDesignMethodEndChoice IDetailTrussTopChordEndData.AnalyticalDesignMethodEnd
        {
            get { return ContainedProperties.AnalyticalDesignMethodEnd; }
        }

        /// <summary>
        /// The source depends on configuration. Under SteelFabrication2017 the value comes from
        /// EndDetailProps, so edits through DisplayIncludeBlock do not change it; otherwise it is
        /// the top-level flag that DisplayIncludeBlock edits.
        /// </summary>
        bool IDetailTrussTopChordEndData.IncludeBlock
        {
            get
            {
                if (ProgramConfiguration.IsCurrentConfiguration(Config.SteelFabrication2017))
                {
                    return containedProperties.EndDetailProps.IncludeBlock;
                }
                return containedProperties.IncludeBlock;
            }
        }

        /// <summary>
        /// From here on, each member reads EndDetailProps with no configuration check, so
        /// EndDetailProps must be non-null whenever these are called. Distances are converted to
        /// suite units; counts, flags and materials pass through unchanged.
        /// </summary>
        float IDetailTrussTopChordEndData.BearingGap
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.BearingGap); }
        }

        LormeNix.MaterialManagement.BusinessInterfaces.IMaterial IDetailTrussTopChordEndData.BlockMaterial
        {
            get { return containedProperties.EndDetailProps.BlockMaterial; }
        }

        float IDetailTrussTopChordEndData.BottomChordHoldBack
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.BottomChordHoldBack); }
        }

        int IDetailTrussTopChordEndData.EndVerticals
        {
            get
            {
                return containedProperties.EndDetailProps.EndVerticals;
            }
        }

        int IDetailTrussTopChordEndData.CutBottomChordByVerticals
        {
            get { return containedProperties.EndDetailProps.CutBottomChordByVerticals; }
        }

        bool IDetailTrussTopChordEndData.DoubleWeb
        {
            get { return containedProperties.EndDetailProps.DoubleWeb; }
        }

        bool IDetailTrussTopChordEndData.IncludeVertAtEndOfFirstWeb
        {
            get { return containedProperties.EndDetailProps.IncludeVertAtEndOfFirstWeb; }
        }

        bool IDetailTrussTopChordEndData.FirstPanelWithFortyFiveDegreeWeb
        {
            get { return containedProperties.EndDetailProps.FirstPanelWithFortyFiveDegreeWeb; }
        }

        bool IDetailTrussTopChordEndData.FirstPanelHasWebbing
        {
            get { return containedProperties.EndDetailProps.FirstPanelHasWebbing; }
        }

        bool IDetailTrussTopChordEndData.AddAdditionalTopChord
        {
            get { return containedProperties.EndDetailProps.AddAdditionalTopChord; }
        }

        int IDetailTrussTopChordEndData.AdditionalTopChordPly
        {
            get { return containedProperties.EndDetailProps.AdditionalTopChordPly; }
        }

        bool IDetailTrussTopChordEndData.AutoCalculateAdditionalTopChordLength
        {
            get { return containedProperties.EndDetailProps.AutoCalculateAdditionalTopChordLength; }
        }

        bool IDetailTrussTopChordEndData.AutoTrimAdditionalTC
        {
            get { return containedProperties.EndDetailProps.AutoTrimAdditionalTC; }
        }

        /// <summary>
        /// Returned even when AutoCalculateAdditionalTopChordLength is true; deciding which one to
        /// use is left to the caller.
        /// </summary>
        float IDetailTrussTopChordEndData.AdditionalTopChordLength
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.AdditionalTopChordLength); }
        }

        bool IDetailTrussTopChordEndData.AddAdditionalTopChordEndVertical
        {
            get { return containedProperties.EndDetailProps.AddAdditionalTopChordEndVertical; }
        }

        bool IDetailTrussTopChordEndData.HasEndVertical
        {
            get { return containedProperties.EndDetailProps.HasEndVertical; }
        }

        bool IDetailTrussTopChordEndData.AutoCalculateBlockCount
        {
            get { return containedProperties.EndDetailProps.AutoCalculateBlockCount; }
        }

        /// <summary>
        /// Passed through alongside AutoCalculateBlockCount; neither value is adjusted here based
        /// on the other.
        /// </summary>
        int IDetailTrussTopChordEndData.NumberOfBlocks
        {
            get { return containedProperties.EndDetailProps.NumberOfBlocks; }
        }

        bool IDetailTrussTopChordEndData.SpecifyBlockMaterial
        {
            get { return containedProperties.EndDetailProps.SpecifyBlockMaterial; }
        }

        bool IDetailTrussTopChordEndData.BottomChordExtensionRequired
        {
            get { return containedProperties.EndDetailProps.BottomChordExtensionRequired; }
        }

        float IDetailTrussTopChordEndData.BottomChordExtensionValue
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.BottomChordExtensionValue); }
        }

        float IDetailTrussTopChordEndData.PelmetEndBottomChordOffset
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.PelmetEndBottomChordOffset); }
        }

        float IDetailTrussTopChordEndData.PelmetEndBottomChordHoldBack
        {
            // Reads EndDetailProps.PelmetEndBottomChordHoldBackValue and converts it to suite
            // units, like the other pelmet distances.
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.PelmetEndBottomChordHoldBackValue); }
        }

        int IDetailTrussTopChordEndData.PelmetEndNumberOfFullVerticals
        {
            get { return containedProperties.EndDetailProps.PelmetEndNumberOfFullVerticals; }
        }

        float IDetailTrussTopChordEndData.PelmetEndFullVerticalOffset
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.PelmetEndFullVerticalOffset); }
        }

        /// <summary>
        /// A plain pass-through flag, like the other boolean end-detail members, with no unit
        /// conversion.
        /// </summary>
        bool IDetailTrussTopChordEndData.CutLowerTCToVertical
        {
            get { return containedProperties.EndDetailProps.CutLowerTCToVertical; }
        }
        #endregion
    }
}
