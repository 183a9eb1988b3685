/*
 * Holds the cost consumption rules of one scheme as selectable handles and writes them back.
 * Commit saves each handle in the list, deletes the stored rules that no handle claims by Id, and
 * queues one completion callback with the resulting providers.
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
	/// Provides a <see cref="SelectableHandleCollection{T,TProvider}"/> for <see cref="CostConsumptionRuleHandle"/>
	/// </summary>
	public sealed class CostConsumptionRuleCollection : SelectableHandleCollection<CostConsumptionRuleHandle, ICostConsumptionRuleProvider>
	{
		/// <summary>
		/// Create an instance of the <see cref="CostConsumptionRuleCollection"/>
		/// </summary>
		/// <param name="parentProvider">The parent provider</param>
		public CostConsumptionRuleCollection(ICostConsumptionSchemeProvider parentProvider)
		{
			if (parentProvider != null)
			{
				// The callback selects the first handle, or null when the scheme has no rules.
				InitializeProviders(parentProvider.GetConsumptionRules(), () =>
					{
						Selected = ActiveList.FirstOrDefault();
					});
			}
		}

		internal void Commit(Transaction transaction, ICostConsumptionSchemeProvider parentProvider, DataSyncInfo syncInfo)
		{
			// Maps each stored rule Id to its provider; Add throws if two stored rules share an
			// Id.
			Dictionary<Guid, ICostConsumptionRuleProvider> referenecMap = new Dictionary<Guid, ICostConsumptionRuleProvider>();
			List<ICostConsumptionRuleProvider> newProviders = new List<ICostConsumptionRuleProvider>();

			CostConsumptionRuleHandle[] toSave;
			lock (Lock)
			{
				foreach (ICostConsumptionRuleProvider provider in OriginalProviders)
				{
					referenecMap.Add(provider.ConsumptionRule.Id, provider);
				}
				// The copy is taken under Lock, so the handle commits below work on a fixed list
				// after the lock is released.
				toSave = ActiveList.ToArray();
			}

			foreach (CostConsumptionRuleHandle rule in toSave)
			{
				newProviders.Add(rule.Commit(transaction, parentProvider, syncInfo));
				// Example: with stored A, B, C and handles A, C, D, only B stays in the map, so D
				// is inserted and B deleted.
				referenecMap.Remove(rule.Id);
			}

			// Remove any unclaimed providers
			foreach (ICostConsumptionRuleProvider provider in referenecMap.Values)
			{
				syncInfo.SetHasChanges();
				provider.Delete(transaction.Provider, provider);
			}

			transaction.AddCallback(OnCommitComplete, newProviders.ToArray());
		}

		/// <inheritdoc />
		protected override CostConsumptionRuleHandle CreateItem(ICostConsumptionRuleProvider provider)
		{
			return new CostConsumptionRuleHandle(provider);
		}
	}
}
