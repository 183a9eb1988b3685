using System;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessEntities.Shortcuts
{
	/// <summary>
	/// Entity class that holds information for a Project Management shortcut
	/// </summary>
	[Serializable]
	public class ShortcutEntity : CacheableEntity
	{                
		/// <summary>
		/// string token to decribe a location to insert the current date
		/// </summary>
		public static readonly String CurrentDateToken = "%#CD%";

		/// <summary>
		/// string token to decribe a location to insert the current user name
		/// </summary>
		public static readonly String CurrentUserNameToken = "%#CU%";

		/// <summary>
		/// static used to decribe a location to insert the current user's folder path
		/// </summary>
		public static readonly String CurrentUserFolderPathToken = "%#UF%";

		/// <summary>
		/// static used to decribe a location to insert the current program's path
		/// </summary>
		public static readonly String ProgramPathToken = "%#PP%";

		/// <summary>
		/// string token to describe a location to insert the home facility name
		/// </summary>
		public static readonly String HomeFacilityNameToken = "%#HF%";

		/// <summary>
		/// string token to describe a location to insert the home facility root path
		/// </summary>
		public static readonly String HomeFacilityRootPathToken = "%#JF%";

		/// <summary>
		/// string token to describe a location to insert the structure export path
		/// </summary>
		public static readonly String StructureExportPathToken = "%#EP%";

		/// <summary>
		/// string token to describe a location to insert the structure model path
		/// </summary>
		public static readonly String StructureModelPathToken = "%#JL%";

		/// <summary>
		/// string token to describe a location to insert the structure attachment path
		/// </summary>
		public static readonly String StructureAttachmentPathToken = "%#SA%";

		/// <summary>
		/// string token to describe a location to insert the transaction attachment path
		/// </summary>
		public static readonly String OrderTransactionAttachmentPathToken = "%#TA%";

		/// <summary>
		/// string token to describe a location to insert the project attachment path
		/// </summary>
		public static readonly String ProjectAttachmentPathToken = "%#PA%";

		/// <summary>
		/// string token to describe a location to insert the metadata start tag
		/// </summary>
		public static readonly String MetadataStartTag = "<m>";

		/// <summary>
		/// string token to describe a location to insert the metadata end tag
		/// </summary>
		public static readonly String MetadataEndTag = "</m>";

		/// <summary>
		/// A new or deserialized shortcut has an empty owner until one is assigned.
		/// </summary>
		private Guid _ownerUserId = Guid.Empty;

		private Guid? _businessObjectMetadataId;
		private String _commandLine;
		private String _description;
		private Byte[] _image;
		private Boolean _isPrivate;
		private String _name;
		private Guid? _outputLogicalProgramId;
		private String _program;
		private UserShortcutOrderEntity _userShortcutOrder;

		/// <summary>
		/// Constructor used by the DataAccess layer to populate the entity from the database 
		/// </summary>
		/// <param name="name">name</param>
		/// <param name="program">program</param>
		/// <param name="commandLine">command line</param>
		/// <param name="description">description</param>
		/// <param name="image">image</param>
		/// <param name="ownerUserId">ownerUserId</param>
		/// <param name="guid">guid</param>
		/// <param name="timeStamp">timestamp</param>
		/// <param name="isPrivate">isPrivate</param>
		/// <param name="outputLogicalProgramId">outputLogicalProgramId</param>
		/// <param name="businessObjectMetadataId">businessObjectMetadataId</param>
		public ShortcutEntity(String name, String program, String commandLine, String description, Byte[] image, Guid ownerUserId, Guid guid, SqlBinary timeStamp, Boolean isPrivate,
			Guid? outputLogicalProgramId, Guid? businessObjectMetadataId) : base(guid)
		{
			_name = name;
			_program = program;
			_commandLine = commandLine;
			_description = description;
			_image = image;
			_ownerUserId = ownerUserId;
			_isPrivate = isPrivate;
			_outputLogicalProgramId = outputLogicalProgramId;
			_businessObjectMetadataId = businessObjectMetadataId;
			// The stored timestamp is kept so a later save can be checked against the database row
			// version.
			TimeStamp = timeStamp;
		}

		/// <summary>
		/// Constructor used to create a new entity that is not already in the database.  (e.g. used in creating a fresh shortcut in the Shortcuts window, etc.)
		/// </summary>
		/// <param name="ownerUserId">The Id of the user that owns the shortcut</param>
		public ShortcutEntity(Guid ownerUserId)
		{
			// The id, timestamp and other fields stay at their defaults until the entity is saved.
			_ownerUserId = ownerUserId;
		}

		//This constructor is needed for the deserializer
		public ShortcutEntity()
		{
		}

		/// <summary>
		/// The Id of the user that owns the shortcut
		/// </summary>
		public Guid OwnerUserId
		{
			get { return _ownerUserId; }
			set
			{
				if (value != _ownerUserId)
				{
					_ownerUserId = value;
					// Change notification is raised only when the value actually differs, so
					// assigning the same owner does not mark the entity dirty.
					OnPropertyChanged( () => OwnerUserId);
				}
			}
		}

		/// <summary>
		/// Id of Business Object metadata (if the output program is Excel)
		/// </summary>
		public Guid? BusinessObjectMetadataId
		{
			get { return _businessObjectMetadataId; }
			set
			{
				if (value != _businessObjectMetadataId)
				{
					_businessObjectMetadataId = value;
					OnPropertyChanged(() => BusinessObjectMetadataId);
				}
			}
		}

		/// <summary>
		/// Specifies parameters to supply to the Program
		/// if using Standard output
		/// </summary>
		public String CommandLine
		{
			get { return _commandLine; }
			set
			{
				if (value != _commandLine)
				{
					_commandLine = value;
					OnPropertyChanged(() => CommandLine);
				}
			}
		}

		/// <summary>
		/// The description for the shortcut
		/// </summary>
		public String Description
		{
			get { return _description; }
			// Text properties go through SetString; the true argument is passed the same way for
			// Name, Description and Program.
			set { SetString(ref _description, value, true, "Description"); }
		}

		/// <summary>
		/// Boolean that determines if the shortcut will show for all users with access or only for the Shortcut owner.
		/// </summary>
		public Boolean IsPrivate
		{
			get { return _isPrivate; }
			set
			{
				if (value != _isPrivate)
				{
					_isPrivate = value;
					OnPropertyChanged(() => IsPrivate);
				}
			}
		}

		/// <summary>
		/// The image to use as the icon for the shortcut
		/// </summary>
		public Byte[] Image
		{
			get { return _image; }
			set
			{
				// Byte arrays are compared by reference, so this setter always raises a change
				// notification, even when the same image is assigned again.
				_image = value;
				OnPropertyChanged(() => Image);
			}
		}

		/// <summary>
		/// The name of the shortcut
		/// </summary>
		public String Name
		{
			get { return _name; }
			set { SetString(ref _name, value, true, "Name"); }
		}

		/// <summary>
		/// Id of the LogicalProgram the shortcut is for (used for specifying output type)
		/// </summary>
		public Guid? OutputLogicalProgramId
		{
			get { return _outputLogicalProgramId; }
			set
			{
				if (value != _outputLogicalProgramId)
				{
					_outputLogicalProgramId = value;
					OnPropertyChanged(() => OutputLogicalProgramId);
				}
			}
		}

		/// <summary>
		/// The executable program associated with the shortcut
		/// </summary>
		public String Program
		{
			get { return _program; }
			set { SetString(ref _program, value, true, "Program"); }
		}

		/// <summary>
		/// The object that holds information about for the ordering of shortcuts for each user
		/// </summary>
		public UserShortcutOrderEntity UserShortcutOrder
		{
			get { return _userShortcutOrder; }
			set
			{
				// Reference comparison is used, so assigning an equal but separate order object
				// still counts as a change.
				if (!ReferenceEquals(value, _userShortcutOrder))
				{
					_userShortcutOrder = value;
					OnPropertyChanged(() => UserShortcutOrder);
				}
			}
		}
	}

	/// <summary>
	/// Entity class that holds the order of a shortcut for a user
	/// </summary>
	[Serializable]
	public class UserShortcutOrderEntity : BaseEntity
	{
		private Int32 _order;
		private readonly Guid _shortcutId;

		private readonly Guid _userId;

		///<summary>
		/// Constructor used by the DataAccess layer to populate the entity from the database 
		///</summary>
		///<param name="shortcutId">shortcutId of the shortcut</param>
		///<param name="order">Order of the shortcut</param>
		/// <param name="userId">userId is the user the shortcut belongs to</param>
		/// <param name="guid">guid</param>
		/// <param name="timeStamp">timestamp</param>
		public UserShortcutOrderEntity(Guid shortcutId, Guid userId, int order, Guid guid, SqlBinary timeStamp)
			: base(guid)
		{
			// The order value is stored per user and shortcut, so one shortcut can sit at a
			// different position for each user.
			_order = order;
			_shortcutId = shortcutId;
			_userId = userId;
			TimeStamp = timeStamp;
		}

		/// <summary>
		/// Constructor used to create a new entity that is not already in the database.  
		/// </summary>
		/// <param name="shortcutId">The id of the shortcut</param>
		/// <param name="userId">The user id the shortcut is for</param>
		/// <param name="order">The order of the shortcut</param>
		public UserShortcutOrderEntity(Guid shortcutId, Guid userId, int order)
		{
			_order = order;
			_shortcutId = shortcutId;
			_userId = userId;
		}

		//This constructor is needed for the deserializer
		public UserShortcutOrderEntity()
		{
		}

		/// <summary>
		/// Position of the shortcut in the user's list; a notification fires only on a real change.
		/// </summary>
		public Int32 Order
		{
			get { return _order; }
			set
			{
				if (value != _order)
				{
					_order = value;
					OnPropertyChanged(() => Order);
				}
			}
		}

		public Guid ShortcutId
		{
			get { return _shortcutId; }
		}

		public Guid UserId
		{
			get { return _userId; }
		}
	}
	}
