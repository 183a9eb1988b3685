/*
 * Wraps a configuration block. It loads the block's entity from the configuration block manager
 * and its handle from the data handle, each only when first needed, and writes inventory and color
 * values into the handle. The handle is looked up by block id first, then through the block's
 * owning organization if the entity can be loaded. The write methods do nothing when no handle can
 * be found.
 */
using System;

using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class BlockModel
    {
        private readonly Guid _id;
        private readonly DataModel _parent;

        private ConfigurationBlock _entity;
        private BlockHandle _handle;

        internal Guid Id
        {
            get { return _id; }
        }

        public bool IsValid
        {
            get { return this.Handle != null; }
        }

        /// <summary>
        /// For an empty id, Entity is never loaded and the handle falls back to no organization
        /// lookup.
        /// </summary>
        public bool IsEmpty
        {
            get { return _id == Guid.Empty; }
        }

        internal DataModel Parent
        {
            get { return _parent; }
        }

        internal ConfigurationBlock Entity
        {
            get
            {
                // Loaded once per id; if the manager returns null, the next read tries again.
                if (_entity == null && _id != Guid.Empty)
                {
                    _entity = ConfigurationBlockManagerBC.Instance.Get(_id);
                }
                return _entity;
            }
        }

        public BlockHandle Handle
        {
            get
            {
                if (_handle == null)
                {
                    // Tried again on every read while null, since no flag records a failed lookup.
                    _handle = _parent.DataHandle.SelectBlockHandle(_id);
                    if (_handle == null && _id != Guid.Empty && this.Entity != null)
                    {
                        BusinessHandle busHandle;
                        FacilityHandle facHandle;
                        // Fallback: finds the block through the organization that owns it, and the
                        // handle out parameter writes straight into _handle.
                        _parent.DataHandle.SelectOrganization(Entity.OrganizationId, out busHandle, out facHandle, out _handle);
                    }
                }
                return _handle;
            }
        }

        internal BlockModel(Guid id, DataModel parent)
        {
            _id = id;
            _parent = parent;
            _entity = null;
            _handle = null;
        }

        internal BlockModel(ConfigurationBlock entity, DataModel parent)
        {
            _id = entity.Id;
            _parent = parent;
            _entity = entity;
            _handle = null;
        }

        internal BlockModel(BlockHandle handle, DataModel parent)
        {
            _id = handle.Id;
            _parent = parent;
            _entity = null;
            _handle = handle;
        }

        /// <summary>
        /// Dropping both makes the next reads load them again.
        /// </summary>
        internal void Clear()
        {
            _entity = null;
            _handle = null;
        }

        public void SetInventory(MaterialKey key, bool inInventory)
        {
            if (!this.IsValid)
            {
                return;
            }
            // Inventory flags are indexed by material category id, then by material id.
            _handle.InventoryCollection[key.MaterialCategoryKey][key.EntityID] = inInventory;
        }

        public void SetInventory(System.Collections.Generic.IEnumerable<MaterialKey> keys, bool inInventory)
        {
            if (!this.IsValid)
            {
                return;
            }
            InventoryCollection row = _handle.InventoryCollection;
            foreach (MaterialKey key in keys)
            {
                row[key.MaterialCategoryKey][key.EntityID] = inInventory;
            }
        }

        public void SetColor(MaterialKey key, String color)
        {
            if (!this.IsValid)
            {
                return;
            }
            // Writes into the first color list, and stores a null color as an empty string.
            _handle.ColorListCollection[0][key.EntityID] = (color == null ? String.Empty : color);
        }
    }
}
