/*
 * Presents a RoofJoistProperties object as the property-grid view of a roof or ceiling joist. Each
 * visible property reads from and writes straight to the wrapped object, converting stored enums
 * through EnumPicker or YesNo. Boolean properties hidden from the grid feed the DynamicBrowsable
 * and DynamicDisplayName attributes, so rows appear or hide depending on licensing, material and
 * the current fastener choice. The plane type decides both the schemed input type and the type
 * name shown. CreateForCompositeDisplay builds an instance for composite display by rebinding the
 * wrapped object and rebuilding its composite property list.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.Engineering;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.Shared.ServiceLayerManager;
using Daldaren.SuiteHelpers;
using Daldaren.Security;
using Daldaren.Serialization;
using Design = Lormenix.Design;
namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Filter, organize the specific Framer categories for display via the Properties dialog
	/// </summary>
	[Serializable]
    public class DisplayRoofJoistProperties : DisplayRoofSolidProperties, IDisplaySavablePropertiesTemplate
    {
        #region Serialization

        /// <summary>
        /// The fresh RoofJoistProperties gives the getters below an object to read, since they
        /// dereference ContainedProperties without null checks.
        /// </summary>
        public DisplayRoofJoistProperties()
        {
            ContainedProperties = new RoofJoistProperties(); // just to protect against corrupt data or errors during serialization.
		}

        #endregion

        #region Constructors and Initialization
		
		/// <summary>
		/// Constructor: CTOR
		/// </summary>
        public DisplayRoofJoistProperties(RoofJoistProperties props, Design.IDesignStatusResults results) :
            base(props, results)
        {

        }

        /// <summary>
        /// The base constructor has already received props, but ContainedProperties is assigned
        /// again here. The composite list is then cleared and refilled, so SetCompositeProperties
        /// starts from empty rather than from whatever construction left in it.
        /// </summary>
        internal static DisplayRoofJoistProperties CreateForCompositeDisplay(RoofJoistProperties props, Design.IDesignStatusResults results)
        {
            DisplayRoofJoistProperties myProps = new DisplayRoofJoistProperties(props, results);

            myProps.ContainedProperties = props;
            myProps.CompositeProperties.Clear();
            myProps.SetCompositeProperties();

            return myProps;
        }
        #endregion

        #region Public Interface
        [Browsable(false)]
        protected override bool UseSchemeInput
        {
            get { return true; }
        }

        [Browsable(false)]
        public override Type SchemedDisplayType
        {
            // Only roof planes get the roof joist input type; every other plane, ceiling or not,
            // gets the ceiling joist input type.
            get { return IsPlaneTypeRoof ? typeof(DisplayInputRoofJoistProperties) : typeof(DisplayInputCeilingJoistProperties); }
        }

        /// <summary>
        /// Hides the base property with a typed one: the as cast yields null if the base holds some
        /// other type, and the private setter keeps reassignment inside this class.
        /// </summary>
        [Browsable(false)]
		public new RoofJoistProperties ContainedProperties
		{
            get { return base.ContainedProperties as RoofJoistProperties; }
			private set { base.ContainedProperties = value; }
		}

        [Browsable(false)]
		public override Strings.ID CategoryDataDisplayName
		{
			get
			{
				return Strings.ID.CATEGORY_DATA_DISP_ROOF;
			}
		}
        #endregion

        #region Display Property Methods

        [Browsable(false)]
        public bool FastenerIsScrews
        {
            get { return ContainedProperties.PreferredFastener == Design.PreferredFastener.Screws; }
        }

        [Browsable(false)]
        public bool DisplayPreferredFastener
        {
            // Both conditions must hold: Boise is licensed for design and the material is a Boise
            // material; otherwise the fastener row is hidden.
            get { return IsBoiseDesignable && IsBoiseMaterial; }
        }

        [Browsable(false)]
        public bool DisplayPreferredFastenerManufacturer
        {
            // Example: with the fastener row shown and Screws picked, the manufacturer row
            // appears. Picking another fastener hides it again, and the RefreshProperties.All on
            // PreferredFastener makes the grid re-evaluate straight away.
            get { return DisplayPreferredFastener && FastenerIsScrews; }
        }

        [Browsable(false)]
        public bool IsBoiseDesignable
        {
            get { return SecurityChecker.IsManufacturerLicensedForDesign(MaterialManufacturers.BoiseID); }
        }

        [Browsable(false)]
        public string ServiceLevelDisplayName
        {
            get { return Strings.Text(Strings.ID.JOIST_SERVICE_LEVEL_DISPLAY_NAME); }
        }

        [Browsable(false)]
        public string ServiceLevelDescription
        {
            get { return Strings.Text(Strings.ID.JOIST_SERVICE_LEVEL_DESCRIPTION); }
        }

        [CategorySortHint(Strings.ID.CATEGORY_DESIGN, 6), SortHint(2)]
        [DynamicDisplayName("ServiceLevelDisplayName"), DynamicDescription("ServiceLevelDescription")]
        public EnumPicker ServiceLevel
        {
            // Each read builds a new EnumPicker from the stored value; the setter casts the
            // incoming value to EnumPicker and its CurrentData back to the enum, so it must
            // receive a picker.
            get { return new EnumPicker(ContainedProperties.ServiceLevel); }
            set { ContainedProperties.ServiceLevel = (Design.ServiceLevel)((EnumPicker)value).CurrentData; }
        }

        [DynamicBrowsable("DisplayPreferredFastener"), RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [CategorySortHint(Strings.ID.CATEGORY_DESIGN, 6), SortHint(3), LocDisplayName(Strings.ID.JOIST_PREF_FASTENER_DISPLAY_NAME), LocDescription(Strings.ID.JOIST_PREF_FASTENER_DESCRIPTION)]
        public EnumPicker PreferredFastener
        {
            get { return new EnumPicker(ContainedProperties.PreferredFastener); }
            set { ContainedProperties.PreferredFastener = (Design.PreferredFastener)((EnumPicker)value).CurrentData; }
        }

        [DynamicBrowsable("DisplayPreferredFastenerManufacturer")]
        [CategorySortHint(Strings.ID.CATEGORY_DESIGN, 6), SortHint(4), LocDisplayName(Strings.ID.JOIST_PREF_FASTENER_MFG_DISPLAY_NAME), LocDescription(Strings.ID.JOIST_PREF_FASTENER_MFG_DESCRIPTION)]
        public EnumPicker Manufacturer
        {
            get { return new EnumPicker(ContainedProperties.PreferredFastenerManufacturer); }
            set { ContainedProperties.PreferredFastenerManufacturer = (FastenerManufacturer)((EnumPicker)value).CurrentData; }
        }

        
        [CategorySortHint(Strings.ID.CATEGORY_DESIGN, 6), SortHint(6), LocDisplayName(Strings.ID.APPLIED_CEILING_DISPLAY_NAME), LocDescription(Strings.ID.APPLIED_CEILING_DESCRIPTION)]
        public EnumPicker DisplayAppliedCeiling
        {
            // Unlike the other pickers, this one passes two further arguments, 0 and 3, to
            // EnumPicker along with the stored value.
            get { return new EnumPicker(ContainedProperties.AppliedCeiling, 0, 3); }
            set { ContainedProperties.AppliedCeiling = (AppliedCeilings)((EnumPicker)value).CurrentData; }
        }

        /// <summary>
        /// Changing the fabrication type refreshes every row in the grid, not just this one.
        /// </summary>
        [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [CategorySortHint(Strings.ID.CATEGORY_DESIGN, 6), SortHint(7), LocDisplayName(Strings.ID.PROPS_ROOFJOIST_FAB_TYPE_DISPNAME), LocDescription(Strings.ID.PROPS_ROOFJOIST_FAB_DESCRIPTION)]
        public EnumPicker DisplayFabricationType
        {
            get { return new EnumPicker(ContainedProperties.FabricationType); }
            set { this.ContainedProperties.FabricationType = (FabricatedType)((EnumPicker)value).CurrentData; }
        }

        /// <summary>
        /// The row is shown only while IsStructuralBrowsable is true, and editing it refreshes the
        /// whole grid; the setter casts CurrentData to bool.
        /// </summary>
        [DynamicBrowsable("IsStructuralBrowsable")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [CategorySortHint(Strings.ID.CATEGORY_DESIGN, 6), SortHint(8), LocDisplayName(Strings.ID.CONNECTED_TO_STRUCTURE_DISP_NAME), LocDescription(Strings.ID.CONNECTED_TO_STRUCTURE_DESC)]
        public YesNo DisplayStructural
        {
            get { return new YesNo(ContainedProperties.IsStructural); }
            set { this.ContainedProperties.IsStructural = (bool)((YesNo)value).CurrentData; }
        }

        [Browsable(false)]
        public bool IsStructuralBrowsable
        {
            get
            {
                // The structural link can be edited under the system trace, or in any edition
                // other than MiveLor.
                return SecurityChecker.IsSystemTrace ||
                    !SecurityChecker.IsMiveLor;
            }
        }

        /// <summary>
        /// Retrieves the image associated with the current object.
        /// </summary>
        /// <returns>Object image.</returns>
        public override System.Drawing.Image GetDisplayImage()
        {
            return Shared.ImageArchiveCustom.GetCommonImage("roofjoist.inputRoofJoist.ico");
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                // This tests for a ceiling, while SchemedDisplayType tests for a roof. A plane
                // that is neither therefore gets the roof joist name here but the ceiling joist
                // input type there.
                if (IsPlaneTypeCeiling)
                    return Strings.Text(Strings.ID.DISP_TYPE_CEILING_JOIST);
                return Strings.Text(Strings.ID.DISP_TYPE_ROOF_JOIST);
            }
        }
        #endregion
    }
}
