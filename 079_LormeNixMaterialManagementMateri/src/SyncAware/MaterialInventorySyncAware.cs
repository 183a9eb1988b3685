using System;
using System.Collections.Generic;
using LormeNix.Common;
using LormeNix.Common.Sync;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Common.SyncService;

namespace LormeNix.MaterialManagement.MaterialsAPI.SyncAware
{
	/// <summary>
	/// A MaterialInventorySyncAware helps manage syncing of InventoryMaterial IDs. It takes a SyncManager
	/// object, gives it itself as a SyncAware, and delegates the work of syncing to the SyncManager.
	/// </summary>
	public class MaterialInventorySyncAware : ISyncAware
	{
		private IList<Guid> _parentIds;
		private SyncManager _syncManager;

		/// <summary>
		/// A MaterialInventorySyncAware maintains a connection to a SyncManager object.
		/// </summary>
		/// <param name="syncManager">The SyncManager object used to perform synchronization by this MaterialInventorySyncAware.</param>
		public MaterialInventorySyncAware(SyncManager syncManager)
		{
			_syncManager = syncManager;
			_parentIds = new List<Guid>();
		}

		public void Sync(IOrganization organization)
		{
			// Unlike the sibling classes, there is no overload taking a ready-made collection. Ids
			// always come from this organization's inventory.
			IEnumerable<InventoryMaterial> inventoryMaterials = MaterialApi.Instance.GetInventoryMaterials(organization);

			// Ids from an earlier Sync are dropped, so an organization with no inventory yields an
			// empty list.
			this._parentIds.Clear();
			foreach (InventoryMaterial material in inventoryMaterials)
			{
				this._parentIds.Add(((BaseEntity)material).Id);
			}

			// The manager must point at this object before Sync, since it reads GetParentIds from
			// it.
			this._syncManager.SyncAware = this;
			this._syncManager.Sync();
		}

		#region ISyncAware Members

		public IList<Guid> GetParentIds()
		{
			return this._parentIds;
		}

		public void RefreshView()
		{
		}

        public Type GetParentType()
        {
            // The parent type is the concrete InventoryMaterial entity.
            return typeof(InventoryMaterial);
        }

		#endregion
	}
}
