/*
 * Keeps an editable list of design-data handles for one material, next to a snapshot of the stored
 * providers the list was loaded from. Loading from a parent provider wraps each stored provider in
 * a handle. Rollback rebuilds the list from the snapshot, dropping pending edits. Commit commits
 * each handle, deletes every snapshot provider whose id is gone from the list, and registers a
 * transaction callback that replaces the snapshot with the committed providers. Add rejects
 * duplicate ids and design codes, and Replace reconciles the list by design code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class DesignDataCollection : IEnumerable<DesignDataHandle>
	{
		/// <summary>
		/// Providers as last stored. Rollback restores from this array and Commit deletes the
		/// entries whose ids have left _active; it is replaced only when a commit's transaction
		/// completes.
		/// </summary>
		private IDesignDataProvider[] _originalProviders;

		/// <summary>
		/// Working list that callers edit; its order is kept in the committed provider array.
		/// </summary>
		private readonly List<DesignDataHandle> _active;

		public int Count
		{
			get
			{
				return _active.Count;
			}
		}
		public DesignDataHandle this[int index]
		{
			get
			{
				return _active[index];
			}
		}

		internal DesignDataCollection(IDesignMaterialProvider parentProvider)
		{
			if (parentProvider == null)
			{
				// A null parent means nothing is stored yet, so the snapshot is empty and a later
				// Commit deletes nothing.
				_originalProviders = new IDesignDataProvider[0]; // This is a new material. No DesignCode associated yet.
				_active = new List<DesignDataHandle>();
				return;
			}

			List<IDesignDataProvider> originalProviders = parentProvider.GetDesignDataList();
			_active = originalProviders.Select((provider) => new DesignDataHandle(provider)).ToList();
			_originalProviders = originalProviders.ToArray();
		}
		/// <summary>
		/// Each handle is copied under materialId with a fresh id and no provider, so the first
		/// Commit inserts every item.
		/// </summary>
		internal DesignDataCollection(Guid materialId, IEnumerable<DesignDataHandle> designDataCollection)
		{
			_originalProviders = new IDesignDataProvider[0]; // This is a new material. No DesignCode associated yet.
			_active = designDataCollection.Select((designData) => new DesignDataHandle(materialId, designData)).ToList();
		}

		internal void Rollback()
		{
			// New handles are built from the snapshot providers, so any values set on the old
			// handles are discarded.
			_active.Clear();
			foreach (var provider in _originalProviders)
				_active.Add(new DesignDataHandle(provider));
		}
		internal void Commit(Transaction transaction, IUserDesignMaterialProvider parentProvider, DataSyncInfo syncInfo)
		{
			// Keyed by design-data id; Add throws if two snapshot providers share an id.
			var originalMap = new Dictionary<Guid, IDesignDataProvider>();
			foreach (IDesignDataProvider provider in _originalProviders)
				originalMap.Add(provider.DesignData.Id, provider);

			var newList = new List<IDesignDataProvider>();
			foreach (var item in _active)
			{
				newList.Add(item.Commit(transaction, parentProvider, syncInfo));
				// Whatever stays in the map after this loop was stored before but is no longer in
				// the list. Example: snapshot A,B and list B,C leaves A, which is deleted; B is
				// updated or reused and C is inserted.
				originalMap.Remove(item.Id);
			}
			foreach (IDesignDataProvider provider in originalMap.Values) // Remove the rest.
			{
				provider.Delete(transaction.Provider, provider);
				syncInfo.SetHasChanges();
			}
			// The snapshot changes only through this callback, so if the transaction does not
			// complete, Rollback still returns to the state before Commit.
			transaction.AddCallback(OnCommitComplete, newList.ToArray());
		}

		private void OnCommitComplete(IDesignDataProvider[] arg)
		{
			_originalProviders = arg;
		}

		public DesignDataHandle Find(Guid id)
		{
			// Returns null when no handle has the id.
			return _active.FirstOrDefault((man) => man.Id == id);
		}
		public DesignDataHandle FindByDesignCode(byte designCode)
		{
			return _active.FirstOrDefault((d) => d.DesignCode == designCode);
		}

		public void Add(DesignDataHandle item)
		{
			// Both the id and the design code must be unique in the list; either duplicate throws
			// before anything is added.
			if (_active.Any((mc) => mc.Id == item.Id))
				throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id));
			if (_active.Any((mc) => mc.DesignCode == item.DesignCode))
				throw new ArgumentException(string.Format("Item with design code {0} already exists.", item.DesignCode));
			_active.Add(item);
		}
		public void Remove(DesignDataHandle item)
		{
			if (!_active.Any((mc) => mc.Id == item.Id))
				throw new ArgumentException(string.Format("Item id {0} design code {1} does not exist.", item.Id, item.DesignCode));
			// List.Remove matches through DesignDataHandle.Equals, which compares ids, so the
			// first handle with the same id is removed.
			_active.Remove(item);
		}
		public void Clear()
		{
			_active.Clear();
		}

		public void Replace(IEnumerable<DesignDataHandle> items)
		{
			// Matching is by design code only; if items holds the same code twice, the First calls
			// below use only the first of them.
			var activeDesignCodes = new HashSet<byte>(_active.Select((a) => a.DesignCode));
			var itemsDesignCodes = new HashSet<byte>(items.Select((i) => i.DesignCode));

			// Check Lists.
			var commonDesignCodes = new HashSet<byte>(activeDesignCodes);
			commonDesignCodes.IntersectWith(itemsDesignCodes);

			var activeOnly = new HashSet<byte>(activeDesignCodes);
			activeOnly.ExceptWith(commonDesignCodes);

			var itemsOnly = new HashSet<byte>(itemsDesignCodes);
			itemsOnly.ExceptWith(commonDesignCodes);

			// Remove.
			foreach (byte dc in activeOnly)
				_active.Remove(_active.First((a) => a.DesignCode == dc));

			// Modify.
			foreach (byte dc in commonDesignCodes)
			{
				DesignDataHandle active = _active.First((a) => a.DesignCode == dc);
				DesignDataHandle item = items.First((i) => i.DesignCode == dc);

				active.Set(item);
			}

			// Add.
			foreach (byte dc in itemsOnly)
			{
				DesignDataHandle item = items.First((i) => i.DesignCode == dc);

				// The item is added as given, not copied, so Add still throws if its id already
				// sits on another handle in the list.
				Add(item);
			}
		}

		public IEnumerator<DesignDataHandle> GetEnumerator()
		{
			return _active.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _active.GetEnumerator();
		}
	}
}
