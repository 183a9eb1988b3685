/*
 * Wraps one substitution rule of a block substitution category, keyed by the parent category's key
 * plus the rule's id. The handle is found in the parent category's substitution order collection.
 * The entity is built from that handle and linked to the block's configuration entity and to the
 * substitution rule entity from the data model's cache. Clear drops both the handle and the entity
 * so the next read looks them up again.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class BlockSubstitutionRuleModel
    {
        private readonly SubstitutionOrderKey _key;
        private bool _refreshHandle;
        private readonly BlockSubstitutionCategoryModel _parent;

        private LormeNix.MaterialManagement.BusinessEntities.BlockSubstitutionRule _entity;
        private SubstitutionOrderHandle _handle;

        public SubstitutionOrderKey Key
        {
            get { return _key; }
        }

        public Guid Id
        {
            get { return _key.EntityID; }
        }

        public bool IsValid
        {
            get { return this.Handle != null; }
        }

        internal BlockSubstitutionCategoryModel Parent
        {
            get { return _parent; }
        }

        public LormeNix.MaterialManagement.BusinessEntities.BlockSubstitutionRule Entity
        {
            get
            {
                // The entity is built once; it stays null while no handle can be found.
                if (_entity == null)
                {
                    if (!this.IsValid)
                    {
                        return null;
                    }
                    CreateBlockSubstitutionRule();
                }
                return _entity;
            }
        }

        private SubstitutionOrderHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // The flag is cleared before the parent check, so a lookup with an invalid
                    // parent returns null and is not tried again until Clear sets the flag.
                    _refreshHandle = false;
                    if(!_parent.IsValid)
                    {
                        return null;
                    }
                    _handle = _parent.Handle.SubstitutionOrderCollection.Find(Id);
                }
                return _handle;
            }
        }
        
        internal BlockSubstitutionRuleModel(SubstitutionOrderKey key, BlockSubstitutionCategoryModel parent)
        {
            _key = key;
            _parent = parent;
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }
        
        internal BlockSubstitutionRuleModel(LormeNix.MaterialManagement.BusinessEntities.BlockSubstitutionRule entity, SubstitutionOrderHandle handle, BlockSubstitutionCategoryModel parent) 
        {
            // The key joins the parent category's key and the handle id.
            _key = new SubstitutionOrderKey(parent.Key, handle.Id);
            _parent = parent;
            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
        }

        internal BlockSubstitutionRuleModel(SubstitutionOrderHandle handle, BlockSubstitutionCategoryModel parent)
        {
            _key = new SubstitutionOrderKey(parent.Key, handle.Id);
            _parent = parent;
            _entity = null;
            _handle = handle;
            _refreshHandle = false;
        }

        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        private void CreateBlockSubstitutionRule()
        {
            // Starts as null, so any failed check below leaves no entity.
            _entity = null;
            SubstitutionOrderHandle handle = this.Handle;
            if (handle == null)
            {
                return;
            }
            BlockSubstitutionCategoryModel parent = _parent;
            if(! parent.IsValid)
            {
                return;
            }
            // The parent category's Parent is a BlockModel, and that block's Parent is the
            // DataModel used for the rule cache below.
            BlockModel block = _parent.Parent;
            if (!block.IsValid)
            {
                return;
            }

            // The handle's order is cast to int, and the entity gets an empty timestamp.
            _entity = new LormeNix.MaterialManagement.BusinessEntities.BlockSubstitutionRule(handle.Id, parent.Id, handle.Rule.Id, handle.IsActive, (int)handle.Order, block.Id, LormeNix.Materials.Model.Timestamp.Empty);
            _entity.ConfigurationBlock = block.Entity;
            // The rule entity comes from the data model's rule cache, using the rule id just
            // stored in the entity.
            _entity.SubstitutionRule = block.Parent.SubstitutionRuleCache[_entity.SubstitutionRulesID].Entity;
        }
    }
}
