/*
 * Links a company profile to a configuration block, with an active flag and an optional details
 * object. Each link is held as a Guid id plus a loaded reference, synced both ways: setting a
 * reference writes its id, and setting an id that does not match the loaded reference drops that
 * reference and announces the change. A cleared link is stored as Guid.Empty.
 */
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlTypes;

namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
	[Serializable]
	public class CompanyProfileBlockRelation : CacheableEntity, IConfigurationBlockItem
	{
		public CompanyProfile CompanyProfile
		{
			get
			{
				return _companyProfile;
			}
			set
			{
				if (_companyProfile != value)
				{
					// The field is written before CompanyProfileId so that the id setter finds a
					// matching reference and keeps it.
					_companyProfile = value;
					if (value != null)
					{
						CompanyProfileId = value.Id;
					}
					else
					{
						CompanyProfileId = Guid.Empty;
					}
					OnPropertyChanged("CompanyProfile");
				}
			}
		}

		public CompanyProfileBlockDetails CompanyProfileBlockDetails
		{
			get
			{
				return _companyProfileBlockDetails;
			}
			set
			{
				// Only this field changes; the details' own CompanyProfileBlockRelationId is not
				// touched.
				if (_companyProfileBlockDetails != value)
				{
					_companyProfileBlockDetails = value;
					OnPropertyChanged("CompanyProfileBlockDetails");
				}
			}
		}

		public bool IsActive
		{
			get
			{
				return _isActive;
			}
			set
			{
				if (_isActive != value)
				{
					_isActive = value;
					OnPropertyChanged("IsActive");
				}
			}
		}

		public Guid CompanyProfileId
		{
			get
			{
				return _companyProfileId;
			}
			set
			{
				Set<Guid>(ref _companyProfileId, value);
				// Example: with a loaded profile whose Id is A, setting CompanyProfileId to B
				// nulls CompanyProfile and raises its notification, while setting it to A keeps
				// it.
				if (_companyProfile != null && _companyProfile.Id != value)
				{
					_companyProfile = null;
					OnPropertyChanged("CompanyProfile");
				}
			}
		}

		public Guid ConfigurationBlockId
		{
			get
			{
				return _configurationBlockId;
			}
			set
			{
				Set<Guid>(ref _configurationBlockId, value);
				if (_configurationBlock != null && _configurationBlockId != _configurationBlock.Id)
				{
					_configurationBlock = null;
					OnPropertyChanged("ConfigurationBlock");
				}
			}
		}

		[Parent]
		public IConfigurationBlock ConfigurationBlock
		{
			get
			{
				return _configurationBlock;
			}
			set
			{
				if (_configurationBlock != value)
				{
					_configurationBlock = value;
					if (value != null)
					{
						ConfigurationBlockId = value.Id;
					}
					else
					{
						ConfigurationBlockId = Guid.Empty;
					}
					OnPropertyChanged("ConfigurationBlock");
				}
			}
		}

		/// <summary>
		/// Does not pass an id to the base constructor, unlike the other two.
		/// </summary>
		public CompanyProfileBlockRelation()
		{

		}

		public CompanyProfileBlockRelation(Guid id)
			: base(id)
		{
			_id = id;
		}

		public CompanyProfileBlockRelation(Guid id, Guid configurationBlocksId, Guid companyProfileId, bool isActive, SqlBinary timeStamp)
			: this(id)
		{
			_configurationBlockId = configurationBlocksId;
			_companyProfileId = companyProfileId;
			_isActive = isActive;
			TimeStamp = timeStamp;
		}

		private Guid _configurationBlockId;

		[Associate("_configurationBlockId", true)]
		private IConfigurationBlock _configurationBlock;

		private bool _isActive;

		private Guid _companyProfileId;

		[Associate("_companyProfileId", true)]
		private CompanyProfile _companyProfile;

		private CompanyProfileBlockDetails _companyProfileBlockDetails;
	}
}
