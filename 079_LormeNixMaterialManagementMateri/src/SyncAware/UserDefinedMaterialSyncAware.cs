using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.Sync;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Common.SyncService;

namespace LormeNix.MaterialManagement.MaterialsAPI.SyncAware
{
	/// <summary>
	/// A UserDefinedMaterialSyncAware helps manage syncing of user defined MaterialCategory IDs. It takes a SyncManager
	/// object, gives it itself as a SyncAware, and delegates the work of sychronization to the SyncManager.
	/// </summary>
	public class UserDefinedMaterialSyncAware : ISyncAware
	{
		private IList<Guid> _parentIds;
		private SyncManager _syncManager;

		/// <summary>
		/// A UserDefinedMaterialSyncAware maintains a connection to a SyncManager object.
		/// </summary>
		/// <param name="syncManager">The SyncManager object used to perform synchronization by this UserDefinedMaterialSyncAware.</param>
		public UserDefinedMaterialSyncAware(SyncManager syncManager)
		{
			_syncManager = syncManager;
			_parentIds = new List<Guid>();
		}

		/// <summary>
		/// Directs this UserDefinedMaterialSyncAware to synchronize with a set of material categories.
		/// </summary>
		/// <param name="materialCategories">The IMaterialCategory items whose IDs are to be synchronized.</param>
		public void Sync(IEnumerable<IMaterialCategory> materialCategories)
		{
			// Ids from the previous call are dropped. An empty input syncs nothing.
			this._parentIds.Clear();
			foreach (IMaterialCategory category in materialCategories)
			{
				// Throws InvalidCastException if a category is not a BaseEntity.
				this._parentIds.Add(((BaseEntity)category).Id);
			}

			// The manager must point at this object before Sync, because it pulls ids from it.
			this._syncManager.SyncAware = this;
			this._syncManager.Sync();
		}

		/// <summary>
		/// Directs this UserDefinedMaterialSyncAware to synchronize with all user defined material categories.
		/// </summary>
		public void Sync()
		{
			// Only user-defined categories are included. Built-in categories are filtered out
			// before their ids are collected.
			IEnumerable<IMaterialCategory> materialCategories = MaterialApi.Definitions.GetMaterialCategories().Where(m => m.IsUserDefined);
			Sync(materialCategories);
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
            // MaterialCategory is reported as the parent type even though only user-defined
            // categories are synced.
            return typeof(MaterialCategory);
        }

		#endregion
	}
}
