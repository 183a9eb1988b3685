/*
 * Keeps the product cost handles of a material category, looked up by material id, and turns
 * differences from the originally loaded providers into store operations. Commit snapshots the
 * active list under the lock and commits each handle. It then deletes every original provider
 * whose material id no longer appears among the active handles. GetChanges and ApplyChanges form a
 * pair: the first reports removed, added and changed costs measured against the originals, and the
 * second replays such a report onto this collection's active list.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MaterialCategoryProductCosts : HandleCollection<ProductCostHandle, IProductCostProvider>
	{
		/// <summary>
		/// Indexed by material id rather than by position.
		/// </summary>
		public ProductCostHandle this[Guid materialId] { get { return Find(materialId); } }

		public MaterialCategoryProductCosts()
		{
		}

		public MaterialCategoryProductCosts(List<IProductCostProvider> originalProviders)
		{
			InitializeProviders(originalProviders, null);
		}

		/// <summary>
		/// Builds handles straight from the category's product length costs and records each one's
		/// provider as an original, so a later Commit or GetChanges compares against these.
		/// </summary>
		internal MaterialCategoryProductCosts(MaterialCategoryCosts matCatCosts)
		{
			List<IProductCostProvider> providers = new List<IProductCostProvider>();
			foreach (ProductLengthCosts prodCost in matCatCosts)
			{
				providers.Add(prodCost.ProductCostProvider);

				ProductCostHandle prodCostHandle = new ProductCostHandle(prodCost);

				ActiveList.Add(prodCostHandle);
			}

			OriginalProviders = providers.ToArray();
		}

		/// <summary>
		/// Linear search that returns null when no handle has the material id, and the first match
		/// if several do.
		/// </summary>
		protected override ProductCostHandle DoFind(Guid materialId)
		{
			return ActiveList.FirstOrDefault(item => item.MaterialID == materialId);
		}

		public void Remove(Guid materialId)
		{
			// Removes only from the active list and leaves the original provider recorded, so the
			// next Commit deletes it from the store.
			lock (Lock)
			{
				ProductCostHandle cost = DoFind(materialId);
				if (cost != null)
					ActiveList.Remove(cost);
			}
		}

		internal void Commit(Transaction transaction, IEffectiveDateProvider parentProvider, DataSyncInfo syncInfo)
		{
			Dictionary<Guid, IProductCostProvider> changedProviders = new Dictionary<Guid, IProductCostProvider>();
			List<IProductCostProvider> newProviders = new List<IProductCostProvider>();

			ProductCostHandle[] activeList;

			lock (Lock)
			{
				// Keyed by material id, so two original providers with the same material id would
				// make Add throw.
				foreach (IProductCostProvider provider in OriginalProviders)
					changedProviders.Add(provider.ProductCost.MaterialId, provider);

				// The snapshot lets the per-handle commits run outside the lock.
				activeList = ActiveList.ToArray();
			}

			foreach (ProductCostHandle cost in activeList)
			{
				newProviders.Add(cost.Commit(transaction, parentProvider, syncInfo));
				// Whatever is still in the dictionary after this loop was loaded originally but is
				// no longer active.
				changedProviders.Remove(cost.MaterialID);
			}

			foreach (IProductCostProvider provider in changedProviders.Values)
			{
				provider.Delete(transaction.Provider, provider);
				syncInfo.SetHasChanges();
			}

			transaction.AddCallback<IProductCostProvider[]>(OnCommitComplete, newProviders.ToArray());
		}

		internal void GetChanges(out List<Guid> removedCosts, out List<ProductCostHandle> addedCosts, out List<(ProductCost, List<LengthCostHandle>)> changedCosts)
		{
			removedCosts = new List<Guid>();
			addedCosts = new List<ProductCostHandle>();
			changedCosts = new List<(ProductCost, List<LengthCostHandle>)>();

			Dictionary<Guid, IProductCostProvider> removed = new Dictionary<Guid, IProductCostProvider>();

			ProductCostHandle[] activeList;
			lock (Lock)
			{
				foreach (IProductCostProvider provider in OriginalProviders)
					removed.Add(provider.ProductCost.MaterialId, provider);

				activeList = ActiveList.ToArray();
			}

			foreach (ProductCostHandle cost in activeList)
			{
				// A handle reported as added is recorded as added; otherwise a changed cost is
				// recorded with its length handles; a handle with neither counts as unchanged.
				cost.GetChanges(out ProductCostHandle addedCost, out ProductCost changedCost, out List<LengthCostHandle> addedLengths);
				if (addedCost != null)
				{
					addedCosts.Add(addedCost);
				}
				else if (changedCost != null)
				{
					changedCosts.Add((changedCost, addedLengths));
				}
				removed.Remove(cost.MaterialID);
			}

			removedCosts.AddRange(removed.Keys);
		}

		internal void ApplyChanges(List<Guid> removedCosts, List<ProductCostHandle> addedCosts, List<(ProductCost, List<LengthCostHandle>)> changedCosts)
		{
			Dictionary<Guid, ProductCostHandle> productCostHandleLookup;
			lock (Lock)
			{
				// ToDictionary throws if two active handles share a material id. The lookup
				// reflects the list before removals and additions, so changed costs apply only to
				// handles that already existed.
				productCostHandleLookup = ActiveList.ToDictionary(h => h.MaterialID);

				foreach (Guid costMaterialId in removedCosts)
				{
					if (productCostHandleLookup.ContainsKey(costMaterialId))
						ActiveList.Remove(productCostHandleLookup[costMaterialId]);
				}

				foreach (var costHandle in addedCosts)
				{
					if (!productCostHandleLookup.ContainsKey(costHandle.MaterialID))
					{
						// Adds a copy rather than the reported handle itself, so the source
						// collection keeps its own handle.
						ActiveList.Add(new ProductCostHandle(costHandle));
					}
				}
			}

			foreach (var changed in changedCosts)
			{
				var cost = changed.Item1;
				var lengths = changed.Item2;
				var materialId = cost.MaterialId;
				if (productCostHandleLookup.ContainsKey(materialId))
				{
					productCostHandleLookup[materialId].ApplyChanges(cost, lengths);
				}
			}
		}

		protected override ProductCostHandle CreateItem(IProductCostProvider provider)
		{
			return new ProductCostHandle(provider);
		}
	}
}
