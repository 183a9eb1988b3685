/*
 * Keeps editable symbol handles keyed by Id, alongside the providers they were loaded from. Add,
 * Remove and Find work on the keyed set, while enumeration and GetNextSortOrder go by SortOrder.
 * Commit saves each handle, deletes baseline symbols whose Id is no longer present, and swaps in
 * the new baseline through a transaction callback. Rollback rebuilds every handle from that
 * baseline.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class SymbolCollection
	{
		private ISymbolProvider[] _originalProviders;
		private readonly Dictionary<Guid, SymbolHandle> _active;

		public int Count { get { return _active.Count; } }

		internal SymbolCollection(IDataProvider parentProvider)
		{
			if (parentProvider == null)
			{
				_originalProviders = new ISymbolProvider[0];
				_active = new Dictionary<Guid, SymbolHandle>();
				return;
			}

			List<ISymbolProvider> providers = parentProvider.GetSymbols(null);
			_active = providers.Select((ISymbolProvider provider) => new SymbolHandle(provider)).ToDictionary(m => m.Id, m => m);
			_originalProviders = providers.ToArray();
		}

		/// <summary>
		/// BeginChanges is paired with EndChanges in finally, so the change scope closes even if a
		/// save or delete throws.
		/// </summary>
		internal void Commit(Transaction transaction, IDataProvider parentProvider, DataSyncInfo syncInfo)
		{
            syncInfo.BeginChanges(DataTransfer.MaterialSymbolDefinitionsProviderId, "All");

			try
			{
				Dictionary<Guid, ISymbolProvider> symbolLookup = new Dictionary<Guid, ISymbolProvider>();

				foreach (ISymbolProvider provider in _originalProviders)
				{
					symbolLookup.Add(provider.Symbol.Id, provider);
				}

				List<ISymbolProvider> updatedProviders = new List<ISymbolProvider>();

				foreach (SymbolHandle symbolHandle in _active.Values)
				{
					updatedProviders.Add(symbolHandle.Commit(transaction, parentProvider, syncInfo));
					symbolLookup.Remove(symbolHandle.Id);
				}

				// Whatever is left in the lookup was removed from the active set since the
				// baseline was taken, so it is deleted.
				foreach (ISymbolProvider current in symbolLookup.Values)
				{
					syncInfo.SetHasChanges();
					current.DeleteSymbol(transaction.Provider, current);
				}

				transaction.AddCallback(OnCommitComplete, updatedProviders.ToArray());
			}
			finally
			{
				syncInfo.EndChanges();
			}
		}

		private void OnCommitComplete(ISymbolProvider[] arg)
		{
			_originalProviders = arg;
		}

		internal void Rollback()
		{
			_active.Clear();

			foreach (ISymbolProvider provider in _originalProviders)
			{
				SymbolHandle symbolHandle = new SymbolHandle(provider);
				_active.Add(symbolHandle.Id, symbolHandle);
			}
		}

		public SymbolHandle Find(Guid symbolId)
		{
			_active.TryGetValue(symbolId, out SymbolHandle symbolHandle);
			return symbolHandle;
		}

		public void Add(SymbolHandle symbolHandle)
		{
			// Indexer assignment replaces any handle with the same Id rather than throwing.
			_active[symbolHandle.Id] = symbolHandle;
		}

        public void Remove(Guid symbolId)
        {
            _active.Remove(symbolId);
        }

        /// <summary>
        /// A public GetEnumerator lets foreach work even though the class implements no enumerable
        /// interface.
        /// </summary>
        public IEnumerator<SymbolHandle> GetEnumerator()
		{
			return _active.Values.OrderBy(x => x.SortOrder).GetEnumerator();
		}

		public int GetNextSortOrder()
		{
			// For an empty collection Max yields null, which becomes 0, so the result is 1; with
			// sort orders 2 and 7 it returns 8.
			return _active.Values.Max(x => (int?)x.SortOrder).GetValueOrDefault()+1;
		}

    }
}
