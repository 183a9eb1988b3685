/*
 * Holds the cost consumption schemes of a block as selectable handles and writes them back. Commit
 * saves each scheme handle, which may also commit its rules, deletes the stored schemes whose Id
 * no handle claims, and queues one completion callback with the resulting providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Provides a <see cref="SelectableHandleCollection{T,TProvider}"/> for <see cref="CostConsumptionSchemeHandle"/>
	/// </summary>
	public sealed class CostConsumptionSchemeCollection : SelectableHandleCollection<CostConsumptionSchemeHandle, ICostConsumptionSchemeProvider>
	{
		internal CostConsumptionSchemeCollection(IBlockProvider parentProvider)
		{
			if (parentProvider != null)
			{
				// GetCostConsumptionSchemes is called with null; the callback selects the first
				// handle, or null when there are none.
				InitializeProviders(parentProvider.GetCostConsumptionSchemes(null), () =>
				{
					Selected = ActiveList.FirstOrDefault();
				});
			}
		}

		internal void Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
		{
			Dictionary<Guid, ICostConsumptionSchemeProvider> referenecMap = new Dictionary<Guid, ICostConsumptionSchemeProvider>();
			List<ICostConsumptionSchemeProvider> newProviders = new List<ICostConsumptionSchemeProvider>();

			CostConsumptionSchemeHandle[] toSave;
			lock (Lock)
			{
				foreach (ICostConsumptionSchemeProvider provider in OriginalProviders)
				{
					// Dictionary.Add throws if two stored schemes share an Id.
					referenecMap.Add(provider.ConsumptionScheme.Id, provider);
				}
				toSave = ActiveList.ToArray();
			}

			foreach (CostConsumptionSchemeHandle rule in toSave)
			{
				// Each scheme commit opens and closes its own sync change scope keyed by its Id.
				newProviders.Add(rule.Commit(transaction, parentProvider, syncInfo));
				referenecMap.Remove(rule.Id);
			}

			// Remove any unclaimed providers
			foreach (ICostConsumptionSchemeProvider provider in referenecMap.Values)
			{
				// A deleted scheme's Id is recorded under the same sync key that scheme commits
				// use for their change scope.
				syncInfo.AddValue(DataTransfer.MaterialRoundingProviderId, provider.ConsumptionScheme.Id.ToString());
				provider.Delete(transaction.Provider, provider);
			}

			transaction.AddCallback(OnCommitComplete, newProviders.ToArray());
		}

		/// <inheritdoc />
		protected override CostConsumptionSchemeHandle CreateItem(ICostConsumptionSchemeProvider provider)
		{
			return new CostConsumptionSchemeHandle(provider);
		}
	}
}
