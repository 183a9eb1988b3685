/*
 * Represents one material category from the DataModel's MaterialCategoryCollection. Name, flags,
 * shape, description and note are served from cached fields, which are filled when the handle is
 * loaded, when a constructor receives data, or by Update. The handle is fetched lazily by ID, and
 * the view-layer entity is built from it by CreateMaterialCategory. The lists of licensed
 * materials and of aggregates are read lazily from the DataModel.Instance caches and then kept.
 * CreateMaterialCategory attaches a MaterialsProvider, so the entity's material list is filled
 * only on first realization. CreateUserDefined builds a new handle for a user-defined category,
 * choosing the handle class from the entity's shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using BE = LormeNix.MaterialManagement.BusinessEntities;
using BM = LormeNix.MaterialManagement.BusinessModel;

using LormeNix.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessModel
{
    // Model for all categories (user-defined or not).
    public class MaterialCategoryModel : ICategoryModel
    {
        #region Fields

        // Unique identifier
        private readonly Guid _id;

        // Handle needs refreshing
        private bool _refreshHandle;

        // Parent
        private readonly DataModel _dataModel;

        // Contents
        private BE.MaterialCategory _entity;
        /// <summary>
        /// Null until it is found by ID or passed in; its non-null state defines IsValid.
        /// </summary>
        private MaterialCategoryHandle _handle;

        // Property caches
        private string _name = string.Empty;
        private bool _isUserDefined;
        private bool _canMaterialBeCreated;
        private bool _isStockLength;
        private bool _isObsolete;
        private ShapeType _shape;
        private string _description = string.Empty;
        private string _note = string.Empty;
        private List<BM.MaterialModel> _materials;
        private List<AggregateMaterialModel> _aggregates;

        #endregion

        #region Properties

        // Unique identifier
        public Guid Id => _id;

        // True if this object is valid
        public bool IsValid => Handle != null;

        // The parent
        public DataModel ParentModel => _dataModel;


        // Entity: to be used by view-Layer
        public BE.MaterialCategory Entity
        {
            get
            {
                // Built once, and only while valid. An invalid model returns null and stores
                // nothing, so a later access after the handle appears still builds the entity.
                if (_entity == null && this.IsValid)
                    _entity = MaterialCategoryModel.CreateMaterialCategory(this.Handle);
                return _entity;
            }
        }

        //Handle, can throw exception if not initialized
        internal MaterialCategoryHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // Cleared before the lookup, so a missing ID is not searched for again and
                    // Handle keeps returning null.
                    _refreshHandle = false;
                    
                    _handle = _dataModel.DataHandle.MaterialCategoryCollection.Find(_id);
                    if (_handle!=null)
                    {
                        _name = _handle.Name;
                        _isUserDefined = !_handle.IsPredefined;
                        // Reading this.Handle here does not repeat the lookup: _refreshHandle is
                        // already false, so it returns the _handle just found.
                        _canMaterialBeCreated = this.Handle.CanMaterialBeCreated;
                        _isStockLength = _handle.IsStockLength;
                        _isObsolete = _handle.IsObsolete;
                        _shape = _handle.ShapeItem.Shape;
                        _description = _handle.Description;
                        _note = _handle.Note;
                    }
                }

                return _handle;
            }
        }

        /// <summary>
        /// These properties read only the cached fields and never trigger the handle load. For a
        /// model made by the ID-only constructor, Name is empty and the flags are false until
        /// Handle, IsValid or Entity has been read once.
        /// </summary>
        public string Name => _name;

        public bool IsUserDefined => _isUserDefined;

        public bool CanMaterialBeCreated => _canMaterialBeCreated;

        public bool IsStockLength => _isStockLength;

        public bool IsObsolete => _isObsolete;

        public ShapeType Shape => _shape;

        public string Description => _description;

        public string Note => _note;

        /// <summary>
        /// FullName has no prefix or path added; it is the same cached name as Name.
        /// </summary>
        public string FullName => _name;

        public MaterialListType Type => MaterialListType.MaterialCategory;
        /// <summary>
        /// Returns the entity, so it is null while the model is invalid.
        /// </summary>
        public ICategory Category => Entity;
        public bool IsComposite => (_shape == ShapeType.Composite);

        public IEnumerable<BM.MaterialModel> Materials
        {
            get
            {
                if (!IsValid)
                    return Enumerable.Empty<BM.MaterialModel>();
                if (_materials == null)
                {
                    // Only materials that have an entity and are licensed according to
                    // ManufacturerCache are kept. The list is built once and nothing in this class
                    // resets it, so later changes in the cache or in licensing are not seen by
                    // this model.
                    _materials = DataModel.Instance.MaterialCache.GetByMaterialCategory(this).Where(mm=>mm.Entity!=null && ManufacturerCache.IsMaterialLicensed(mm.Entity)).ToList();
                }
                return _materials;
            }
        }
        public IEnumerable<AggregateMaterialModel> Aggregates
        {
            get
            {
                if (!IsValid)
                    return Enumerable.Empty<AggregateMaterialModel>();
                if (_aggregates == null)
                {
                    // IsValid has just read Handle, so _handle is loaded here and its Id equals
                    // _id.
                    _aggregates = DataModel.Instance.AggregateMaterialCache.GetByMaterialCategory(_handle.Id).ToList();
                }
                return _aggregates;
            }
        }
        #endregion

        #region Constructors

        // To be called by MaterialCategoryCache only.
        internal MaterialCategoryModel
            (
                Guid id,
                DataModel dataModel
            )
        {
            // Only the ID is stored; the handle and every property cache are filled on the first
            // Handle access.
            _id = id;
            _dataModel = dataModel;
            _refreshHandle = true;
        }

        // To be called by DataModel only.
        internal MaterialCategoryModel
            (
                BE.MaterialCategory entity,
                MaterialCategoryHandle handle,
                DataModel dataModel
            )
        {
            // Entity and handle both arrive, so _refreshHandle stays false. Name, flags and shape
            // come from the entity, while CanMaterialBeCreated, description and note come from the
            // handle. The shape is converted between the two enums by a cast.
            _id = entity.Id;
            _dataModel = dataModel;
            _entity = entity;
            _handle = handle;
            _name = entity.Name;
            _isUserDefined = entity.IsUserDefined;
            _canMaterialBeCreated = handle.CanMaterialBeCreated;
            _isStockLength = entity.IsStockLength;
            _isObsolete = entity.IsObsolete;
            _shape = (LormeNix.Materials.Common.ShapeType)entity.Shape;
            _description = handle.Description;
            _note = handle.Note;
        }

        // To be called by MaterialCategoryCache.
        internal MaterialCategoryModel
            (
                MaterialCategoryHandle handle,
                DataModel dataModel
            )
        {
            // Property caches come from the handle; the entity stays null until Entity builds it.
            _id = handle.Id;
            _dataModel = dataModel;
            _handle = handle;
            _name = _handle.Name;
            _isUserDefined = !_handle.IsPredefined;
            _canMaterialBeCreated = handle.CanMaterialBeCreated;
            _isStockLength = _handle.IsStockLength;
            _isObsolete = _handle.IsObsolete;
            _shape = _handle.ShapeItem.Shape;
            _description = handle.Description;
            _note = handle.Note;
        }
        #endregion


        #region Methods
        // Get materials in the inventory object belonging to this material category.
        public IEnumerable<BM.MaterialModel> GetInventoryMaterials(BM.BlockModel block)
        {
            // The block's inventory for this category is looked up by category ID, and its indexer
            // gives a yes/no per material ID. The result is filtered lazily and, unlike Materials,
            // is not restricted to licensed materials.
            MaterialCategoryInventoryHandle inventoryHandle = block.Handle.InventoryCollection[_id];
            return _dataModel.MaterialCache.GetByMaterialCategory(this)
                    .Where(mat => inventoryHandle[mat.Id]);
        }

        // Update entity - and handle, if valid and not predefined. No exception is thrown for predefined material categories.    
        public void Update(BE.MaterialCategory entity)
        {
                // The entity is stored even when the model is invalid or predefined, so Entity
                // returns the caller's object from now on.
                _entity = entity;

                // IsValid loads the handle if needed, so _handle is current here. Predefined
                // categories keep their handle values, and no exception is thrown for them.
                if (this.IsValid && !_handle.IsPredefined)
                {
                    _handle.Description = _entity.Description;
                    _handle.IsObsolete = _entity.IsObsolete;
                    // Only a generic handle accepts a stock-length change. Other handle types keep
                    // their value, and _isStockLength below is reread from the handle so it
                    // matches what the handle holds.
                    if (_handle is GenericMaterialCategoryHandle)
                        ((GenericMaterialCategoryHandle)_handle).SetIsStockLength(_entity.IsStockLength);

                    _handle.Name = _entity.Name;
                    _handle.Note = _entity.Note;

                    // The property caches follow the handle.
                    _name = _handle.Name;
                    _description = _handle.Description;
                    _note = _handle.Note;
                    _isObsolete = _handle.IsObsolete;
                    _isStockLength = _handle.IsStockLength;
                }
            }
        #endregion


        #region materials provider

        /// <summary>
        /// Supplies a category entity's material list on demand. It holds only the category ID, so
        /// materials are resolved through DataModel.Instance when realized.
        /// </summary>
        [Serializable]
        private class MaterialsProvider : BE.MaterialCategory.IMaterialsProvider, ICloneable
        {
            private readonly Guid _materialCategoryId;
            /// <summary>
            /// Set once the first realization has filled a collection; it is read and written under
            /// _thisLock.
            /// </summary>
            private bool _loaded;
            private readonly Object _thisLock = new Object();

            public MaterialsProvider(Guid materialCategoryId)
            {
                _materialCategoryId = materialCategoryId;
            }

            public MaterialsProvider(MaterialsProvider materialsProvider)
            {
                _materialCategoryId = materialsProvider._materialCategoryId;
                // A clone copies the ID and the loaded flag but gets its own lock object. A clone
                // of an already realized provider therefore does not fill a new collection.
                _loaded = materialsProvider._loaded;
            }

            public void Realize(EntityCollection<IMaterial> materials)
            {
                lock (_thisLock)
                {
                    // Only the first call clears and fills the collection it receives. Later calls
                    // return without touching their argument, even when it is a different
                    // collection.
                    if (!_loaded)
                    {
                        materials.Clear();

                        // Download only if not loaded

                        MaterialCategoryModel mcm = DataModel.Instance.MaterialCategoryCache[_materialCategoryId];
                        // The same filter as Materials is applied: a material is added only when
                        // its entity is not null and ManufacturerCache reports it licensed.
                        foreach (var material in DataModel.Instance.MaterialCache.GetByMaterialCategory(mcm))
                        {
                            var mat = material.Entity;
                            if (mat != null && ManufacturerCache.IsMaterialLicensed(mat))
                            {
                                materials.Add(mat);
                            }
                        }

                        _loaded = true;
                    }
                }
            }

            public object Clone()
            {
                return new MaterialsProvider(this);
            }
        }

        public static BE.MaterialCategory CreateMaterialCategory(MaterialCategoryHandle handle)
        {
            // A null handle yields a null entity, which Entity relies on when the model is
            // invalid.
            if (handle == null)
                return null;

            // The entity copies the handle's fields, including its timestamp. The shape is cast
            // from the model enum to ShapeEnum.
            var mc = new BE.MaterialCategory(handle.Id,
                                             handle.Name,
                                             handle.Description,
                                             handle.Note,
                                             handle.CanMaterialBeCreated,
                                             handle.IsStockLength,
                                             handle.IsObsolete,
                                             (LormeNix.MaterialManagement.BusinessInterfaces.ShapeEnum)handle.ShapeItem.Shape,
                                             handle.IsPredefined,
                                             handle.Timestamp
                                            );

            // Only the ID is given to the provider, so the material list stays empty until
            // something realizes it.
            mc.SetMaterialsProvider(new MaterialsProvider(mc.Id));

            // Aggregates
            foreach (var am in DataModel.Instance
                                .AggregateMaterialCache.GetByMaterialCategory(handle.Id))
            {
                // Aggregate models without an AggregateMaterial entity are skipped.
                var entity = am.AggregateMaterial;
                if (entity != null)
                    mc.GetAggregates().Add(entity);
            }

            // Category properties are taken from the property cache by category ID and appended as
            // entities.
            var allocationCMModels = DataModel.Instance
                .MaterialCategoryPropertyCache.GetByMaterialCategory(handle.Id);

            IEnumerable<MaterialCategoryProperty> allocationCategoryProperty = allocationCMModels.Select(a => a.Entity);
            mc.MaterialCategoryPropertyCollection.AddRange(allocationCategoryProperty);

            return mc;
        }

        // Creates a new user-defined category handle and its contents.
        internal static MaterialCategoryHandle CreateUserDefined(BE.MaterialCategory entity)
        {
            // Records etc.
            ApplicationGroup applicationGroup = new ApplicationGroup(entity.Id, Enumerable.Empty<Guid>());
            // The record is marked user-defined, with no costing unit, an empty GUID and shape
            // NotDefined. The actual shape is expressed by the handle class chosen below. The
            // application group carries the category's own ID and no members.
            LormeNix.Materials.Model.MaterialCategory materialCategory = new LormeNix.Materials.Model.MaterialCategory(entity.Id,
                                                                     entity.Name,
                                                                     entity.Description,
                                                                     entity.Note,
                                                                     entity.IsStockLength,
                                                                     true,    // UserDefined
                                                                     LormeNix.Materials.Common.CostingUnitBaseType.None,
                                                                     Guid.Empty,
                                                                     entity.IsPredefined,
                                                                     ShapeType.NotDefined,
                                                                     applicationGroup,
                                                                     entity.IsObsolete,
                                                                     entity.StartLength,
                                                                     entity.EndLength,
                                                                     entity.Increment
                                                                    );

            // Handle
            MaterialCategoryHandle materialCategoryHandle;
            // Each ShapeEnum value maps to one handle class; for example Flat gives
            // UDMSheetCategoryHandle, Strip gives UDMStripBracingCategoryHandle and Unknown gives
            // GenericMaterialCategoryHandle. Any value not listed throws
            // ArgumentOutOfRangeException.
            if (entity.Shape == ShapeEnum.Fastener)
                materialCategoryHandle = new UDMFastenerCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.Insulation)
                materialCategoryHandle = new UDMInsulationCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.IShape)
                materialCategoryHandle = new UDMIShapeCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.CShape)
                materialCategoryHandle = new UDMCShapeCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.TShape)
                materialCategoryHandle = new UDMTShapeCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.Receptacle)
                materialCategoryHandle = new UDMReceptacleCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.Rectangular)
                materialCategoryHandle = new UDMRectangularCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.Flat)
                materialCategoryHandle = new UDMSheetCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.Strip)
                materialCategoryHandle = new UDMStripBracingCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.Composite)
                materialCategoryHandle = new CompositeMaterialCategoryHandle(materialCategory);
            else if (entity.Shape == ShapeEnum.Unknown)
                materialCategoryHandle = new GenericMaterialCategoryHandle(materialCategory);
            else
                throw new ArgumentOutOfRangeException(string.Format("Unknown shape {0}", entity.Shape));

            return materialCategoryHandle;
        }
        #endregion
    }
}
