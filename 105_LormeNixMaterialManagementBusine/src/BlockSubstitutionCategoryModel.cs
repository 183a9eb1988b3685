/*
 * Wraps one substitution group of one block, identified by a key made of block ID and group ID.
 * The handle is looked up lazily in the parent block's SubstitutionGroupCollection while
 * _refreshHandle is set. The view-layer entity is built lazily from that handle, the parent's
 * entity, the substitution category cache and the block substitution rule cache. Clear drops both,
 * so the next access fetches them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.MaterialManagement.BusinessEntities;
using BE = LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    // Model for a substitution category that belongs to a block.
    public class BlockSubstitutionCategoryModel
    {
        #region Fields
        // Unique identifier
        private readonly SubstitutionGroupKey _key;

        // Handle needs refreshing
        private bool _refreshHandle;

        // Parent
        private readonly BlockModel _parent;
        #endregion


        #region Properties

        // Unique identifier: Block ID and Substitution Group ID
        public SubstitutionGroupKey Key => _key;

        /// <summary>
        /// The group ID part of the key; it is also the ID used to find the handle in the parent
        /// block.
        /// </summary>
        public Guid Id => _key.EntityID;

        // True if this object is valid
        public bool IsValid => Handle != null;

        internal BlockModel Parent => _parent;

        // Entity: to be used by view-Layer
        private BE.BlockSubstitutionCategory _entity;
        public BE.BlockSubstitutionCategory Entity
        {
            get
            {
                // The entity is built at most once. While the model is invalid, null is returned
                // without being stored, so an access made after the handle appears still builds
                // the entity.
                if (_entity == null)
                {
                    if (!IsValid)
                        return null;

                    CreateBlockSubstitutionCategory();
                }

                return _entity;
            }
        }

        //Handle, can throw exception if not initialized
        private SubstitutionGroupHandle _handle;
        internal SubstitutionGroupHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // The flag is cleared before the lookup, so a failed lookup is not retried.
                    // Later accesses return _handle as it was left (null after construction or
                    // Clear) until Clear sets the flag again.
                    _refreshHandle = false;

                    if (!_parent.IsValid)
                        return null;

                    _handle = _parent.Handle.SubstitutionGroupCollection.Find(this.Id);
                }

                return _handle;
            }
        }
        #endregion



        #region Constructors 

        // To be called by BlockSubstitutionCategoryCache only.
        internal BlockSubstitutionCategoryModel
            (
                SubstitutionGroupKey key,
                BlockModel parent
            )
        {
            _key = key;
            _parent = parent;
            // Only the key is known, so the handle is looked up on first access of Handle.
            _refreshHandle = true;
            _entity = null;
            _handle = null;
        }

        // To be called by BlockModel only.
        internal BlockSubstitutionCategoryModel
            (
            BE.BlockSubstitutionCategory entity,
            SubstitutionGroupHandle handle,     // never null
            BlockModel parent
            )
        {
            // The key is rebuilt from the parent's ID and the handle's ID, so Id always equals
            // handle.Id for models made this way.
            _key = new SubstitutionGroupKey(parent.Id, handle.Id);
            _parent = parent;
            _refreshHandle = false;
            _entity = entity;
            _handle = handle;
        }

        internal BlockSubstitutionCategoryModel
            (
            SubstitutionGroupHandle handle,
            BlockModel parent
            )
        {
            _key = new SubstitutionGroupKey(parent.Id, handle.Id);
            _parent = parent;
            _refreshHandle = false;
            _entity = null;
            _handle = handle;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the model to the state of the key-only constructor: the next Handle access looks
        /// up the ID again, and the next Entity access rebuilds the entity.
        /// </summary>
        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        // Creates and updates the entity contents of the substitution category.
        private void CreateBlockSubstitutionCategory()
        {
            // Cleared first, so either early return below leaves the entity null rather than
            // stale.
            _entity = null;

            var handle = this.Handle;
            if (handle == null)
                return;

            var parentModel = _parent;
            if (!parentModel.IsValid)
                return;

            // The entity takes the group ID, category ID, parent block ID and stock-check flag
            // from the handle, with an empty timestamp.
            _entity = new BlockSubstitutionCategory(
                                            handle.Id,
                                            handle.Category.Id,
                                            parentModel.Id,
                                            handle.IsCheckStock,

                                            Timestamp.Empty
                                        );

            _entity.ConfigurationBlock = parentModel.Entity;
            // The category entity is found through the parent's data model by the category ID just
            // copied from the handle.
            _entity.SubstitutionCategory = parentModel.Parent.SubstitutionCategoryCache[_entity.SubstitutionCategoriesId].Entity;
            // The rule list is emptied before it is refilled from the rule cache, so rebuilding
            // the entity does not duplicate rules. The list is then sorted.
            _entity.GetBlockSubstitutionRules().Clear();
            _entity.GetBlockSubstitutionRules().AddRange(
                DataModel.Instance.BlockSubstitutionRuleCache.GetByParent(_entity)
                                         .Select(r => r.Entity));
            _entity.GetBlockSubstitutionRules().Sort();

        }
        #endregion
    }
}
