/*
 * Links a group to a package by id and database id, so an IGroupItem in a group's item list can
 * refer to a package. On copy, ResolveDependencies remaps the container and package ids through
 * the supplied id map.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
	/// <summary>
	/// Package implementation within a group class.
	/// 
	/// Packages reference common items between groups across transactions.
	/// </summary>
	public class GroupPackage : BaseEntity, IGroupItem, IPriceableGroupPackage
	{
		#region C'Tor

		public GroupPackage()
		{
		}

		/// <summary>
		/// The database id may be null for a row that has not been stored yet; packageId becomes
		/// SetsId.
		/// </summary>
		public GroupPackage(Guid id, long? databaseId, Guid packageId, long packageDbId, Guid groupId, long groupDbId, int order,
							GroupType containerGroupType)
		{
			_id = id;
			_databaseId = databaseId;
			_setsId = packageId;
			_setsDbId = packageDbId;
			_containerId = groupId;
			_containerDbId = groupDbId;
			_itemOrder = order;
			_containerGroupType = containerGroupType;
		}

		/// <summary>
		/// Same as the constructor above, plus the row's stored timestamp.
		/// </summary>
		public GroupPackage(Guid id, long? databaseId, Guid packageId, long packageDbId, Guid groupId, long groupDbId, int order,
							GroupType containerGroupType, SqlBinary timestamp)
			: this(id, databaseId, packageId, packageDbId, groupId, groupDbId, order, containerGroupType)
		{
			TimeStamp = timestamp;
		}

		#endregion C'Tor

		#region Fields

		private Guid _containerId;
		private long _containerDbId;
		private Guid _setsId;
		private long _setsDbId;
		private int _itemOrder;
		private GroupType _containerGroupType;

		#endregion Fields

		#region Properties

		public Guid ContainerId
		{
			get { return _containerId; }
			set { _containerId = value; }
		}

		public Guid EntityId
		{
			get { return _id; }
		}

		public long ContainerDbId
		{
			get { return _containerDbId; }
			set { _containerDbId = value; }
		}

		/// <summary>
		/// The cast from the nullable database id throws InvalidOperationException while
		/// _databaseId is null.
		/// </summary>
		public long EntityDbId
		{
			get { return (long)_databaseId; }
		}

		public int ItemOrder
		{
			get { return _itemOrder; }
			set { _itemOrder = value; }
		}

		public GroupType ContainerGroupType
		{
			get { return _containerGroupType; }
			set { _containerGroupType = value; }
		}

		/// <summary>
		/// Reference to a common item.
		/// </summary>
		public Guid SetsId
		{
			get { return _setsId; }
			set { Set(ref _setsId, value, () => SetsId); }
		}

		/// <summary>
		/// Database Reference to a common item.
		/// </summary>
		public long SetsDbId
		{
			get { return _setsDbId; }
			set { Set(ref _setsDbId, value, () => SetsDbId); }
		}

		/// <summary>
		/// Used by the entity interfaces.
		/// </summary>
		public Guid ParentId
		{
			get { return _containerId; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Shallow copy: every field, including the ids, still matches the source until
		/// ResolveDependencies remaps them.
		/// </summary>
		public override object GetCopy(IDictionary<Guid, Guid> idDictionary)
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Both ids must be keys in idDictionary, or the indexer throws KeyNotFoundException. The
		/// database ids are reset to 0 so the copy does not carry the source's row ids.
		/// </summary>
		protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
		{
			base.ResolveDependencies(copy, idDictionary);

			GroupPackage typedCopy = (GroupPackage)copy;
			typedCopy.ContainerId = idDictionary[_containerId];
			// Goes through the SetsId setter, so a change notification is raised for the new id.
			typedCopy.SetsId = idDictionary[_setsId];
			typedCopy.ContainerDbId = 0;
			typedCopy.SetsDbId = 0;
		}

		#endregion Methods
	}
}
