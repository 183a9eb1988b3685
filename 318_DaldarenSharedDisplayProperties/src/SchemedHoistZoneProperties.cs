using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using MassUnits = Daldaren.Shared.Units.MassUnits;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// A HoistZoneProperties object that also includes hoist zone scheme settings.
	/// </summary>
	[Serializable]
	public class SchemedHoistZoneProperties : PropertiesBase, IPersist, ISerializable, IHoistZoneBasics
	{
		private float _hoistMass;
		private float _hoistCapacity;
		private LabelGroupBreakoutOption _labelBreakoutOption;
		/// <summary>
		/// Base constructor. Initializes to default values.
		/// </summary>
		public SchemedHoistZoneProperties()
		{
			InitializeDefaultValues();
		}
		/// <summary>
		/// Constructor that copies the settings from another HoistZoneProperties object
		/// </summary>
		/// <param name="original">The object to copy from.</param>
		public SchemedHoistZoneProperties(SchemedHoistZoneProperties original)
			:this((IHoistZoneBasics)original)
		{
		}
		/// <summary>
		/// Constructor that copies the scheme properties from HoistZone objects
		/// </summary>
		/// <param name="original">The HoistZone object to copy from.</param>
		public SchemedHoistZoneProperties(IHoistZoneBasics original)
		{
			// A null original throws here, and the display constructors pass their argument
			// straight through to this point.
			_hoistMass = original.HoistMass;
			_hoistCapacity = original.HoistCapacity;
			_labelBreakoutOption = original.LabelBreakoutOption;
		}

		/// <summary>
		/// Initializes the hoist zone properties to their default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			_hoistMass = 0.0f;
			// This default of 250 kg must match the one in HoistZoneProperties, because scheme and
			// entity defaults are expected to agree.
			_hoistCapacity = UnitsFactory.DefaultInstance.MassToInternal(250, MassUnits.kg);
			_labelBreakoutOption = LabelGroupBreakoutOption.All;
		}

		/// <summary>
		/// Constructor for serialization handling.
		/// </summary>
		private SchemedHoistZoneProperties(SerializationInfo info, StreamingContext context)
		{
			// All fields come from SerializeHelper. The defaults are not run first, so any field
			// it does not fill stays at zero.
			SerializeHelper.DataIn(this, info, context);
		}
		/// <summary>
		/// Method for serialization output.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Output goes through the same helper as input, so the fields written and read stay
			// symmetric.
			SerializeHelper.DataOut(this, info, context);
		}


		#region Properties
#pragma warning disable CS1591		// Missing XML comment for publicly visible type or member		
		/// <summary>
		/// The mass of the hoist zone scheme.
		/// </summary>
		public float HoistMass
		{
			get { return _hoistMass; }
			set { _hoistMass = value; }
		}

		/// <summary>
		/// The capacity of the hoist zone scheme.
		/// </summary>
		public float HoistCapacity
		{
			get { return _hoistCapacity; }
			set { _hoistCapacity = value; }
		}

		/// <summary>
		/// The selected group break out option for hoist zone scheme.
		/// </summary>
		public LabelGroupBreakoutOption LabelBreakoutOption
		{
			get { return _labelBreakoutOption; }
			set { _labelBreakoutOption = value; }
		}
#pragma warning restore CS1591		// Missing XML comment for publicly visible type or member		
		#endregion
	}

	/// <summary>
	/// Hoist zone properties that are displayed on the Hoist Zone Properties dialog.
	/// </summary>
	[DynamicBrowsableConfig(LormeNix.Settings.Configuration.AsiaPacific)]
	public class DisplaySchemedHoistZoneProperties : DisplayPropertiesBase, LormeNix.Settings.ICommonJobSettings
	{
		private SchemedHoistZoneProperties properties;
		private LormeNix.Settings.ILibrarySettingsAccessor librarySettingsAccessor;
		/// <summary>
		/// BDS-required constructor for serialization
		/// </summary>
		public DisplaySchemedHoistZoneProperties()
			: base()
		{
			properties = new SchemedHoistZoneProperties();
		}
		/// <summary>
		/// Constructor that sets the properties from a SchemedHoistZoneProperties object.
		/// </summary>
		public DisplaySchemedHoistZoneProperties(SchemedHoistZoneProperties props)
			:base()
		{
			// The properties are cloned, so edits in the dialog stay local until they are read
			// back through ContainedProperties.
			properties = new SchemedHoistZoneProperties(props);
		}
		/// <summary>
		/// Constructor that sets the properties from a hoist zone object.
		/// </summary>
		public DisplaySchemedHoistZoneProperties(IHoistZoneBasics props)
			: base()
		{
			properties = new SchemedHoistZoneProperties(props);
		}

		/// <summary>
		/// The holder for the properties that are contained in this display properties object.
		/// </summary>
		[Browsable(false)]
		public SchemedHoistZoneProperties ContainedProperties
		{
			get { return properties; }
			set { properties = value; }
		}

		// Only show this property for Pacific In.		
		[Browsable(false)]
		private bool IsAsiaPacific
		{
			get
			{
				// Both displayed properties are shown only when the current configuration is
				// PacificIN, which matches the class-level DynamicBrowsableConfig.
				return LormeNix.Settings.ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);
			}
		}

		/// <summary>
		/// Capacity of the hoist zone
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((ushort)LocalizedStrings.Strings.ID.HoistZone, 10)]
		[SortHint(20)]
		[LocDisplayName((ushort)Strings.ID.HoistZoneCapacityTitle)]
		[LocDescription((ushort)Strings.ID.HoistZoneCapacityDescription)]
		[DynamicBrowsable("IsAsiaPacific")]
		public Mass DisplayHoistCapacity
		{
			get
			{
				// The range is the same 100 to 500 kg as the per-zone grid, and it is not enforced
				// on set.
				float lower = UnitsFactory.DefaultInstance.MassToInternal(100.0f, MassUnits.kg);
				float upper = UnitsFactory.DefaultInstance.MassToInternal(500.0f, MassUnits.kg);
				return new Mass(ContainedProperties.HoistCapacity, lower, upper);
			}
			set
			{
				ContainedProperties.HoistCapacity = value.Value;
			}
		}

		/// <summary>
		/// Hoist zone label breakout options
		/// </summary>
		[CategorySortHint((ushort)LocalizedStrings.Strings.ID.HoistZone, 10)]
		[SortHint(25)]
		[LocDisplayName((ushort)Strings.ID.HoistZoneLabelBreakoutOptionTitle)]
		[LocDescription((ushort)Strings.ID.HoistZoneLabelBreakoutOptionDescription)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("IsAsiaPacific")]
		public EnumPicker DisplayLabelBreakoutOption
		{
			get
			{
				return new EnumPicker(ContainedProperties.LabelBreakoutOption);
			}
			set
			{
				// The cast assumes the picker holds a LabelGroupBreakoutOption.
				ContainedProperties.LabelBreakoutOption = (LabelGroupBreakoutOption)value.CurrentData;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return DisplayPropertyTypeName; }
		}
		/// <summary>
		/// Used by user settings to define where the object should be categorized
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.HoistZoneScheme); }
		}
		/// <summary>
		/// Returns the settings category that holds this setting
		/// </summary>
		[Browsable(false)]
		public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.Roof_Truss; }
		}
		/// <summary>
		/// Retrieves the base object within this display settings object
		/// </summary>
		/// <returns>The base object within this display settings object</returns>
		public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
		{
			// This returns the live contained instance, not a copy.
			return ContainedProperties;
		}
		/// <summary>
		/// Returns the image associated with this group of settings
		/// </summary>
		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("truss.inputHoistZone.ico");
		}
		#region SaveLastUsedValueSetting Members

		/// <summary>
		/// Retrieves the ID for this setting class type
		/// </summary>
		[Browsable(false)]
		public Guid SettingsID
		{
			// The id is fixed and builds the same value on every call, so it identifies this
			// settings type across sessions. Changing it cuts off settings that were saved under
			// the old id.
			get { return new Guid("12B70E4D-EDD7-4B12-B2B4-E5EA76F80A4C"); }
		}

		/// <summary>
		/// Gets or sets the daldaren library settings accessor.
		/// </summary>
		[Browsable(false)]
		public LormeNix.Settings.ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get { return this.librarySettingsAccessor; }
			set { this.librarySettingsAccessor = value; }
		}

		#endregion
	}
}
