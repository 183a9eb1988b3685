/*
 * Holds the editable set of part-code material handles for one material category at one facility,
 * kept apart from the providers loaded from storage. UI change handlers for materials and lumber
 * stock lengths create, update or blank handles in the active list. Commit writes each active
 * handle inside its own sync-change scope and deletes any stored provider no longer in the active
 * list. The stored snapshot is replaced only by a transaction callback, so Rollback rebuilds the
 * active list from whatever providers were last confirmed.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MaterialCategoryPartCodes : IEnumerable<PartCodeMaterialHandle>
	{
		private readonly Guid _idFacility;

		/// <summary>
		/// Snapshot of the providers as last confirmed in storage, used as the baseline by Rollback
		/// and Commit.
		/// </summary>
		private IPartCodeMaterialProvider[] _originalProviders;

		/// <summary>
		/// Working list of handles. It may hold blanked handles until RemovePartCodesWithNoValue
		/// prunes them.
		/// </summary>
		private List<PartCodeMaterialHandle> _active;

		/// <summary>
		/// Tolerance passed to stock-length lookups. It is static, so changing it affects every
		/// instance.
		/// </summary>
		public static float LengthTolerance = 0.001f;

		public MaterialCategoryPartCodes(Guid idFacility)
		{
			// No providers exist here, so Rollback on this instance empties the active list.
			_originalProviders = new IPartCodeMaterialProvider[0];
			_active = new List<PartCodeMaterialHandle>();
			_idFacility = idFacility;
		}

		public MaterialCategoryPartCodes(Guid idFacility, List<IPartCodeMaterialProvider> originalProviders)
		{
			_active = new List<PartCodeMaterialHandle>(from p in originalProviders
													   select new PartCodeMaterialHandle(p));
			_originalProviders = originalProviders.ToArray();
			_idFacility = idFacility;
		}

		public Guid FacilityID => _idFacility;

		/// <summary>
		/// Linear search that returns the first handle with a matching material ID, or null.
		/// </summary>
		public PartCodeMaterialHandle FindByMaterialID(Guid materialId)
		{
			foreach (PartCodeMaterialHandle item in _active)
			{
				if (item.MaterialID == materialId)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Discards all pending edits by wrapping each snapshot provider in a fresh handle.
		/// </summary>
		internal void Rollback()
		{
			_active.Clear();
			_active.AddRange(from p in _originalProviders
							 select new PartCodeMaterialHandle(p));
		}

		internal void Commit(Transaction transaction, IPartCodeParentProvider parentProvider, DataSyncInfo syncInfo)
		{
			// Maps stored part-code material Id to provider. Whatever is still in this map after
			// the active loop has no active handle and gets deleted. Add throws if two snapshot
			// providers share an Id.
			Dictionary<Guid, IPartCodeMaterialProvider> dictionary = new Dictionary<Guid, IPartCodeMaterialProvider>();
			IPartCodeMaterialProvider[] originalProviders = _originalProviders;
			foreach (IPartCodeMaterialProvider partCodeMaterialProvider in originalProviders)
			{
				dictionary.Add(partCodeMaterialProvider.PartCodeMaterial.Id, partCodeMaterialProvider);
			}
			List<IPartCodeMaterialProvider> arg = new List<IPartCodeMaterialProvider>();
			List<IPartCodeMaterialProvider> list = new List<IPartCodeMaterialProvider>();
			foreach (PartCodeMaterialHandle item in _active)
			{
				// A handle with an empty facility ID is recorded at System level under the
				// selected organisation. Otherwise it is recorded at Facility level under its own
				// facility. The level goes into the sync key as its integer text, using the
				// invariant culture.
				Guid empty = item.FacilityId;
				PartCodeLevel partCodeLevel = PartCodeLevel.Facility;
				if (empty == Guid.Empty)
				{
					empty = syncInfo.SelectedOrgId;
					partCodeLevel = PartCodeLevel.System;
				}
				syncInfo.BeginChanges(DataTransfer.PartCodesProviderId, empty, ((int)partCodeLevel).ToString(CultureInfo.InvariantCulture));
				try
				{
					// The handle reports through deleteItems whether its stored provider must be
					// deleted after it is committed.
					IPartCodeMaterialProvider partCodeMaterialProvider2 = item.Commit(transaction, parentProvider, syncInfo, out bool deleteItems);
					arg.Add(partCodeMaterialProvider2);
					if (deleteItems)
					{
						list.Add(partCodeMaterialProvider2);
					}
					// Marks this stored material as still in use so that the orphan loop below
					// skips it.
					dictionary.Remove(item.Id);
				}
				finally
				{
					// Closes the change scope even if the handle's commit throws.
					syncInfo.EndChanges();
				}
			}
			foreach (IPartCodeMaterialProvider item2 in list)
			{
				// These providers are still kept in the new snapshot, but they are flagged as no
				// longer existing.
				item2.Delete(transaction.Provider, item2, false);
				item2.Exists = false;
			}
			// The remaining entries are stored materials whose handles left the active list. Each
			// gets a sync value under the same facility-or-organisation key and is deleted with
			// the flag set to true.
			foreach (IPartCodeMaterialProvider value in dictionary.Values)
			{
				Guid empty2 = value.PartCodeMaterial.FacilityId;
				PartCodeLevel partCodeLevel2 = PartCodeLevel.Facility;
				if (empty2 == Guid.Empty)
				{
					empty2 = syncInfo.SelectedOrgId;
					partCodeLevel2 = PartCodeLevel.System;
				}
				syncInfo.AddValue(DataTransfer.PartCodesProviderId, empty2, ((int)partCodeLevel2).ToString(CultureInfo.InvariantCulture));
				value.Delete(transaction.Provider, value, true);
			}
			// The snapshot is swapped only when the transaction runs its callbacks, so a Rollback
			// before that still restores the previous state.
			transaction.AddCallback(OnCommitComplete, arg.ToArray());
		}

		private void OnCommitComplete(IPartCodeMaterialProvider[] arg)
		{
			_originalProviders = arg;
		}

		/// <summary>
		/// A non-blank text with no inventory unit gets the default unit. For example, text "A1"
		/// with an empty unit becomes DefaultInventoryUnitId, while blank text keeps whatever unit
		/// it had. When the resulting value counts as empty, any existing handle is blanked.
		/// Otherwise a handle is created if needed and its text and unit are set.
		/// </summary>
		public void OnMaterialPartCodeTextChanged(MaterialPartCodeItem partCodeItem)
		{
			string text = partCodeItem.PartCodeValue.Text;
			Guid inventoryUnitId = (!string.IsNullOrWhiteSpace(text) && partCodeItem.PartCodeValue.InventoryUnitId == Guid.Empty) ? PartCodeValueHandle.DefaultInventoryUnitId : partCodeItem.PartCodeValue.InventoryUnitId;
			PartCodeMaterialHandle partCodeMaterialHandle = this.FindByMaterialID(partCodeItem.MaterialId);
			bool isSpecialOrder = partCodeMaterialHandle?.PartCodeValue.IsSpecialOrder ?? false;
			if (PartCodeValue.IsEmptyPartCode(text, inventoryUnitId, isSpecialOrder))
			{
				if (partCodeMaterialHandle != null)
				{
					Delete(partCodeMaterialHandle);
				}
				return;
			}
			if (partCodeMaterialHandle == null)
			{
				partCodeMaterialHandle = new PartCodeMaterialHandle(partCodeItem.MaterialId, _idFacility);
				_active.Add(partCodeMaterialHandle);
			}
			partCodeMaterialHandle.PartCodeValue.Text = text;
			partCodeMaterialHandle.PartCodeValue.InventoryUnitId = inventoryUnitId;
		}

		/// <summary>
		/// Decides emptiness from the handle's current text together with the new special-order
		/// flag. A null flag counts as false.
		/// </summary>
		public void OnMaterialIsSpecialOrderChanged(MaterialPartCodeItem partCodeItem)
		{
			bool value = partCodeItem.PartCodeValue.IsSpecialOrder ?? false;
			PartCodeMaterialHandle partCodeMaterialHandle = this.FindByMaterialID(partCodeItem.MaterialId);
			string text = partCodeMaterialHandle?.PartCodeValue.Text;
			Guid inventoryUnitId = (!string.IsNullOrWhiteSpace(text) && partCodeItem.PartCodeValue.InventoryUnitId == Guid.Empty) ? PartCodeValueHandle.DefaultInventoryUnitId : partCodeItem.PartCodeValue.InventoryUnitId;
			if (PartCodeValue.IsEmptyPartCode(text, inventoryUnitId, value))
			{
				if (partCodeMaterialHandle != null)
				{
					Delete(partCodeMaterialHandle);
				}
				return;
			}
			if (partCodeMaterialHandle == null)
			{
				partCodeMaterialHandle = new PartCodeMaterialHandle(partCodeItem.MaterialId, _idFacility);
				_active.Add(partCodeMaterialHandle);
			}
			partCodeMaterialHandle.PartCodeValue.IsSpecialOrder = value;
		}

		/// <summary>
		/// Applies the same default-unit rule as the material text handler, then shares the update
		/// path with the inventory-unit handler.
		/// </summary>
		public void OnLumberPartCodeTextChanged(LumberPartCodeItem partCodeItem)
		{
			Guid inventoryUnitId = (!string.IsNullOrWhiteSpace(partCodeItem.PartCodeValue.Text) && partCodeItem.PartCodeValue.InventoryUnitId == Guid.Empty) ? PartCodeValueHandle.DefaultInventoryUnitId : partCodeItem.PartCodeValue.InventoryUnitId;
			UpdateLumberPartCodeOrInventoryUnit(inventoryUnitId, partCodeItem);
		}

		public void OnLumberPartCodeInventoryUnitIdChanged(LumberPartCodeItem partCodeItem)
		{
			Guid inventoryUnitId = partCodeItem.PartCodeValue.InventoryUnitId;
			UpdateLumberPartCodeOrInventoryUnit(inventoryUnitId, partCodeItem);
		}

		/// <summary>
		/// Lumber part codes are kept per stock length. The matching item is found within
		/// LengthTolerance, and its text is treated as empty when no item exists. A new item starts
		/// with empty text and no unit, carrying only the flag.
		/// </summary>
		public void OnLumberIsSpecialOrderChanged(LumberPartCodeItem partCodeItem)
		{
			bool value = partCodeItem.PartCodeValue.IsSpecialOrder ?? false;
			StockLength stockLength = partCodeItem.StockLength;
			PartCodeMaterialHandle partCodeMaterialHandle = this.FindByMaterialID(partCodeItem.MaterialID);
			PartCodeItemHandle partCodeItemHandle = partCodeMaterialHandle?.PartCodeItemCollection.Find(stockLength, LengthTolerance);
			string text = partCodeItemHandle?.PartCodeValue.Text ?? string.Empty;
			Guid inventoryUnitId = (!string.IsNullOrWhiteSpace(text) && partCodeItem.PartCodeValue.InventoryUnitId == Guid.Empty) ? PartCodeValueHandle.DefaultInventoryUnitId : partCodeItem.PartCodeValue.InventoryUnitId;
			if (PartCodeValue.IsEmptyPartCode(text, inventoryUnitId, value))
			{
				if (partCodeItemHandle != null)
				{
					Delete(partCodeItem.MaterialID, partCodeItemHandle);
				}
			}
			else
			{
				if (partCodeMaterialHandle == null)
				{
					partCodeMaterialHandle = new PartCodeMaterialHandle(partCodeItem.MaterialID, _idFacility);
					_active.Add(partCodeMaterialHandle);
				}
				if (partCodeItemHandle == null)
				{
					PartCodeValueHandle partCodeValue = new PartCodeValueHandle(string.Empty, null, value);
					partCodeMaterialHandle.PartCodeItemCollection.Add(new PartCodeItemHandle(stockLength, partCodeValue));
				}
				else
				{
					partCodeItemHandle.PartCodeValue.IsSpecialOrder = value;
				}
			}
		}

		/// <summary>
		/// Uses the flag of the existing item, or false if there is none. An empty result removes
		/// the item but leaves the material handle in place. Otherwise it creates the material
		/// handle or the item as needed, or overwrites the item's text and unit.
		/// </summary>
		private void UpdateLumberPartCodeOrInventoryUnit(Guid inventoryUnitId, LumberPartCodeItem partCodeItem)
		{
			string text = partCodeItem.PartCodeValue.Text;
			StockLength stockLength = partCodeItem.StockLength;
			PartCodeMaterialHandle partCodeMaterialHandle = this.FindByMaterialID(partCodeItem.MaterialID);
			PartCodeItemHandle partCodeItemHandle = partCodeMaterialHandle?.PartCodeItemCollection.Find(stockLength, LengthTolerance);
			bool isSpecialOrder = partCodeItemHandle?.PartCodeValue.IsSpecialOrder ?? false;
			if (PartCodeValue.IsEmptyPartCode(text, inventoryUnitId, isSpecialOrder))
			{
				if (partCodeItemHandle != null)
				{
					Delete(partCodeItem.MaterialID, partCodeItemHandle);
				}
			}
			else
			{
				if (partCodeMaterialHandle == null)
				{
					partCodeMaterialHandle = new PartCodeMaterialHandle(partCodeItem.MaterialID, _idFacility);
					_active.Add(partCodeMaterialHandle);
				}
				if (partCodeItemHandle == null)
				{
					PartCodeValueHandle partCodeValue = new PartCodeValueHandle(text, inventoryUnitId, isSpecialOrder);
					partCodeMaterialHandle.PartCodeItemCollection.Add(new PartCodeItemHandle(stockLength, partCodeValue));
				}
				else
				{
					partCodeItemHandle.PartCodeValue.Text = text;
					partCodeItemHandle.PartCodeValue.InventoryUnitId = inventoryUnitId;
				}
			}
		}

		public void Insert(PartCodeMaterialHandle partCode)
		{
			_active.Add(partCode);
		}

		/// <summary>
		/// The facility passed here is used only when no handle exists yet for the material.
		/// </summary>
		public void Insert(Guid materialId, Guid idFacility, PartCodeItemHandle partCode)
		{
			PartCodeMaterialHandle partCodeMaterialHandle = this.FindByMaterialID(materialId);
			if (partCodeMaterialHandle == null)
			{
				partCodeMaterialHandle = new PartCodeMaterialHandle(materialId, idFacility);
				_active.Add(partCodeMaterialHandle);
			}
			partCodeMaterialHandle.PartCodeItemCollection.Add(partCode);
		}

		/// <summary>
		/// Resets the value to its defaults instead of removing the handle from the list.
		/// </summary>
		public void Delete(PartCodeMaterialHandle partCode)
		{
			partCode.PartCodeValue.ResetToDefaults();
		}

		/// <summary>
		/// Does nothing if the material has no handle.
		/// </summary>
		public void Delete(Guid materialId, PartCodeItemHandle partCode)
		{
			PartCodeMaterialHandle partCodeMaterialHandle = this.FindByMaterialID(materialId);
			if (partCodeMaterialHandle != null)
			{
				partCodeMaterialHandle.PartCodeItemCollection.Remove(partCode);
			}
		}

		/// <summary>
		/// Walks backwards so that removing an entry does not shift the indices still to be
		/// visited. A handle is removed only when it has no remaining items and no value of its
		/// own.
		/// </summary>
		public void RemovePartCodesWithNoValue()
		{
			for (int num = _active.Count() - 1; num >= 0; num--)
			{
				PartCodeMaterialHandle partCodeMaterialHandle = _active[num];
				if (partCodeMaterialHandle.PartCodeItemCollection.Any())
				{
					RemovePartCodesWithNoValue(partCodeMaterialHandle.PartCodeItemCollection);
				}
				if (!partCodeMaterialHandle.PartCodeItemCollection.Any() && !partCodeMaterialHandle.PartCodeValue.HasValue)
				{
					_active.Remove(partCodeMaterialHandle);
				}
			}
		}

		private void RemovePartCodesWithNoValue(PartCodeItemCollection pcItemCollection)
		{
			// Copies the valueless items into a list first, because removing from the collection
			// while enumerating it would invalidate the enumeration.
			List<PartCodeItemHandle> list = (from pc in pcItemCollection
											 where !pc.PartCodeValue.HasValue
											 select pc).ToList();
			foreach (PartCodeItemHandle item in list)
			{
				pcItemCollection.Remove(item);
			}
		}

		public IEnumerator<PartCodeMaterialHandle> GetEnumerator()
		{
			return _active.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _active.GetEnumerator();
		}
	}
}
