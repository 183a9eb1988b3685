/*
 * Caches inventory handles for one block, one per material category, creating each the first time
 * its category id is requested. Rollback, Commit and GetChanges visit only the categories cached
 * so far, so a category never read has nothing to save. GetChanges returns the added and removed
 * material ids for each category. ApplyChanges replays such a map and loads any category it names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class InventoryCollection
	{
		private IBlockProvider _parentProvider;
		private Dictionary<Guid, MaterialCategoryInventoryHandle> _idLookup;

		public MaterialCategoryInventoryHandle this[Guid matCatId]
		{
			get {
				if (!_idLookup.TryGetValue(matCatId, out var matCatInventoryHandle))
				{
					// Without a block provider, an empty handle for the id is created instead of
					// loading stored inventory.
					matCatInventoryHandle = _parentProvider == null ? new MaterialCategoryInventoryHandle(matCatId) : new MaterialCategoryInventoryHandle(_parentProvider.GetMaterialCategoryInventory(matCatId));
					_idLookup.Add(matCatId, matCatInventoryHandle);
				}

				return matCatInventoryHandle;
			}
		}

		public bool this[MaterialKey materialKey]
		{
			// Looks up the material's category, loading it if needed, then asks that category
			// whether the entity is in inventory.
			get { return (this[materialKey.MaterialCategoryKey])[materialKey.EntityID]; }
		}

		#region Construction
		internal InventoryCollection(IBlockProvider parentProvider)
		{
			_parentProvider = parentProvider;
			_idLookup = new Dictionary<Guid, MaterialCategoryInventoryHandle>();
		}
		#endregion Construction

		#region Work on RB provider

		/// <summary>
		/// Get a copy of the original model so all current changes can be discarded
		/// </summary>
		internal void Rollback()
		{
			foreach (MaterialCategoryInventoryHandle matCatInventoryHandle in _idLookup.Values)
			{
				matCatInventoryHandle.Rollback();
			}
		}

		internal void Commit(Transaction transaction, IBlockProvider parentProvider)
		{
			foreach (MaterialCategoryInventoryHandle matCatInventoryHandle in _idLookup.Values)
			{
				matCatInventoryHandle.Commit(transaction, parentProvider);
			}
		}

		internal Dictionary<Guid, (IEnumerable<Guid> addedMat, IEnumerable<Guid> removedMat)> GetChanges()
		{
			Dictionary<Guid, (IEnumerable<Guid> addedMat, IEnumerable<Guid> removedMat)> changedMaterials = new Dictionary<Guid, (IEnumerable<Guid>, IEnumerable<Guid>)>();

			foreach (KeyValuePair<Guid, MaterialCategoryInventoryHandle> pair in _idLookup)
			{
				var changes = pair.Value.GetChanges();
				var addedMaterialIds = changes.addedMaterialIds;
				var removedMaterialIds = changes.removedMaterialIds;

				// Categories with no additions and no removals are left out, so an unedited block
				// gives an empty map.
				if ((addedMaterialIds != null && addedMaterialIds.Any()) ||
					(removedMaterialIds != null && removedMaterialIds.Any()))
				{
					changedMaterials.Add(pair.Key, (addedMaterialIds, removedMaterialIds));
				}
			}

			return changedMaterials;
		}

		internal void ApplyChanges(Dictionary<Guid, (IEnumerable<Guid> addedMat, IEnumerable<Guid> removedMat)> changedMaterials)
		{
			foreach (KeyValuePair<Guid, (IEnumerable<Guid> addedMat, IEnumerable<Guid> removedMat)> pair in changedMaterials)
			{
				this[pair.Key].ApplyChanges(pair.Value.addedMat, pair.Value.removedMat);
			}
		}
		#endregion Work on main provider

		#region General MaterialInventory Methods

		public void RemoveAll()
		{
			// Clearing the cache discards any uncommitted edits; the next lookup loads the
			// category from the provider again.
			_idLookup.Clear();
		}

		#endregion // General MaterialInventory Methods
	}
}
