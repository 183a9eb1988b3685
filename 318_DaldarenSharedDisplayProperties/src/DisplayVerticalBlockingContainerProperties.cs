using System;
using System.ComponentModel;

using Daldaren.Shared;

using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using System.Drawing;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Presents a Display Properties version of the <see cref="VerticalBlockingContainerProperties"/> object.
	/// </summary>
	[Serializable]
	public class DisplayVerticalBlockingContainerProperties : DisplayPropertiesBase, IJobSettings
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayVerticalBlockingContainerProperties"/> class.
		/// </summary>
		public DisplayVerticalBlockingContainerProperties() : base()
		{
			// Each wrapper owns its own properties instance. The grid edits that instance.
			this.containedProperties = new VerticalBlockingContainerProperties();
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayVerticalBlockingContainerProperties"/> class with the specified display properties.
		/// </summary>
		public DisplayVerticalBlockingContainerProperties(DisplayVerticalBlockingContainerProperties dispProps) : this(dispProps.ContainedProperties)
		{
			// The chained constructor copies the contained values. Only this overload carries the
			// EntityProperties flag, and the properties-only overload leaves it false.
			this.entityProperties = dispProps.EntityProperties;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayVerticalBlockingContainerProperties"/> class with the specified properties.
		/// </summary>
		public DisplayVerticalBlockingContainerProperties(VerticalBlockingContainerProperties props)
		{
			// The argument is copied, so grid edits do not reach the caller's object. Read them
			// back through ContainedProperties or GetBaseProperties.
			this.containedProperties = new VerticalBlockingContainerProperties(props);
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets the contained properties.
		/// </summary>
		/// <value>The contained properties.</value>
		[Browsable(false)]
		public VerticalBlockingContainerProperties ContainedProperties
		{
			get { return containedProperties; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is an entity property set.
		/// </summary>
		/// <value><c>true</c> if entity properties; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool EntityProperties
		{
			get { return entityProperties; }
			set { entityProperties = value; }
		}


		#region Category 1

		/// <summary>
		/// Gets or sets the display supporter start position.
		/// </summary>
		/// <value>The display supporter start position.</value>
		[SortHint(0)]
		[CategorySortHint(Strings.ID.PROP_CAT_BY_SUPPORTER_STR, 1)]
		[LocDisplayName(Strings.ID.PROP_CAT_START_POSITION_STR)]
		[LocDescription(Strings.ID.VERT_BLOCK_SUPPORTER_START_POSITION_DESC)]
		public Quantity DisplaySupporterStartPosition
		{
			get
			{
				// The Quantity range for start positions is 1 to 99. The setter casts back to a
				// byte, and that range fits within 0 to 255.
				return new Quantity(this.ContainedProperties.SupporterStartPosition, 1, 99);
			}
			set
			{
				this.ContainedProperties.SupporterStartPosition = (Byte)value.Value;
			}
		}
		/// <summary>
		/// Gets or sets the display supporter skip interval.
		/// </summary>
		/// <value>The display supporter skip interval.</value>
		[SortHint(1)]
		[CategorySortHint(Strings.ID.PROP_CAT_BY_SUPPORTER_STR, 1)]
		[LocDisplayName(Strings.ID.PROP_CAT_SKIP_INTERVAL_STR)]
		[LocDescription(Strings.ID.VERT_BLOCK_SUPPORTER_SKIP_INTERVAL_DESC)]
		public Quantity DisplaySupporterSkipInterval
		{
			get
			{
				// Skip intervals allow 0, unlike start positions, which begin at 1.
				return new Quantity(this.ContainedProperties.SupporterSkipInterval, 0, 99);
			}
			set
			{
				this.ContainedProperties.SupporterSkipInterval = (Byte)value.Value;
			}
		}


		#endregion Category 1


		#region Category 2


		/// <summary>
		/// Gets or sets the display supported start position.
		/// </summary>
		/// <value>The display supported start position.</value>
		[SortHint(0)]
		[CategorySortHint(Strings.ID.PROP_CAT_BY_SUPPORTED_STR, 2)]
		[LocDisplayName(Strings.ID.PROP_CAT_START_POSITION_STR)]
		[LocDescription(Strings.ID.VERT_BLOCK_SUPPORTED_START_POSITION_DESC)]
		public Quantity DisplaySupportedStartPosition
		{
			get
			{
				return new Quantity(this.ContainedProperties.SupportedStartPosition, 1, 99);
			}
			set
			{
				this.ContainedProperties.SupportedStartPosition = (Byte)value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the display supported skip interval.
		/// </summary>
		/// <value>The display supported skip interval.</value>
		[SortHint(1)]
		[CategorySortHint(Strings.ID.PROP_CAT_BY_SUPPORTED_STR, 2)]
		[LocDisplayName(Strings.ID.PROP_CAT_SKIP_INTERVAL_STR)]
		[LocDescription(Strings.ID.VERT_BLOCK_SUPPORTED_SKIP_INTERVAL_DESC)]
		public Quantity DisplaySupportedSkipInterval
		{
			get
			{
				return new Quantity(this.ContainedProperties.SupportedSkipInterval, 0, 99);
			}
			set
			{
				this.ContainedProperties.SupportedSkipInterval = (Byte)value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the display pattern direction type.
		/// </summary>
		/// <value>The display pattern direction type.</value>
		[SortHint(2)]
		[CategorySortHint(Strings.ID.PROP_CAT_BY_SUPPORTED_STR, 2)]
		[LocDisplayName(Strings.ID.PROP_CAT_PATTERN_DIRECTION_STR)]
		[LocDescription(Strings.ID.VERT_BLOCK_DIRECTION_DESC)]
		public EnumPicker DisplayPatternDirectionType
		{
			get
			{
				// A new picker is built from the current enum value on each read. The setter casts
				// CurrentData back to PatternDirection.
				EnumPicker enumPicker = new EnumPicker(this.ContainedProperties.PatternDirectionType);

				return enumPicker;
			}
			set
			{
				this.ContainedProperties.PatternDirectionType = (VerticalBlockingContainerProperties.PatternDirection)value.CurrentData;
			}
		}


		#endregion Category 2




		#region Category 3


		/// <summary>
		/// Gets or sets the display extension start position.
		/// </summary>
		/// <value>The display extension start position.</value>
		[SortHint(0)]
		[CategorySortHint(Strings.ID.PROP_CAT_BY_EXTENSION_STR, 3)]
		[LocDisplayName(Strings.ID.PROP_CAT_START_POSITION_STR)]
		[LocDescription(Strings.ID.VERT_BLOCK_EXTENSION_START_POSITION_DESC)]
		public Quantity DisplayExtensionStartPosition
		{
			get
			{
				return new Quantity(this.ContainedProperties.ExtensionStartPosition, 1, 99);
			}
			set
			{
				this.ContainedProperties.ExtensionStartPosition = (Byte)value.Value;
			}
		}
		/// <summary>
		/// Gets or sets the display extension skip interval.
		/// </summary>
		/// <value>The display extension skip interval.</value>
		[SortHint(1)]
		[CategorySortHint(Strings.ID.PROP_CAT_BY_EXTENSION_STR, 3)]
		[LocDisplayName(Strings.ID.PROP_CAT_SKIP_INTERVAL_STR)]
		[LocDescription(Strings.ID.VERT_BLOCK_EXTENSION_SKIP_INTERVAL_DESC)]
		public Quantity DisplayExtensionSkipInterval
		{
			get
			{
				return new Quantity(this.ContainedProperties.ExtensionSkipInterval, 0, 99);
			}
			set
			{
				this.ContainedProperties.ExtensionSkipInterval = (Byte)value.Value;
			}
		}
		#endregion Category 3

		#endregion Public Properties


		#region Protected Overriden Functions

		/// <summary>
		/// Returns the underlying model from which this display properties object was spawned.
		/// </summary>
		public override PropertiesBase GetBaseProperties()
		{
			return this.ContainedProperties;
		}

		#endregion Overriden Functions

		#region Display Data

		/// <summary>
		/// Gets the display name of the property.
		/// </summary>
		/// <value>The display name of the property.</value>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			// The instance name is the same localized text as the type name.
			get { return this.DisplayPropertyTypeName; }
		}
		/// <summary>
		/// Gets the display name of this type of property.
		/// </summary>
		/// <value>The display name of this type of property.</value>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(LocalizedStrings.Strings.ID.JOBANDTRUSS_ENV_SETTING_VERT_BLOCKING_STR); }
		}
		/// <summary>
		/// Returns the image that corresponds to truss 
		/// </summary>
		/// <returns>The image.</returns>
		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("truss.californiaHipBlocking.ico");
		}

		#endregion Display Data


		/// <summary>
		/// Gets the default settings category.
		/// </summary>
		/// <value>The default settings category.</value>
		public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
		{
			// This setting is listed under the roof truss category.
			get { return DefaultSettingCategories.Roof_Truss; }
		}

		/// <summary>
		/// Gets the ID of the job setting so it can be stored and retrieved from the storage service without any knowledge of the underlying values that it contains.
		/// </summary>
		/// <value>The ID of the job setting.</value>
		[Browsable(false)]
		public Guid SettingsID
		{
			// A new Guid is built from the same constant text on every call, so the ID never
			// varies. Changing the text would stop previously stored settings from being found.
			get { return new Guid("DB7367C8-79BA-43c4-85B2-6C69150E4B48"); }
		}



		#region Data
		private VerticalBlockingContainerProperties containedProperties;
		private bool entityProperties;
		#endregion Data
	}
}
