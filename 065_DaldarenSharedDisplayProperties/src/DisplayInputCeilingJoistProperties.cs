/*
 * Wraps an InputCeilingJoistProperties object so a property grid can show and edit it. Each
 * display property reads from ContainedProperties or its EntityProps, builds a fresh picker or
 * spacing object on every get, and writes edits straight back into the wrapped object. Some rows
 * are visible only when the InputGrid license option is selected, checked through SecurityChecker.
 * Setting PropertyState to New or Copy gives the contained properties a fresh SchemeID. The
 * explicit IPropertiesUsedInSchemedCommands members expose that ID and the entity's SchemeUsed
 * name to scheme commands.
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
    public class DisplayInputCeilingJoistProperties : DisplayInputRoofSolidProperties, IJobSettings, IDisplaySavablePropertiesTemplate, IPropertiesUsedInSchemedCommands
    {
        #region IDisplaySavablePropertiesTemplate Members

        /// <summary>
        /// A direct cast, so this throws InvalidCastException if the wrapper was built around an
        /// InputRoofSolidProperties that is not an InputCeilingJoistProperties.
        /// </summary>
        [Browsable(false)]
        public InputCeilingJoistProperties ContainedProperties
        {
            get
            {
                return (InputCeilingJoistProperties)base.ContainedProperties;
            }

        }
        #endregion

        #region Constructors

        /// <summary>
        /// Wraps a new InputCeilingJoistProperties, which is the type the ContainedProperties cast
        /// expects.
        /// </summary>
        public DisplayInputCeilingJoistProperties()
            : this(new InputCeilingJoistProperties())
        {
        }
        /// <summary>
        /// After base construction, marks the composite display props as attached to an Entity
        /// plane.
        /// </summary>
        public DisplayInputCeilingJoistProperties(InputRoofSolidProperties src) : base(src)
        {
            EntityCompositeDisplayProps.AttachedPlaneType = PlaneType.Entity;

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
                return Strings.Text(Strings.ID.INPUT_CEILING_JOIST_PROPERTIES_DISPLAY_PROPERTY_NAME);
            }
        }
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {

            get
            {
                return Strings.Text(Strings.ID.INPUT_CEILING_JOIST_PROPERTIES_PROPERTIES_TYPE_NAME);

            }
        }

        public override SettingCategory SettingDefaultCategory
        {

            get { return DefaultSettingCategories.Roof; }
        }
		
		/// <summary>
		/// The getter combines the base flag with the InputGrid license check, but the setter only
		/// changes the base flag. Setting this to true still reads false when that option is not
		/// selected.
		/// </summary>
		[Browsable(false)]
        public override bool Browsable
        {
            get
            {
                return base.Browsable && SecurityChecker.IsOptionSelected(LicenseCategory.InputGrid);
            }
            set
            {
                base.Browsable = value;
            }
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
                // The base state is stored first. A New or Copy state then gives the contained
                // properties a new SchemeID, so a new or copied set does not keep the previous
                // scheme ID.
                base.PropertyState = value;
                if (value == DisplayPropertiesState.New || value == DisplayPropertiesState.Copy)
                    ContainedProperties.SchemeID = Guid.NewGuid();

            }
        }
        /// <summary>
        /// Constant identifier for this settings kind. A new Guid object is built on each read, but
        /// its value never changes.
        /// </summary>
        [Browsable(false)]
        public Guid SettingsID
        {
            get
            {
                return new Guid("09E8E7B8-A137-429A-8822-C05D2EEC50C7");
            }
        }

        /// <summary>
        /// Shown only when IsInputGrid is true and the InputGrid license option is selected; if
        /// either is false, the row is hidden.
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
                // Assigns only when the picked selection is a different object, comparing
                // references rather than values.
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
                // Limits the picker to these three ConnectorActivity values, in this order.
                Enum[] connectorGeneration = { ConnectorActivity.Automatic, ConnectorActivity.AlwaysOn, ConnectorActivity.AlwaysOff };

                return new EnumPicker(ContainedProperties.EntityProps.ConnectorGeneration, connectorGeneration);
            }

            set
            {
                // Throws InvalidCastException if the picker's CurrentData is not a
                // ConnectorActivity.
                ContainedProperties.EntityProps.ConnectorGeneration = (ConnectorActivity)((EnumPicker)value).CurrentData;
            }

        }


        [SortHintAttribute(200)]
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
                // Wraps the material's selected spacing, passing 3 and 48 inches, each converted
                // to internal length units, as the allowed range.
                SpacingDistance ret = new SpacingDistance(ContainedProperties.EntityProps.Material.SelectedMaterialSpacing, UnitsFactory.DefaultInstance.DistanceToInternal(3, LengthUnits.Inches), UnitsFactory.DefaultInstance.DistanceToInternal(48, LengthUnits.Inches));

                // Fills the picker's preset list before returning it; the first-member spacing row
                // does not do this.
                ret.InitPredefinedValues();
                return ret;

            }
            set
            {
                // The spacing is not stored in its own field: the Material returned by
                // Copy_SetSelectedSpacing is assigned back into EntityProps.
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
                // The lower bound is 1 mm in internal units and the upper bound is float.MaxValue,
                // so only values below 1 mm fall outside the range.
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
        /// Scheme commands identify this set by the contained SchemeID, which changes whenever
        /// PropertyState is set to New or Copy.
        /// </summary>
        Guid IPropertiesUsedInSchemedCommands.ID
        {
            get { return ContainedProperties.SchemeID; }
        }

        /// <summary>
        /// Reads and writes the scheme name stored in EntityProps.SchemeUsed, not on this wrapper.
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
