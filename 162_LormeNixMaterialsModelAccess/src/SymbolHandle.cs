/*
 * Wraps one symbol as an editable handle with a fixed Id and user-defined flag, plus a changeable
 * sort order and composite shape. A loaded handle rolls back to its provider's symbol; a new one
 * resets to order 0 and an empty shape. Commit updates through the handle's provider or, when
 * there is none, inserts through the parent provider. The resulting provider is adopted only in
 * the transaction callback, which also clears Altered.
 */
using System;

using LormeNix.Foundation.Utilities.SymbolsLibrary;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class SymbolHandle : HandleBase
	{
		private ISymbolProvider _provider;

		private readonly Guid _id;
		private readonly bool _isUserDefined;
		private int _sortOrder;
		private CompositeSymbolShape _composite = new CompositeSymbolShape();

		public Guid Id => _id;

		public bool IsUserDefined => _isUserDefined;

		public int SortOrder
		{
			get { return _sortOrder; }
			set
			{
				if (value == _sortOrder)
				{
					return;
				}
				
				_sortOrder = value;
				OnPropertyChanged("SortOrder");
			}
		}

		public CompositeSymbolShape Composite
		{
			get { return _composite; }
			set
			{
				// Null is replaced by an empty shape, so a setter call never stores null; the
				// notice is raised only when the value differs under !=.
				CompositeSymbolShape composite = value ?? new CompositeSymbolShape();
				
				if (composite != _composite)
				{
					_composite = composite;
					OnPropertyChanged("Composite");
				}
			}
		}

		internal SymbolHandle(ISymbolProvider provider)
		{
			_provider = provider;

			Symbol symbol = _provider.Symbol;

			_id = symbol.Id;
			_isUserDefined = symbol.IsUserDefined;
			_sortOrder = symbol.SortOrder;
			_composite = symbol.Composite;
		}

		internal SymbolHandle(Guid id, bool isUserDefined, int sortOrder, CompositeSymbolShape composite)
		{
			_provider = null;

			_id = id;
			_isUserDefined = isUserDefined;
			_sortOrder = sortOrder;
			_composite = composite ?? new CompositeSymbolShape();
		}

		private void Initialize()
		{
			SortOrder = 0;
			// Passing null through the setter resets Composite to a fresh empty shape.
			Composite = null;
		}

		public void Set(Symbol symbol)
		{
			this.SortOrder = symbol.SortOrder;
			this.Composite = symbol.Composite;
		}

		internal void Rollback()
		{
			if (_provider != null)
			{
				Set(_provider.Symbol);
			}
			else
			{
				Initialize();
			}
		}

		internal ISymbolProvider Commit(Transaction transaction, IDataProvider parentProvider, DataSyncInfo syncInfo)
		{
			ISymbolProvider updatedProvider;

			// A handle without a provider is new, so it is inserted even when Altered is false.
			if (Altered || _provider == null)
			{
				Symbol symbol = new Symbol(_id, _isUserDefined, _sortOrder, _composite);

				updatedProvider = _provider != null 
					? _provider.UpdateSymbol(transaction.Provider, symbol) 
					: parentProvider.InsertSymbol(transaction.Provider, symbol);

				syncInfo.SetHasChanges();

				transaction.AddCallback(OnCommitComplete, updatedProvider);
			}
			else
			{
				updatedProvider = _provider;
			}

			return updatedProvider;
		}

		private void OnCommitComplete(ISymbolProvider arg)
		{
			_provider = arg;
			Altered = false;
		}
	}
}
