/*
 * Adapts a lay-in gable truss settings object for a property grid. It keeps its own
 * LayinGableTrussProperties instance, built from the one it is given, and exposes it through
 * display properties. Each getter wraps a current value in a new picker, Distance or material
 * wrapper, and each setter writes the edited value back. Visibility and read-only state come from
 * attributes that name bool properties of this class by string, and those properties combine
 * inputOnly, bReadOnlyGrid, ViewedAsProperties and the building code. Child display groups are
 * kept in the inherited CompositeProperties list through SetCompositeProperties, so replacing a
 * group also removes the old entry.
 */
namespace Daldaren.Shared.DisplayProperties
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using Daldaren;
    using Daldaren.EntityManager;
    using Daldaren.LocalizedStrings;
    using Daldaren.Materials;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using Daldaren.Utilities;
    using LormeNix.DisplayProperties;
    using SheathArea = LormeNix.ModeledTruss.SheathArea;
    using LormeNix.Engineering.BuildingCode;
    using LormeNix.Engineering.BuildingCode.Display;
    using LormeNix.Engineering.BuildingCode.NBCC;
    using LormeNix.EntityTypes;
    using LormeNix.Settings;
    using LormeNix.DisplayProperties.Interfaces;

    /// <summary>Provides UI grouping for Lay-in Gable Truss properties.</summary>
    [Serializable]
    public class DisplayLayinGableTrussProperties : CompositeDisplayProperties, IJobSettings, IFavoritable
    {
        #region data

        /// <summary>
        /// Not serialized. After a round trip the selection comes again from SelectedTrussType or
        /// from the DisplayEntityType setter.
        /// </summary>
        [NonSerialized]
        private string selectedTrussType = string.Empty;

        /// <summary>
        /// Filled only through the write-only AllTrussTypes setter. While it is empty,
        /// BrowsableTrussType is false and the truss type picker stays hidden.
        /// </summary>
        [NonSerialized]
        private List<string> allTrussTypes = new List<string>();

        /// <summary>
        /// Backs ReadOnlyGrid, which locks the engineering fields through
        /// DynamicReadOnly("ReadOnlyGrid"). It also makes ReadOnlyTrussTypes true whatever
        /// readOnlyTrussTypes holds.
        /// </summary>
        private bool bReadOnlyGrid = false;

        /// <summary>
        /// Own flag for the entity type picker. ReadOnlyTrussTypes ORs it with ReadOnlyGrid, so
        /// clearing it alone does not unlock the picker.
        /// </summary>
        private bool readOnlyTrussTypes = false;
        /// <summary>
        /// Defaults to false, so EditOnly starts true. Several Browsable* flags need EditOnly, and
        /// ShowSheathingOptions and DisplaySheathArea need this flag itself.
        /// </summary>
        private bool inputOnly = false;

        /// <summary>
        /// A child display group. It is kept in CompositeProperties only when assigned through its
        /// property setter or re-registered by SetCompositeProperties().
        /// </summary>
        private DisplaySetForDesignProperties setForDesignProperties;

        /// <summary>
        /// A child group handled the same way as setForDesignProperties. The copy constructor does
        /// not carry it over.
        /// </summary>
        private DisplayLinkedTrussProperties displayLinkedTrussProperties;

        /// <summary>
        /// The working settings returned by GetBaseProperties. Constructors fill it with a new
        /// LayinGableTrussProperties rather than keeping the caller's reference.
        /// </summary>
        private LayinGableTrussProperties properties = null;

        /// <summary>
        /// A child group typed only as IDisplayProperties. The copy constructor does not carry it
        /// over.
        /// </summary>
        private IDisplayProperties _displayQuantityProperties;

        /// <summary>
        /// Read only by IsBuildingCodeNBCC, which decides whether RoofCeilingSupportType is shown.
        /// A null code hides it.
        /// </summary>
        private IBuildingCode buildingCode;

        #endregion data

        #region display subproperties

        #region Hidden

        /// <summary>Layin Gable Truss Properties</summary>
        [Browsable(false)]
        public LayinGableTrussProperties Properties
        {
            // Goes through the overridable GetBaseProperties with an 'as' cast, so an override
            // returning another type makes this null. Nearly every display property reads through
            // here.
            get { return GetBaseProperties() as LayinGableTrussProperties; }
        }

        /// <summary>Truss type material properties.</summary>
        [Browsable(false)]
        public TrussTypeMaterialProperties ContainedTrussMaterialProperties
        {
            // The setter replaces the whole material object. The member material setters below
            // rely on this to store the instance that TrussTypeMaterialProperties.NewInstance
            // returns.
            get { return Properties.TrussMemberMaterialProperties; }
            set { Properties.TrussMemberMaterialProperties = value; }
        }

        /// <summary>Locked members.</summary>
        [Browsable(false)]
        public List<EntityTypeMember> DisplayLockedMembers
        {
            // The same list that LockMember appends to. Assigning it replaces the settings' list
            // outright.
            get { return Properties.UserModifiedMaterialMembers; }
            set { Properties.UserModifiedMaterialMembers = value; }
        }

        /// <summary>UI grouping for analysis settings.</summary>
        [Browsable(false)]
        public DisplaySetForDesignProperties SetForDesignProperties
        {
            get { return setForDesignProperties; }
            // Routed through SetCompositeProperties, so the previous group leaves
            // CompositeProperties and the new one is added. Assigning null removes the group and
            // stores null.
            set { setForDesignProperties = SetCompositeProperties(setForDesignProperties, value); }
        }

        /// <summary>Truss properties.</summary>
        [Browsable(false)]
        public DisplayLinkedTrussProperties DisplayLinkedTrussProperties
        {
            get { return displayLinkedTrussProperties; }
            // Same replace-and-register pattern as SetForDesignProperties.
            set { displayLinkedTrussProperties = SetCompositeProperties(displayLinkedTrussProperties, value); }
        }

        /// <summary>UI grouping for quantity settings.</summary>
        [Browsable(false)]
        public IDisplayProperties DisplayQuantityProperties
        {
            get { return _displayQuantityProperties; }
            // Same replace-and-register pattern, typed as the interface.
            set { _displayQuantityProperties = SetCompositeProperties(_displayQuantityProperties, value); }
        }

        #endregion Hidden

        #region Truss Type Properties

        /// <summary>Type of truss entity.</summary>
        [SortHint(11)]
        [DynamicBrowsable("EditOnlyNonSchemable")]
        [LocDisplayName(Strings.ID.AdvancedTrussEntityTypeName)]
        [LocDescription(Strings.ID.AdvancedTrussEntityTypeDescription)]
        [CategorySortHint(Strings.ID.DISPLAY_PROPERTS_CATEGORY_JOB_CONFIGURATION, 0)]
        [DynamicReadOnly("ReadOnlyTrussTypes")]
        public StringPicker DisplayEntityType
        {
            get
            {
                // Builds a new picker on every read. Each roof entity type becomes one node, with
                // its Name as the shown text and its ID as the data.
                StringPicker ret = new StringPicker();
                foreach (EntityType type in EntityTypingUtility.RoofEntityTypes)
                {
                    ret.Contents.Add(new StringPickerNode(type.Name, type.ID));
                }

                // Selection is by name, not ID, so it matches the node whose text equals
                // DynamicEntityTypeName.
                ret.SelectString(Properties.DynamicEntityTypeName, false);

                return ret;
            }

            set
            {
                // Picker data are the entity type IDs added by the getter, so CurrentData unboxes
                // to a Guid.
                Guid guid = (Guid)value.CurrentData;

                // Only a real change marks the type as user-modified. Re-picking the current type
                // leaves IsTrussTypeUserModified as it was.
                if (Properties.EntityTypeID != guid)
                {
                    Properties.EntityTypeID = guid;

                    Properties.IsTrussTypeUserModified = true;
                }

                // Runs even when the ID did not change, so the truss type selection always follows
                // the entity type's name after a set.
                selectedTrussType = Properties.DynamicEntityTypeName;
            }
        }

        /// <summary>Type of truss configuration.</summary>
        [SortHint(12)]
        [LocDisplayName(Strings.ID.TrussTypeCaption)]
        [LocDescription(Strings.ID.TrussTypeHelp)]
        [CategorySortHint(Strings.ID.DISPLAY_PROPERTS_CATEGORY_JOB_CONFIGURATION, 0)]
        [DynamicBrowsable("BrowsableTrussType")]
        public StringPicker DisplayTrussType
        {
            get
            {
                // The list and current selection go straight into a new picker. If
                // selectedTrussType is not in allTrussTypes, that constructor decides what is
                // selected.
                return new StringPicker(allTrussTypes,selectedTrussType);
            }

            set
            {
                // Nodes of this picker carry strings, so CurrentData is cast to string.
                selectedTrussType = (string)value.CurrentData;
            }
        }

        /// <summary>Gets or sets the selected truss type.</summary>
        [Browsable(false)]
        public string SelectedTrussType
        {
            get { return selectedTrussType; }
            set { selectedTrussType = value; }
        }

        /// <summary>Gets or sets all truss types.</summary>
        [Browsable(false)]
        public List<string> AllTrussTypes
        {
            // Write-only: the list is read inside this class only, by the DisplayTrussType getter
            // and by BrowsableTrussType.
            set { allTrussTypes = value; }
        }

        /// <summary>Truss fabrication.</summary>
        [CategorySortHint(Strings.ID.DISPLAY_PROPERTS_CATEGORY_JOB_CONFIGURATION, 0)]
        [SortHint(20)]
        [LocDisplayName(Strings.ID.TrussFabricationCaption)]
        [LocDescription(Strings.ID.TrussFabricationHelp)]
        public EnumPicker DisplayTrussFabrication
        {
            get { return new EnumPicker(Properties.TrussFabrication); }
            // The EnumPicker value is read through StringPicker's CurrentData, which holds the
            // chosen enum value, cast here to FabricatedType. The other enum setters below follow
            // the same pattern.
            set { Properties.TrussFabrication = (FabricatedType)((StringPicker)value).CurrentData; }
        }

        #endregion Truss Type Properties
        
        #region Layout Properties
        /// <summary>Layin Gable spacing method.</summary>
        [SortHint(16)]
        [LocDisplayName(Strings.ID.CommonLayinGable_DisplaySpacingMethod_Caption)]
        [LocDescription(Strings.ID.CommonLayinGable_DisplaySpacingMethod_Desc)]
        [CategorySortHint(Strings.ID.ModificationCreationTrussStudSpacingToolTip, 10)]
        public EnumPicker DisplaySpacingMethod
        {
            get { return new EnumPicker(Properties.SpacingMethod); }
            // Same enum-picker pattern, cast to LayinGableSpacingMethods.
            set { Properties.SpacingMethod = (LayinGableSpacingMethods)((StringPicker)value).CurrentData; }
        }

        /// <summary>Layin Gable Stud Spacing.</summary>
        [SortHint(18)]
        [LocDisplayName(Strings.ID.CommonLayinGable_DisplayStudSpacing_Caption)]
        [LocDescription(Strings.ID.CommonLayinGable_DisplayStudSpacing_Desc)]
        [CategorySortHint(Strings.ID.ModificationCreationTrussStudSpacingToolTip, 10)]
        public Distance DisplayStudSpacing
        {
            get
            {
                // The allowed range is 0 up to 99 times Units.TolTwelveInchToInternal.
                return new Distance(Properties.StudSpacing, 0,
                    Units.TolTwelveInchToInternal * 99);
            }

            set
            {
                // Only the numeric value is stored. The bounds exist only on the wrapper built by
                // the getter.
                Properties.StudSpacing = value.Value;
            }
        }

        /// <summary>Layin Gable Minimum Stud Length.</summary>
        [SortHint(19)]
        [LocDisplayName(Strings.ID.CommonLayinGable_DisplayMinimumStudLength_Caption)]
        [LocDescription(Strings.ID.CommonLayinGable_DisplayMinimumStudLength_Desc)]
        [CategorySortHint(Strings.ID.ModificationCreationTrussStudSpacingToolTip, 10)]
        public Distance DisplayMinimumStudLength
        {
            get
            {
                // The allowed range is 0 up to 10 times Units.TolTwelveInchToInternal.
                return new Distance(Properties.MinimumStudLength, 0,
                    Units.TolTwelveInchToInternal * 10);
            }

            set
            {
                Properties.MinimumStudLength = value.Value;
            }
        }
        #endregion Layout Properties

        #region Sheathing Properties

        /// <summary>Sheeting area states.</summary>
        [SortHint(20)]
        [LocDisplayName(Strings.ID.GableEndTrussModel_DISPLAYSHEATHARAEA_CAPTION)]
        [LocDescription(Strings.ID.GableEndTrussModel_DISPLAYSHEATHAREA_DESCRIPTION)]
        [CategorySortHint(Strings.ID.ModificationCreationTrussStudSpacingToolTip, 10)]
        [DynamicBrowsable("InputOnly")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplaySheathArea
        {
            // Shown only when InputOnly is true. RefreshProperties.All makes the grid re-read
            // ShowSheathingOptions after a change, so setting None hides the ply and material
            // rows.
            get { return new EnumPicker(Properties.SheathingArea); }
            set { Properties.SheathingArea = (SheathArea)((StringPicker)value).CurrentData; }
        }

        /// <summary>Sheeting plies.</summary>
        [SortHint(21)]
        [DynamicBrowsable("ShowSheathingOptions")]
        [LocDisplayName(Strings.ID.GableEndTrussModel_DISPLAYSHEATHPLY_CAPTION)]
        [LocDescription(Strings.ID.GableEndTrussModel_DISPLAYSHEATHPLY_DESCRIPTION)]
        [CategorySortHint(Strings.ID.ModificationCreationTrussStudSpacingToolTip, 10)]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplaySheathPlys
        {
            // Visible only while ShowSheathingOptions holds, which needs a sheathing area other
            // than None and InputOnly.
            get { return new EnumPicker(Properties.SheathPly); }
            set { Properties.SheathPly = (SheathPly)((StringPicker)value).CurrentData; }
        }

        /// <summary>Sheathing material.</summary>
        [SortHint(22)]
        [DynamicBrowsable("ShowSheathingOptions")]
        [LocDisplayName(Strings.ID.GableEndTrussModel_DISPLAYSHEATHMATERIAL_CAPTION)]
        [LocDescription(Strings.ID.GableEndTrussModel_DISPLAYSHEATHMATERIAL_DESCRIPTION)]
        [CategorySortHint(Strings.ID.ModificationCreationTrussStudSpacingToolTip, 10)]
        [RefreshProperties(RefreshProperties.All)]
        public DisplayNonDesignMaterial DisplaySheathingMaterial
        {
            // Wrapped with the inherited FacilityAccessor. Only the MaterialSelection of the
            // edited wrapper is stored back.
            get { return new DisplayNonDesignMaterial(Properties.SheathingMaterial, FacilityAccessor); }
            set { Properties.SheathingMaterial = value.MaterialSelection; }
        }
        #endregion Sheathing Properties

        #region Material Properties

        #region Web Member Properties

        /// <summary>Material used for top chord members.</summary>
        [CategorySortHint(Strings.ID.SelectTWebMaterialHelp, 20)]
        [SortHint(20)]
        [LocDisplayName(Strings.ID.LabelSelectTopChordMaterial)]
        [LocDescription(Strings.ID.SelectTopChordMaterialHelp)]
        [DynamicBrowsable("BrowsableTopChord")]
        public DisplayAnalysisMaterialSelection TopChordDisplayMaterial
        {
            get
            {
                // Returns null while the top chord is hidden, so a caller reading it outside the
                // grid must handle null.
                if (BrowsableTopChord)
                {
                    MaterialSelectionBase materialSelection =
                        ContainedTrussMaterialProperties.GetSelectedMaterialForMemberType(EntityTypeMember.TopChord);

                    MaterialAnalysisInfo analysisInfo =
                        ContainedTrussMaterialProperties.GetSelectedAnalysisForMemberType(EntityTypeMember.TopChord);

                    return
                        new DisplayAnalysisMaterialSelection(
                            UnitsFactory.DefaultInstance, analysisInfo, materialSelection,
                            FacilityAccessor);
                }

                return null;
            }

            set
            {
                // NewInstance builds new material properties from the current ones plus this
                // member's selection and analysis. The result goes through the
                // ContainedTrussMaterialProperties setter, which replaces the stored object.
                ContainedTrussMaterialProperties = TrussTypeMaterialProperties.NewInstance(
                    ContainedTrussMaterialProperties, value.MaterialSelection, value.AnalysisInfo,
                    EntityTypeMember.TopChord);

                // Runs after the material is stored, recording the top chord as user-modified.
                // LockMember adds it at most once.
                LockMember(EntityTypeMember.TopChord);
            }
        }

        /// <summary>Material used for bottom chord members.</summary>
        [CategorySortHint(Strings.ID.SelectTWebMaterialHelp, 20)]
        [SortHint(30)]
        [LocDisplayName(Strings.ID.LabelSelectBottomChordMaterial)]
        [LocDescription(Strings.ID.SelectBottomChordMaterialHelp)]
        [DynamicBrowsable("BrowsableBottomChord")]
        public DisplayAnalysisMaterialSelection BottomChordDisplayMaterial
        {
            get
            {
                // Same guard as the top chord: null unless this view is editable, shown as
                // properties, and the materials contain a bottom chord.
                if (BrowsableBottomChord)
                {
                    MaterialSelectionBase materialSelection =
                        ContainedTrussMaterialProperties.GetSelectedMaterialForMemberType(EntityTypeMember.BottomChord);

                    MaterialAnalysisInfo analysisInfo =
                        ContainedTrussMaterialProperties.GetSelectedAnalysisForMemberType(EntityTypeMember.BottomChord);

                    return
                        new DisplayAnalysisMaterialSelection(
                            UnitsFactory.DefaultInstance, analysisInfo, materialSelection,
                            FacilityAccessor);
                }

                return null;
            }

            set
            {
                // Same rebuild-then-lock sequence as the top chord setter, keyed on
                // EntityTypeMember.BottomChord.
                ContainedTrussMaterialProperties = TrussTypeMaterialProperties.NewInstance(
                    ContainedTrussMaterialProperties, value.MaterialSelection, value.AnalysisInfo,
                    EntityTypeMember.BottomChord);

                LockMember(EntityTypeMember.BottomChord);
            }
        }

        /// <summary>Material used for the gable studs.</summary>
        [CategorySortHint(Strings.ID.SelectTWebMaterialHelp, 20)]
        [SortHint(50)]
        [LocDisplayName(Strings.ID.LabelSelectGableStudMaterial)]
        [LocDescription(Strings.ID.SelectGableStudMaterialHelp)]
        [DynamicBrowsable("BrowsableGableStud")]
        public DisplayAnalysisMaterialSelection GableStudDisplayMaterial
        {
            get
            {
                // Unlike the chord getters, there is no browsable check here, so a wrapper is
                // built even when BrowsableGableStud is false.
                MaterialSelectionBase materialSelection =
                    ContainedTrussMaterialProperties.GetSelectedMaterialForMemberType(EntityTypeMember.Gable);

                MaterialAnalysisInfo analysisInfo =
                    ContainedTrussMaterialProperties.GetSelectedAnalysisForMemberType(EntityTypeMember.Gable);

                return
                    new DisplayAnalysisMaterialSelection(
                        UnitsFactory.DefaultInstance, analysisInfo, materialSelection,
                        FacilityAccessor);
            }

            set
            {
                // Same rebuild-then-lock sequence, keyed on EntityTypeMember.Gable.
                ContainedTrussMaterialProperties = 
                    TrussTypeMaterialProperties.NewInstance(ContainedTrussMaterialProperties, value.MaterialSelection, 
                    value.AnalysisInfo, EntityTypeMember.Gable);

                LockMember(EntityTypeMember.Gable);
            }
        }

        #endregion // Web Member Properties

        #endregion Material Properties

        #region Other Properties
        /// <summary>Truss to defining edge.</summary>
        [SortHint(55)]
        [DynamicBrowsable("BrowsableInJobSettings")] 
        [LocDisplayName(Strings.ID.TrussDesignEditor_TrussToDefiningEdge_Caption)]
        [LocDescription(Strings.ID.TrussDesignEditor_TrussToDefiningEdge_Desc)]
        [CategorySortHint(Strings.ID.TemplateViewCnf_Creation, 30)]
        public EnumPicker DisplayDefiningEdge
        {
            // Shown only in job settings (BrowsableInJobSettings), not when viewed as properties.
            get { return new EnumPicker(Properties.DefiningEdge); }
            set { Properties.DefiningEdge = (LayinGableDefiningEdge)((StringPicker)value).CurrentData; }
        }

        /// <summary>Profile method.</summary>
        [SortHint(60)]
        [LocDisplayName(Strings.ID.CommonLayinGable_RestoreDefaultValues_Caption)]
        [LocDescription(Strings.ID.CommonLayinGable_RestoreDefaultValues_Desc)]
        [CategorySortHint(Strings.ID.TemplateViewCnf_Creation, 30)]
        public EnumPicker DisplayProfileMethod
        {
            get { return new EnumPicker(Properties.ProfileMethod); }
            // Cast to LayinGableProfileMethods. The picker's caption and description come from the
            // restore-default-values string IDs.
            set { Properties.ProfileMethod = (LayinGableProfileMethods)((StringPicker)value).CurrentData; }
        }

        /// <summary>Gap between defining edge and truss.</summary>
        [SortHint(70)]
        [LocDisplayName(Strings.ID.TrussDesignEditor_Gap_Caption)]
        [LocDescription(Strings.ID.TrussDesignEditor_Gap_Desc)]
        [CategorySortHint(Strings.ID.TemplateViewCnf_Creation, 30)]
        public Distance DisplayGap
        {
            // Limited to 0 through one Units.TolTwelveInchToInternal.
            get { return new Distance(Properties.Gap, 0, Units.TolTwelveInchToInternal); }
            set { Properties.Gap = value.Value; }
        }

        /// <summary>Retain overhang.</summary>
        [SortHint(75)]
        [LocDisplayName(Strings.ID.CommonLayinGable_DisplayRetainEars_Caption)]
        [LocDescription(Strings.ID.CommonLayinGable_DisplayRetainEars_Desc)]
        [CategorySortHint(Strings.ID.TemplateViewCnf_Creation, 30)]
        public YesNo DisplayRetainEars
        {
            get { return new YesNo(Properties.RetainEars); }
            // YesNo wraps the bool both ways, so only its Value is stored.
            set { Properties.RetainEars = value.Value; }
        }

        /// <summary>Bottom chord butt cut distance.</summary>
        [SortHint(80)]
        [LocDisplayName(Strings.ID.TrussDesignEditor_Butt_Cut_Caption)]
        [LocDescription(Strings.ID.TrussDesignEditor_Butt_Cut_Desc)]
        [CategorySortHint(Strings.ID.TemplateViewCnf_Creation, 30)]
        public Distance DisplayBCButtCut
        {
            get
            {
                // Both butt cuts are limited to 0 through 6 in LengthUnits.Feet, converted
                // to internal units.
                return new Distance(Properties.BCButtCut,
                    UnitsFactory.DefaultInstance.DistanceToInternal(0, Units.LengthUnits.Feet),
                    UnitsFactory.DefaultInstance.DistanceToInternal(6, Units.LengthUnits.Feet));
            }

            set
            {
                // Only the value is stored. The 0 to 6 foot limits live on the wrapper the getter
                // builds.
                Properties.BCButtCut = value.Value;
            }
        }

        /// <summary>Top chord butt cut distance.</summary>
        [SortHint(85)]
        [LocDisplayName(Strings.ID.TrussDesignEditor_CMRIDGE_BUTT_CUT_CAPTION)]
        [LocDescription(Strings.ID.TrussDesignEditor_CMRIDGE_BUTT_CUT_DESCRIPTION)]
        [CategorySortHint(Strings.ID.TemplateViewCnf_Creation, 30)]
        public Distance DisplayTCButtCut
        {
            get
            {
                // Uses the same feet-based limits as DisplayBCButtCut.
                return new Distance(Properties.TCButtCut,
                    UnitsFactory.DefaultInstance.DistanceToInternal(0, Units.LengthUnits.Feet),
                    UnitsFactory.DefaultInstance.DistanceToInternal(6, Units.LengthUnits.Feet));
            }

            set
            {
                Properties.TCButtCut = value.Value;
            }
        }

        #endregion Other Properties

        #region Analysis Properties

        #region Analysis Parameters

        /// <summary> BottomChordTributaryWidth </summary>
        [SortHint(80)]
        [LocDisplayName(Strings.ID.LayinTrussProperties_BottomChordTributaryWidth_Caption)]
        [LocDescription(Strings.ID.LayinTrussProperties_BottomChordTributaryWidth_Description)]
        [CategorySortHint(Strings.ID.STRING_RESOURCE_ANALYSES, 40)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("IsEngineeringViewable")]
        public Distance BottomChordTributaryWidth
        {
            get
            {
                // Bounds come from DefaultConstants.RoofTrusses. The property is read-only when
                // ReadOnlyGrid is set and hidden unless IsEngineeringViewable.
                return new Distance(Properties.BottomChordTributaryWidth, DefaultConstants.RoofTrusses.BottomChordTributaryWidthMin,
                        DefaultConstants.RoofTrusses.BottomChordTributaryWidthMax);
            }

            set
            {
                Properties.BottomChordTributaryWidth = value.Value;
            }
        }

        /// <summary>Roof ceiling support type.</summary>
        [SortHint(85)]
        [LocDisplayName(BuildingCodeStrings.Property_RoofCeilingSupportType)]
        [LocDescription(BuildingCodeStrings.Description_RoofCeilingSupportType)]
        [CategorySortHint(Strings.ID.STRING_RESOURCE_ANALYSES, 40)]
        [DynamicBrowsable("IsBuildingCodeNBCC")]
        public EnumPicker RoofCeilingSupportType
        {
            // Shown only under an NBCC building code. The choice is cast to CeilingType.
            get { return new EnumPicker(Properties.RoofCeilingSupportType); }
            set { Properties.RoofCeilingSupportType = (CeilingType)((StringPicker)value).CurrentData; }
        }

        /// <summary> DistanceToOverhang </summary>
        [SortHint(90)]
        [LocDisplayName(Strings.ID.LayinTrussProperties_UserDefinedDistanceToOverhang_Caption)]
        [LocDescription(Strings.ID.LayinTrussProperties_DistanceToOverhang_Description)]
        [CategorySortHint(Strings.ID.STRING_RESOURCE_ANALYSES, 40)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("IsEngineeringViewable")]
        public StringDistance UserDefinedDistanceToOverhang
        {
            get
            {
                // A StringDistance with the same eave-distance bounds as
                // SystemCalculatedDistanceToOverhang, so the user entry and the computed value
                // share one range.
                return new StringDistance(Properties.UserDefinedDistanceToOverhang,
                        DefaultConstants.RoofTrusses.TrussDistanceToEaveMin,
                        DefaultConstants.RoofTrusses.TrussDistanceToEaveMax);
            }

            set
            {
                Properties.UserDefinedDistanceToOverhang = value.Value;
            }
        }

        /// <summary>DistanceToOverhang </summary>
        [SortHint(100)]
        [LocDisplayName(Strings.ID.LayinTrussProperties_DistanceToOverhang_Caption)]
        [LocDescription(Strings.ID.LayinTrussProperties_DistanceToOverhang_Description)]
        [CategorySortHint(Strings.ID.STRING_RESOURCE_ANALYSES, 40)]
        [ReadOnly(true)]
        [DynamicBrowsable("IsEngineeringViewable")]
        public Distance SystemCalculatedDistanceToOverhang
        {
            get
            {
                // Has no setter and is marked ReadOnly(true). It only displays the value held in
                // the settings.
                return new Distance(Properties.SystemCalculatedDistanceToOverhang,
                        DefaultConstants.RoofTrusses.TrussDistanceToEaveMin,
                        DefaultConstants.RoofTrusses.TrussDistanceToEaveMax);
            }
        }

        #endregion Analysis Parameters

        /// <summary>Gets or sets readonly grid</summary>
        [Browsable(false)]
        public bool ReadOnlyGrid
        {
            // Read by DynamicReadOnly on the engineering fields and by ReadOnlyTrussTypes.
            get { return bReadOnlyGrid;  }

            set { bReadOnlyGrid = value; }
        }

        #endregion Analysis Properties

        #endregion display subproperties

        #region display control

        /// <summary>Does the property editor allow selecting schemable settings in properties mode?</summary>
        [Browsable(false)]
        public bool EditOnlyNonSchemable
        {
            // Controls visibility of DisplayEntityType. Both conditions must hold: not input-only,
            // and viewed as properties.
            get { return EditOnly && ViewedAsProperties; }
        }

        /// <summary>Should we display possible truss types.</summary>
        [Browsable(false)]
        public bool BrowsableTrussType
        {
            // Needs the FrameMasterConsole configuration and at least one entry in allTrussTypes.
            // An empty list hides the picker in that configuration too.
            get { return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.FrameMasterConsole) && allTrussTypes.Any(); }
        }

        /// <summary>Should we put these values in a form or display fields?</summary>
        [Browsable(false)]
        public bool EditOnly
        {
            // The exact inverse of inputOnly. Many visibility flags combine it with
            // ViewedAsProperties.
            get { return !inputOnly; }
        }

        /// <summary>If true, then the user can only change the non-engineering fields.</summary>
        [Browsable(false)]
        public bool InputOnly
        {
            // Setting this flips EditOnly, hiding the material and engineering groups while
            // showing the sheathing area.
            get { return inputOnly; }
            set { inputOnly = value; }
        }

        /// <summary>Are job settings browsable?</summary>
        [Browsable(false)]
        public bool BrowsableInJobSettings
        {
            // The inverse of ViewedAsProperties, so DisplayDefiningEdge appears only outside the
            // properties view.
            get { return !ViewedAsProperties; }
        }

        /// <summary>Is read-only trusses types.</summary>
        [Browsable(false)]
        public bool ReadOnlyTrussTypes
        {
            // Reads true if either flag is set. The setter writes only readOnlyTrussTypes, so
            // reading back after setting false can still give true.
            get { return readOnlyTrussTypes || ReadOnlyGrid; }

            set { readOnlyTrussTypes = value; }
        }
        
        /// <summary>Are sheathing options browsable?</summary>
        [Browsable(false)]
        public bool ShowSheathingOptions
        {
            // Example: with a sheathing area other than None but InputOnly false, this is false
            // and the ply and material rows stay hidden.
            get { if ((Properties.SheathingArea != SheathArea.None) && InputOnly) { return true; } return false; }
        }

        /// <summary>Is the bottom chord browwsable?</summary>
        [Browsable(false)]
        public bool BrowsableBottomChord
        {
            // All three must hold. The material check calls ContainsMemberType on the current
            // material properties.
            get { return EditOnly && ViewedAsProperties && ContainedTrussMaterialProperties.ContainsMemberType(EntityTypeMember.BottomChord); }
        }

        /// <summary>Is the top chord browsable?</summary>
        [Browsable(false)]
        public bool BrowsableTopChord
        {
            // Same three-way test as BrowsableBottomChord, for the top chord. The
            // TopChordDisplayMaterial getter also uses it to decide whether to return null.
            get { return EditOnly && ViewedAsProperties && ContainedTrussMaterialProperties.ContainsMemberType(EntityTypeMember.TopChord); }
        }

        /// <summary>Is the gable stud browsable?</summary>
        [Browsable(false)]
        public bool BrowsableGableStud
        {
            // Decides only visibility. GableStudDisplayMaterial does not consult it.
            get { return EditOnly && ViewedAsProperties && ContainedTrussMaterialProperties.ContainsMemberType(EntityTypeMember.Gable); }
        }

        /// <summary>Is the group visibile?</summary>
        [Browsable(false)]
        public bool IsEngineeringViewable
        {
            // Gates the analysis distances. It holds in the same cases as EditOnlyNonSchemable.
            get { return ViewedAsProperties && EditOnly; }
        }

        /// <summary> Reference to building code being used </summary>
        [Browsable(false)]
        public IBuildingCode BuildingCode
        {
            get { return buildingCode; }

            set { buildingCode = value; }
        }

        /// <summary>If building code is of NBCC then defines it as true.</summary>
        [Browsable(false)]
        public bool IsBuildingCodeNBCC
        {
            // A type test on the stored code, so a null code gives false.
            get { return BuildingCode is IBuildingCodeNBCC; }
        }

        #endregion display control

        #region BaseSettings overrides

        /// <summary>Display name for this property.</summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // The display name equals the localized type name.
            get { return DisplayPropertyTypeName; }
        }

        /// <summary>Display type name for this property.</summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.PROPERTIESPANELDIALOG_TABPAGE_TEXT_TRUSS_PROPERTIES); }
        }

        /// <summary>Default Setting Category.</summary>
        [Browsable(false)]
        public override SettingCategory SettingDefaultCategory
        {
            // Files these settings under the roof truss category.
            get { return DefaultSettingCategories.Roof_Truss; }
        }

        #endregion BaseSettings overrides

        #region constructor

        /// <summary> Constructor </summary>
        public DisplayLayinGableTrussProperties()
        {
            // The default constructor starts from a new, empty material set. All child groups are
            // null here, so the SetCompositeProperties() call adds nothing.
            this.properties = new LayinGableTrussProperties(TrussTypeMaterialProperties.NewInstance());

            SetCompositeProperties();
        }

        /// <summary> Constructor </summary>
        public DisplayLayinGableTrussProperties(LayinGableTrussProperties p) : this(p, null)
        {
        }

        /// <summary> Constructor </summary>
        public DisplayLayinGableTrussProperties(LayinGableTrussProperties p, IBuildingCode buildingCode)
        {
            // Built from p through the LayinGableTrussProperties constructor rather than storing
            // p, so edits go to this instance's settings.
            this.properties = new LayinGableTrussProperties(p);
            // May be null, as the single-argument constructor passes. IsBuildingCodeNBCC is then
            // false.
            this.buildingCode = buildingCode;

            SetCompositeProperties();
        }

        /// <summary> Constructor </summary>
        public DisplayLayinGableTrussProperties(DisplayLayinGableTrussProperties dispProps)
        {
            // When dispProps is null nothing is assigned, so properties stays null and Properties
            // returns null.
            if (dispProps != null)
            {
                // Goes through the property setters. ReadOnlyGrid carries over, but
                // readOnlyTrussTypes is not copied.
                this.InputOnly = dispProps.InputOnly;

                this.ReadOnlyGrid = dispProps.ReadOnlyGrid;

                this.buildingCode = dispProps.buildingCode;

                // Copies from the source's Properties accessor, which goes through its
                // GetBaseProperties.
                this.properties = new LayinGableTrussProperties(dispProps.Properties);

                // Only this child group is carried over, as a new instance.
                // DisplayLinkedTrussProperties and DisplayQuantityProperties stay null here.
                this.setForDesignProperties = dispProps.SetForDesignProperties != null ? new DisplaySetForDesignProperties(dispProps.SetForDesignProperties) : null;

                // Registers the copied design group in CompositeProperties. The field was set
                // directly, bypassing the property setter.
                SetCompositeProperties();
            }
        }
        #endregion constructor

        #region helpers

        /// <summary>
        /// Removes every entry of CompositeProperties whose DisplayPropertyTypeName matches the
        /// current group's, then adds the new group. Matching is by type name, so any other entry
        /// with that name is removed too. The matches are copied to a new list first, so removal
        /// does not change the collection being enumerated.
        /// </summary>
        private T SetCompositeProperties<T>(T currentDisplayProperties, T newDisplayProperties) where T : IDisplayProperties
        {
            if (currentDisplayProperties != null)
            {
                // remove old properties
                foreach (IDisplayProperties properties in new List<IDisplayProperties>(CompositeProperties.Where(properties => properties.DisplayPropertyTypeName == currentDisplayProperties.DisplayPropertyTypeName)))
                {
                    CompositeProperties.Remove(properties);
                }
            }

            if (newDisplayProperties != null)
            {
                // add new properties
                CompositeProperties.Add(newDisplayProperties);
            }

            // always return the new value, replacing the old value if necessary
            return newDisplayProperties;
        }
        
        /// <summary>
        /// Passes each non-null child as both old and new, so it is removed and then added once.
        /// Example: a design group already listed twice ends up listed exactly once.
        /// </summary>
        private void SetCompositeProperties()
        {
            if (SetForDesignProperties != null)
            {
                SetCompositeProperties(SetForDesignProperties, SetForDesignProperties);
            }

            if(DisplayLinkedTrussProperties != null)
            {
                SetCompositeProperties(DisplayLinkedTrussProperties, DisplayLinkedTrussProperties);
            }

            if (DisplayQuantityProperties != null)
            {
                SetCompositeProperties(DisplayQuantityProperties, DisplayQuantityProperties);
            }
        }

        #endregion helpers

        #region Interface IJobSettings

        /// <summary>Gets the truss settings ID for this object.</summary>
        [Browsable(false)]
        public Guid SettingsID
        {
            // Builds the same fixed Guid on every call, so all instances report one settings ID.
            get { return new Guid("01D43F9A-0CDB-47ca-BBC9-3F3F287E0DD0"); }
        }

        #endregion Interface IJobSettings

        #region Private methods

        /// <summary>Locks a given member.</summary>
        private void LockMember(EntityTypeMember memberType)
        {
            // The Contains check keeps each member type in the locked list at most once, however
            // often its material is edited.
            if (!DisplayLockedMembers.Contains(memberType))
            {
                DisplayLockedMembers.Add(memberType);
            }
        }

        #endregion Private methods

        public override Image GetDisplayImage()
        {
            // Returns the common image stored under this key.
            return ImageArchiveCustom.GetCommonImage("truss.inputHipInfill.ico");
        }

        public override PropertiesBase GetBaseProperties()
        {
            // Returns the field directly. The Properties accessor and the copy constructor read
            // through this.
            return properties;
        }
        
        /// <summary>Return true is this properties can be added to favorites, false otherwise.</summary>
        [Browsable(false)]
        public bool CanBeAddedToFavorites
        {
            // Always true, for every instance.
            get { return true; }
        }

        /// <summary>Get favorite xml mapping string, used to load properties from XML document.</summary>
        [Browsable(false)]
        public string FavoriteLookup
        {
            // Uses the runtime type's full name, so a derived class gets its own lookup key.
            get { return GetType().ToString(); }
        }
    }
}
