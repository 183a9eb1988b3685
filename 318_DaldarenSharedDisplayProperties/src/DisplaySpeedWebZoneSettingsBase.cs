/*
 * Wraps a SpeedWebZoneSettings object as a set of property-grid entries for a speed web zone. Each
 * public display property reads one field of the contained settings into a picker, yes/no,
 * distance or quantity wrapper. Its setter writes the edited value back and then calls
 * UpdateLocalProperties, which does nothing here, so subclasses decide where a change goes next.
 * Subclasses also supply CategoryName and CategorySortHint, which every grid entry names in its
 * DynamicCategorySortHint attribute. The chase width and web count entries are shown or hidden
 * through the private IsChaseType and IsEqualPanelType checks on the current webbing direction.
 */
using System;
using System.ComponentModel;
using LormeNix.ModeledTruss;
using Daldaren;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using LocDescriptionAttribute = LormeNix.DisplayProperties.LocDescriptionAttribute;
using LocDisplayNameAttribute = LormeNix.DisplayProperties.LocDisplayNameAttribute;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{

    /// <summary>
    /// Abstract grid adapter whose edited settings live in ContainedProperties, the same object
    /// that GetBaseProperties hands to the framework.
    /// </summary>
    public abstract class DisplaySpeedWebZoneSettingsBase : CompositeDisplayProperties
    {
        #region Properties

        /// <summary>
        /// Every display property below reads and writes through this reference, so a null value
        /// makes each of their getters and setters throw NullReferenceException.
        /// </summary>
        private SpeedWebZoneSettings _containedProperties;

        [Browsable(false)]
        public SpeedWebZoneSettings ContainedProperties
        {
            get { return _containedProperties; }
            set { _containedProperties = value; }
        }

        /// <summary>
        /// This is the detail that contained properties derive from.
        /// </summary>
        [Browsable(false)]
        public IRoofTrussDetailProperty ContainedDetailProperties
        {
            // Calls the parent class's GetBaseProperties, not the override further down, so the
            // object comes from CompositeDisplayProperties rather than from ContainedProperties.
            // The explicit cast throws InvalidCastException if that object does not implement
            // IRoofTrussDetailProperty, and a null result stays null.
            get { return (IRoofTrussDetailProperty) base.GetBaseProperties(); }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // Name and type name show the same localized text here; subclasses may override the
            // name.
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TruckZoneSpeedWeb); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TruckZoneSpeedWeb); }
        }

        /// <summary>
        /// Supplies the contained speed web settings as the underlying object behind these grid
        /// entries.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
        #endregion


        /// <summary>
        /// Starts with fresh default settings so the display properties have an object to read
        /// before any other settings are assigned.
        /// </summary>
        public DisplaySpeedWebZoneSettingsBase(): base()
        {
            _containedProperties = new SpeedWebZoneSettings();
        }

        /// <summary>
        /// Keeps the caller's settings object itself rather than a copy, so edits made through the
        /// grid change that object directly. The parameterless base constructor still runs
        /// implicitly.
        /// </summary>
        public DisplaySpeedWebZoneSettingsBase(SpeedWebZoneSettings speedWebZoneSettings)
        {
            _containedProperties = speedWebZoneSettings;
        }

        #region Category Information

        /// <summary>
        /// Every DynamicCategorySortHint attribute below refers to this property and
        /// CategorySortHint by name, so the subclass decides which category group and order these
        /// entries get.
        /// </summary>
        [Browsable(false)]
        public abstract string CategoryName { get; }

        [Browsable(false)]
        public abstract int CategorySortHint { get; set; }
 
        #endregion Category Information

        public override SettingCategory SettingDefaultCategory { get { return DefaultSettingCategories.RoofTrussDetail; } }

        //Used to set the nested properties of a composite property that needs updating
        private void SetCompositeProperties()
        {
            // Only empties the composite list and adds nothing, so while the list stays empty
            // GetProperties reaches this on every call.
            this.CompositeProperties.Clear();
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            // Prepares the composite list before the base class builds the descriptor collection;
            // the attribute-filtered overload follows the same order.
            if (this.CompositeProperties.Count == 0)
            {
                SetCompositeProperties();
            }

            return base.GetProperties();
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (this.CompositeProperties.Count == 0)
            {
                SetCompositeProperties();
            }

            return base.GetProperties(attributes);
        }

        [Browsable(false)]
        public System.Guid SettingsID
        {
            get
            {
                // Parses the same fixed GUID on each read, so every instance and every call
                // reports an equal value.
                return new System.Guid("934D4EC3-3666-4700-9CEF-52F267907C78");
            }
        }

        /// <summary>
        /// Referenced by name in the DynamicBrowsable attributes of the two chase width entries, so
        /// renaming it means changing those strings too; true only for the two chase opening
        /// directions.
        /// </summary>
        private bool IsChaseType
        {
            get
            {
                return (ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Chase_Opening_Horizontal_Only ||
                        ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Chase_Opening_Vertical);
            }
        }

        /// <summary>
        /// Referenced by name in the DynamicBrowsable attribute of the web count entry; true only
        /// for the two equal panel directions.
        /// </summary>
        private bool IsEqualPanelType
        {
            get
            {
                return (ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Equal_Panel_Horizontal ||
                        ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Equal_Panel_Vertical);
            }
        }

        /// <summary>
        /// This GUI element displays the enum WebPatternEnum.
        /// </summary>
        [LormeNix.DisplayProperties.DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LormeNix.DisplayProperties.SortHint((ushort)1)]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebWebPatternType)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebWebPatternTypeDescription)]
        public LormeNix.DisplayProperties.EnumPicker DisplayZoneWebPatternType
        {
            get
            {
                // The stored pattern is first mapped to its display enum value, then shown against
                // the list of available patterns.
                return new EnumPicker((System.Enum)DisplaySpeedWebZoneProperties.GetDisplayWoodWebPatternFromWebPattern(ContainedProperties.WebbingPattern), DisplaySpeedWebZoneProperties.GetAvailableWebPatterns());
            }
            set
            {
                // Converts back by the picker's position, using CurrentIndex through
                // GetWebPatternEnum, rather than casting CurrentData as the start and end pickers
                // do.
                ContainedProperties.WebbingPattern = DisplaySpeedWebZoneProperties.GetWebPatternEnum(value.CurrentIndex);
                // Every setter keeps this order: write the contained field first, then call
                // UpdateLocalProperties, so an override already sees the new value.
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// This GUI element displays the enum WebbingDirectionEnum.
        /// </summary>
        [LormeNix.DisplayProperties.DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LormeNix.DisplayProperties.SortHint((ushort)10)]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebWebbingDirection)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebWebbingDirectionDescription)]
        [RefreshProperties(RefreshProperties.All)]
        public LormeNix.DisplayProperties.EnumPicker DisplayWebbingDirection
        {
            get
            {
                // Uses the same display-enum mapping and available-list scheme as the pattern
                // picker.
                return new EnumPicker((System.Enum)DisplaySpeedWebZoneProperties.GetDisplayWebbingDirectionFromDirection(ContainedProperties.WebbingDirection), DisplaySpeedWebZoneProperties.GetAvailableWebbingDirections());
            }
            set
            {
                // A new direction can flip IsChaseType and IsEqualPanelType. RefreshProperties.All
                // on this entry makes the grid re-read every property, so the chase width and web
                // count entries appear or vanish accordingly.
                ContainedProperties.WebbingDirection = DisplaySpeedWebZoneProperties.GetWebbingDirectionEnum(value.CurrentIndex);
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// This GUI element displays the enum WebStartLocationEnum.
        /// </summary>
        [LormeNix.DisplayProperties.SortHint((ushort)12)]
        [LormeNix.DisplayProperties.DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebStartEnd)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebStartEndDescription)]
        public LormeNix.DisplayProperties.EnumPicker DisplayStartWebEnd
        {
            get
            {
                // No list of choices is passed, unlike the pattern and direction pickers; the
                // setter casts the chosen CurrentData straight back to WebStartLocationEnum.
                return new EnumPicker((System.Enum)ContainedProperties.StartLocation);
            }
            set
            {
                ContainedProperties.StartLocation = (WebStartLocationEnum)(value.CurrentData);
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// This GUI element displays the enum WebStartLocationEnum.
        /// </summary>
        [LormeNix.DisplayProperties.SortHint((ushort)14)]
        [LormeNix.DisplayProperties.DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebOppositeEnd)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebOppositeEndDescription)]
        public LormeNix.DisplayProperties.EnumPicker DisplayOppositeWebEnd
        {
            get
            {
                // Same scheme as the start end, but read from and written to EndLocation.
                return new EnumPicker((System.Enum)ContainedProperties.EndLocation);
            }
            set
            {
                ContainedProperties.EndLocation = (WebStartLocationEnum)(value.CurrentData);
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// This GUI element displays OppositeEndToBearing.
        /// </summary>
        [LormeNix.DisplayProperties.SortHint((ushort)16)]
        [LormeNix.DisplayProperties.DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebOppositeEndToBearing)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebOppositeEndToBearingDescription)]
        [RefreshProperties(RefreshProperties.All)]
        public LormeNix.DisplayProperties.YesNo DisplayOppositeWebEndToBearing
        {
            get
            {
                // Wraps the stored flag; this entry also carries RefreshProperties.All, so the
                // grid re-reads all entries after a change.
                return new YesNo(ContainedProperties.IsOppositeEndToBearing);
            }
            set
            {
                ContainedProperties.IsOppositeEndToBearing = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// This GUI element displays MinimumChaseWidth.
        /// </summary>
        [LormeNix.DisplayProperties.DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LormeNix.DisplayProperties.SortHint((ushort)30)]
        [DynamicBrowsable("IsChaseType")]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebMinimumChaseWidth)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebMinimumChaseWidthDescription)]
        public Distance DisplayMinimumOpening
        {
            get
            {
                // The range is 0 to 10 feet, converted into internal units by UnitsFactory on each
                // read. The maximum chase width entry uses the same bounds.
                var defaultMaximum = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Feet);
                return new Distance(ContainedProperties.MinimumChaseWidth, 0f, defaultMaximum);
            }
            set
            {
                ContainedProperties.MinimumChaseWidth = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// This GUI element displays MaximumChaseWidth.
        /// </summary>
        [LormeNix.DisplayProperties.DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LormeNix.DisplayProperties.SortHint((ushort)31)]
        [DynamicBrowsable("IsChaseType")]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebMaximumChaseWidth)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebMaximumChaseWidthDescription)]
        public Distance DisplayMaximumOpening
        {
            get
            {
                // Same 0 to 10 foot range as the minimum chase width.
                var defaultMaximum = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Feet);
                return new Distance(ContainedProperties.MaximumChaseWidth, 0f, defaultMaximum);
            }
            set
            {
                ContainedProperties.MaximumChaseWidth = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// This GUI element displays HorizontalWebLength.
        /// </summary>
        [LormeNix.DisplayProperties.DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LormeNix.DisplayProperties.SortHint((ushort)40)]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebMaxHorizontalLength)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DetailZoneMinMaxVerticalWebSpacingWithDepthsManualDescription)]
        public Distance DisplayMaxHorizontalLength
        {
            get
            {
                // Bounds run from 1 inch to 20 feet, both converted to internal units before the
                // Distance is built. This entry has no DynamicBrowsable, so it shows for every
                // webbing direction.
                float defaultMinimum = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1, LengthUnits.Inches);
                float defaultMaximum = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(20, LengthUnits.Feet);
                return new Distance(ContainedProperties.HorizontalWebLength, defaultMinimum, defaultMaximum);
            }
            set
            {
                ContainedProperties.HorizontalWebLength = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// This GUI element displays NumberOfWebs.
        /// </summary>
        [LormeNix.DisplayProperties.DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LormeNix.DisplayProperties.SortHint((ushort)45)]
        [DynamicBrowsable("IsEqualPanelType")]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebNumberOfWebs)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.DetailZoneSpeedWebNumberOfWebsDescription)]
        public Quantity DisplayNumberOfWebs
        {
            get
            {
                // The web count is offered between 1 and 99.
                return new Quantity(ContainedProperties.NumberOfWebs, 1, 99);
            }
            set
            {
                ContainedProperties.NumberOfWebs = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// Called after every setter with the contained settings. The empty body here means a
        /// subclass that does not override it keeps changes local to ContainedProperties.
        /// </summary>
        public virtual void UpdateLocalProperties(PropertiesBase settings)
        {
        }
    }
}
