using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	///     Provides access to the quantity consumption rules defined for the current application.
	/// </summary>
	public sealed class QuantityConsumptionRuleCollection : SelectableHandleCollection<QuantityConsumptionRuleHandle, IQuantityConsumptionRuleProvider>
	{
		/// <summary>
		///     Initializes an instance of the <see cref="QuantityConsumptionRuleCollection"/> class with the given parent provider.
		/// </summary>
		/// <param name="parentProvider">
		///     The <see cref="IQuantityConsumptionSchemeProvider"/> that serves as the parent for consumption rules.
		/// </param>
		public QuantityConsumptionRuleCollection(IQuantityConsumptionSchemeProvider parentProvider)
			: base()
		{
			// A null parent, as for a scheme not yet stored, leaves the rule list empty.
			if (parentProvider != null)
			{
				InitializeProviders(parentProvider.GetConsumptionRules(), () => Selected = ActiveList.FirstOrDefault());
			}
		}

		/// <summary>
		/// Inserts or updates every active rule and deletes the originals that are no longer
		/// active. Unlike the scheme collections, a deletion is flagged through SetHasChanges
		/// rather than recorded by id.
		/// </summary>
		internal void Commit(Transaction transaction, IQuantityConsumptionSchemeProvider parentProvider, DataSyncInfo syncInfo)
		{
			Dictionary<Guid, IQuantityConsumptionRuleProvider> originalProviders = new Dictionary<Guid, IQuantityConsumptionRuleProvider>();
			List<IQuantityConsumptionRuleProvider> itemProviders = new List<IQuantityConsumptionRuleProvider>();
			QuantityConsumptionRuleHandle[] handles;

			// Copies the originals and active rules under the lock; the database work runs
			// afterwards on those copies.
			lock (Lock)
			{
				foreach (IQuantityConsumptionRuleProvider provider in OriginalProviders)
				{
					// A duplicate rule id among the originals makes Add throw before anything is
					// written.
					originalProviders.Add(provider.ConsumptionRule.Id, provider);
				}
				handles = ActiveList.ToArray();
			}

			foreach (QuantityConsumptionRuleHandle handle in handles)
			{
				itemProviders.Add(handle.Commit(transaction, parentProvider, syncInfo));
				// What remains after removal is the set of rules that must be deleted.
				originalProviders.Remove(handle.Id);
			}

			foreach (IQuantityConsumptionRuleProvider provider in originalProviders.Values)
			{
				provider.Delete(transaction.Provider, provider);
				syncInfo.SetHasChanges();
			}

			transaction.AddCallback(OnCommitComplete, itemProviders.ToArray());
		}

		/// <summary>
		///     Finds a quantity consumption rule in this collection by the given material and application category ids.
		/// </summary>
		/// <param name="materialId">
		///     The id of the quantity consumption rule <see cref="QuantityConsumptionRuleHandle"/>' <see cref="QuantityConsumptionRule.MaterialId"/>.
		/// </param>
		/// <param name="appCatId">
		///     The id of the quantity consumption rule <see cref="QuantityConsumptionRuleHandle"/>' <see cref="QuantityConsumptionRule.ApplicationId"/>.
		/// </param>
		public QuantityConsumptionRuleHandle FindByMaterialAndApplicationCategory(Guid materialId, Guid appCatId)
		{
			// Matches on material and application only; the material category is ignored, and the
			// first match in enumeration order wins.
			return this.FirstOrDefault(r => r.MaterialID == materialId && r.ApplicationID == appCatId);
		}

		protected override QuantityConsumptionRuleHandle CreateItem(IQuantityConsumptionRuleProvider provider)
		{
			return new QuantityConsumptionRuleHandle(provider);
		}
	}
}
