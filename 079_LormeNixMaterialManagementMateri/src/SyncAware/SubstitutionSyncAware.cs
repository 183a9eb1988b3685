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
	/// An SubstitutionSyncAware helps manage syncing of BlockSubstitutionCategory IDs. It takes a SyncManager
	/// object, gives it itself as a SyncAware, and delegates the work of synchronization to the SyncManager.
	/// </summary>
	public class SubstitutionSyncAware : ISyncAware
	{
		private IList<Guid> _parentIds;
		private SyncManager _syncManager;

		/// <summary>
		/// An SubstitutionSyncAware maintains a connection to a SyncManager object.
		/// </summary>
		/// <param name="syncManager">The SyncManager object used to perform synchronization by this SubstitutionSyncAware.</param>
		public SubstitutionSyncAware(SyncManager syncManager)
		{
			_syncManager = syncManager;
			_parentIds = new List<Guid>();
		}

		/// <summary>
		/// Directs this SubstitutionSyncAware to synchronize with a set of substitution categories identified by an BlockSubstitutionCategories.
		/// </summary>
		/// <param name="substitutionCategories">The BlockSubstitutionCategories whose IDs are to be synchronized.</param>
		public void Sync(IEnumerable<BlockSubstitutionCategory> substitutionCategories)
		{
			// The ids are rebuilt on each call and not merged with earlier ones.
			this._parentIds.Clear();
			foreach (BlockSubstitutionCategory item in substitutionCategories)
			{
				// Each item is cast to BaseEntity to read its id.
				this._parentIds.Add(((BaseEntity)item).Id);
			}

			// Registering must come before Sync so the manager reads these ids.
			this._syncManager.SyncAware = this;
			this._syncManager.Sync();
		}

		public void Sync(IOrganization organization)
		{
			// Only the given organization's substitution categories are loaded.
			IEnumerable<BlockSubstitutionCategory> substitutionCategories = MaterialApi.Instance.GetBlockSubstitutionCategories(organization);
			Sync(substitutionCategories);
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
            // BlockSubstitutionCategory is reported as the parent type for these ids.
            return typeof(BlockSubstitutionCategory);
        }

		#endregion
	}
}
