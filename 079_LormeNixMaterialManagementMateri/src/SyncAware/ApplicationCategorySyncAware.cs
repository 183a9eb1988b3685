using System;
using System.Collections.Generic;
using LormeNix.Common.Sync;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Common.SyncService;

namespace LormeNix.MaterialManagement.MaterialsAPI.SyncAware
{
	/// <summary>
	/// An ApplicationCategorySyncAware helps manage syncing of ApplicationCategory IDs. It takes a SyncManager
	/// object, gives it itself as a SyncAware, and delegates the work of sychronization to the SyncManager.
	/// </summary>
	public class ApplicationCategorySyncAware : ISyncAware
	{
		/// <summary>
		/// Holds the ids from the latest Sync call. Each Sync replaces them, and the list is never
		/// merged with earlier ones.
		/// </summary>
		private IList<Guid> _parentIds;
		private SyncManager _syncManager;

		/// <summary>
		/// An ApplicationCategorySyncAware maintains a connection to a SyncManager object.
		/// </summary>
		/// <param name="syncManager">The SyncManager object used to perform synchronization by this ApplicationCategorySyncAware.</param>
		public ApplicationCategorySyncAware(SyncManager syncManager)
		{
			_syncManager = syncManager;
			_parentIds = new List<Guid>();
		}

		/// <summary>
		/// Directs this ApplicationCategorySyncAware to synchronize with a set of application categories.
		/// </summary>
		/// <param name="applicationCategories">The IApplicationCategory items whose IDs are to be synchronized.</param>
		public void Sync(IEnumerable<IApplicationCategory> applicationCategories)
		{
			this._parentIds.Clear();
			foreach (IApplicationCategory category in applicationCategories)
			{
				// The cast assumes every category is a BaseEntity. Any other implementation throws
				// InvalidCastException.
				this._parentIds.Add(((BaseEntity)category).Id);
			}

			// Must be set before Sync runs, because the manager reads the ids back through this
			// object. A manager shared by several sync-aware objects syncs whichever one
			// registered last.
			this._syncManager.SyncAware = this;
			this._syncManager.Sync();
		}

		/// <summary>
		/// Directs this ApplicationCategorySyncAware to synchronize with all application categories.
		/// </summary>
		public void Sync()
		{
			// Application categories are fetched without an organization, so this covers every
			// category that call returns.
			IEnumerable<IApplicationCategory> applicationCategories = MaterialApi.MaterialLists.GetApplicationCategories();
			Sync(applicationCategories);
		}

		#region ISyncAware Members

		public IList<Guid> GetParentIds()
		{
			// Returns the live list rather than a copy, so the manager sees exactly the ids
			// gathered in the last Sync.
			return this._parentIds;
		}

		/// <summary>
		/// Left empty because there is no view to refresh.
		/// </summary>
		public void RefreshView()
		{
		}

        public Type GetParentType()
        {
            return typeof(ApplicationCategory);
        }

		#endregion
	}
}
