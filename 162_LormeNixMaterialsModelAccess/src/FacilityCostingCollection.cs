/*
 * Keeps the facility costing handles for a data provider and commits them as one set: each handle
 * is inserted or updated, and any stored costing no longer in the active list is deleted.
 */
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class FacilityCostingCollection : HandleCollection<FacilityCostingHandle, IFacilityCostingProvider>
	{
		#region Construction

		internal FacilityCostingCollection(IDataProvider parentProvider)
		{
			if (parentProvider != null)
			{
				this.InitializeProviders(parentProvider.GetFacilityCostings(), null);
			}
		}
		#endregion Construction

		#region Commit Methods

		internal void Commit(Transaction transaction, IDataProvider parentProvider)
		{
			Dictionary<Guid, IFacilityCostingProvider> dict = new Dictionary<Guid, IFacilityCostingProvider>();
			List<IFacilityCostingProvider> addedMats = new List<IFacilityCostingProvider>();

			FacilityCostingHandle[] allFacilityMatCosts;
			// The original providers and the active handles are captured under the lock; the
			// commits below run outside it. Duplicate costing ids among the originals would make
			// Add throw.
			lock (Lock)
			{
				foreach (IFacilityCostingProvider provider in OriginalProviders)
				{
					dict.Add(provider.FacilityCosting.Id, provider);
				}

				allFacilityMatCosts = ActiveList.ToArray();
			}

			// Example: stored {X,Y} and active {X, new Z} mean X is kept or updated, Z is inserted
			// and Y is deleted. Every returned provider, changed or not, goes into the single
			// callback at the end.
			foreach (FacilityCostingHandle facilityCostingHandle in allFacilityMatCosts)
			{
				addedMats.Add(facilityCostingHandle.Commit(transaction, parentProvider));

				if (dict.ContainsKey(facilityCostingHandle.Id))
				{
					dict.Remove(facilityCostingHandle.Id);
				}
			}

			// anything left in the dictionary is no longer in the collection and gets deleted
			foreach (IFacilityCostingProvider p in dict.Values)
			{
				p.Delete(transaction.Provider, p);
			}

			transaction.AddCallback<IFacilityCostingProvider[]>(OnCommitComplete, addedMats.ToArray());
		}
		#endregion Commit Methods

		protected override FacilityCostingHandle CreateItem(IFacilityCostingProvider provider)
		{
			return new FacilityCostingHandle(provider);
		}
	}
}
