using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// Links one facility to one management scheme; IsDefault marks the scheme as that facility's
	/// default.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class FacilityScheme : CacheableEntity
	{
		private Guid _facilitiesId;
		private Guid _mgmtSchemesId;
		private bool _isDefault;

		public FacilityScheme()
		{
		}

		/// <summary>
		/// A new link of a scheme to a facility (the admin screens, part 135, insert it), with an id of its own.
		/// </summary>
		public FacilityScheme(Guid facilitiesId, Guid mgmtSchemesId, bool isDefault)
			: this(Guid.NewGuid(), facilitiesId, mgmtSchemesId, isDefault, SqlBinary.Null)
		{
		}

		public FacilityScheme(Guid id, Guid facilitiesId, Guid mgmtSchemesId, bool isDefault, SqlBinary timestamp)
			: base(id)
		{
			_facilitiesId = facilitiesId;
			_mgmtSchemesId = mgmtSchemesId;
			_isDefault = isDefault;
			TimeStamp = timestamp;
		}

		public Guid FacilitiesId
		{
			get { return _facilitiesId; }
			set { Set(ref _facilitiesId, value); }
		}

		public Guid MgmtSchemesId
		{
			get { return _mgmtSchemesId; }
			set { Set(ref _mgmtSchemesId, value); }
		}

		public bool IsDefault
		{
			get { return _isDefault; }
			set { Set(ref _isDefault, value); }
		}

	}
}
