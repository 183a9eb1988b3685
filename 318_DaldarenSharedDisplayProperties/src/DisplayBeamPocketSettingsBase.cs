/*
 * Presents a BeamPocketSettings instance in a property grid for roof truss detail settings. Each
 * Display property builds a fresh EnumPicker or range-limited Distance from the contained settings
 * on read. On write it stores the new value back and calls the UpdateLocalProperties hook so a
 * subclass can react. The pocket type and vertical style pickers carry RefreshProperties.All, so
 * changing them makes the grid re-read DisplayBeamPocketProperties and DisplayOverlapProperties.
 * The DynamicBrowsable attributes use those two flags to show or hide the dependent distances.
 * Subclasses supply CategoryName and CategorySortHint, which the category attributes look up by
 * name.
 */
using System;


using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using LormeNix.Settings.Interfaces;
using System.ComponentModel;
using LormeNix.ModeledTruss.Details;
using static Daldaren.Shared.Units;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    public abstract class DisplayBeamPocketSettingsBase : CompositeDisplayProperties
    {
        #region class implementation

        #region Variables

        /// <summary>
        /// These are the settings being edited. Every Display property reads and writes through
        /// this field, and GetBaseProperties hands out this same instance.
        /// </summary>
        private BeamPocketSettings _containedProperties;
        #endregion

		#region Properties

		[System.ComponentModel.Browsable(false)]
		public System.Guid SettingsID
		{
			get
			{
				// Builds a new Guid from the same fixed string on every call, so the ID is
				// constant for all instances and subclasses.
				return new System.Guid("617C21B9-77C4-4498-BEB7-36BFE6103CEF");
			}
		}
		/// <summary>
		/// Every Display setter calls this empty hook right after storing the new value, passing
		/// ContainedProperties. Override it to push the change elsewhere.
		/// </summary>
		public virtual void UpdateLocalProperties(PropertiesBase settings)
		{
		}
		/// <summary>
		/// Every DynamicCategorySortHint attribute below names this property as a string, together
		/// with CategorySortHint, so renaming either one breaks the category lookup. Those
		/// attributes set CategoryPropertyIsLocID to false, which matches this property's string
		/// type.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public abstract string CategoryName
		{
			get;
		}

		[System.ComponentModel.Browsable(false)]
		public abstract int CategorySortHint
		{
			get;
			set;
		}

		/// <summary>
		/// The setter stores the given reference as is, unlike the constructor that takes settings,
		/// which copies them. After a set, later edits change the caller's object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public BeamPocketSettings ContainedProperties
		{
			get { return _containedProperties; }
			set { _containedProperties = value; }
		}
		


		#endregion
		#endregion

        #region Constructor/Destructor

        /// <summary>
        /// Starts from a new BeamPocketSettings, that is, the values from InitializeDefaultValues.
        /// </summary>
        public DisplayBeamPocketSettingsBase() : base()
        {
            _containedProperties = new BeamPocketSettings();
        }
		public DisplayBeamPocketSettingsBase(BeamPocketSettings props)
			: this(props, true, new Point3D())
		{
		}
		/// <summary>
		/// Edits a copy made by the BeamPocketSettings copy constructor. The caller's props stay
		/// untouched unless it reads ContainedProperties back.
		/// </summary>
		public DisplayBeamPocketSettingsBase(BeamPocketSettings props, bool inJobProperties, Point3D connectionPoint)
			: base()
		{
			_containedProperties = new BeamPocketSettings(props);
		}
		
		/// <summary>
		/// Only clears the composite list, so this class contributes no nested property objects.
		/// </summary>
		private void SetCompositeProperties()
		{
			CompositeProperties.Clear();
		}
		#endregion

		#region functions
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
 	        // Runs the composite setup only while the list is empty, before the base class builds
 	        // the descriptor collection.
 	        if (this.CompositeProperties.Count == 0)
            {
                SetCompositeProperties();
            }

            return base.GetProperties();
        }

        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
        {
            if (this.CompositeProperties.Count == 0)
            {
                SetCompositeProperties();
            }

            return base.GetProperties(attributes);
        }
		#endregion

		#region Display Properties
		[DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
		[SortHint(1), LocDisplayName(Strings.ID.BeamPocketType), LocDescription(Strings.ID.BeamPocketTypeDescription)]
		[DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CommonConfigurations)]
		[RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayBeamPocketType
        {
            // A new picker is made on each read. The grid passes a picker back to the setter,
            // which casts its CurrentData to RoofBeamPocketTypes.
            get { return new EnumPicker((Enum)ContainedProperties.BeamPocketType); }
            set
            {
                ContainedProperties.BeamPocketType = (RoofBeamPocketTypes)value.CurrentData;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(2), LocDisplayName(Strings.ID.BearingGap), LocDescription(Strings.ID.BearingGapDescription)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CommonConfigurations)]
        [DynamicBrowsable("DisplayBeamPocketProperties")]
        public Distance DisplayBearingGapDistance
        {
            // The range is 0 to 3.5 inches in internal units. On write only value.Value is kept,
            // so these limits exist only in this getter.
            get { return new Distance(ContainedProperties.BearingGapDistance, 0.0f, UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, LengthUnits.Inches)); }
            set
            {
                ContainedProperties.BearingGapDistance = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(3), LocDisplayName(Strings.ID.VerticalStyle), LocDescription(Strings.ID.VerticalStyleWebBeamPocketDescriptions)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CommonConfigurations)]
        [DynamicBrowsable("DisplayBeamPocketProperties")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayVerticalStyle
        {
            // Shown only for Telescopic pockets. Changing it refreshes the grid, so
            // DisplayOverlapDistance can appear or disappear.
            get { return new EnumPicker((Enum)ContainedProperties.VerticalStyle); }
            set
            {
                ContainedProperties.VerticalStyle = (AdditionalVerticalStyleType)value.CurrentData;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(4), LocDisplayName(Strings.ID.OverlapDistance), LocDescription(Strings.ID.OverlapDistanceDescription)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CommonConfigurations)]
        [DynamicBrowsable("DisplayOverlapProperties")]
        public Distance DisplayOverlapDistance
        {
            // The range is 6 inches to 10 feet. This row is visible only when
            // DisplayOverlapProperties is true, that is, for a Telescopic pocket with Web
            // verticals.
            get { return new Distance(ContainedProperties.OverlapDistance, UnitsFactory.DefaultInstance.DistanceToInternal(6f, LengthUnits.Inches), UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.Feet)); }
            set { ContainedProperties.OverlapDistance = value.Value; UpdateLocalProperties(ContainedProperties); }
        }

        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(5), LocDisplayName(Strings.ID.BeamPocketMaximumWidth), LocDescription(Strings.ID.BeamPocketMaximumWidthDescription)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CommonConfigurations)]
        [DynamicBrowsable("DisplayBeamPocketProperties")]
        public Distance DisplayBeamPocketMaximumWidth
        {
            get { return new Distance(ContainedProperties.BeamPocketMaximumWidth, UnitsFactory.DefaultInstance.DistanceToInternal(3f, LengthUnits.Inches), UnitsFactory.DefaultInstance.DistanceToInternal(6f, LengthUnits.Feet)); }
            set { ContainedProperties.BeamPocketMaximumWidth = value.Value; UpdateLocalProperties(ContainedProperties); }
        }

        [System.ComponentModel.Browsable(false)]
		public bool DisplayBeamPocketProperties
		{
            get
            {
                // True only for RoofBeamPocketTypes.Telescopic, and it gates the bearing gap,
                // vertical style and maximum width rows. For example, switching the type away from
                // Telescopic hides all three, and the overlap row with them.
                return (ContainedProperties.BeamPocketType == RoofBeamPocketTypes.Telescopic);
            }
        }

        [System.ComponentModel.Browsable(false)]
		public bool DisplayOverlapProperties
		{
            get
            {
                // Requires both a Telescopic pocket and the Web vertical style, so with the
                // default Segmented style the overlap row stays hidden.
                return (DisplayBeamPocketProperties && ContainedProperties.VerticalStyle == AdditionalVerticalStyleType.Web);
            }
		}
        #endregion


        #region IDisplayProperties Members

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.BeamPocketPropertyName); }
        }

		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.BeamPocketPropertyTypeName);
			}
		}
        #endregion

        #region PropertiesBase


        /// <summary>
        /// Returns the edited instance itself, not a copy.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
        #endregion


        public override SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.RoofTrussDetail; }
        }
	}
}
