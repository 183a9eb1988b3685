/*
 * Holds an organization's name, parent link, contact lists, configuration blocks, child
 * organizations and facility flags, raising change notices for ParentId, Parent and Name. The
 * constructors chain to the parameterless one, so every collection exists before any getter runs.
 * Contact information goes through a guard that throws OrganizationNotFullyRealizedException for a
 * shallow-loaded facility. Configuration blocks and children are not guarded. Public lists hand
 * out read-only views over the live collections, while the internal ...Collection properties hand
 * out the collections themselves for editing.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Business Organization
	/// </summary>
	[Serializable]
    public class Organization : CacheableEntity, IOrganization, IShallowLoadable
    {
        /// <summary>
		/// backing collection fields
		/// </summary>
		internal string _name;
		#region Contact Information
		/// <summary>
		/// Internal code that uses these fields directly skips the facility guard that the
		/// properties apply.
		/// </summary>
		internal EntityCollection<EmailAddress> _emailAddresses;
		internal EntityCollection<PostalAddress> _postalAddresses;
		internal EntityCollection<PhoneNumber> _phoneNumbers;
		#endregion Contact Information

		internal EntityCollection<IConfigurationBlock> _configurationBlocks;

		private Guid _parentId;
		[Associate("_parentId", true)]
		private IOrganization _parent;
		private bool _shallowLoaded;
        private bool _isFacility;
        private bool _isOperatingCompany;
        private long? _productionRegistrationDatabaseID;

        /// <summary>
		/// Gets and sets the parent organization id
		/// </summary>
		public Guid ParentId
		{
			get
			{
				return _parentId;
			}
			set
			{
				if (_parentId != value)
				{
					_parentId = value;
					OnPropertyChanged(nameof(ParentId));
				}
			}
		}

		/// <summary>
		/// Gets and sets the parent organization
		/// </summary>
		[Parent]
		public IOrganization Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				// Interfaces compare by reference, so assigning the same instance again does
				// nothing and ParentId is not recomputed.
				if (_parent != value)
				{
					_parent = value;
					// A null parent gives Guid.Empty. The ParentId notice fires before the Parent
					// notice.
					ParentId = (_parent == null ? Guid.Empty : _parent.Id);
					OnPropertyChanged(nameof(Parent));
				}
			}
		}

		/// <summary>
		/// Gets and sets the Name
		/// </summary>
        public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged(nameof(Name));
				}
			}
		}

		/// <summary>
		/// Gets the email addresses.
		/// </summary>
		/// <value>The email addresses.</value>
		public IReadOnlyList<EmailAddress> EmailAddresses
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
                // Each read builds a new wrapper, but it is a view over the live collection, so
                // later edits made through EmailAddressesCollection show up in it.
                return new System.Collections.ObjectModel.ReadOnlyObservableCollection<EmailAddress>(_emailAddresses);
            }
		}

		/// <summary>
		/// Gets the postal addresses.
		/// </summary>
		/// <value>The postal addresses.</value>
		public IReadOnlyList<PostalAddress> PostalAddresses
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
                return new System.Collections.ObjectModel.ReadOnlyObservableCollection<PostalAddress>(_postalAddresses);
            }
		}
		/// <summary>
		/// Gets the phone numbers.
		/// </summary>
		/// <value>The phone numbers.</value>
		public IReadOnlyList<PhoneNumber> PhoneNumbers
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
                return new System.Collections.ObjectModel.ReadOnlyObservableCollection<PhoneNumber>(_phoneNumbers);
            }
		}

		/// <summary>
		/// Gets the configuration blocks.
		/// </summary>
		/// <value>The configuration blocks.</value>
		public IReadOnlyList<IConfigurationBlock> ConfigurationBlocks
		{
			get
			{
                // Unlike the contact lists, this can be read even for a shallow-loaded facility.
                return new System.Collections.ObjectModel.ReadOnlyObservableCollection<IConfigurationBlock>(_configurationBlocks);
            }
		}

	    private EntityCollection<IOrganization> _childOrganizations = new EntityCollection<IOrganization>();
	    public virtual IList<IOrganization> ChildOrganizations
	    {
	        get { return _childOrganizations; }
	    }

		#region Constructors
		/// <summary>
		/// Creates an empty organization
		/// </summary>
		public Organization()
			: base()
		{
            // The other constructors all chain here, so none of them leaves a collection null.
            _emailAddresses = new EntityCollection<EmailAddress>();
			_postalAddresses = new EntityCollection<PostalAddress>();
			_phoneNumbers = new EntityCollection<PhoneNumber>();
			_configurationBlocks = new EntityCollection<IConfigurationBlock>();
		}

		public Organization(Guid id)
			: this()
		{
			_id = id;
		}

		public Organization(Guid id, string name)
			: this(id)
		{
			_name = name;
		}

		public Organization(Guid id, string name, Guid parentId) 
			: this(id, name)
		{
			// Only the id is stored: Parent stays null and no change notice is raised.
			_parentId = parentId;
		}

		#endregion Constructors

		#region Internal Attributes

		#region Contact Information

		internal EntityCollection<EmailAddress> EmailAddressesCollection
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _emailAddresses;
			}
		}

		internal EntityCollection<PostalAddress> PostalAddressesCollection
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _postalAddresses;
			}
		}

		internal EntityCollection<PhoneNumber> PhoneNumbersCollection
		{
			get
			{
				ThrowExceptionIfFacilityNotFullyRealized();
				return _phoneNumbers;
			}
		}

		#endregion Contact Information

		#region GetConfiguration Blocks
		internal EntityCollection<IConfigurationBlock> GetConfigurationBlocks()
		{
			// The field already has this type, so the cast always returns the field itself.
			return _configurationBlocks as EntityCollection<IConfigurationBlock>;
		}
		#endregion


		#endregion Internal Attributes

		protected void ThrowExceptionIfFacilityNotFullyRealized()
		{
			// Both must hold. A shallow-loaded non-facility or a fully loaded facility passes, and
			// IsFacility is virtual, so a subclass can change the test.
			if (IsFacility && ShallowLoaded)
			{
				throw new OrganizationNotFullyRealizedException();
			}
		}

		public Guid Id
		{
			get => _id;
			set => _id = value;
		}

		/// <summary>
		/// The same collection that ConfigurationBlocks wraps, returned editable and with no guard.
		/// </summary>
		public IList<IConfigurationBlock> Blocks => _configurationBlocks;

		public bool ShallowLoaded 
		{
			get => _shallowLoaded;
			set => _shallowLoaded = value;
		}

		public virtual bool IsFacility
		{
			get => _isFacility;
			set => _isFacility = value;
        }

        public bool IsOperatingCompany { get => _isOperatingCompany; set => _isOperatingCompany = value; }
        public long? ProductionRegistrationDatabaseID { get => _productionRegistrationDatabaseID; set => _productionRegistrationDatabaseID = value; }
    }

	/// <summary>
	/// Exception signaling that an action has been taken that requires a fully realized organization to be in scope
	/// </summary>
	[Serializable]
	public class OrganizationNotFullyRealizedException : Exception
	{
		public OrganizationNotFullyRealizedException()
			: base(string.Empty)
		{
		}

		protected OrganizationNotFullyRealizedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
