using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Handle based object for a list of materials in a consider group
	/// </summary>
	public sealed class ConsiderMaterialListHandle : ListHandle<MaterialKey, IConsiderMaterialListProvider>
	{
		/// <summary>
		/// Set only by the provider-backed constructor; when true, commit saves an empty key list
		/// whatever the active list holds.
		/// </summary>
		private readonly bool _groupHasChildren;
		/// <summary>
		/// Keys inserted through InsertTemporary; they stay visible in the active list but are
		/// filtered out on commit until added as real or cleared.
		/// </summary>
		private readonly HashSet<MaterialKey> _temporaryKeys = new HashSet<MaterialKey>();

		/// <summary>
		/// Creates a new handle instance
		/// </summary>
		public ConsiderMaterialListHandle()
		{
		}

		internal ConsiderMaterialListHandle(IEnumerable<MaterialKey> materialKeys)
			: base(materialKeys)
		{
		}

		internal ConsiderMaterialListHandle(IConsiderGroupProvider parentProvider, bool groupHasChildren)
		{
			_groupHasChildren = groupHasChildren;
			if (parentProvider != null)
			{
				Provider = parentProvider.GetConsiderMaterialList(groupHasChildren);
				ActiveList.AddRange(Provider.MaterialKeys);
			}
		}


		/// <summary>
		/// Determine whether a material is contained within a consider group
		/// </summary>
		/// <param name="materialId">Material identifier to look for</param>
		/// <returns>Is the material contained in the list</returns>
		public bool Contains(Guid materialId)
		{
			// Matches on entity identifier only, so two keys with the same entity in different
			// categories both count as a match.
			return ActiveList.FirstOrDefault(mk => mk.EntityID == materialId) != null;
		}

		/// <summary>
		/// Gets the index of an item in the collection
		/// </summary>
		/// <param name="materialId">Material Id</param>
		/// <returns>Index of the item</returns>
		public int IndexOf(Guid materialId)
		{
			// The first key with this entity identifier decides the index; later duplicates are
			// not reported.
			MaterialKey key = ActiveList.FirstOrDefault(mk => mk.EntityID == materialId);
			if (key == null)
			{
				return -1;
			}
			return IndexOf(key);
		}

		/// <inheritdoc />
		public override void Add(MaterialKey materialKey)
		{
			if (materialKey == null)
			{
				throw new ArgumentNullException("materialKey");
			}

			// If a temporary is inserted as real then it must be removed from the temporaries
			_temporaryKeys.Remove(materialKey);

			// Check for existing entry
			if (ActiveList.Any(mk => mk == materialKey))
			{
				return;
			}
			base.Add(materialKey);
		}

		/// <summary>
		/// Removes a material by identifier from the collection
		/// </summary>
		/// <param name="materialID">Material identifier to remove</param>
		public void Remove(Guid materialID)
		{
			MaterialKey key = ActiveList.FirstOrDefault(mk => mk.EntityID == materialID);
			if (key != null)
			{
				// Only the first key with this identifier is removed.
				Remove(key);
			}
		}

		/// <summary>
		/// Inserts a material key into the the collection at the specified index that is considered to be temporary and will not be saved with the consider group.
		/// Temporary materials are not counted as being part of the collection in that indexes used are based on a projected index that ignores temporary entries.
		/// </summary>
		/// <param name="index">Approx location to insert the material</param>
		/// <param name="materialKey">Material to insert</param>
		public void InsertTemporary(int index, MaterialKey materialKey)
		{
			if (materialKey == null)
			{
				throw new ArgumentNullException("materialKey");
			}

			// Recorded before insertion, so a key that was already present as a real entry becomes
			// temporary and would be dropped from the next save.
			_temporaryKeys.Add(materialKey);

			// The index is passed straight through to the base list, so it counts temporary
			// entries too.
			base.Insert(index, materialKey);
		}

		/// <summary>
		/// Clears all temporary entries from the collection
		/// </summary>
		public void ClearTemporary()
		{
			foreach (MaterialKey mk in _temporaryKeys)
			{
				// Removes one occurrence per temporary key; a key inserted twice as temporary
				// leaves one copy in the active list.
				ActiveList.Remove(mk);
			}
			_temporaryKeys.Clear();
		}

		internal IConsiderMaterialListProvider Commit(Transaction transaction, IConsiderGroupProvider parentProvider, DataSyncInfo syncInfo)
		{
			IConsiderMaterialListProvider providerReference;

			// A handle with no provider is always saved, even when unaltered, because nothing
			// exists to reuse.
			if (Altered || Provider == null)
			{
				// Groups with children save no keys at all; otherwise temporaries are excluded so
				// they never reach storage.
				IEnumerable<MaterialKey> toSave = _groupHasChildren ? System.Linq.Enumerable.Empty<MaterialKey>() : ActiveList.Where(k => !_temporaryKeys.Contains(k));

				if (Provider != null)
				{
					providerReference = Provider.Update(transaction.Provider, parentProvider.ConsiderGroup.Key, toSave);
				}
				else
				{
					providerReference = parentProvider.InsertConsiderMaterialList(transaction.Provider, toSave);
				}
				// Any insert or update marks the sync record as changed, even when the saved list
				// is empty.
				syncInfo.SetHasChanges();

				// The new provider is only adopted once the transaction completes, so a failed
				// transaction leaves this handle on the old provider.
				transaction.AddCallback(OnCommitComplete, providerReference);
			}
			else
			{
				providerReference = Provider;
			}
			return providerReference;
		}

		internal List<MaterialKey> GetChanges()
		{
			if (Altered || Provider == null)
			{
				// Returns the live list, not a copy, so callers share later edits.
				return ActiveList;
			}
			return null;
		}

		internal void ApplyChanges(List<MaterialKey> materialKeys)
		{
			// Replaces the whole list; temporary tracking is left untouched, so stale temporary
			// keys may no longer be in the list.
			ActiveList.Clear();
			foreach (MaterialKey mk in materialKeys)
			{
				// Copies each key so the handle does not share key instances with the caller.
				ActiveList.Add(new MaterialKey(mk.MaterialCategoryKey, mk.EntityID));
				// Set inside the loop, so applying an empty list clears the entries but leaves
				// Altered unchanged.
				Altered = true;
			}
		}

		/// <summary>
		/// The materials in the list now that the stored list lacks (all of them for a new list).
		/// </summary>
		internal List<MaterialKey> GetAddedMaterialKeys()
		{
			var stored = new HashSet<MaterialKey>(Provider?.MaterialKeys ?? Enumerable.Empty<MaterialKey>());
			return ActiveList.Where(mk => !stored.Contains(mk)).ToList();
		}
	}
}
