/*
 * Wraps an InputRoofJoistProperties object for property-grid display and editing. Each row reads
 * from ContainedProperties or its EntityProps on every get and writes edits back into that same
 * object. Spacing is routed through the entity's Material, and the connector mode goes through a
 * three-value picker. Setting PropertyState to New or Copy gives the contained properties a new
 * SchemeID. That ID and the entity's SchemeUsed name are exposed to scheme commands through the
 * explicit IPropertiesUsedInSchemedCommands members.
 */
namespace Daldaren.Shared.DisplayProperties
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Drawing;
    using Interfaces;
    using LocalizedStrings;
    using Materials;
    using LormeNix.DisplayProperties;
    using LormeNix.Settings;
    using Security;
    using ServiceInterfaces;
    using SchemesTemplates;
    using static Units;


    [Serializable]
    public class DisplayInputRoofJoistProperties : DisplayInputRoofSolidProperties, IJobSettings, IDisplaySavablePropertiesTemplate, IPropertiesUsedInSchemedCommands
    {
        #region IDisplaySavablePropertiesTemplate Members

        /// <summary>
        /// Uses as, so if the wrapped object is not an InputRoofJoistProperties this returns null,
        /// and the rows below throw NullReferenceException when they reach into it.
        /// </summary>
        [Browsable(false)]
        public InputRoofJoistProperties ContainedProperties
        {
            get
            {
                return base.ContainedProperties as InputRoofJoistProperties;
            }

        }
        #endregion

        #region Constructors

        /// <summary>
        /// Wraps a new InputRoofJoistProperties, the type ContainedProperties narrows to.
        /// </summary>
        public DisplayInputRoofJoistProperties()
            : this(new InputRoofJoistProperties())
        {
        }
        /// <summary>
        /// Passes src straight to the base constructor and adds no setup of its own.
        /// </summary>
        public DisplayInputRoofJoistProperties(InputRoofSolidProperties src) : base(src)
        {
        }
        #endregion
        #region Methods

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage("roofjoist.inputRoofJoist.ico");

        }

        #endregion

        #region Properties

        [Browsable(false)]
        public override string DisplayPropertyName
        {

            get
            {
                return Strings.Text(Strings.ID.INPUT_ROOF_JOIST_PROPERTIES_DISPLAY_PROPERTY_NAME); 
            }
        }
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {

            get
            {
                return Strings.Text(Strings.ID.ROOF_JOIST_INPUT_CATEGORY_NAME);
            }
        }

        public override SettingCategory SettingDefaultCategory
        {

            get { return DefaultSettingCategories.Roof; }
        }


        [Browsable(false)]
        public override DisplayPropertiesState PropertyState
        {
            get
            {
                return base.PropertyState;
            }

            set
            {
                // The base state is stored before the check. New and Copy both replace the
                // contained SchemeID with a new Guid, so the resulting set does not share the ID
                // it had before.
                base.PropertyState = value;
                if (value == DisplayPropertiesState.New || value == DisplayPropertiesState.Copy)
                    ContainedProperties.SchemeID = Guid.NewGuid();

            }
        }
            /// <summary>
            /// Fixed identifier for this settings kind. The value is the same on every read, even
            /// though a new Guid object is built each time.
            /// </summary>
            [Browsable(false)]
        public Guid SettingsID
        {
            get
            {
                return new Guid("2CF19796-58E2-4b6e-9593-C8AD409E5D6A");
            }
        }

    /// <summary>
    /// Requires both IsInputGrid and the InputGrid license option; if either is false, the plane
    /// input type row is hidden.
    /// </summary>
    public override bool IsPlaneInputTypeBrowsable
        {
            get
            {
                return IsInputGrid && SecurityChecker.IsOptionSelected(LicenseCategory.InputGrid);
            }

        }


[SortHintAttribute(31)]
        [CategorySortHintAttribute(Strings.ID.CATEGORY_NAME_MEMBERS, 12)]
		[LocDisplayNameAttribute(Strings.ID.INPUT_ROOF_SOLID_PROPERTIES_DISPLAY_ROOF_ACCESSORY_MATERIAL_NAME)]
        [LocDescriptionAttribute(Strings.ID.INPUT_ROOF_SOLID_PROPERTIES_DISPLAY_ROOF_ACCESSORY_MATERIAL_DESCRIPTION)]
        public DisplayNonDesignMaterial DisplayRoofAccessoryMaterial
        {
            get
            {
                return new DisplayNonDesignMaterial(ContainedProperties.EntityProps.RoofAccessoryMaterial, FacilityAccessor);
            }
            set
            {
                // Skips the assignment when the chosen selection is the same object already
                // stored; equality is by reference only.
                if (!ReferenceEquals(ContainedProperties.EntityProps.RoofAccessoryMaterial, value.MaterialSelection))
                    ContainedProperties.EntityProps.RoofAccessoryMaterial = value.MaterialSelection;
            }
        }

        [SortHintAttribute(32)]
        [CategorySortHintAttribute(Strings.ID.CATEGORY_NAME_MEMBERS, 12)]
		[LocDisplayNameAttribute(Strings.ID.DISPLAY_INPUT_ROOF_SOLID_PROPERTIES_CONNECTOR_GENERATION_DISPLAY_NAME)]
        [LocDescriptionAttribute(Strings.ID.DISPLAY_INPUT_ROOF_SOLID_PROPERTIES_CONNECTOR_GENERATION_DISPLAY_DESCRIPTION)]
        public EnumPicker ConnectorGeneration
        {
            get
            {
                // The picker offers exactly these three ConnectorActivity values, in this order.
                Enum[] connectorGeneration = { ConnectorActivity.Automatic, ConnectorActivity.AlwaysOn, ConnectorActivity.AlwaysOff };

                return new EnumPicker(ContainedProperties.EntityProps.ConnectorGeneration, connectorGeneration);
            }

            set
            {
                // The picker's CurrentData must be a ConnectorActivity, otherwise the cast throws
                // InvalidCastException.
                ContainedProperties.EntityProps.ConnectorGeneration = (ConnectorActivity)((EnumPicker)value).CurrentData;
            }

        }

        [SortHintAttribute(140)]
        [DynamicCategorySortHintAttribute("CategoryDataDisplayName", 1)]
        [LocDisplayNameAttribute(Strings.ID.DISPLAY_INPUT_ROOF_SOLID_PROPERTIES_SPACING_DISPLAY_NAME)]
        [LocDescriptionAttribute(Strings.ID.DISPLAY_INPUT_ROOF_SOLID_PROPERTIES_SPACING_DESCRIPTION)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [BrowsableByProgramSetting(typeof(ViewProperties), "DisplayIndividualMaterialProperties")]
        [DynamicBrowsableAttribute("CanRun")]
        public SpacingDistance DisplaySpacing
        {
            get
            {
                // The current spacing comes from the material. The range is 3 to 48 inches, each
                // converted to internal units before being passed.
                SpacingDistance ret = new SpacingDistance(ContainedProperties.EntityProps.Material.SelectedMaterialSpacing, UnitsFactory.DefaultInstance.DistanceToInternal(3, LengthUnits.Inches), UnitsFactory.DefaultInstance.DistanceToInternal(48, LengthUnits.Inches));

                // Populates the preset values before the object is handed to the grid.
                ret.InitPredefinedValues();
                return ret;

            }
            set
            {
                // Spacing lives on the material. The setter stores the Material returned by
                // Copy_SetSelectedSpacing back into EntityProps.
                ContainedProperties.EntityProps.Material = ContainedProperties.EntityProps.Material.Copy_SetSelectedSpacing(value.Value);

            }

        }

        [SortHintAttribute(210)]
        [DynamicCategorySortHintAttribute("CategoryDataDisplayName", 1)]
        [LocDisplayNameAttribute(Strings.ID.INPUT_ROOF_SOLID_PROPERTIES_FIRST_MEMBER_SPACING_DISPLAY_NAME)]
        [LocDescriptionAttribute(Strings.ID.INPUT_ROOF_SOLID_PROPERTIES_FIRST_MEMBER_SPACING_DISPLAY_DESCRIPTION)]
        [DynamicBrowsableAttribute("EnableFirstMemberSpacing")]
        public SpacingDistance DisplayFirstMemberSpacing
        {
            get
            {
                // Allows anything from 1 mm, converted to internal units, up to float.MaxValue,
                // with no preset list.
                return new SpacingDistance(
                    ContainedProperties.FirstMemberSpacing,
                    UnitsFactory.DefaultInstance.DistanceToInternal(1, LengthUnits.MM), 
                    float.MaxValue);

            }
            set
            {
                ContainedProperties.FirstMemberSpacing = value.Value;

            }

        }

    #region IPropertiesUsedInSchemedCommands Members

        /// <summary>
        /// Returns the contained SchemeID, which the PropertyState setter renews on New or Copy.
        /// </summary>
        Guid IPropertiesUsedInSchemedCommands.ID
        {
            get { return ContainedProperties.SchemeID; }
        }

        /// <summary>
        /// The scheme name lives in EntityProps.SchemeUsed; this member only forwards reads and
        /// writes.
        /// </summary>
        string IPropertiesUsedInSchemedCommands.SchemeName
        {
            get
            {
                return ContainedProperties.EntityProps.SchemeUsed;
            }
            set 
            {
                ContainedProperties.EntityProps.SchemeUsed = value;
            }
        }


        #endregion
        #endregion
    }
}
