/*
 * Loads the length consumption schemes from the block provider and writes edits back within one
 * transaction. Commit compares the providers loaded at the start with the handles that are still
 * active. Active handles commit themselves, and originals that are no longer active are deleted.
 * The committed providers are then passed to OnCommitComplete through a transaction callback.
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
	///     Manages length consumption schemes for the current application.
	/// </summary>
	public sealed class LengthConsumptionSchemeCollection : SelectableHandleCollection<LengthConsumptionSchemeHandle, ILengthConsumptionSchemeProvider>
	{
		/// <summary>
		///     Initializes an instance of the <see cref="LengthConsumptionSchemeCollection"/> class with the specified parent provider.
		/// </summary>
		/// <param name="parentProvider">
		///     The <see cref="IBlockProvider"/> for the current application database.
		/// </param>
		internal LengthConsumptionSchemeCollection(IBlockProvider parentProvider)
			: base()
		{
			if (parentProvider != null)
			{
				// With a null parent provider the collection stays empty; otherwise the callback
				// selects the first active scheme, or null when there is none.
				InitializeProviders(parentProvider.GetLengthConsumptionSchemes(null), () => Selected = ActiveList.FirstOrDefault());
			}
		}

		internal void Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
		{
			Dictionary<Guid, ILengthConsumptionSchemeProvider> originalProviders = new Dictionary<Guid, ILengthConsumptionSchemeProvider>();
			List<ILengthConsumptionSchemeProvider> itemProviders = new List<ILengthConsumptionSchemeProvider>();
			LengthConsumptionSchemeHandle[] handles;

			// Both lists are snapshotted under the lock, so the handles can commit without holding
			// it; a repeated scheme id among the originals makes Dictionary.Add throw.
			lock (Lock)
			{
				foreach (ILengthConsumptionSchemeProvider provider in OriginalProviders)
				{
					originalProviders.Add(provider.ConsumptionScheme.Id, provider);
				}
				handles = ActiveList.ToArray();
			}

			foreach (LengthConsumptionSchemeHandle handle in handles)
			{
				itemProviders.Add(handle.Commit(transaction, parentProvider, syncInfo));
				// Removing each active id leaves in the dictionary only schemes that were loaded
				// but are no longer active.
				originalProviders.Remove(handle.Id);
			}

			// Each remaining scheme is recorded in the sync info under its id before it is deleted
			// in the transaction.
			foreach (ILengthConsumptionSchemeProvider provider in originalProviders.Values)
			{
				syncInfo.AddValue(DataTransfer.MaterialRoundingProviderId, provider.ConsumptionScheme.Id.ToString());

				provider.Delete(transaction.Provider, provider);
			}

			transaction.AddCallback(OnCommitComplete, itemProviders.ToArray());
		}

		protected override LengthConsumptionSchemeHandle CreateItem(ILengthConsumptionSchemeProvider provider)
		{
			return new LengthConsumptionSchemeHandle(provider);
		}
	}
}
