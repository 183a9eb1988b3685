/*
 * Caches one MaterialCategoryApplicationHandle per material category id for an application
 * category. Entries are created on first lookup, and Rollback and Commit reach only entries
 * created this way.
 */
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Holds a collection of material per category per application for a application category.
	/// </summary>
	public sealed class ApplicationMaterials
	{
		private IApplicationCategoryProvider _parentProvider;
		private Dictionary<Guid, MaterialCategoryApplicationHandle> _idLookup;		// MaterialCatId to MaterialCategoryApplication Set.
		public MaterialCategoryApplicationHandle this[Guid matCatId]
		{
			get
			{
				// On a miss the entry is created and cached; with a parent provider it wraps that
				// provider's stored record, otherwise it starts as a new empty set.
				if (!_idLookup.TryGetValue(matCatId, out var matAppCat))
				{
					matAppCat = _parentProvider == null ? new MaterialCategoryApplicationHandle(matCatId) : 
															new MaterialCategoryApplicationHandle(_parentProvider.GetMaterialCategoryApplication(matCatId));
					_idLookup.Add(matCatId, matAppCat);
				}
				return matAppCat;
			}
		}
		internal ApplicationMaterials(IApplicationCategoryProvider parentProvider) {
			_parentProvider = parentProvider;
			_idLookup = new Dictionary<Guid, MaterialCategoryApplicationHandle>();
		}
		internal void Rollback() {
			// Only entries that have been looked up are rolled back.
			foreach (var matCatApp in _idLookup.Values) {
				matCatApp.Rollback();
			}
		}
		internal void Commit(Transaction transaction, IApplicationCategoryProvider parentProvider, DataSyncInfo syncInfo)
		{
			// Entries whose Id is Guid.Empty are skipped; each remaining entry decides for itself
			// whether to insert or update.
			foreach (var dirtyAppMaterials in _idLookup.Values.Where(am => am.Id != Guid.Empty))
			{
				dirtyAppMaterials.Commit(transaction, parentProvider, syncInfo);
			}
		}
	}
}
