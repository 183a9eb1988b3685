/*
 * Holds the serializable settings for a bottom-chord bearing support detail (a webbing choice and
 * a minimum offset), an abstract palette wrapper that shows those two values, and a subclass that
 * adds an entity type identifier. The wrapper works on its own copy of the settings. Its property
 * setters write into that copy and then call the virtual UpdateLocalProperties, which does nothing
 * here, so only subclasses can pass edits on. Both settings classes read and write their state
 * through SerializeHelper.DataIn and DataOut.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;
using LormeNix.Infrastructure.Resources;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	#region BottomChordBearingSupportDetailSettings
	/// <summary>
	/// This is a <c>PropertiesBase</c> for storing BottomChordBearingSupportDetails.
	/// </summary>
	[Serializable()]
	public class BottomChordBearingSupportDetailSettings : PropertiesBase, IPersist, IEndDetailSettings
	{
		/// <summary>
		/// No constructor sets this field, so a new instance keeps the enum's default value until a
		/// copy, deserialization or the palette setter changes it.
		/// </summary>
		private PossibleWebbingOptions _selectedWebbing;
		public PossibleWebbingOptions SelectedWebbing
		{
			get { return _selectedWebbing; }
			set { _selectedWebbing = value; }
		}

		/// <summary>
		/// This value is in internal units. The palette getter hands it to Distance together with
		/// TolThreeInchToInternal and the internal length of 999 inches.
		/// </summary>
		private float _minimumOffset = Units.TolSixInchToInternal;
		public float MinimumOffset
		{
			get { return _minimumOffset; }
			set { _minimumOffset = value; }
		}

		#region Constructors
		/// <summary>
		/// InitializeDefaultValues is empty, so a new instance gets its defaults only from the
		/// field initializers.
		/// </summary>
		public BottomChordBearingSupportDetailSettings()
		{
		}	


		/// <summary>
		/// Creates a new instance of the settings object from an existing settings object.
		/// </summary>
		/// <param name="src">The base class instance to create a copy of.</param>
		public BottomChordBearingSupportDetailSettings(BottomChordBearingSupportDetailSettings src) :
			this()
		{
			// Copies the two values one by one. A null src throws a NullReferenceException here.
			this.SelectedWebbing = src.SelectedWebbing;
			this.MinimumOffset = src.MinimumOffset;
		}
		#endregion constructors

		/// <summary>
		/// Initalize with default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}
		#region ISerializable Members

		/// <summary>
		/// This constructor does not chain to this(), but C# still runs the field initializers
		/// first. DataIn then overwrites whatever values it restores.
		/// </summary>
		protected BottomChordBearingSupportDetailSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// The subclass does not override this method, so its instances are written out through
		/// this method as well.
		/// </summary>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
		}
		#endregion
	}
	#endregion BottomChordBearingSupportDetailSettings

	#region DisplayBottomChordBearingSupportDetailSettingsBase base class
	public abstract class DisplayBottomChordBearingSupportDetailSettingsBase : CompositeDisplayProperties
	{
		/// <summary>
		/// Every constructor fills this field, so it stays non-null unless a caller assigns null
		/// through the ContainedProperties setter.
		/// </summary>
		private BottomChordBearingSupportDetailSettings _containedProperties;
		#region Properties

		/// <summary>
		/// Gets the CategoryName.
		/// </summary>
		[
			System.ComponentModel.Browsable(false)
		]
		public abstract string CategoryName
		{
			get;
		}

		[
			System.ComponentModel.Browsable(false)
		]
		public Guid SettingsID
		{
			// Builds a new Guid from a fixed string on each call, so every instance and every call
			// gives the same value.
			get { return new Guid("233F5F07-1B0C-4753-8AC7-5D9560F09A93"); }
		}
		

		/// <summary>
		/// Sets the local properties object.
		/// </summary>
		public virtual void UpdateLocalProperties(PropertiesBase settings)
		{
		}


		/// <summary>
		/// Gets or sets the ContainedProperties.
		/// </summary>
		[
			System.ComponentModel.Browsable(false)
		]
		public BottomChordBearingSupportDetailSettings ContainedProperties
		{
			get
			{
				return _containedProperties;
			}
			set
			{
				_containedProperties = value;
			}
		}

		/// <summary>
		/// Gets and sets the sort hint.
		/// </summary>
		[
			System.ComponentModel.Browsable(false)
		]
		public abstract int CategorySortHint
		{
			get;
			set;
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Constructor for default settings
		/// </summary>
		public DisplayBottomChordBearingSupportDetailSettingsBase() 
		{
			// Starts from a fresh settings object, so the palette shows the field-initializer
			// defaults.
			this._containedProperties = new BottomChordBearingSupportDetailSettings();
		}

		/// <summary>
		/// Constructor for specific settings
		/// </summary>
		/// <param name="props"></param>
		public DisplayBottomChordBearingSupportDetailSettingsBase(BottomChordBearingSupportDetailSettings props) 
            : this(props, true, new Point3D())
		{
		}

		/// <summary>
		/// constructor for the inJobProperties, where only a portion are displayed.
		/// </summary>
		/// <param name="props"></param>
		public DisplayBottomChordBearingSupportDetailSettingsBase(BottomChordBearingSupportDetailSettings props, bool inJobProperties, Point3D connectionPoint) 
		{
			// Works on a copy, so palette edits change props only if a subclass's
			// UpdateLocalProperties writes them back.
			this._containedProperties = new BottomChordBearingSupportDetailSettings(props);
        }
        #endregion 
		#region Methods

		private void SetCompositeProperties()
		{
			// Only clears the collection, so this wrapper never holds child composite properties.
			CompositeProperties.Clear();
		}

		/// <summary>
		/// Overridden to fix the bug related to properties not showing up in the
		/// paletteManager when it is assigned a new DisplayPropertiesBase.
		/// </summary>
		/// <returns></returns>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
		{
			// Refills the composite list only when it is empty, then hands off to the base
			// descriptor lookup.
			if (CompositeProperties.Count == 0)
			{
				this.SetCompositeProperties();
			}

			return base.GetProperties();
		}

		/// <summary>
		/// Overridden to fix the bug related to properties not showing up in the
		/// paletteManager when it is assigned a new DisplayPropertiesBase.
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
		{
			if (CompositeProperties.Count == 0)
			{
				this.SetCompositeProperties();
			}

			return base.GetProperties(attributes);
		}

		/// <summary>
		/// Provides access to the embedded <c>PropertiesBase</c> object that contains the actual data.
		/// </summary>
		/// <returns>The embedded <c>PropertiesBase</c> object.</returns>
		public override PropertiesBase GetBaseProperties()
		{
			return (PropertiesBase)ContainedProperties;
		}
		#endregion

		#region Interface IPropertyPaletteUI Members
		/// <summary>
		/// Gets the default category for display properties that don't specify a PropertyCategoryAttribute.
		/// </summary>
		/// <value>The default category.</value>
		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.RoofTrussDetail; }
		}
		#endregion
		#region DisplayProperties

		/// <summary>
		/// The category name and sort hint come from the CategoryName and CategorySortHint
		/// properties by name, and the label comes from WebbingSelectionDisplayName.
		/// RefreshProperties.All makes the grid query every property again after a change.
		/// </summary>
		[
			DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false),
			DynamicDisplayName("WebbingSelectionDisplayName"),
			LocDescription(Strings.ID.RDMS_TRUSS_TYPE_BEARING_SUPPORT_DETAIL_SETTINGS_WEBBING_OPTION_DESCRIPTION),
			SortHint(0),
			DynamicBrowsableConfig(unchecked((LormeNix.Settings.Configuration)(-97))),
			RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public StringPicker DisplayWebbingSelection
		{
			get
			{
				// Creates the three nodes anew on every get. Each node's data holds the enum value
				// that the setter reads back.
				StringPickerNodeCollection data = new StringPickerNodeCollection();
				StringPickerNode noWeb = new StringPickerNode(Strings.Text(Strings.ID.RDMS_TRUSS_TYPE_BEARING_SUPPORT_DETAIL_SETTINGS_NO_WEBBING_DROPDOWN_TEXT), PossibleWebbingOptions.No);
				data.Add(noWeb);
				StringPickerNode seating = new StringPickerNode(Strings.Text(Strings.ID.RDMS_TRUSS_TYPE_BEARING_SUPPORT_DETAIL_SETTINGS_SEATING_WEBBING_DROPDOWN_TEXT), PossibleWebbingOptions.SeatingOnly);
				data.Add(seating);
				StringPickerNode full = new StringPickerNode(Strings.Text(Strings.ID.RDMS_TRUSS_TYPE_BEARING_SUPPORT_DETAIL_SETTINGS_FULL_WEBBING_DROPDOWN_TEXT), PossibleWebbingOptions.FullOppositeBearing);
				data.Add(full);
				StringPickerNode selectedWebbing = null;

                // Picks the node that matches the stored value. Any value outside the three cases
                // selects the full-opposite-bearing node, so the picker always has a current item.
                switch (ContainedProperties.SelectedWebbing)
				{
					case PossibleWebbingOptions.FullOppositeBearing:
						selectedWebbing = full;
						break;
					case PossibleWebbingOptions.No:
						selectedWebbing = noWeb;
						break;
					case PossibleWebbingOptions.SeatingOnly:
						selectedWebbing = seating;
						break;
					default:
						selectedWebbing = full;
						break;
				}

				return new StringPicker(data, selectedWebbing);
			}
			set
			{
				// Casts the chosen node's data back to the enum. If CurrentData is not a
				// StringPickerNode, the as-cast gives null and reading data throws. The stored
				// value is updated before UpdateLocalProperties runs, so subclasses pass on the
				// new value.
				this.ContainedProperties.SelectedWebbing = (PossibleWebbingOptions)((value.CurrentData as StringPickerNode).data);
				this.UpdateLocalProperties(ContainedProperties);
			}
		}

		[
			DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false),
			SortHint(10),
			DynamicDisplayName("MinimumOffsetDisplayName"),
			LocDescription(Strings.ID.RDMS_TRUSS_TYPE_BEARING_SUPPORT_DETAIL_SETTINGS_MINIMUM_OFFSET_DESCRIPTION),
			DynamicBrowsableConfig(unchecked((LormeNix.Settings.Configuration)(-97)))
		]
		public Distance DisplayMinimumOffset
		{
			get
			{
				// Creates a new Distance on each get from the stored internal value. Edits
				// therefore come back only through the setter.
				return new Distance(this.ContainedProperties.MinimumOffset, Units.TolThreeInchToInternal, UnitsFactory.DefaultInstance.DistanceToInternal((float)999, Units.LengthUnits.Inches));
			}
			set
			{
				// Reads the value in internal units through the DisplayPropertiesTypeBase cast,
				// stores it, then notifies the same way as the webbing setter.
				this.ContainedProperties.MinimumOffset = ((DisplayPropertiesTypeBase)value).Value;
				this.UpdateLocalProperties(ContainedProperties);
			}
		}
		[
			Browsable(false)
		]
		public string WebbingSelectionDisplayName
		{
			get
			{
				// Builds the label from a localized string ID and the category sort hint, so every
				// detail type's rows get their own label.
				return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.RDMS_ROOF_TRUSS_TYPE_WEBBING_OPTION_DISPLAY_NAME, this.CategorySortHint);
			}
		}

		[
			Browsable(false)
		]
		public string MinimumOffsetDisplayName
		{
			get
			{
				return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.RDMS_TRUSS_TYPE_BEARING_SUPPORT_DETAIL_SETTINGS_MINIMUM_OFFSET_DISPLAY_NAME, this.CategorySortHint);
			}
		}
        [
            Browsable(false)
        ]
        public override string DisplayPropertyName
        {
            get
            {
				return Strings.Text(Strings.ID.RDMS_BOTTOM_CHORD_BEARING_SUPPORT_DETAIL_MANAGER_SETTINGS);
			}
        }

		[
			Browsable(false)
		]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.RDMS_BOTTOM_CHORD_BEARING_SUPPORT_DETAIL_SETTINGS);
			}
		}
		#endregion
		/// <summary>
		/// A read-only view of the contained selection, hidden from the palette.
		/// </summary>
		[
			Browsable(false)
		]
		public PossibleWebbingOptions WebbingOption { get { return ContainedProperties.SelectedWebbing; } }
	}
	#endregion display base class

	#region TrussType class
	[Serializable()]
	public class TrussTypeBottomChordBearingSupportDetailSettings : BottomChordBearingSupportDetailSettings, IPersist
	{
		private EntityTypeIdentifier _typeIdentifier;

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public TrussTypeBottomChordBearingSupportDetailSettings() : base()
		{
			// A parameterless EntityTypeIdentifier, used when no truss type is given.
			_typeIdentifier = new EntityTypeIdentifier();
		}


		public TrussTypeBottomChordBearingSupportDetailSettings(EntityTypeIdentifier eType)
			: base()
		{
			// Builds a new identifier from the fields of eType rather than keeping eType, so later
			// changes to the caller's object do not reach this one.
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

		/// <summary>
		/// base(settings) copies the webbing and offset values from settings. The identifier is
		/// then rebuilt from eType.
		/// </summary>
		public TrussTypeBottomChordBearingSupportDetailSettings(EntityTypeIdentifier eType, BottomChordBearingSupportDetailSettings settings)
			: base(settings)
		{
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <remarks>
		/// This creates a duplicate identical object from an existing object.
		/// </remarks>
		/// <param name="settings"></param>
		public TrussTypeBottomChordBearingSupportDetailSettings(TrussTypeBottomChordBearingSupportDetailSettings settings)
			: base(settings)
		{
			// Copies both base values and rebuilds the identifier from the source's own
			// identifier, so the two instances do not share it.
			_typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
		}
		#endregion Constructors

		#region ISerializable Members

		/// <summary>
		/// No field initializer sets _typeIdentifier, so after this constructor it holds only what
		/// DataIn restores.
		/// </summary>
		private TrussTypeBottomChordBearingSupportDetailSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Unlike the constructors, the setter stores the given reference as it is, without
		/// copying.
		/// </summary>
		public EntityTypeIdentifier TrussTypeEndDetailIdentifier
		{
			get
			{
				return _typeIdentifier;
			}
			set
			{
				_typeIdentifier = value;
			}
		}
		#endregion Properties
	}
	#endregion TrussType class
}
