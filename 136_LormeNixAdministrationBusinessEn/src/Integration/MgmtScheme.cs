using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// A management scheme (import pattern, requested products or accumulation group): its
	/// settings as XML, owned by the system admin, an order transaction or a structure (by the
	/// owner's database id).
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class MgmtScheme : CacheableEntity
	{
		private string _name;
		private bool _isActive;
		private string _xml;
		private SchemeType _schemeType;
		private long _ownerDbId;
		private SchemeOwnerType _ownerType;

		public MgmtScheme()
		{
		}

		/// <summary>
		/// A scheme known by its id only (the admin screens' "none" entry has the empty id).
		/// </summary>
		public MgmtScheme(Guid id)
			: base(id)
		{
		}

		public MgmtScheme(Guid id, bool isActive, string name, string xml, SchemeType schemeType, long ownerDbId,
			SchemeOwnerType ownerType, SqlBinary timestamp)
			: base(id)
		{
			_isActive = isActive;
			_name = name;
			_xml = xml;
			_schemeType = schemeType;
			_ownerDbId = ownerDbId;
			_ownerType = ownerType;
			TimeStamp = timestamp;
		}

		public string Name
		{
			get { return _name; }
			set { Set(ref _name, value); }
		}

		public bool IsActive
		{
			get { return _isActive; }
			set { Set(ref _isActive, value); }
		}

		/// <summary>
		/// The scheme's settings, as XML.
		/// </summary>
		public string XML
		{
			get { return _xml; }
			set { Set(ref _xml, value); }
		}

		public SchemeType SchemeType
		{
			get { return _schemeType; }
			set { Set(ref _schemeType, value); }
		}

		/// <summary>
		/// The database id of the owning order transaction or structure (0 for an admin scheme).
		/// </summary>
		public long OwnerDbId
		{
			get { return _ownerDbId; }
			set { Set(ref _ownerDbId, value); }
		}

		public SchemeOwnerType OwnerType
		{
			get { return _ownerType; }
			set { Set(ref _ownerType, value); }
		}

		private Guid? _defaultStructureCategoryId;

		/// <summary>
		/// The structure category this import template is the default of; null where none.
		/// </summary>
		public Guid? DefaultStructureCategoryId
		{
			get { return _defaultStructureCategoryId; }
			set { Set(ref _defaultStructureCategoryId, value); }
		}
	}
}
