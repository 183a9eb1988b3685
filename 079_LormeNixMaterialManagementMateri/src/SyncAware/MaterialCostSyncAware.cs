using System;
using System.Collections.Generic;
using LormeNix.Common;
using LormeNix.Common.Sync;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Common.SyncService;

namespace LormeNix.MaterialManagement.MaterialsAPI.SyncAware
{
	/// <summary>
	/// A MaterialCostSyncAware helps manage syncing of MaterialCostCategory IDs. It takes a SyncManager
	/// object, gives it itself as a SyncAware, and delegates the work of syncrhonization to the SyncManager.
	/// </summary>
	public class MaterialCostSyncAware : ISyncAware
	{
		private IList<Guid> _parentIds;
		private SyncManager _syncManager;

		/// <summary>
		/// A MaterialCostSyncAware maintains a connection to a SyncManager object.
		/// </summary>
		/// <param name="syncManager">The SyncManager object used to perform synchronization by this MaterialCostSyncAware.</param>
		public MaterialCostSyncAware(SyncManager syncManager)
		{
			_syncManager = syncManager;
			_parentIds = new List<Guid>();
		}

		/// <summary>
		/// Directs this MaterialCostSyncAware to synchronize with a set of material cost categories identified by an IMaterialCostCategories.
		/// </summary>
		/// <param name="costCategories">The IMaterialCostCategories whose IDs are to be synchronized.</param>
		public void Sync(IEnumerable<IMaterialCostCategory> costCategories)
		{
			// Clearing first means an empty input syncs with no parent ids at all.
			this._parentIds.Clear();
			foreach (IMaterialCostCategory category in costCategories)
			{
				// Throws InvalidCastException for any category that is not a BaseEntity.
				this._parentIds.Add(((BaseEntity)category).Id);
			}

			// Registering must come before Sync so the manager pulls the ids from this object.
			this._syncManager.SyncAware = this;
			this._syncManager.Sync();
		}

		public void Sync(IOrganization organization)
		{
			// Only cost categories for the given organization are fetched.
			IEnumerable<IMaterialCostCategory> costCategories = MaterialApi.Costs.GetMaterialCostCategories(organization);
			Sync(costCategories);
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
            // The concrete entity type tells the manager which kind of parent these ids belong to.
            return typeof(MaterialCostCategory);
        }

		#endregion
	}
}
