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
	/// A MaterialListSyncAware helps manage syncing of Considerlist IDs. It takes a SyncManager
	/// object, gives it itself as a SyncAware, and delegates the work of synchronization to the SyncManager.
	/// </summary>
	public class MaterialListSyncAware : ISyncAware
	{
		private IList<Guid> _parentIds;
		private SyncManager _syncManager;

		/// <summary>
		/// A MaterialListSyncAware maintains a connection to a SyncManager object.
		/// </summary>
		/// <param name="syncManager">The SyncManager object used to perform synchronization by this MaterialListSyncAware.</param>
		public MaterialListSyncAware(SyncManager syncManager)
		{
			_syncManager = syncManager;
			_parentIds = new List<Guid>();
		}

		/// <summary>
		/// Directs this MaterialListSyncAware to synchronize with a set of consider lists.
		/// </summary>
		/// <param name="considerLists">The IConsiderLists whose IDs are to be synchronized.</param>
		public void Sync(IEnumerable<IConsiderList> considerLists)
		{
			// Previous ids are discarded, and an empty sequence leaves no ids to sync.
			this._parentIds.Clear();
			foreach (IConsiderList list in considerLists)
			{
				// Every consider list must be a BaseEntity, or the cast throws.
				this._parentIds.Add(((BaseEntity)list).Id);
			}

			// Registering first is required because the manager reads the ids back through this
			// object.
			this._syncManager.SyncAware = this;
			this._syncManager.Sync();
		}

		public void Sync(IOrganization organization)
		{
			// Only the given organization's consider lists are loaded.
			IEnumerable<IConsiderList> considerLists = MaterialApi.MaterialLists.GetConsiderLists(organization);
			Sync(considerLists);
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
            // The concrete ConsiderList type is reported, not the interface.
            return typeof(ConsiderList);
        }

		#endregion
	}
}
