using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Common.BusinessEntities.ContactInformation
{
	/// <summary>
	/// Provides contact information
	/// </summary>
	[Serializable]
	public class EmailAddress : BaseEntity, IParentId
	{
		#region Fields
		/// <summary>
		/// Email Address.
		/// </summary>
		private string _emailAddress;

		/// <summary>
		/// Description of the email address.
		/// </summary>
		private string _description;

		/// <summary>
		/// Default indicator. If true this is the default email address else this email address is not the default address.
		/// </summary>
		private bool _isDefault;

		/// <summary>
		/// Corporate/Company/Customer/Vendor/Contact Id.
		/// </summary>
		private Guid _ownerId;

		/// <summary>
		/// Email type Id.
		/// </summary>
		private Guid _emailTypeId;

		/// <summary>
		/// Email Type object.
		/// </summary>
		[Associate("_emailTypeId", true)]
		private ApplicationSelectionListItem _emailType;

		#endregion
		#region Constructors
		/// <summary>
		/// Default constructor used for serialization.
		/// </summary>
		public EmailAddress() : base() { }

		/// <summary>
		/// Default constructor used to build Shallow Header.
		/// </summary>
		/// <param name="id">guid id of EmailAddress</param>
		public EmailAddress(Guid id) : base(id, null) { }

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="ownerId">Owner id</param>
		/// <param name="id">guid id of EmailAddress</param>
		/// <param name="emailAddress">email address</param>
		/// <param name="description">email address description</param>
		/// <param name="isDefault">boolean representing default</param>
		/// <param name="emailTypeId">email address type id</param>
		/// <param name="timeStamp">time stamp</param>
		public EmailAddress(Guid ownerId, Guid id, string emailAddress, string description, bool isDefault, Guid emailTypeId, SqlBinary timeStamp)
			: base(id, null)
		{
			// Fields are set directly so that loading stored values raises no property-change
			// notifications.
			_ownerId = ownerId;
			_emailAddress = emailAddress;
			_description = description;
			_isDefault = isDefault;
			_emailTypeId = emailTypeId;
			// The time stamp comes from the stored row and is kept for the next save.
			this.TimeStamp = timeStamp;
		}
		#endregion
		#region Public Properties

		/// <summary>
		/// Protected access to the email address.
		/// </summary>
		public string Email
		{
			get { return _emailAddress; }
			set
			{
				if (_emailAddress != value)
				{
					_emailAddress = value;
					OnPropertyChanged("Email");
				}
			}
		}

		/// <summary>
		/// Protected access to the description.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set
			{
				if (_description != value)
				{
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		/// <summary>
		/// Protected access to the IsDefault field.
		/// </summary>
		public bool IsDefault
		{
			get { return _isDefault; }
			set
			{
				if (_isDefault != value)
				{
					_isDefault = value;
					OnPropertyChanged("IsDefault");
				}
			}
		}

		/// <summary>
		/// Protected access to the Owner id.
		/// </summary>
		public Guid OwnerId
		{
			get { return _ownerId; }
			set
			{
				if (_ownerId != value)
				{
					// No change notification is raised for the owner id, so reassigning an address
					// to another owner is not seen by listeners.
					_ownerId = value;
				}
			}
		}

		/// <summary>
		/// Protected access to the email type id.
		/// </summary>
		public Guid EmailTypeId
		{
			get { return _emailTypeId; }
			set
			{
				if (_emailTypeId != value)
				{
					_emailTypeId = value;
					OnPropertyChanged("EmailTypeId");
				}
			}
		}

		/// <summary>
		/// Gets the Email Type for this EmailAddress object.
		/// </summary>
		public ApplicationSelectionListItem EmailType
		{
			get { return _emailType; }

			set
			{
				if (_emailType != value)
				{
					// The id follows the item only when an item is given; setting the type to null
					// leaves the previous EmailTypeId in place.
					_emailType = value;
					if (_emailType != null)
					{
						_emailTypeId = _emailType.Id;
					}
					// This raises the change without a change type, unlike the id setter, which
					// uses the ordinary notification.
					OnPropertyChangedWithNoChangeType("EmailType");
				}
			}
		}
		#endregion

		#region IParentId Members

		/// <summary>
		/// Gets the owner Id of the EmailAddress object.
		/// </summary>
		public Guid ParentId
		{
			// The parent id is always the owner id, so changing OwnerId also changes ParentId.
			get { return this.OwnerId; }
		}

		#endregion
	}
}
