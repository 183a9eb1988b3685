/*
 * Keeps an editable list of member lumber setting handles for one truss lumber default, with the
 * same snapshot, rollback and commit pattern as the scheme collection, plus a selected item. Both
 * copy constructors build new handles with new ids and start with an empty snapshot, so committing
 * a copy inserts every setting and deletes none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MemberLumberSettingCollection : IEnumerable<MemberLumberSettingHandle>, IEnumerable
	{
		private IMemberLumberSettingProvider[] _originalProviders;

		private readonly List<MemberLumberSettingHandle> _active;

		/// <summary>
		/// Not checked against the list; Rollback, Remove and Clear are the only paths here that
		/// adjust it.
		/// </summary>
		private MemberLumberSettingHandle _selected;

		public int Count => _active.Count;

		public MemberLumberSettingHandle this[int index] => this._active[index];

		public MemberLumberSettingHandle Selected
		{
			get => _selected;
			set => _selected = value;
		}




		public MemberLumberSettingCollection(IEnumerable<MemberLumberSettingHandle> memberLumberSettingCollection)
		{
			this._originalProviders = new IMemberLumberSettingProvider[0];
			_active = memberLumberSettingCollection.Select(h => new MemberLumberSettingHandle(h)).ToList();
			_selected = null;
		}

		public MemberLumberSettingCollection(MemberLumberSettingCollection src)
		{
			this._originalProviders = new IMemberLumberSettingProvider[0];
			_active = src.Select(h => new MemberLumberSettingHandle(h)).ToList();
			_selected = null;
		}

		public MemberLumberSettingCollection(ITrussLumberDefaultProvider parentProvider)
		{
			if (parentProvider == null)
			{
				this._originalProviders = new IMemberLumberSettingProvider[0];
				_active = new List<MemberLumberSettingHandle>();
				_selected = null;
				return;
			}

			var providers = parentProvider.GetMemberLumberSettings();
			_active = providers.Select(provider => new MemberLumberSettingHandle(provider)).ToList();
			_originalProviders = providers.ToArray();

			// The first loaded setting is selected, or null when there are none.
			_selected = _active.FirstOrDefault();
		}


		internal void Rollback()
		{
			// Selection is kept by id across the rebuild; if the selected setting was never stored
			// it is not rebuilt and the selection ends up null.
			Guid idSelected = _selected?.Id ?? Guid.Empty;
			_selected = null;
			_active.Clear();
			foreach (var m in _originalProviders)
			{
				_active.Add(new MemberLumberSettingHandle(m));
			}

			if (idSelected != Guid.Empty)
				_selected = _active.FirstOrDefault(i => i.Id == idSelected);
		}

		internal void Commit(Transaction transaction, ITrussLumberDefaultProvider parentProvider, DataSyncInfo syncInfo)
		{
			var mds = new Dictionary<Guid, IMemberLumberSettingProvider>();
			foreach (var provider in _originalProviders)
			{
				// Dictionary.Add throws if two snapshot providers share a setting id.
				mds.Add(provider.MemberLumberSetting.Id, provider);
			}

			var newProviders = new List<IMemberLumberSettingProvider>();
			foreach (var handle in _active)
			{
				newProviders.Add(handle.Commit(transaction, parentProvider, syncInfo));
				mds.Remove(handle.Id);
			}
			// Providers left in the map belong to removed settings; each deletion flags syncInfo
			// as changed.
			foreach (var provider in mds.Values)
			{
				syncInfo.SetHasChanges();
				provider.Delete(transaction.Provider, provider);
			}

			// The snapshot changes only when the transaction runs this callback.
			transaction.AddCallback<IMemberLumberSettingProvider[]>(OnCommitComplete, newProviders.ToArray());
		}

		private void OnCommitComplete(IMemberLumberSettingProvider[] arg)
		{
			_originalProviders = arg;
		}



		public void Add(MemberLumberSettingHandle item)
		{
			if (_active.Any(mc => mc.Id == item.Id))
				throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id));
			_active.Add(item);
		}

		public void Remove(MemberLumberSettingHandle item)
		{
			if (_active.Any(a => a.Id == item.Id) == false)
				throw new ArgumentException(string.Format("Item id {0} entity type member {1} does not exist.", item.Id, item.EntityTypeMember));
			// A removed item that is selected also clears the selection.
			var isSelectedId = _selected?.Id;
			if (isSelectedId == item.Id)
				_selected = null;
			// List.Remove matches by the handle's Equals, which compares Id.
			_active.Remove(item);
		}

		public void Clear()
		{
			_selected = null;
			_active.Clear();
		}

		public IEnumerator<MemberLumberSettingHandle> GetEnumerator()
		{
			return _active.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _active.GetEnumerator();
		}
	}
}
