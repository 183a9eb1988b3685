/*
 * Caches one MaterialCategoryPartCodes per material category, created on first access from the
 * parent provider's stored part codes. Commit and Rollback reach only the categories that have
 * been accessed so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class PartCodeMaterialCollection
	{
		private IPartCodeParentProvider _parentProvider;

		private readonly Dictionary<Guid, MaterialCategoryPartCodes> _lookupPartCodes;

		public MaterialCategoryPartCodes this[Guid matCatId]
		{
			get
			{
				if (!_lookupPartCodes.TryGetValue(matCatId, out var value))
				{
					// Without a parent provider, the category starts empty with an empty facility
					// ID. Every lookup adds the category to the cache, including lookups made only
					// for searching.
					value = ((_parentProvider == null) ? new MaterialCategoryPartCodes(Guid.Empty) : new MaterialCategoryPartCodes(_parentProvider.FacilityId, _parentProvider.GetPartCodeMaterials(matCatId)));
					_lookupPartCodes.Add(matCatId, value);
				}
				return value;
			}
		}

		internal PartCodeMaterialCollection(IPartCodeParentProvider parentProvider)
		{
			_parentProvider = parentProvider;
			_lookupPartCodes = new Dictionary<Guid, MaterialCategoryPartCodes>();
		}

		/// <summary>
		/// Each cached category commits on its own. A category that was never accessed is not
		/// written.
		/// </summary>
		internal void Commit(Transaction transaction, IPartCodeParentProvider parentProvider, DataSyncInfo syncInfo)
		{
			foreach (MaterialCategoryPartCodes value in _lookupPartCodes.Values)
			{
				value.Commit(transaction, parentProvider, syncInfo);
			}
		}

		internal void Rollback()
		{
			foreach (MaterialCategoryPartCodes value in _lookupPartCodes.Values)
			{
				value.Rollback();
			}
		}

		public PartCodeMaterialHandle FindByMaterialID(Guid matCatId, Guid materialId)
		{
			return this[matCatId].FindByMaterialID(materialId);
		}

		/// <summary>
		/// Searches the given categories in order and returns the first handle whose Id matches, or
		/// null. Each category searched gets loaded into the cache.
		/// </summary>
		public PartCodeMaterialHandle FindByPartCodeID(Guid idPartCode, IEnumerable<Guid> idMatCats)
		{
			foreach (Guid idMatCat in idMatCats)
			{
				PartCodeMaterialHandle partCodeMaterialHandle = this[idMatCat].FirstOrDefault((PartCodeMaterialHandle pc) => pc.Id == idPartCode);
				if (partCodeMaterialHandle != null)
				{
					return partCodeMaterialHandle;
				}
			}
			return null;
		}
	}
}
