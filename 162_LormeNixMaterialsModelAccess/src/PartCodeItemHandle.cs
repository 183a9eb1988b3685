/*
 * Editable handle for one stock-length part code, either wrapping a stored item provider or
 * created new with Altered set. Commit writes it through the provider's Update or the parent's
 * InsertPartCodeItem. A transaction callback then adopts the returned provider and clears Altered.
 * Identity is by ID alone.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class PartCodeItemHandle : HandleBase
	{
		private IPartCodeItemProvider _provider;

		private readonly Guid _id;

		private PartCodeValueHandle _partCodeValue;

		private readonly StockLength _stockLength;

		public Guid Id => _id;

		public PartCodeValueHandle PartCodeValue => _partCodeValue;

		public StockLength StockLength => _stockLength;

		public PartCodeItemHandle(IPartCodeItemProvider provider)
		{
			_provider = provider;
			PartCodeItem partCodeItem = _provider.PartCodeItem;
			_id = partCodeItem.Id;
			// The value is wrapped in a new handle, so edits change this handle and not the
			// provider's item.
			_partCodeValue = new PartCodeValueHandle(_provider.PartCodeItem.PartCodeValue);
			_stockLength = partCodeItem.StockLength;
		}

		public PartCodeItemHandle(StockLength stockLength, PartCodeValueHandle partCodeValue)
		{
			// A new item gets a fresh ID and starts as altered, so its first commit inserts it.
			_id = Guid.NewGuid();
			_partCodeValue = partCodeValue;
			_stockLength = stockLength;
			base.Altered = true;
		}

		public PartCodeItemHandle(Guid id, StockLength stockLength, PartCodeValueHandle partCodeValue)
		{
			_id = id;
			_partCodeValue = partCodeValue;
			_stockLength = stockLength;
			base.Altered = true;
		}

		/// <summary>
		/// Blanks the value for an item that was never stored.
		/// </summary>
		private void Initialize()
		{
			PartCodeValue.Text = string.Empty;
			PartCodeValue.InventoryUnitId = Guid.Empty;
			PartCodeValue.IsSpecialOrder = false;
		}

		public void Set(PartCodeItem partCodeItem)
		{
			PartCodeValue.Text = partCodeItem.PartCodeValue.Text;
			PartCodeValue.InventoryUnitId = partCodeItem.PartCodeValue.InventoryUnitId;
			PartCodeValue.IsSpecialOrder = partCodeItem.PartCodeValue.IsSpecialOrder;
		}

		/// <summary>
		/// Reloads from the stored item when there is one. Otherwise it blanks the value.
		/// </summary>
		internal void Rollback()
		{
			if (_provider != null)
			{
				Set(_provider.PartCodeItem);
			}
			else
			{
				Initialize();
			}
		}

		internal IPartCodeItemProvider Commit(Transaction transaction, IPartCodeMaterialProvider parentProvider, DataSyncInfo syncInfo)
		{
			// Writes when the item or its value changed, or when it has never been stored. An
			// empty unit is stored as the default unit, and a null special-order flag is stored as
			// false.
			if (base.Altered || _partCodeValue.Altered || _provider == null)
			{
				Guid inventoryUnitId = (_partCodeValue.InventoryUnitId == Guid.Empty) ? PartCodeValueHandle.DefaultInventoryUnitId : _partCodeValue.InventoryUnitId;
				bool isSpecialOrder = _partCodeValue.IsSpecialOrder ?? false;
				PartCodeValue partCodeValue = new PartCodeValue(_partCodeValue.Text, inventoryUnitId, isSpecialOrder);
				PartCodeItem partCodeItem = new PartCodeItem(_id, partCodeValue, _stockLength, storeInDb: true);
				// Updates through the existing provider, or inserts under the parent material
				// provider for a new item.
				IPartCodeItemProvider iPartCodeItemProvider = (_provider != null) ? _provider.Update(transaction.Provider, partCodeItem) : parentProvider.InsertPartCodeItem(transaction.Provider, partCodeItem);
				syncInfo.SetHasChanges();
				transaction.AddCallback(OnCommitComplete, iPartCodeItemProvider);
				return iPartCodeItemProvider;
			}
			// When nothing changed, returns the current provider without writing or marking sync
			// changes.
			return _provider;
		}

		/// <summary>
		/// Runs when the transaction completes. Later commits then update this provider instead of
		/// inserting again.
		/// </summary>
		private void OnCommitComplete(IPartCodeItemProvider arg)
		{
			_provider = arg;
			base.Altered = false;
		}

		/// <summary>
		/// Two handles are equal when their IDs match, whatever their values.
		/// </summary>
		public override bool Equals(object obj)
		{
			PartCodeItemHandle partCodeItemHandle = obj as PartCodeItemHandle;
			if (partCodeItemHandle == null)
			{
				return false;
			}
			return _id.Equals(partCodeItemHandle._id);
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public override string ToString()
		{
			return _partCodeValue.Text;
		}
	}
}
