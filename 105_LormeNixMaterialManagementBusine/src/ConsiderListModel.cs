/*
 * Wraps one consider list of a block, keyed by block id and list id. The group handle is looked up
 * lazily in the parent block's ConsiderGroupCollection, and a full ConsiderList entity is built
 * from that handle on first request. Name, application category and material keys are held in
 * fields, and Name and ApplicationCategoryID return those fields without reading Handle. Building
 * the entity asks the data model's consider-list cache for a same-named list in the parent
 * application category, turns each material key into a ConsiderMaterial line item, and attaches
 * block, category, cost category and facilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class ConsiderListModel
    {
        #region fields
        private readonly ConsiderGroupKey _key;
        /// <summary>
        /// When true, the next Handle read searches the parent's collection by Id; the flag is
        /// cleared before the search, so a miss is not retried until Clear sets it again.
        /// </summary>
        private bool _refreshHandle;

        private readonly BlockModel _parent;
        private ConsiderList _entity;
        private ConsiderGroupHandle _handle;

        private string _name;
        private Guid _idApplicationCategory;

        /// <summary>
        /// The setter copies any assigned sequence with ToList, so the model keeps its own list.
        /// </summary>
        private List<MaterialKey> _materialKeys;
        #endregion

        #region properties
        public ConsiderGroupKey Key { get { return _key; } }
        public Guid Id { get { return _key.EntityID; } }

        /// <summary>
        /// Reading this may trigger the one-time handle lookup, so a key-only model becomes valid
        /// only if its id is found in the parent block.
        /// </summary>
        public bool IsValid { get { return Handle != null; } }
        internal bool IsEntityCreated { get { return _entity != null; } }
        internal BlockModel Parent { get { return _parent; } }

        public ConsiderList Entity
        {
            get
            {
                if (_entity == null)
                {
                    // Nothing is stored on this path, so a later read can still build the entity
                    // once the handle and block are valid.
                    if (!IsValid || !_parent.IsValid)
                        return null;

                    CreateConsiderList();
                }

                return _entity;
            }
        }

        public ConsiderGroupHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // If the parent is invalid or the id is not found, null is returned now and
                    // later reads return the stored _handle without searching again.
                    _refreshHandle = false;
                    if (!_parent.IsValid)
                        return null;
                    var considerGroups = _parent.Handle.ConsiderGroupCollection;
                    _handle = considerGroups.Find(Id);
                    if (_handle != null)
                    {
                        // we can safely cache name and application category because they can't change for a given id
                        _name = _handle.Name;
                        _idApplicationCategory = _handle.ApplicationCategoryID;
                    }
                }

                return _handle;
            }
        }

        public string Name { get { return _name; } }
        public Guid ApplicationCategoryID { get { return _idApplicationCategory; } }

        public IEnumerable<MaterialKey> MaterialKeys
        {
            get { return _materialKeys; }
            internal set { _materialKeys = value.ToList(); }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Starts with no handle and with empty name, category and material keys; the first Handle
        /// read fills in name and category but not material keys.
        /// </summary>
        internal ConsiderListModel(ConsiderGroupKey key, BlockModel parent)
        {
            _key = key;
            _parent = parent;
            _entity = null;
            _handle = null;
            _refreshHandle = true;

            _name = string.Empty;
            _idApplicationCategory = Guid.Empty;

            _materialKeys = new List<MaterialKey>();
        }

        internal ConsiderListModel(ConsiderList entity, ConsiderGroupHandle handle, BlockModel parent)
        {
            // The key is rebuilt from parent.Id and handle.Id, so the handle must belong to this
            // parent block.
            _key = new ConsiderGroupKey(parent.Id, handle.Id);
            _parent = parent;
            _entity = entity;
            _handle = handle;
            _refreshHandle = false;

            _name = _handle.Name;
            _idApplicationCategory = _handle.ApplicationCategoryID;

            _materialKeys = _handle.MaterialList.ToList();
        }

        internal ConsiderListModel(ConsiderGroupHandle handle, BlockModel parent)
        {
            _key = new ConsiderGroupKey(parent.Id, handle.Id);
            _parent = parent;
            _entity = null;
            _handle = handle;
            _refreshHandle = false;

            _name = handle.Name;
            _idApplicationCategory = _handle.ApplicationCategoryID;

            _materialKeys = _handle.MaterialList.ToList();
        }

        /// <summary>
        /// Empties the material key list in place and re-arms the lookup, so after Delete removes
        /// the handle the next Handle read finds nothing and IsValid stays false.
        /// </summary>
        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;

            _name = string.Empty;
            _idApplicationCategory = Guid.Empty;

            _materialKeys.Clear();
        }
        #endregion

        private void CreateConsiderList()
        {
            // Reset first so that any early return below leaves the model without an entity.
            _entity = null;

            ConsiderGroupHandle handle = Handle;
            if (handle == null) return;

            BlockModel parentModel = this._parent;
            if (!parentModel.IsValid) return;

            DataModel dm = parentModel.Parent;
            Guid idParentBlock = parentModel.Id;

            // get parent
            ConsiderListModel parentModel2 = dm.ConsiderListCache.GetParentConsiderList(idParentBlock, _name, _idApplicationCategory);
            // Guid.Empty means no parent list; it drives both the has-parent flag and the parent
            // id passed to the entity.
            Guid idParent = parentModel2 == null ? Guid.Empty : parentModel2.Id;

            // create consider list
            _entity = new ConsiderList(
                handle.Id, handle.ApplicationCategoryID, handle.Name, handle.IsDefault, handle.IsSealIncluded,
                idParentBlock, handle.CostCategoryID == Guid.Empty ? (Guid?)null : handle.CostCategoryID,
                idParent != Guid.Empty, idParent, handle.IsAutoManaged, Timestamp.Empty);

            // Select is lazy, so order++ runs only as each material is projected, and skipped
            // materials still use up a number: with keys A, B and C where B is unlicensed, the
            // items get orders 0 and 2.
            IEnumerable<MaterialModel> materialModels = _materialKeys.Select(materialKey => dm.MaterialCache[materialKey]);
            // create consider materials (lineitems)
            int order = 0;
            _entity.ConsiderMaterialsCollection.AddRange(
                materialModels.Select(m => CreateConsiderMaterial(order++, m, _entity)).Where(cm => cm != null));

            // Set navigation properties
            _entity.ConfigurationBlock = (LormeNix.Common.IConfigurationBlock)LormeNix.Common.ConfigurationBlockComponent.Logic.ConfigurationBlockManagerBC.Instance.Get(idParentBlock);
            _entity.ApplicationCategory = dm.ApplicationCategoryCache[_idApplicationCategory].Entity;
            // An explicit cost category is looked up by block and id; otherwise the block's
            // default is attached only if it exists and is valid.
            if (_entity.MaterialCostCategoriesId != null && _entity.MaterialCostCategoriesId != Guid.Empty)
            {
                CostCategoryKey costCategoryKey = new CostCategoryKey(_entity.ConfigurationBlocksID, (Guid)_entity.MaterialCostCategoriesId);
                _entity.MaterialCostCategory = dm.MaterialCostCategoryCache[costCategoryKey].Entity;
            }
            else
            {
                MaterialCostCategoryModel defaultCostCategory = dm.MaterialCostCategoryCache.GetDefaultCostCategory(idParentBlock);
                if (defaultCostCategory != null && defaultCostCategory.IsValid)
                    _entity.MaterialCostCategory = defaultCostCategory.Entity;
            }

            // has children?
            _entity.HasChildrenConsiderLists = false;
            // Only lists without a parent list check whether their application category has
            // children; child lists keep false.
            if (parentModel2 == null)
            {
                _entity.HasChildrenConsiderLists = dm.ApplicationCategoryCache.HasChildren(_idApplicationCategory);
            }

            _entity.GetConsiderFacilities().AddRange(dm.DataHandle.GetConsiderFacilities(handle.Id).Select(id => (Organization)(object)dm.FacilityCache[id].Entity));
        }

        /// <summary>
        /// Returns null when the material entity can't be loaded or its manufacturer is unlicensed,
        /// and the caller drops these; each line item gets a new Guid.
        /// </summary>
        private static ConsiderMaterial CreateConsiderMaterial(int order, MaterialModel materialModel, ConsiderList considerList)
        {
            IMaterial m = materialModel.Entity;
            if (m == null)
                return null;

            // Verify that the manufacturer is licensed
            if (!ManufacturerCache.IsMaterialLicensed(m))
                return null;

            return new ConsiderMaterial(Guid.NewGuid(), order, materialModel.Key.EntityID, considerList.Id, materialModel.Key.MaterialCategoryKey, Timestamp.Empty)
            {
                ConsiderList = considerList,
                Material = m
            };
        }
    }
}
