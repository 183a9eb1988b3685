using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// TrussTypeBeamPocketSettings definitions.
	/// </summary>

	[Serializable]
	public class TrussTypeBeamPocketSettings : BeamPocketSettings, IPersist
	{
		private EntityTypeIdentifier _typeIdentifier;

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>

		public TrussTypeBeamPocketSettings()
			:base()
		{
			_typeIdentifier = new EntityTypeIdentifier();
		}

		/// <summary>
		/// Constructor sets the ID
		/// </summary>
		/// <param name="eType"></param>
		public TrussTypeBeamPocketSettings(EntityTypeIdentifier eType)
			:base()
		{
			// Copies the identifier's name, ID and usage category into a new instance, so later
			// edits to the caller's identifier do not reach these settings.
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

		/// <param name="eType"></param>
		/// <param name="settings"></param>
		public TrussTypeBeamPocketSettings(EntityTypeIdentifier eType, BeamPocketSettings settings)
			: base(settings)
		{
			// Base settings come from the given object, while the identifier is copied rather than
			// shared.
			_typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

		/// <summary>
		/// Constructor sets the ID
		/// </summary>
		/// <param name="settings"></param>
		public TrussTypeBeamPocketSettings(TrussTypeBeamPocketSettings settings)
			: base(settings)
		{
			// The source's identifier is rebuilt field by field, so the copy and the source can
			// later be renamed independently.
			_typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
		}
		#endregion Constructors

		#region ISerializable Members

		/// <summary>
		/// Deserialization constructor. Fields are filled by the serialization helper, not by the
		/// normal constructors, so the identifier is whatever the stream held.
		/// </summary>
		private TrussTypeBeamPocketSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
		}
		#endregion ISerializable Members

		#region Properties

		/// <summary>
		/// Gets or sets the TrussTypeEndDetailIdentifier definition.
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


	/// <summary>
	/// Summary description for DisplayTrussTypeBeamPocketSettings.
	/// </summary>
	[Serializable]
	public class DisplayTrussTypeBeamPocketSettings : DisplayBeamPocketSettingsBase
	{
		#region Data Members
		int categorySortHint;
		private DisplayRoofTrussBeamPocketSettings _parentDisplayProps = null;
		private TrussTypeBeamPocketSettings _properties;
		#endregion DataMembers

		#region Constructors
		/// <summary>
		/// Constructor for default settings
		/// </summary>
		public DisplayTrussTypeBeamPocketSettings() : base()
		{
			// The parameterless constructor starts with an empty identifier; CategoryName and
			// DisplayPropertyName then return that identifier's name.
			_properties = new TrussTypeBeamPocketSettings();
		}

		/// <summary>
		/// Constructor for specific settings.
		/// </summary>
		/// <param name="settings"></param>
		public DisplayTrussTypeBeamPocketSettings(BeamPocketSettings settings)
			: base(settings)
		{
			// Only the base display settings come from the argument. The contained truss-type
			// settings start out new, with an empty identifier.
			_properties = new TrussTypeBeamPocketSettings();
		}

		/// <summary>
		/// Constructor for specific settings
		/// </summary>
		/// <param name="settings"></param>
		public DisplayTrussTypeBeamPocketSettings(TrussTypeBeamPocketSettings settings)
			: base(settings)
		{
			_properties = new TrussTypeBeamPocketSettings(settings);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="dispMgr"></param>
		public DisplayTrussTypeBeamPocketSettings(TrussTypeBeamPocketSettings settings, DisplayRoofTrussBeamPocketSettings dispMgr)
			: this(settings)
		{
			// With no parent set, UpdateLocalProperties does nothing, so edits made in the grid
			// never reach the collection.
			_parentDisplayProps = dispMgr;
			// Throws if dispMgr is null, because its FacilityAccessor is read here.
			RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets the CategoryName.
		/// </summary>
		[
			Browsable(false)
		]
		public override string CategoryName
		{
			get
			{
				// The category is the truss type's name, so each truss type shows as its own group
				// in the grid.
				return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
			}
		}

		/// <summary>
		/// Gets and sets the sort hint.
		/// </summary>
		[
			Browsable(false)
		]
		public override int CategorySortHint
		{
			get
			{
				return categorySortHint;
			}

			set
			{
				categorySortHint = value;
			}
		}

		/// <summary>
		/// Gets the DisplayPropertyName.
		/// </summary>
		[
			Browsable(false)
		]
		public override string DisplayPropertyName
		{
			get
			{
				// This checks only for a null Properties object. A null identifier inside it would
				// still throw.
				if (Properties != null)
					return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
				else return base.DisplayPropertyName;
			}
		}

		/// <summary>
		/// Gets the TypeName.
		/// </summary>
		[
			Browsable(false)
		]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.RDMS_TRUSS_TYPE);
			}
		}

		/// <summary>
		/// text of category in material list
		/// </summary>
		[
			Browsable(false)
		]
		public string DisplayMaterialsCategory
		{
			get
			{
				// The materials category is built by appending the localized suffix directly to
				// the type name, with no separator added here.
				return Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.RDMS_ROOF_TRUSS_BEAM_POCKET_MATERIALS_CATEGORY_TEXT);
			}
		}

		/// <summary>
		/// Gets the Help Text.
		/// </summary>
		[
			Browsable(false)
		]
		public string DisplayHelpText
		{
			get
			{
				return Strings.Text(Strings.ID.RDMS_TRUSS_TYPE_BEAM_POCKET_DETAILS_EXPLANATION_TEXT);
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Pushes edited settings up to the parent, which finds the matching container by type
		/// name. A rename would break that match until names are refreshed.
		/// </summary>
		public override void UpdateLocalProperties(PropertiesBase settings)
		{
			if (_parentDisplayProps != null)
				_parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
		}
		#endregion Methods

		#region Public Internal Data Members
		/// <summary>
		/// Gets the parent display properties.
		/// </summary>
		[
			Browsable(false)
		]
		public DisplayPropertiesBase ParentDisplayProps
		{
			get
			{
				return _parentDisplayProps;
			}
		}

		/// <summary>
		/// Gets or sets the Properties contained within this.
		/// </summary>
		[
			Browsable(false)
		]
		public TrussTypeBeamPocketSettings Properties
		{
			get
			{
				return _properties;
			}
			set
			{
				_properties = value;
			}
		}
		#endregion
	}
}
