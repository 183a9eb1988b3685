/*
 * Presents a CantileverDetailProperties model in a property grid: it shows its detail type, end
 * vertical plies, orientation and setback as pickers and distances, and reports the same data
 * through the roof detail interfaces in suite units. SetupCompositeProperties builds child display
 * objects based on the current configuration. Under BowstringTruss it adds one cantilever
 * end-detail child; otherwise it adds a box gutter child only for low-end details. Each child's
 * PropertyValueChanged handler copies that child's contained properties back into
 * containedProperties. containedProperties must be assigned before SetupCompositeProperties or any
 * display or interface member is read, because all of them dereference it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Abstract base for cantilever detail display wrappers; derived classes supply the contained
    /// model, the category and the settings id.
    /// </summary>
    [Serializable]
    public abstract class DisplayCantileverDetailProperties : CompositeDisplayProperties, IDisplayRoofTrussDetailProperty, IRoofPosiStrutCantileverDetailData, IDetailTrussBottomChordEndData
    {
        #region Abstract Members
        [Browsable(false)]
        public abstract IRoofTrussDetailProperty ContainedDetailProperties { get; }

        /// <summary>
        /// The DynamicCategorySortHint attributes below name this property and CategorySortHint by
        /// string, so renaming either breaks that lookup.
        /// </summary>
        [Browsable(false)]
        public abstract Strings.ID CategoryName { get; }

        [Browsable(false)]
        public abstract int CategorySortHint { get; }

        public abstract Guid SettingsID { get; }
        #endregion

        #region Fields
        /// <summary>
        /// Built only by SetupCompositeProperties for a low-end detail outside the BowstringTruss
        /// configuration, and null in every other case. This is why the DisplayDetailType setter
        /// checks it and the BoxGutterProperties interface member can return null.
        /// </summary>
        protected DisplayBoxGutterProperties displayBoxGutterProperties;
        /// <summary>
        /// The model that every display property and interface member below reads from and writes
        /// to directly.
        /// </summary>
        protected CantileverDetailProperties containedProperties;

        private bool inEditMode;
        #endregion

        #region Properties
        [Browsable( false )]
        private CantileverDetailProperties ContainedProperties
        {
            get { return containedProperties; }
            set { containedProperties = value; }
        }
        [Browsable(false)]
        public bool InEditMode
        {
            get { return inEditMode; }
            set { inEditMode = value; }
        }
        #endregion Properties

        #region Constructor(s)
        /// <summary>
        /// Construct an instance of DisplayCantileverDetailProperties.
        /// </summary>
        public DisplayCantileverDetailProperties() : base() { }

        public DisplayCantileverDetailProperties(DisplayCantileverDetailProperties dispProps) : base() { }

        /// <summary>
        /// Initialises a new instance of the DisplayCantileverDetailProperties class.
        /// </summary>
        public DisplayCantileverDetailProperties(CantileverDetailProperties props) : base()
        {   
        }

        /// <summary>
        /// Support function for constructors.
        /// Completes the construction of a newly constructed DisplayCantileverDetailProperties.
        /// </summary>
        protected void SetupCompositeProperties()
        {
            // Clearing first lets this method run again without leaving children from an earlier
            // call in the list.
            CompositeProperties.Clear();

            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BowstringTruss))
            {
                // The child wraps the model's EndDetailProps; EndDetailPropertiesChanged writes
                // the child's ContainedProperties back whenever the child reports a change.
                DisplayCantileverEndDetailProperties cantileverEndProperties = new DisplayCantileverEndDetailProperties(containedProperties.EndDetailProps, false, false, 0);
                // Limits the child's bottom chord end detail picker to these four end detail
                // types.
                cantileverEndProperties.CustomDisplayBottomChordEndDetailPickerOptions = new List<Enum>()
                {
                    EndDetailProperties.EndDetailType.NoRibbon, 
                    EndDetailProperties.EndDetailType.Screws, 
                    EndDetailProperties.EndDetailType.TopRibbon, 
                    EndDetailProperties.EndDetailType.BothRibbons
                };
                cantileverEndProperties.PropertyValueChanged += EndDetailPropertiesChanged;
                CompositeProperties.Add( cantileverEndProperties );
            }
            else
            {
                // Only LowEndCantileverDetailProperties models get a box gutter child; other
                // models get no child outside the BowstringTruss configuration.
                if (IsLowEndDetail)
                {
                    displayBoxGutterProperties = new DisplayBoxGutterProperties(containedProperties.BoxGutterProps);
                    // Sets the parapet flag from the current detail type; the DisplayDetailType
                    // setter keeps it in step after later edits.
                    displayBoxGutterProperties.IsBoxGutterParapet = containedProperties.DetailType == PosiStrutRoofEndDetailTypes.BoxGutterParapet;
                    displayBoxGutterProperties.PropertyValueChanged += BoxGutterPropertiesChanged;
                    CompositeProperties.Add(displayBoxGutterProperties);
                }
            }
        }

        /// <summary>
        /// Ignores notifications from anything that is not a DisplayBoxGutterProperties, and
        /// otherwise replaces the model's BoxGutterProps with the child's contained properties.
        /// </summary>
        private void BoxGutterPropertiesChanged(IDisplayProperties displayProps)
        {
            DisplayBoxGutterProperties displayBoxGutterProps = displayProps as DisplayBoxGutterProperties;
            if (displayBoxGutterProps != null)
            {
                containedProperties.BoxGutterProps = displayBoxGutterProps.ContainedProperties;
            }
        }

        /// <summary>
        /// Handle updating the contained end detail properites.
        /// </summary>
        private void EndDetailPropertiesChanged(IDisplayProperties container)
        {
            // Same pattern as BoxGutterPropertiesChanged, applied to EndDetailProps; other sender
            // types are ignored.
            DisplayCantileverEndDetailProperties props = container as DisplayCantileverEndDetailProperties;
            if (props != null)
            {
                containedProperties.EndDetailProps = props.ContainedProperties;
            }
        }
        #endregion Constructor(s)

        #region DynamicBrowsable methods

        /// <summary>
        /// Named by the DynamicBrowsable attributes on plies, orientation and setback, so those
        /// three rows are hidden while the detail type is BoxGutterParapet.
        /// </summary>
        [Browsable(false)]
        public bool BrowsableNotBoxGutterParapet
        {
            get { return !IsBoxGutterParapet; }
        }

        private bool IsLowEndDetail
        {
            get { return ContainedProperties is LowEndCantileverDetailProperties; }
        }
        #endregion

        #region Display properties

        [Browsable( false )]
        public bool IsBoxGutterParapet
        {
            get { return ContainedProperties.DetailType == PosiStrutRoofEndDetailTypes.BoxGutterParapet; }
        }
        /// <summary>
        /// Gets/Sets the configured detail type.
        /// </summary>
        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.FieldMachine | LormeNix.Settings.Configuration.BowstringTruss)]
        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint((ushort)0)]
        [LocDisplayName(Strings.ID.PROPERTYDISPLAY_ROOFENDDETAILJUSTIFICATIONBASE_DISPLAYDETAILTYPE_LABEL)]
        [LocDescription(Strings.ID.PROPERTYDISPLAY_ROOFENDDETAILJUSTIFICATIONBASE_DISPLAYDETAILTYPE_DESCRIPTION)]
        public EnumPicker DisplayDetailType
        {
            // NoRibbon is always offered. FireCut is added when that option is enabled, and
            // BoxGutterParapet only when FireCut is not enabled, box gutter parapets are enabled
            // and the detail is low-end. The two are therefore never offered together. For
            // example, with fire cut enabled on a low-end detail, the list is NoRibbon and
            // FireCut.
            get
            {
                List<Enum> enums = new List<Enum>() { PosiStrutRoofEndDetailTypes.NoRibbon };
                if (RoofDetailUtil.IsFireCutOptionEnabled)
                {
                    enums.Add( PosiStrutRoofEndDetailTypes.FireCut );
                }
                else if (RoofDetailUtil.IsBoxGutterParapetEnabled && IsLowEndDetail)
                {
                    enums.Add( PosiStrutRoofEndDetailTypes.BoxGutterParapet );
                }
                return new EnumPicker( ContainedProperties.DetailType, enums.ToArray() );
            }

            set
            {
                // RefreshProperties.All on this property makes the grid requery its rows after
                // this setter, so the BrowsableNotBoxGutterParapet rows appear or disappear to
                // match the new type.
                ContainedProperties.DetailType = (PosiStrutRoofEndDetailTypes)value.CurrentData;
                // The null check covers details that have no box gutter child, such as high-end
                // details and any detail under BowstringTruss.
                if (displayBoxGutterProperties != null)
                {
                    displayBoxGutterProperties.IsBoxGutterParapet = containedProperties.DetailType == PosiStrutRoofEndDetailTypes.BoxGutterParapet;
                }

            }
        }

        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.FieldMachine | LormeNix.Settings.Configuration.BowstringTruss)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint((ushort)10)]
        [LocDisplayName(Strings.ID.PROPERTYDISPLAY_ROOFENDDETAILCANTILEVER_DISPLAYENDVERTICALPLIES_LABEL)]
        [LocDescription(Strings.ID.PROPERTYDISPLAY_ROOFENDDETAILCANTILEVER_DISPLAYENDVERTICALPLIES_DESCRIPTION)]
        [DynamicBrowsable("BrowsableNotBoxGutterParapet")]
        public EnumPicker DisplayEndVerticalPlies
        {
            // Offers one to five end vertical plies, with the model's current value selected.
            get { return new EnumPicker( ContainedProperties.EndVerticalPlies
                                       , EndVerticalPlyCount.One
                                       , EndVerticalPlyCount.Two
                                       , EndVerticalPlyCount.Three
                                       , EndVerticalPlyCount.Four
                                       , EndVerticalPlyCount.Five ); }
            set { ContainedProperties.EndVerticalPlies = (EndVerticalPlyCount)value.CurrentData; }
        }

        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.FieldMachine | LormeNix.Settings.Configuration.BowstringTruss)]
        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint((ushort)20)]
        [LocDisplayName(Strings.ID.PROPERTYDISPLAY_ROOFENDDETAILCANTILEVER_DISPLAYENDVERTICALORIENTATION_LABEL)]
        [LocDescription(Strings.ID.PROPERTYDISPLAY_ROOFENDDETAILCANTILEVER_DISPLAYENDVERTICALORIENTATION_DESCRIPTION)]
        [DynamicBrowsable("BrowsableNotBoxGutterParapet")]
        public EnumPicker DisplayVerticalMemberOrientation
        {
            get { return new EnumPicker( ContainedProperties.VerticalMemberOrientation ); }
            set { ContainedProperties.VerticalMemberOrientation = (MemberOrientationType)value.CurrentData; }
        }

        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.FieldMachine | LormeNix.Settings.Configuration.BowstringTruss)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint((ushort)30)]
        [LocDisplayName(Strings.ID.PROPERTYDISPLAY_ROOFENDDETAILCANTILEVER_DISPLAYENDVERTICALSETBACK_LABEL)]
        [LocDescription(Strings.ID.PROPERTYDISPLAY_ROOFENDDETAILCANTILEVER_DISPLAYENDVERTICALSETBACK_DESCRIPTION)]
        [DynamicBrowsable("BrowsableNotBoxGutterParapet")]
        public Distance DisplayEndVerticalSetback
        {
            get
            {
                // The lower limit is zero, and the default is 135 mm converted into internal
                // length units before it goes to the Distance.
                float minVal = 0f;
                float default_ = UnitsFactory.DefaultInstance.DistanceToInternal(135f, Units.LengthUnits.MM);
                return new Distance(ContainedProperties.EndVerticalSetback, minVal, default_); 
            }
            // value.Value is stored as is, in the same units the getter passes into Distance.
            set { ContainedProperties.EndVerticalSetback = value.Value; }
        }

        [Browsable( false )]
        public override PropertiesBase GetBaseProperties()
        {
            // Returns the wrapped model itself rather than a copy.
            return ContainedProperties;
        }
        #endregion

        #region IRoofPosiStrutCantileverDetailData Implementation

        int IRoofPosiStrutCantileverDetailData.EndVerticalPlies
        {
            // Returns the enum's numeric value cast to int, not its position in the picker list.
            get { return (int)ContainedProperties.EndVerticalPlies; }
        }

        LormeNix.ModeledTruss.Details.MemberOrientationType IRoofPosiStrutCantileverDetailData.VerticalMemberOrientation
        {
            get { return RoofDetailUtil.ConvertToCommonOrientationType(ContainedProperties.VerticalMemberOrientation); }
        }

        float IDetailTrussBottomChordEndData.EndVerticalSetback
        {
            get
            {
                // Under BowstringTruss the setback comes from the nested end detail; otherwise it
                // comes from the cantilever detail's own setback. Both are converted from internal
                // units to suite units.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BowstringTruss))
                {
                    return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.EndVerticalSetback);
                }
                return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.EndVerticalSetback);
            }
        }

        PosiStrutRoofBottomChordEndDetailTypes IRoofPosiStrutCantileverDetailData.EndDetailType
        {
            get
            {
                // Under BowstringTruss the type comes from the nested end detail; otherwise it
                // comes from the cantilever's DetailType. Both are mapped to the common end detail
                // enum.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BowstringTruss))
                {
                    return RoofDetailUtil.ConvertToCommonEndDetailType(ContainedProperties.EndDetailProps.EndDetail);
                }
                return RoofDetailUtil.ConvertToCommonEndDetailType(ContainedProperties.DetailType);
            }
        }

        float IRoofPosiStrutCantileverDetailData.FireCutOffset
        {
            get
            {
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BowstringTruss))
                {
                    return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.FireCutOffset);
                }
                // Outside BowstringTruss no offset is stored per detail, so the RoofDetailUtil
                // default offset is reported.
                return UnitsFactory.DefaultInstance.DistanceToSuite(RoofDetailUtil.DefaultPosiRoofDetailFireCutOffset);
            }
        }

        /// <summary>
        /// This and the following bottom chord members read EndDetailProps in every configuration;
        /// distance values are converted to suite units and counts and flags are passed through
        /// unchanged.
        /// </summary>
        bool IDetailTrussBottomChordEndData.HasTopRibbon
        {
            get { return containedProperties.EndDetailProps.HasTopRibbon; }
        }

        bool IDetailTrussBottomChordEndData.HasBottomRibbon
        {
            get { return containedProperties.EndDetailProps.HasBottomRibbon; }
        }

        int IDetailTrussBottomChordEndData.NumberRibbonNotches
        {
            get { return containedProperties.EndDetailProps.NumberRibbonNotches; }
        }

        IList<float> IDetailTrussBottomChordEndData.TopRibbonDepths
        {
            get
            {
                // Builds a new list on each read, converting every depth to suite units; changing
                // the returned list does not touch the model.
                List<float> depths = new List<float>();
                foreach (float depth in containedProperties.EndDetailProps.TopRibbonDepths)
                {
                    depths.Add(UnitsFactory.DefaultInstance.DistanceToSuite(depth));
                }
                return depths;
            }
        }

        float IDetailTrussBottomChordEndData.TopRibbonDepth
        {
            // Reports only the first notch's top ribbon depth; TopRibbonDepths gives the depth for
            // every notch.
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.FirstNotchTopRibbonDepth); }
        }

        float IDetailTrussBottomChordEndData.BottomRibbonDepth
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.BottomRibbonDepth); }
        }

        int IDetailTrussBottomChordEndData.EndVerticals
        {
            get { return containedProperties.EndDetailProps.EndVerticals; }
        }

        float IDetailTrussBottomChordEndData.EndVerticalsGap
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.EndVerticalsGap); }
        }

        IList<int> IDetailTrussBottomChordEndData.ShortEndVerticalCounts
        {
            get { return containedProperties.EndDetailProps.ShortEndVerticalCounts; }
        }

        int IDetailTrussBottomChordEndData.ShortEndVerticals
        {
            get { return containedProperties.EndDetailProps.FirstNotchShortEndVerticals; }
        }

        IMaterial IDetailTrussBottomChordEndData.ShortEndVerticalsMaterial
        {
            get { return containedProperties.EndDetailProps.ShortEndVerticalsMaterial; }
        }

        int IDetailTrussBottomChordEndData.CutTopChordByVerticals
        {
            get { return containedProperties.EndDetailProps.CutTopChordByVerticals; }
        }

        int IDetailTrussBottomChordEndData.CutBottomChordByVerticals
        {
            get { return containedProperties.EndDetailProps.CutBottomChordByVerticals; }
        }

        float IDetailTrussBottomChordEndData.TrussExtension
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.EndDetailProps.TrussExtension); }
        }

        bool IDetailTrussBottomChordEndData.HasRibbon
        {
            get { return containedProperties.EndDetailProps.HasRibbon; }
        }

        bool IDetailTrussBottomChordEndData.HasEndVerticalOffsets
        {
            get { return containedProperties.EndDetailProps.HasEndVerticalOffsets; }
        }

        IBoxGutterProperties IRoofPosiStrutCantileverDetailData.BoxGutterProperties
        {
            // Returns the display wrapper, which is null when SetupCompositeProperties built no
            // box gutter child.
            get { return displayBoxGutterProperties; }
        }

        #endregion
    }
}
