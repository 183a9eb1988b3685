/*
 * Wraps one part-code material record (its id, material, facility and part-code value) so it can
 * be edited and then saved or undone. The record's value lives in a PartCodeValueHandle, whose
 * change events are raised again here as a PartCodeValue change. Its part-code items sit in a
 * collection that is created when first read, and their changes are raised as an Items change.
 * Commit saves the record in a transaction, by update or by insert under a parent, and then
 * commits the items. A callback registered on the transaction later adopts the returned provider
 * and clears Altered. Rollback restores the value from the provider or clears it, then rolls back
 * any items.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class PartCodeMaterialHandle : HandleBase
    {
        #region Private Fields

        /// <summary>
        /// Null for handles built in memory; Commit then inserts instead of updating, and
        /// OnCommitComplete fills it in.
        /// </summary>
        private IPartCodeMaterialProvider? _provider;
        private readonly Guid              _id;
        private readonly Guid              _materialId;
        private readonly Guid              _facilityId;
        private          PartCodeValueHandle? _partCodeValue;
        private PartCodeItemCollection?      _partCodeItemCollection;

        #endregion Private Fields

        #region Public Properties

        public Guid Id
        {
            get { return _id; }
        }

        public Guid MaterialID
        {
            get { return _materialId; }
        }

        public Guid FacilityId
        {
            get { return _facilityId; }
        }

        public PartCodeValueHandle? PartCodeValue
        {
            get { return _partCodeValue; }
        }

        public PartCodeItemCollection? PartCodeItemCollection
        {
            get
            {
                // The collection is created on first read and kept, so a handler hooked to it
                // keeps hearing changes even once it empties.
                if (_partCodeItemCollection == null)
                {
                    // The collection gets whatever provider is held at the first read, which may
                    // be null.
                    _partCodeItemCollection =  new PartCodeItemCollection(_provider);
                    _partCodeItemCollection.CollectionChanged += OnItemsChanged;
                }

                return _partCodeItemCollection;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Builds a new, unsaved record with a fresh id and an empty value; with no provider,
        /// Commit will insert it.
        /// </summary>
        public PartCodeMaterialHandle(Guid materialId, Guid idFacility)
        {
            _id = Guid.NewGuid();
            _materialId = materialId;
            _facilityId = idFacility;
            _partCodeValue = new PartCodeValueHandle(string.Empty, Guid.Empty, false);
            _partCodeValue.PropertyChanged += OnPartCodeValueChanged;
        }

        /// <summary>
        /// Loads the handle from a stored record, taking its id, material, facility and value from
        /// the provider.
        /// </summary>
        internal PartCodeMaterialHandle(IPartCodeMaterialProvider provider)
        {
            _provider = provider;
            var partCodeMaterial = _provider.PartCodeMaterial;
            _id = partCodeMaterial.Id;
            _materialId = partCodeMaterial.MaterialId;
            _facilityId = partCodeMaterial.FacilityId;
            _partCodeValue = new PartCodeValueHandle(partCodeMaterial.PartCodeValue);
            _partCodeValue.PropertyChanged += OnPartCodeValueChanged;
        }

        public PartCodeMaterialHandle(Guid id, Guid materialId, Guid idFacility, PartCodeValueHandle partCodeValue)
        {
            _provider = null;
            _id = id;
            _materialId = materialId;
            _facilityId = idFacility;
            _partCodeValue = partCodeValue;
            _partCodeValue.PropertyChanged += OnPartCodeValueChanged;
            // Marked as altered so Commit writes it out.
            Altered = true;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Order matters: setting the unit to Guid.Empty on the value handle also clears its text
        /// and special-order flag.
        /// </summary>
        private void Initialize()
        {
            PartCodeValue.Text = string.Empty;
            PartCodeValue.InventoryUnitId = Guid.Empty;
            PartCodeValue.IsSpecialOrder = false;
        }

        /// <summary>
        /// Text is copied before the unit. If the handle's unit is empty, the new text first pulls
        /// in the default unit, and the record's unit then replaces it. If the record's unit is
        /// Guid.Empty, setting it clears the text again.
        /// </summary>
        public void Set(PartCodeMaterial partCodeMaterial)
        {
            PartCodeValue.Text = partCodeMaterial.PartCodeValue.Text;
            PartCodeValue.InventoryUnitId = partCodeMaterial.PartCodeValue.InventoryUnitId;
            PartCodeValue.IsSpecialOrder = partCodeMaterial.PartCodeValue.IsSpecialOrder;
        }

        private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Items");
        }

        /// <summary>
        /// Only undoes the value and any items; an item collection that was never read is left
        /// alone.
        /// </summary>
        internal void Rollback()
        {
            if (_provider != null)
            {
                Set(_provider.PartCodeMaterial);
            }
            else
            {
                Initialize();
            }

            if (_partCodeItemCollection != null)
            {
                _partCodeItemCollection.Rollback();
            }
        }

        /// <summary>
        /// Writes the record when it is altered or has no provider yet; otherwise it reuses the
        /// current provider. The items are committed against the returned provider in both cases.
        /// isPendingDelete tells the caller that the stored unit was only a placeholder.
        /// </summary>
        internal IPartCodeMaterialProvider Commit(Transaction transaction, IPartCodeParentProvider parentProvider, DataSyncInfo syncInfo, out bool isPendingDelete)
        {
            isPendingDelete = false;
            IPartCodeMaterialProvider? partCodeProvider;

            if (Altered || _provider == null)
            {
                var inventoryUnitId = _partCodeValue.InventoryUnitId;

                // An empty unit cannot be stored, so the default unit is written and the record is
                // flagged for deletion. For example, a value with text "" and unit Guid.Empty
                // yields isPendingDelete = true.
                if (inventoryUnitId == Guid.Empty)
                {
                    inventoryUnitId = PartCodeValueHandle.DefaultInventoryUnitId;
                    isPendingDelete = true;
                }

                // An unset special-order flag is stored as false.
                var isSpecialOrder = _partCodeValue.IsSpecialOrder.GetValueOrDefault();

                var partCodeValue = new PartCodeValue(_partCodeValue.Text, inventoryUnitId, isSpecialOrder);
                var partCodeMaterial = new PartCodeMaterial(_id, _materialId, _facilityId, partCodeValue);
                // Update is used only when a provider exists and reports Exists; in every other
                // case a new record is inserted through the parent.
                partCodeProvider = _provider != null && _provider.Exists ? _provider.Update(transaction.Provider, partCodeMaterial) : parentProvider.InsertPartCodeMaterial(transaction.Provider, partCodeMaterial);
                syncInfo.SetHasChanges();
                // Runs after the transaction completes, not now, so Altered stays true until then.
                transaction.AddCallback(OnCommitComplete, partCodeProvider);
            }
            else
            {
                partCodeProvider = _provider;
            }

            _partCodeItemCollection?.Commit(transaction, partCodeProvider, syncInfo);

            return partCodeProvider;
        }

        private void OnCommitComplete(IPartCodeMaterialProvider arg)
        {
            _provider = arg;
            Altered = false;
        }

        private void OnPartCodeValueChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only these three properties are raised again; a change of InventoryUnitDisplayText
            // alone is not.
            if (e.PropertyName == nameof(PartCodeValue.Text) || e.PropertyName == nameof(PartCodeValue.InventoryUnitId) || e.PropertyName == nameof(PartCodeValue.IsSpecialOrder))
            {
                OnPropertyChanged(nameof(PartCodeValue));
            }
        }

        /// <summary>
        /// Equality goes by record id alone, so two handles with the same id but different values
        /// are equal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj is not PartCodeMaterialHandle partCodeMaterial)
            {
                return false;
            }

            return _id.Equals(partCodeMaterial._id);
        }

        public override int GetHashCode()
        {
            // Hashes the same id that Equals compares, which keeps the two consistent.
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return _partCodeValue.Text;
        }

        #endregion Private Methods
    }
}
