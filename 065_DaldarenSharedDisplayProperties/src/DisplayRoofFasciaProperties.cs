using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.SecureLicense;
using Daldaren.Utilities;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Shared;
using Lormenix.Design;

namespace Daldaren.Shared.DisplayProperties
{
    #region DisplayRoofFasciaProperties
    /// <summary>
    /// Property-grid view over RoofFasciaProperties. It hides bearings, end cuts, overhangs, length
    /// override and justification inherited from the roof-solid base, and picks one of three
    /// material editors from the generic and analysis flags.
    /// </summary>
    [Serializable]
    [LicensedReadOnlyProperty(new LicenseCategory[]
                               { LicenseCategory.CoreProduct }
                              )
    ]
    public class DisplayRoofFasciaProperties : DisplayRoofSolidProperties, IJobSettings
    {
        #region Constructor(s)

        /// <summary>Constructor</summary>
        public DisplayRoofFasciaProperties() : base()
        {
            // Replaces the base's contained properties, so the ContainedProperties getter casts to
            // a RoofFasciaProperties from the start.
            ContainedProperties = new RoofFasciaProperties();
        }

        /// <summary>Constructor</summary>
        public DisplayRoofFasciaProperties(RoofFasciaProperties properties) : this(properties, null)
        {
        }

        /// <summary>Constructor</summary>
        public DisplayRoofFasciaProperties(RoofFasciaProperties properties, IDesignStatusResults results)
            : base(properties, results)
        {

        }

        #endregion

        #region Properties

        [Browsable(false)]
        public new RoofFasciaProperties ContainedProperties
        {
            // An "as" cast returns null, not an exception, if the base holds some other properties
            // type. Every display property here would then fail on first access.
            get { return ( base.ContainedProperties as RoofFasciaProperties); }
            private set { base.ContainedProperties = value; }
        }

        [Browsable(false)]
        public override Type SchemedDisplayType
        {
            get { return typeof(DisplayRoofFasciaProperties); }
        }

        [Browsable(false)]
        public override Strings.ID CategoryDataDisplayName
        {
            get
            {
                return Strings.ID.RoofFasciaCategoryPropertyGridLabel;
            }
        }

        [Browsable(false)]
        public override bool AllowLengthOverrideVisible
        {
            get { return false; }
        }

        [Browsable(false)]
        public override bool ShowLeftEndCut
        {
            get { return false; }
        }

        [Browsable(false)]
        public override bool ShowRightEndCut
        {
            get { return false; }
        }

        [Browsable(false)]
        public override bool ShowPly
        {
            // Ply is shown only when the analysis material editor is shown, so both appear or
            // disappear together.
            get { return IsAnalysisMaterialBrowsable; }
        }

        [Browsable(false)]
        public override bool DisplaySimpleMaterialIsBrowsable
        {
            get
            {
                return false;
            }
        }
        [Browsable(false)]
        public override bool DisplayAdvancedMaterialIsBrowsable
        {
            get
            {
                return false;
            }
        }
        [Browsable(false)]
        public override bool ShowAnalysisMaterial
        {
            get
            {
                return false;
            }
        }
        [Browsable(false)]
        public override bool VerticalEndCutsBrowsable
        {
            get
            {
                return false;
            }
        }
        [Browsable(false)]
        public override bool IsLowerBearingReadOnly
        {
            get
            {
                return false;
            }
        }
        [Browsable(false)]
        public override bool IsLowerOverhangDetailVisible
        {
            get
            {
                return false;
            }
        }
        [Browsable(false)]
        public override bool IsUpperOverhangDetailVisible
        {
            get
            {
                return false;
            }
        }
        [Browsable(false)]
        public override bool LengthOverridePropsBrowsable
        {
            get
            {
                return false;
            }
        }
        [Browsable(false)]
        public override bool IsUpperBearingBrowsable
        {
            get
            {
                return false;
            }
        }
        [Browsable(false)]
        public override bool IsIntermediateBearingBrowsable
        {
            get
            {
                return false;
            }
        }

        [Browsable(false)]
        public override bool IsLowerBearingBrowsable
        {
            get
            {
                return false;
            }
        }

        [Browsable(false)]
        public override bool IsJustificationBrowseable
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region To be used by DisplayCompositeProperties

        /// <summary>
        /// This static interface is only used by the DisplayCompositeProperties class.
        /// It constructs a DisplayRoofFasciaProperties that wraps the given properties.
        /// </summary>
        /// <param name="props">
        /// A RoofFasciaProperties object that the created DisplayRoofFasciaProperties object will
        /// provide a UI-friendly interface towards
        /// </param>
        /// <param name="results">The design status results</param>
        /// <returns>
        /// A DisplayRoofFasciaProperties object wrapping the given properties.
        /// </returns>
        internal static DisplayRoofFasciaProperties CreateForCompositeDisplay( RoofFasciaProperties props, IDesignStatusResults results )
        {
            // The base constructor already receives props. The assignment below sets it again
            // through this class's private setter.
            DisplayRoofFasciaProperties disp = new DisplayRoofFasciaProperties(props, results);

            // This line is here if the defaults have been changed...  Somehow...  
            // It is unlikely we would need this without there being some other major framework change,
            // but it needs to be documented just in case that occurs...
            disp.ContainedProperties = props;

            return disp;
        }

        #endregion

        #region Display Properties

		/// <summary>Indicates whether the fascia is a "horizontal" 
		/// member (directly attached to roof truss ends) 
		/// or if the fascia is the eave flange at the
		/// eave ends of the trusses.</summary>
        [LocDisplayName(Strings.ID.RF_DisplayFasciaType_Name)]
        [LocDescription(Strings.ID.RF_DisplayFasciaType_Desc)]
        [CategorySortHint(Strings.ID.FascCatName, 10)]
        [RefreshProperties(RefreshProperties.All)]
        [SortHint(10)]
        public EnumPicker DisplayFasciaType
        {
            get
            {
                // Only the two vertical fascia types are offered in the picker. A stored value of
                // any other type is still passed as the current value.
                return new EnumPicker(ContainedProperties.FasciaType,
                                      FasciaType.Verticaltofasciabottom,
                                      FasciaType.Verticaltofasciatop
                                     );
            }
            set
            {
                // RefreshProperties.All on this property makes the grid re-evaluate the browsable
                // checks that depend on fascia type, such as trim members and offsets.
                ContainedProperties.FasciaType = (FasciaType)value.CurrentData;
            }
        }

        /// <summary>Indicates whether this member is structural or not.  All structural members must have load duration
        /// specified.  If load duration is not specified, you will get an error when running structural analysis.</summary>
        [LocDisplayName(Strings.ID.RF_DisplayStructural_Name)]
        [LocDescription(Strings.ID.RF_DisplayStructural_Desc)]
        [DynamicBrowsable("IsStructuralBrowsable")]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.FascCatName, 10)]
        [SortHint(11)]
        [DynamicReadOnly("StructuralFlagReadOnly")]
        public YesNo DisplayStructural
        {
            get { return new YesNo(ContainedProperties.IsStructural); }
            set { ContainedProperties.IsStructural = (bool)value; }
        }

        /// <summary>Indicates whether structural analysis is applicable</summary>
        [Browsable(false)]
        public bool IsStructuralBrowsable
        {
            // The flag is shown for system trace even under the framer license. Otherwise the
            // framer license hides it.
            get { return (SecurityChecker.IsSystemTrace || !SecurityChecker.IsMiveLor); }
        }

        private bool StructuralFlagReadOnly
        {
            // Private, but DynamicReadOnly names it by string, so renaming it breaks the read-only
            // binding without a compile error.
            get { return ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.BuildingComponentDesigner ) ; }
        }

        /// <summary>
        /// Indicates the fascia justification at the bearing point on the bottom chord.
		///	Set to 'Center' for ladders.
        /// </summary>
        [LocDisplayName(Strings.ID.RF_DisplayJustification_Name)]
        [LocDescription(Strings.ID.RF_DisplayJustification_Desc)]
        [CategorySortHint(Strings.ID.FascCatName, 10)]
        [SortHint(20)]
        public EnumPicker DisplayJustification
        {
            get
            {
                return new EnumPicker(ContainedProperties.Justification);
            }
            set
            {
                ContainedProperties.Justification = (FasciaJustification)value.CurrentData;
            }
        }

        /// <summary>Tells whether this fascia is an exterior type fascia</summary>
        [Browsable( false )]
        public bool IsNotExteriorFascia
        {
            // Used by name in DynamicBrowsable for trim members. Only the extended-edge exterior
            // type hides that row.
            get { return ( ContainedProperties.FasciaType != FasciaType.VerticalatExtendededgeofroof ); }
        }

        /// <summary>
		/// Indicates whether or not the fascia extends a support 
		/// to meet up with the fascia at locations where fascias are joined with a scarf joint
        /// </summary>
        [LocDisplayName(Strings.ID.RFPropertiesTrimMembersDisplayName)]
        [LocDescription(Strings.ID.RFPropertiesTrimMembersDescription)]
        [DynamicBrowsable( "IsNotExteriorFascia" )]
        [CategorySortHint(Strings.ID.FascCatName, 10)]
        [SortHint(30)]
        public YesNo DisplayTrimMembers
        {
            get { return new YesNo(ContainedProperties.TrimMembers); }
            set { ContainedProperties.TrimMembers = value.Value; }
        }

        /// <summary>
        /// Contains the material properites of the selected simple material.
        /// </summary>
        [LocDisplayName(Strings.ID.RFMaterial_DN)]
        [LocDescription(Strings.ID.RFMaterial_DD)]
        [DynamicBrowsable("IsSimpleMaterialBrowsable")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategorySortHint(Strings.ID.RFMaterial_DN, 20)]
        [SortHint(10)]
        public DisplayDesignMaterialSelection DisplayMaterial
        {
            get
            {
                // Forcing a copy resets the ID's as suggested by the designers. Since we are only 
                // going to display this information the store the selected ID's, then
                // we force a copy and pass it on to the DisplayMaterial property so that it can 
                // parse the correct min max vector values, as well as the correct available
                // selection set.
                ContainedProperties.Material = ContainedProperties.Material.Copy_SetPlies(ContainedProperties.Plies) as DesignMaterialSelection;

                return new DisplayDesignMaterialSelection( ContainedProperties.Material, this.results,
                    DisplayDesignMaterialSelection.MaterialSelectionDisplayType.DesignMaterialSelection, FacilityAccessor );
			}
            set
            {
                ContainedProperties.Material = value.ContainedSelection;
                // Ply count follows the newly chosen material, which keeps it in step with the
                // copy the getter makes.
                ContainedProperties.Plies = ContainedProperties.Material.SelectedMaterialPly;
            }
        }


        /// <summary>
        /// Contains the material properites of the selected analysis material.
        /// </summary>
        [LocDisplayName(Strings.ID.RFMaterial_DN)]
        [LocDescription(Strings.ID.RFMaterial_DD)]
        [DynamicBrowsable("IsAnalysisMaterialBrowsable")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategorySortHint(Strings.ID.RFMaterial_DN, 20)]
        [SortHint(11)]
        public DisplayAnalysisMaterialSelection DisplayMaterial2
        {
            get 
            {
                return new DisplayAnalysisMaterialSelection(UnitsFactory.DefaultInstance, ContainedProperties.AnalysisInfo,ContainedProperties.Material, FacilityAccessor);
			}
            set
            {
                // The material is rebuilt under its application category, and the analysis info is
                // stored as a new object rather than the editor's instance.
                ContainedProperties.Material = DesignMaterialSelection.NewInstance(value.MaterialSelection.ApplicationCategory, value.MaterialSelection as DesignMaterialSelection);

                ContainedProperties.AnalysisInfo = MaterialAnalysisInfo.New( value.AnalysisInfo );
            }
        }

        /// <summary>Indicates whether this member will use generic (user-defined) or advanced material data</summary>
        [Browsable(false)]
        public bool BrowsableFasciaMaterialType
        {
            // The material-type choice is hidden while editing and in the Building Component
            // Designer configuration.
            get { return (!InEditMode && !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BuildingComponentDesigner)); }
        }

        /// <summary>Indicates whether this member will use generic (user-defined) or advanced material data</summary>
        [DynamicBrowsable("BrowsableFasciaMaterialType")]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.RFMaterial_DN, 20)]
        [LocDisplayName(Strings.ID.RF_DisplayMaterialData_Name)]
        [LocDescription(Strings.ID.RF_DisplayMaterialData_Desc)]
        [SortHint(2)]
        public EnumPicker DisplayFasciaMaterialType
        {
            get
            {
                // Maps the bool flag onto the two-value enum for the picker. The setter maps it
                // back, and any value other than Generic counts as advanced.
                return IsGenericMaterial ?
                    new EnumPicker(EntityMaterialType.GenericStructuralProperties) :
                    new EnumPicker(EntityMaterialType.AdvancedMaterialProperties);
            }
            set
            {
                ContainedProperties.IsGenericMaterial = ((EntityMaterialType)value.CurrentData) == EntityMaterialType.GenericStructuralProperties;
            }
        }

        [DynamicBrowsable("IsGenericMaterial")]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.RFMaterial_DN, 20)]
        [LocDisplayName(Strings.ID.RF_Width_Name)]
        [LocDescription(Strings.ID.RF_Width_Desc)]
        [SortHint(6)]
        public new Distance Width
        {
            // The width is read from the selected material instance. Setting it only has an effect
            // for generic material; otherwise the value is silently ignored.
            get { return( GenericEntityPropertiesHelper.GetGenericPropertyWidth(ContainedProperties.Material.SelectedInstanceMaterial.ActualWidth) ); }
            set 
            {
                if(IsGenericMaterial)
                {
                    ContainedProperties.Material =
                        GenericEntityPropertiesHelper.GetGenericMaterialAtWidth( ContainedProperties.Material,
                        value.Value, 
                        GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(
                        MaterialApplicationCategory.Fascia ));
                }
            } 
        }

        [DynamicBrowsable("IsGenericMaterial")]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.RFMaterial_DN, 20)]
        [LocDisplayName(Strings.ID.RF_Depth_Name)] 
        [LocDescription(Strings.ID.RF_Depth_Desc)]
        [SortHint(4)]
        public new Distance Depth
        {
            // Same rule as Width. Depth changes apply only to generic material.
            get { return( GenericEntityPropertiesHelper.GetGenericPropertyDepth(ContainedProperties.Material.SelectedInstanceMaterial.ActualDepth)); }
            set 
            {
                if(IsGenericMaterial)
                {
                    ContainedProperties.Material =
                        GenericEntityPropertiesHelper.GetGenericMaterialAtDepth( ContainedProperties.Material,
                        value.Value,
                        GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(
                        MaterialApplicationCategory.Fascia ));
                }
            }
        }

        [Browsable(false)]
        public bool IsGenericMaterial
        {
            get { return ContainedProperties.IsGenericMaterial; }
        }

        [Browsable(false)]
        public bool IsSimpleMaterialBrowsable
        {
            // Exactly one material editor shows at a time: generic fields, analysis material, or
            // simple material, in that order of precedence.
            get { return (!IsGenericMaterial && !IsAnalysisMaterialBrowsable); }
        }

        [Browsable(false)]
        public bool IsAnalysisMaterialBrowsable
        {
            get { return (!IsGenericMaterial && ContainedProperties.IsMemberAnalysisInfoApplicable); }
        }

        [Browsable(false)]
        public bool BrowseIfInteriorAndMaterial
        {
            // Offsets are shown only for non-exterior fascia using non-generic material.
            get { return ((ContainedProperties.FasciaType != FasciaType.VerticalatExtendededgeofroof) && !IsGenericMaterial); }
        }

        /// <summary>Defines the vertical offset of the fascia from it's default position.</summary>
        [LocDisplayName(Strings.ID.RF_VerOffset_Name)]
        [LocDescription(Strings.ID.RF_VerOffset_Desc)]
        [DynamicBrowsable("BrowseIfInteriorAndMaterial")]
        [CategorySortHint(Strings.ID.RFMaterial_DN, 20)]
        [SortHint(30)]
        public Distance DisplayVerticalOffset
        {
            get
            {
                // The grid limits the vertical offset to ±2000 in, converted to internal units.
                return new Distance(ContainedProperties.VerticalOffset,
                                    UnitsFactory.DefaultInstance.DistanceToInternal( -2000f, 
                                     Daldaren.Shared.Units.LengthUnits.Inches ),
                                    UnitsFactory.DefaultInstance.DistanceToInternal( 2000f, 
                                     Daldaren.Shared.Units.LengthUnits.Inches ));
            }
            set { ContainedProperties.VerticalOffset = value.Value; }
        }

        /// <summary>Indicates whether this fascia is considered to be supplied</summary>
        [DynamicBrowsable("!IsGenericMaterial")]
        [LocDisplayName(Strings.ID.RFPropertiesSuppliedDisplayName)]
        [LocDescription(Strings.ID.RFPropertiesSuppliedDescription)]
        [CategorySortHint(Strings.ID.RFMaterial_DN, 20)]
        [SortHint(40)]
        public YesNo DisplaySupplied
        {
            get { return new YesNo(ContainedProperties.Supplied); }
            set { ContainedProperties.Supplied = value.Value; }
        }

        /// <summary>
        /// Fascia member horizontal offset
        /// </summary>
		[LocDisplayName(Strings.ID.RFPropertiesHorizontalOffsetDisplayName)]
        [LocDescription(Strings.ID.RFPropertiesHorizontalOffsetDescription)]
        [DynamicBrowsable("BrowseIfInteriorAndMaterial")]
        [CategorySortHint(Strings.ID.RFMaterial_DN, 20)]
        [SortHint(50)]
        public Distance DisplayHorizontalOffset
        {
            // The horizontal offset can't be negative; the grid allows 0 up to 2000 in.
            get { return new Distance(ContainedProperties.HorizontalOffset,
									0f,
                                    UnitsFactory.DefaultInstance.DistanceToInternal( 2000f, 
                                     Daldaren.Shared.Units.LengthUnits.Inches )); }
            set { ContainedProperties.HorizontalOffset = value.Value; }
        }

        #endregion

        #region Static/Resource interface

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.RoofFasciaCategoryDisplayName); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.RoofFasciaLinkTargetDisplayName); }
        }

        public override System.Drawing.Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage("fascia.inputFascia.ico");
        }

        #endregion

        #region IJobSetting interface points

        public override SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.Roof; }
        }

        /// <summary>
        /// Identifies these settings by a System.Guid that is globally unique 
        /// to the settings maintained in the ISTV and JobDataSets. 
        /// </summary>
        [Browsable(false)]
        public System.Guid SettingsID
        {
            // A fixed identity for the stored settings. Changing it orphans settings already saved
            // under this ID.
            get { return new Guid("61A0DF85-0FE3-4616-A71B-6CE8FA95D5BA");}
        }

		#endregion

        [Browsable(false)]
        public override bool UseCustomBracingVisible()
        {
            return false;
        }
    }
    #endregion
}
