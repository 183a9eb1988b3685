using System;
using System.ComponentModel;

using Daldaren.Shared;

using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Presents a Display Properties version of the <see cref="VerticalBlockProperties"/> object.
	/// </summary>
	[Serializable]
	public abstract class DisplayVerticalBlockProperties : DisplayPropertiesBase
	{

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayVerticalBlockProperties"/> class.
		/// </summary>
		public DisplayVerticalBlockProperties()
			: base()
		{
			// This class is abstract. Subclasses supply the display names and share this single
			// Active setting.
			this.containedProperties = new VerticalBlockProperties();
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayVerticalBlockProperties"/> class with the specified display properties.
		/// </summary>
		public DisplayVerticalBlockProperties(DisplayVerticalBlockProperties dispProps)
			: this(dispProps.ContainedProperties)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayVerticalBlockProperties"/> class with the specified properties.
		/// </summary>
		public DisplayVerticalBlockProperties(VerticalBlockProperties props)
		{
			// The argument is copied, so grid edits stay in this wrapper's own instance until read
			// back.
			this.containedProperties = new VerticalBlockProperties(props);
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets the contained properties.
		/// </summary>
		/// <value>The contained properties.</value>
		[Browsable(false)]
		public VerticalBlockProperties ContainedProperties
		{
			get { return containedProperties; }
		}


		#region Category 1 Properties

		/// <summary>
		/// Gets or sets the display active.
		/// </summary>
		/// <value>The display active.</value>
		[CategorySortHint(Strings.ID.GENERAL_DEFINITION_STR, 0)]
		[SortHint(0)]
		[LocDisplayName(Strings.ID.TRUSS_VERTICAL_BLOCKING_ACTIVE_STR)]
		[LocDescription(Strings.ID.TRUSS_VERTICAL_BLOCKING_ACTIVE_DESC)]
		public YesNo DisplayActive
		{
			get
			{
				return new YesNo(this.ContainedProperties.Active);
			}
			set
			{
				// The YesNo value from the grid is converted back to bool.
				this.ContainedProperties.Active = (bool)value;
			}
		}


		#endregion Category 1 Properties

		#endregion Public Properties


		#region Protected Overriden Functions

		/// <summary>
		/// Returns the underlying model from which this display properties object was spawned.
		/// </summary>
		public override PropertiesBase GetBaseProperties()
		{
			// Returns the owned copy, not the object passed to the constructor.
			return this.ContainedProperties;
		}


		#endregion Overriden Functions

		#region Data
		private VerticalBlockProperties containedProperties;
		#endregion Data
	}
}
