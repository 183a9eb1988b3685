/*
 * Loads the quantity consumption schemes from the block provider and saves edits to them within a
 * transaction. Commit snapshots the original providers and the active handles, and each active
 * handle then inserts or updates itself. Originals whose id no longer appears among the active
 * handles are deleted, and every committed provider is queued for OnCommitComplete.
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
	///     Manages material consumption schemes for the current application.
	/// </summary>
	public sealed class QuantityConsumptionSchemeCollection : SelectableHandleCollection<QuantityConsumptionSchemeHandle, IQuantityConsumptionSchemeProvider>
	{
		/// <summary>
		///     Initializes an instance of the <see cref="QuantityConsumptionSchemeCollection"/> class with the given parent provider.
		/// </summary>
		/// <param name="parentProvider">
		///     The <see cref="IBlockProvider"/> for the current application database.
		/// </param>
		internal QuantityConsumptionSchemeCollection(IBlockProvider parentProvider)
			: base()
		{
			if (parentProvider != null)
			{
				// With a null parent the collection is left empty; otherwise the first active
				// scheme, if any, becomes the selection.
				InitializeProviders(parentProvider.GetQuantityConsumptionSchemes(null), () => Selected = ActiveList.FirstOrDefault());
			}
		}

		internal void Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
		{
			Dictionary<Guid, IQuantityConsumptionSchemeProvider> originalProviders = new Dictionary<Guid, IQuantityConsumptionSchemeProvider>();
			List<IQuantityConsumptionSchemeProvider> itemProviders = new List<IQuantityConsumptionSchemeProvider>();
			QuantityConsumptionSchemeHandle[] handles;

			// Only the snapshot is taken under the lock, and commits and deletes run outside it. A
			// repeated id among the originals makes Dictionary.Add throw.
			lock (Lock)
			{
				foreach (IQuantityConsumptionSchemeProvider provider in OriginalProviders)
				{
					originalProviders.Add(provider.ConsumptionScheme.Id, provider);
				}
				handles = ActiveList.ToArray();
			}

			foreach (QuantityConsumptionSchemeHandle handle in handles)
			{
				itemProviders.Add(handle.Commit(transaction, parentProvider, syncInfo));
				// For example, originals A and B with active handles A and C leave only B in the
				// dictionary, so B is deleted while A and C commit themselves.
				originalProviders.Remove(handle.Id);
			}

			foreach (IQuantityConsumptionSchemeProvider provider in originalProviders.Values)
			{
				// The deleted scheme's id is recorded in the sync info before the provider removes
				// the scheme in the transaction.
				syncInfo.AddValue(DataTransfer.MaterialRoundingProviderId, provider.ConsumptionScheme.Id.ToString());

				provider.Delete(transaction.Provider, provider);
			}

			transaction.AddCallback(OnCommitComplete, itemProviders.ToArray());
		}

		protected override QuantityConsumptionSchemeHandle CreateItem(IQuantityConsumptionSchemeProvider provider)
		{
			return new QuantityConsumptionSchemeHandle(provider);
		}
	}
}
