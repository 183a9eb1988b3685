/*
 * Holds the length consumption rules of one scheme as selectable handles and writes them back.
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
	/// Provides a <see cref="SelectableHandleCollection{T,TProvider}"/> for <see cref="LengthConsumptionRuleHandle"/>
	/// </summary>
	public sealed class LengthConsumptionRuleCollection : SelectableHandleCollection<LengthConsumptionRuleHandle, ILengthConsumptionRuleProvider>
	{
		/// <summary>
		/// Create an instance of the <see cref="LengthConsumptionRuleCollection"/>
		/// </summary>
		/// <param name="parentProvider">The parent provider</param>
		public LengthConsumptionRuleCollection(ILengthConsumptionSchemeProvider parentProvider)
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

		internal void Commit(Transaction transaction, ILengthConsumptionSchemeProvider parentProvider, DataSyncInfo syncInfo)
		{
			// Maps each stored rule Id to its provider; Add throws if two stored rules share an
			// Id.
			Dictionary<Guid, ILengthConsumptionRuleProvider> referenceMap = new Dictionary<Guid, ILengthConsumptionRuleProvider>();
			List<ILengthConsumptionRuleProvider> newProviders = new List<ILengthConsumptionRuleProvider>();

			LengthConsumptionRuleHandle[] toSave;
			lock (Lock)
			{
				foreach (ILengthConsumptionRuleProvider provider in OriginalProviders)
				{
					referenceMap.Add(provider.ConsumptionRule.Id, provider);
				}
				// The copy is taken under Lock, so the handle commits below work on a fixed list
				// after the lock is released.
				toSave = ActiveList.ToArray();
			}

			foreach (LengthConsumptionRuleHandle rule in toSave)
			{
				newProviders.Add(rule.Commit(transaction, parentProvider, syncInfo));
				// A new handle's Id is not in the map, so this Remove does nothing for it.
				referenceMap.Remove(rule.Id);
			}

			// Remove any unclaimed providers
			foreach (ILengthConsumptionRuleProvider provider in referenceMap.Values)
			{
				provider.Delete(transaction.Provider, provider);
				// Each deleted rule flags the sync info as changed.
				syncInfo.SetHasChanges();
			}

			// The callback gets one provider per handle in list order, including handles that were
			// unchanged.
			transaction.AddCallback(OnCommitComplete, newProviders.ToArray());
		}

		/// <inheritdoc />
		protected override LengthConsumptionRuleHandle CreateItem(ILengthConsumptionRuleProvider provider)
		{
			return new LengthConsumptionRuleHandle(provider);
		}
	}
}
