/*
 * Holds an editable list of material default scheme handles, loaded from a parent block provider,
 * next to a snapshot of the providers they came from. Add, Remove and RemoveAll change only the
 * active list. Rollback rebuilds the list from the snapshot. Commit writes each active handle
 * through the transaction, deletes snapshot providers whose ids no longer appear, and registers a
 * callback that replaces the snapshot. Validate brings each scheme's truss lumber defaults in line
 * with a map of entity type ids to member numbers, and reports whether anything changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Common.Truss;
using LormeNix.Materials.Model;
using LormeNix.Materials.Model.Extensions;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MaterialDefaultSchemeCollection : IEnumerable<MaterialDefaultSchemeHandle>, IEnumerable
	{
		/// <summary>
		/// Providers as last loaded or as handed back by the commit callback; Rollback rebuilds
		/// from them and Commit diffs against them.
		/// </summary>
		private IMaterialDefaultSchemeProvider[] _originalProviders = new IMaterialDefaultSchemeProvider[0];

		private readonly List<MaterialDefaultSchemeHandle> _active;

		/// <summary>
		/// Set by the public Validate and never cleared in this class.
		/// </summary>
		private bool _isValidated;

		public int Count => _active.Count;

		public MaterialDefaultSchemeHandle this[int index] => _active[index];

		public bool IsValidated => _isValidated;

		internal MaterialDefaultSchemeCollection(IBlockProvider parentProvider)
		{
			if (parentProvider == null)
			{
				this._originalProviders = new IMaterialDefaultSchemeProvider[0];
				_active = new List<MaterialDefaultSchemeHandle>();
				return;
			}

			var providers = parentProvider.GetMaterialDefaultSchemes(null);
			_active = providers.Select(provider => new MaterialDefaultSchemeHandle(provider)).ToList();
			_originalProviders = providers.ToArray();
		}

		internal void Rollback()
		{
			// Existing handle objects are dropped rather than reset, so edits made to them are
			// lost and removed schemes reappear.
			_active.Clear();
			foreach (var mc in _originalProviders)
			{
				_active.Add(new MaterialDefaultSchemeHandle(mc));
			}
		}

		internal void Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
		{
			// Dictionary.Add throws if two snapshot providers share a scheme id.
			var mds = new Dictionary<Guid, IMaterialDefaultSchemeProvider>();
			foreach (var provider in _originalProviders)
			{
				mds.Add(provider.MaterialDefaultScheme.Id, provider);
			}

			var newProviders = new List<IMaterialDefaultSchemeProvider>();
			// Each active handle inserts, updates or reuses its provider, and its id is struck
			// from the map. For example, with snapshot A, B, C and active A, D, A and D are
			// committed and B and C are left to delete.
			foreach (var handle in _active)
			{
				newProviders.Add(handle.Commit(transaction, parentProvider, syncInfo));
				mds.Remove(handle.Id);
			}
			foreach (var provider in mds.Values)
			{
				// The deleted scheme's id is recorded on syncInfo before its provider is deleted.
				syncInfo.AddValue(DataTransfer.MaterialDefaultsProviderId, provider.MaterialDefaultScheme.Id.ToString());
				provider.Delete(transaction.Provider, provider);
			}

			// The snapshot changes only when the transaction runs this callback.
			transaction.AddCallback<IMaterialDefaultSchemeProvider[]>(OnCommitComplete, newProviders.ToArray());
		}

		private void OnCommitComplete(IMaterialDefaultSchemeProvider[] arg)
		{
			_originalProviders = arg;
		}





		public void Add(MaterialDefaultSchemeHandle item)
		{
			// Duplicates are detected by Id, not by reference.
			if (_active.Any(a => a.Id == item.Id))
				throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id));
			_active.Add(item);
		}

		public void Remove(MaterialDefaultSchemeHandle item)
		{
			if (_active.Any(mc => mc.Id == item.Id) == false)
				throw new ArgumentException(string.Format("Item id {0} name {1} does not exist.", item.Id, item.Name));
			// List.Remove uses the handle's Equals, which compares Id, so another instance with
			// the same id removes the stored one.
			_active.Remove(item);
		}

		public void RemoveAll()
		{
			_active.Clear();
		}

		public MaterialDefaultSchemeHandle Find(Guid schemeId)
		{
			return _active.FirstOrDefault(a => a.Id == schemeId);
		}

		public MaterialDefaultSchemeHandle Find(IEnumerable<TrussLumberDefaultHandle> trussLumberDefaults)
		{
			// Returns the first scheme, in list order, whose truss lumber defaults IsMatch accepts
			// for these truss type ids, or null if none does.
			var hs = new HashSet<Guid>(trussLumberDefaults.Select(t => t.TrussTypeID));

			foreach (var s in this)
			{
				if (s.TrussLumberDefaultCollection.IsMatch(hs))
					return s;
			}

			return null;
		}

		public bool Validate(
			Dictionary<Guid, HashSet<int>> entityTypeMembersByEntityTypeId,
			Guid considerListId,
			Guid materialId)
		{
			// Marked validated even when the list is empty.
			_isValidated = true;
			var b = false;
			// No early exit: every scheme is reconciled, even after one has reported a change.
			foreach (var s in this)
			{
				if (Validate(s, entityTypeMembersByEntityTypeId, considerListId, materialId))
					b = true;
			}

			return b;
		}


		private bool Validate(
			MaterialDefaultSchemeHandle scheme,
			Dictionary<Guid, HashSet<int>> entityTypeMembersByEntityTypeId,
			Guid considerListId,
			Guid materialId)
		{
			var b = false;
			var up = new List<TrussLumberDefaultHandle>();

			foreach (var tld in scheme.TrussLumberDefaultCollection)
			{
				// A truss type id that resolves to a different current entity type id is rewritten
				// to it.
				var currentEntityTypeId = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).FindCurrentEntityTypeID(tld.TrussTypeID);
				if (tld.TrussTypeID != currentEntityTypeId)
				{
					tld.TrussTypeID = currentEntityTypeId;
					b = true;
				}

				if (entityTypeMembersByEntityTypeId.TryGetValue(tld.TrussTypeID, out var entityTypeMembers))
				{
					// For a known type, settings for members outside the set are removed and
					// members without a setting get a new Edge setting with empty fixity. For
					// example, set {1, 2, 3} and settings for 2 and 5: 5 is removed, 1 and 3 are
					// added.
					foreach (var s in tld.MemberLumberSettingCollection.Where(mls => entityTypeMembers.Contains(mls.EntityTypeMember) == false).ToList())
					{
						tld.MemberLumberSettingCollection.Remove(s);
						b = true;
					}

					var hs = new HashSet<int>(entityTypeMembers);
					hs.ExceptWith(tld.MemberLumberSettingCollection.Select(s => s.EntityTypeMember));
					if (hs.Any())
					{
						var fixity = Fixity.Empty;
						foreach (var entityTypeMember in hs)
						{
							tld.MemberLumberSettingCollection.Add(new MemberLumberSettingHandle(fixity, considerListId, materialId, Fixity.OrientationOptionsEnum.Edge, entityTypeMember));
						}

						b = true;
					}
				}
				else
				{
					// Defaults whose type is not in the map are removed after the loop, not while
					// it enumerates the collection.
					up.Add(tld);
				}
			}

			foreach (var tld in up)
			{
				scheme.TrussLumberDefaultCollection.Remove(tld);
				b = true;
			}

			// Types in the map that have no default yet get a new one with a setting for each of
			// their members.
			var notFound = new HashSet<Guid>(entityTypeMembersByEntityTypeId.Keys);
			notFound.ExceptWith(scheme.TrussLumberDefaultCollection.Select(tld => tld.TrussTypeID));
			foreach (var ei in notFound)
			{
				if (entityTypeMembersByEntityTypeId.TryGetValue(ei, out var hs))
				{
					var fixity = Fixity.Empty;
					var tld = new TrussLumberDefaultHandle(ei,
						hs.Select(entityTypeMember => new MemberLumberSettingHandle(fixity, considerListId, materialId, Fixity.OrientationOptionsEnum.Edge, entityTypeMember)));
					scheme.TrussLumberDefaultCollection.Add(tld);
					b = true;
				}
			}

			return b;
		}

		public IEnumerator<MaterialDefaultSchemeHandle> GetEnumerator()
		{
			return _active.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _active.GetEnumerator();
		}
	}
}
