/*
 * Keeps a lazily filled dictionary of part-code models keyed by id. It holds system part codes (no
 * facility) and per-facility part codes. On a miss, a lookup loads a whole material category from
 * the data model's handle or from one facility's handle, adding each material-level entry and each
 * of its stock-length items, and then tries again. Insert, Update and Delete first load every part
 * code for the facility involved. They then apply the change to the matching
 * PartCodeMaterialCollection before adding or removing the dictionary entry. Clear empties the
 * dictionary so later reads load from the handles again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class FacilityPartCodeCache
    {
        // -- Private ----------------------------------------------------------

        private readonly DataModel _dataModel;
        /// <summary>
        /// Holds material-level models under their PartCodeMaterialHandle id and item models under
        /// their PartCodeItemHandle id, in one dictionary. Facility and category are filtered later
        /// from each model's FacilityID and MaterialKey.
        /// </summary>
        private Dictionary<Guid, FacilityPartCodeModel> _cache;

        /// <summary>
        /// On a miss, FindFacilityPartCode finds the owning category and facility, that whole
        /// category is loaded, and the lookup is retried. If the id is unknown or has no category,
        /// an empty-key placeholder is returned but not cached, so the next read searches again.
        /// </summary>
        public FacilityPartCodeModel this[Guid idEntity] {
            get {
                FacilityPartCodeModel value;
                if (!_cache.TryGetValue(idEntity, out value)) {
                    PartCodeItemHandle itemHandle;
                    PartCodeMaterialHandle materialHandle;
                    MaterialCategoryHandle categoryHandle;
                    FacilityHandle facilityHandle;
                    if (_dataModel.DataHandle.FindFacilityPartCode(idEntity, out itemHandle, out materialHandle, out categoryHandle, out facilityHandle)
                        && categoryHandle != null) {
                        Guid? facilityId = null;
                        if (facilityHandle == null) {
                            // A null facility handle marks a system part code, so the category is
                            // loaded from the data model rather than from a facility.
                            LoadSystemPartCodes(categoryHandle.Id, _dataModel);
                        } else {
                            var facility = _dataModel.FacilityCache[facilityHandle];
                            LoadFacilityPartCodes(categoryHandle.Id, facility);
                            facilityId = facilityHandle.Id;
                        }
                        // Loading adds only what the handle collections hold. If the id is still
                        // absent, a placeholder is cached so later reads skip the load.
                        if (!_cache.TryGetValue(idEntity, out value)) {
                            value = new PartCodeMaterialModel(idEntity, MaterialKey.Empty, facilityId, _dataModel);
                            _cache.Add(idEntity, value);
                        }
                    } else {
                        value = new PartCodeMaterialModel(idEntity, MaterialKey.Empty, null, _dataModel);
                    }
                }
                return value;
            }
        }

        // -- Constructor ------------------------------------------------------

        internal FacilityPartCodeCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, FacilityPartCodeModel>();
        }

        // -- Internal ---------------------------------------------------------

        internal void Clear()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Adds a PartCodeMaterialModel for each part-code material in the category, plus a
        /// PartCodeItemModel for each of its stock-length items, keyed by item id and given the
        /// material's key. Ids already present are kept, so a repeat call adds nothing and never
        /// replaces a model a caller holds. A null facility id marks these as system entries.
        /// </summary>
        private void LoadSystemPartCodes(Guid matCatKey, DataModel parentModel)
        {
            foreach (var pcmHandle in parentModel.DataHandle.PartCodeMaterialCollection[matCatKey]) {
                if (!_cache.ContainsKey(pcmHandle.Id)) {
                    _cache.Add(pcmHandle.Id, new PartCodeMaterialModel(matCatKey, pcmHandle, null, _dataModel));
                }
                foreach (var pciHandle in pcmHandle.PartCodeItemCollection) {
                    if (!_cache.ContainsKey(pciHandle.Id)) {
                        _cache.Add(pciHandle.Id, new PartCodeItemModel(pciHandle, new MaterialKey(matCatKey, pcmHandle.MaterialID), null, _dataModel));
                    }
                }
            }
        }

        private void LoadFacilityPartCodes(Guid matCatKey, FacilityModel parentModel)
        {
            // An invalid facility adds nothing, so the callers' facility filters return an empty
            // result.
            if (parentModel.IsValid) {
                foreach (var pcmHandle in parentModel.Handle.PartCodeMaterialCollection[matCatKey]) {
                    if (!_cache.ContainsKey(pcmHandle.Id)) {
                        _cache.Add(pcmHandle.Id, new PartCodeMaterialModel(matCatKey, pcmHandle, parentModel.Id, _dataModel));
                    }
                    foreach (var pciHandle in pcmHandle.PartCodeItemCollection) {
                        if (!_cache.ContainsKey(pciHandle.Id)) {
                            _cache.Add(pciHandle.Id, new PartCodeItemModel(pciHandle, new MaterialKey(matCatKey, pcmHandle.MaterialID), parentModel.Id, _dataModel));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The category is derived from the handle's MaterialID through FindMaterialKey. If loading
        /// that category does not yield the id, the given handle itself is wrapped and cached.
        /// </summary>
        public FacilityPartCodeModel FindSystemPartCode(PartCodeMaterialHandle handle)
        {
            FacilityPartCodeModel value;
            if (!_cache.TryGetValue(handle.Id, out value)) {
                MaterialKey matKey = _dataModel.DataHandle.FindMaterialKey(handle.MaterialID);
                LoadSystemPartCodes(matKey.MaterialCategoryKey, _dataModel);
                if (!_cache.TryGetValue(handle.Id, out value)) {
                    value = new PartCodeMaterialModel(matKey.MaterialCategoryKey, handle, null, _dataModel);
                    _cache.Add(handle.Id, value);
                }
            }
            return value;
        }

        /// <summary>
        /// Same as FindSystemPartCode, but loads from the facility's handle and tags the models
        /// with the facility's id.
        /// </summary>
        public FacilityPartCodeModel FindFacilityPartCode(PartCodeMaterialHandle handle, FacilityModel parentModel)
        {
            FacilityPartCodeModel value;
            if (!_cache.TryGetValue(handle.Id, out value)) {
                MaterialKey matKey = _dataModel.DataHandle.FindMaterialKey(handle.MaterialID);
                LoadFacilityPartCodes(matKey.MaterialCategoryKey, parentModel);
                if (!_cache.TryGetValue(handle.Id, out value)) {
                    value = new PartCodeMaterialModel(matKey.MaterialCategoryKey, handle, parentModel.Id, _dataModel);
                    _cache.Add(handle.Id, value);
                }
            }
            return value;
        }

        /// <summary>
        /// The result is a lazy Where over the live dictionary values. Enumerating it later
        /// reflects any later inserts or deletes, and changing the cache during enumeration makes
        /// the dictionary enumerator throw.
        /// </summary>
        public IEnumerable<FacilityPartCodeModel> GetFacilityPartCodesForCategory(Guid? idFacility, Guid matCatKey)
        {
            if (IsSystemPartCodeRequested(idFacility)) {
                LoadSystemPartCodes(matCatKey, _dataModel);
                return _cache.Values.Where(v => !v.FacilityID.HasValue && v.MaterialKey.MaterialCategoryKey == matCatKey);
            }
            // idFacility has a value here, because a null id counts as a system request.
            FacilityModel facilityModel = _dataModel.FacilityCache[idFacility.Value];
            LoadFacilityPartCodes(matCatKey, facilityModel);
            return _cache.Values.Where(v => v.FacilityID == idFacility && v.MaterialKey.MaterialCategoryKey == matCatKey);
        }

        /// <summary>
        /// Loads every material category plus AggregateProduct.TypeId. A facility that is invalid,
        /// or that ends up with no part codes of its own, falls through to the full system list
        /// instead.
        /// </summary>
        public IEnumerable<FacilityPartCodeModel> GetAllFacilityPartCodes(Guid? idFacility)
        {
            if (!IsSystemPartCodeRequested(idFacility)) {
                FacilityModel faclityModel = _dataModel.FacilityCache[idFacility.Value];
                if (faclityModel.IsValid) {
                    foreach (var matCatHandle in _dataModel.DataHandle.MaterialCategoryCollection) {
                        LoadFacilityPartCodes(matCatHandle.Id, faclityModel);
                    }
                    LoadFacilityPartCodes(AggregateProduct.TypeId, faclityModel);
                    // Any() enumerates the filter once only to test emptiness; the caller
                    // re-enumerates the lazy sequence.
                    IEnumerable<FacilityPartCodeModel> collection = _cache.Values.Where(v => v.FacilityID == idFacility);
                    if (collection.Any()) {
                        return collection;
                    }
                }
            }
            foreach (var idMatCat in _dataModel.DataHandle.MaterialCategoryCollection) {
                LoadSystemPartCodes(idMatCat.Id, _dataModel);
            }
            LoadSystemPartCodes(AggregateProduct.TypeId, _dataModel);
            return _cache.Values.Where(v => v.FacilityID == null);
        }

        /// <summary>
        /// Reuses the category query and keeps only entries whose material key names this material,
        /// both material-level entries and stock-length items.
        /// </summary>
        public IEnumerable<FacilityPartCodeModel> GetPartCodeForMaterial(Guid? idFacility, Guid materialId)
        {
            MaterialKey matKey = _dataModel.DataHandle.FindMaterialKey(materialId);
            return GetFacilityPartCodesForCategory(idFacility, matKey.MaterialCategoryKey).Where(pc => pc.MaterialKey.EntityID == materialId);
        }

        /// <summary>
        /// Converts each Usage to StockLengthUsageTypes by its underlying value.
        /// </summary>
        public FacilityPartCodeModel GetPartCodeForMaterial(Guid? idFacility, Guid materialId, float stockLength, Usage lengthUsage, Usage fallBackUsage)
        {
            return GetPartCodeForMaterial(idFacility, materialId, stockLength, (StockLengthUsageTypes)lengthUsage, (StockLengthUsageTypes)fallBackUsage);
        }

        /// <summary>
        /// An exact match (usage equals lengthUsage and length within SizeTolerance) is returned at
        /// once. Otherwise the first fallBackUsage match is kept. With no fallback, the last
        /// usage-None, zero-length model is kept. With the default fallBackUsage of None, num is 0,
        /// so a request for length 6 with no exact match returns the material-level model, whose
        /// usage is None and length is 0.
        /// </summary>
        public FacilityPartCodeModel GetPartCodeForMaterial(Guid? idFacility, Guid materialId, float stockLength, StockLengthUsageTypes lengthUsage,
            StockLengthUsageTypes fallBackUsage = StockLengthUsageTypes.None)
        {
            float num = fallBackUsage == StockLengthUsageTypes.None ? 0.0f : stockLength;
            MaterialKey matKey = _dataModel.DataHandle.FindMaterialKey(materialId);
            IEnumerable<FacilityPartCodeModel> collection = GetFacilityPartCodesForCategory(idFacility, matKey.MaterialCategoryKey).Where(pc => pc.MaterialKey.EntityID == materialId);
            FacilityPartCodeModel mat = null;
            bool isLengthFallBack = false;
            // The surrogate branch applies only when a real fallback usage is given; with None,
            // the branch above already matches zero-length None models.
            bool trySurrogateCheck = fallBackUsage != StockLengthUsageTypes.None;
            foreach (var model in collection) {
                if (model.IsValid) {
                    if (model.StockLength.Usage == lengthUsage && Math.Abs(model.StockLength.Length - stockLength) <= ConstantTable.SizeTolerance) {
                        mat = model;
                        break;
                    }
                    if (!isLengthFallBack && model.StockLength.Usage == fallBackUsage && Math.Abs(model.StockLength.Length - num) <= ConstantTable.SizeTolerance) {
                        mat = model;
                        isLengthFallBack = true;
                    } else if (trySurrogateCheck && !isLengthFallBack && model.StockLength.Usage == StockLengthUsageTypes.None && model.StockLength.Length <= ConstantTable.SizeTolerance) {
                        mat = model;
                    }
                }
            }
            // When nothing matches, a new model with a fresh Guid is returned. It is not added to
            // the cache or to any handle collection.
            if (mat == null) {
                // Zero length with usage None describes a material-level part code; any other
                // request becomes a stock-length item model.
                if (stockLength == 0 && lengthUsage == StockLengthUsageTypes.None) {
                    mat = new PartCodeMaterialModel(Guid.NewGuid(), matKey, idFacility, _dataModel);
                } else {
                    StockLength stockLengthPart = new StockLength(stockLength, lengthUsage);
                    mat = new PartCodeItemModel(Guid.NewGuid(), matKey, idFacility, stockLengthPart, _dataModel);
                }
            }
            return mat;
        }

        /// <summary>
        /// Inserts a new <see cref="T:LormeNix.MaterialManagement.BusinessModel.FacilityPartCodeModel" /> into this cache.</summary>
        /// <param name="entity">An <see cref="T:LormeNix.MaterialManagement.BusinessEntities.FacilityPartCode" /> containing the properties of the new <see cref="T:LormeNix.MaterialManagement.BusinessModel.FacilityPartCodeModel" />.</param>
        /// <returns>A newly created <see cref="T:LormeNix.MaterialManagement.BusinessModel.FacilityPartCodeModel" />.</returns>
        public FacilityPartCodeModel Insert(FacilityPartCode entity)
        {
            // Loads all part codes for the facility first, so that an entry with the same id is
            // already in the dictionary. A valid existing entry is deleted, removing it from both
            // the handle collection and the dictionary, before the new model is built.
            GetAllFacilityPartCodes(entity.FacilityId);
            FacilityPartCodeModel _value;
            if (_cache.TryGetValue(entity.Id, out _value)) {
                if (_value.IsValid) {
                    Delete(entity);
                }
            }
            MaterialKey materialKey = _dataModel.DataHandle.FindMaterialKey(entity.MaterialBlock.MaterialId);
            // Create picks an item model when the entity's stock length is non-zero, otherwise a
            // material-level model.
            _value = FacilityPartCodeModel.Create(materialKey.MaterialCategoryKey, entity, _dataModel);
            PartCodeMaterialModel material = _value as PartCodeMaterialModel;
            PartCodeItemModel item = _value as PartCodeItemModel;
            // Facility part codes go into the facility handle's collection, with items filed under
            // their material id and the facility id. System ones go into the data model's
            // collection, with Guid.Empty as the facility id.
            if (entity.FacilityId.HasValue) {
                var facility = _dataModel.FacilityCache[entity.FacilityId.Value];
                if (facility.IsValid) {
                    if (material != null) {
                        if (material.IsValid) {
                            facility.Handle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Insert(material.Handle);
                        }
                    } else if (item.IsValid) {
                        facility.Handle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Insert(materialKey.EntityID, facility.Id, item.Handle);
                    }
                }
            } else if (material != null) {
                if (material.IsValid) {
                    _dataModel.DataHandle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Insert(material.Handle);
                }
            } else if (item.IsValid) {
                _dataModel.DataHandle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Insert(materialKey.EntityID, Guid.Empty, item.Handle);
            }
            // The model is cached even when the facility is invalid and no handle insert happened.
            _cache.Add(entity.Id, _value);
            return _value;
        }

        public FacilityPartCodeModel Insert(
          MaterialKey materialKey,
          PartCodeValueHandle partCodeValue,
          float stockLength,
          Usage lengthUsage,
          Guid? facilityId)
        {
            return Insert(materialKey, partCodeValue, stockLength, lengthUsage, facilityId);
        }

        public FacilityPartCodeModel Insert(
          MaterialKey materialKey,
          PartCodeValueHandle partCodeValue,
          float stockLength,
          StockLengthUsageTypes lengthUsage,
          Guid? facilityId)
        {
            // Unlike the entity overload, Create gives the model a fresh Guid, so no existing
            // entry is looked for or deleted.
            GetAllFacilityPartCodes(facilityId);
            FacilityPartCodeModel key = FacilityPartCodeModel.Create(materialKey, partCodeValue, stockLength, lengthUsage, facilityId, _dataModel);
            var material = key as PartCodeMaterialModel;
            var item = key as PartCodeItemModel;
            if (key.FacilityID.HasValue) {
                var facility = _dataModel.FacilityCache[key.FacilityID.Value];
                if (facility.IsValid) {
                    if (material != null) {
                        if (material.IsValid) {
                            facility.Handle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Insert(material.Handle);
                        }
                    } else if (item.IsValid) {
                        facility.Handle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Insert(materialKey.EntityID, facility.Id, item.Handle);
                    }
                }
            } else if (material != null) {
                if (material.IsValid) {
                    _dataModel.DataHandle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Insert(material.Handle);
                }
            } else if (item.IsValid) {
                _dataModel.DataHandle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Insert(materialKey.EntityID, Guid.Empty, item.Handle);
            }
            _cache.Add(key.Id, key);
            return key;
        }

        /// <summary>
        /// Updates an existing <see cref="T:LormeNix.MaterialManagement.BusinessModel.FacilityPartCodeModel" /> in this cache.</summary>
        /// <param name="entity">An <see cref="T:LormeNix.MaterialManagement.BusinessEntities.FacilityPartCode" /> containing the properties of the existing <see cref="T:LormeNix.MaterialManagement.BusinessModel.FacilityPartCodeModel" />.</param>
        /// <returns>The updated <see cref="T:LormeNix.MaterialManagement.BusinessModel.FacilityPartCodeModel" />.</returns>
        public FacilityPartCodeModel Update(FacilityPartCode entity)
        {
            // For a cached id, only the part-code value changes through SetPartCode; the entity's
            // material, facility and stock length are not applied. An unknown id goes through
            // Insert.
            GetAllFacilityPartCodes(entity.FacilityId);
            FacilityPartCodeModel _value;
            if (_cache.TryGetValue(entity.Id, out _value)) {
                _value.SetPartCode(entity.PartCode);
            } else {
                _value = Insert(entity);
            }
            return _value;
        }

        public void Delete(FacilityPartCode entity)
        {
            GetAllFacilityPartCodes(entity.FacilityId);
            FacilityPartCodeModel partCode;
            // An id still unknown after the facility load is ignored, and nothing is changed.
            if (!_cache.TryGetValue(entity.Id, out partCode)) {
                return;
            }
            PartCodeMaterialModel material = partCode as PartCodeMaterialModel;
            PartCodeItemModel item = partCode as PartCodeItemModel;
            // The category comes from the entity's material id, not from the cached model's key.
            MaterialKey materialKey = _dataModel.DataHandle.FindMaterialKey(entity.MaterialBlock.MaterialId);
            if (entity.FacilityId.HasValue) {
                var facility = _dataModel.FacilityCache[entity.FacilityId.Value];
                if (facility.IsValid) {
                    if (material != null) {
                        if (material.IsValid) {
                            facility.Handle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Delete(material.Handle);
                        }
                    } else if (item.IsValid) {
                        facility.Handle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Delete(materialKey.EntityID, item.Handle);
                    }
                }
            } else if (material != null) {
                if (material.IsValid) {
                    _dataModel.DataHandle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Delete(material.Handle);
                }
            } else if (item.IsValid) {
                _dataModel.DataHandle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Delete(materialKey.EntityID, item.Handle);
            }
            _cache.Remove(entity.Id);
        }

        /// <summary>
        /// Deletes the specified <see cref="T:LormeNix.MaterialManagement.BusinessModel.FacilityPartCodeModel" /> from this cache.</summary>
        /// <param name="model">The <see cref="T:LormeNix.MaterialManagement.BusinessModel.FacilityPartCodeModel" /> to delete.</param>
        public void Delete(FacilityPartCodeModel model)
        {
            // Uses the model's own key and facility and does not check that the model is cached.
            // Remove on a missing id leaves the dictionary unchanged.
            GetAllFacilityPartCodes(model.FacilityID);
            PartCodeMaterialModel material = model as PartCodeMaterialModel;
            PartCodeItemModel item = model as PartCodeItemModel;
            MaterialKey materialKey = model.MaterialKey;
            if (model.FacilityID.HasValue) {
                var facility = _dataModel.FacilityCache[model.FacilityID.Value];
                if (facility.IsValid) {
                    if (material != null) {
                        if (material.IsValid) {
                            facility.Handle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Delete(material.Handle);
                        }
                    } else if (item.IsValid) {
                        facility.Handle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Delete(materialKey.EntityID, item.Handle);
                    }
                }
            } else if (material != null) {
                if (material.IsValid) {
                    _dataModel.DataHandle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Delete(material.Handle);
                }
            } else if (item.IsValid) {
                _dataModel.DataHandle.PartCodeMaterialCollection[materialKey.MaterialCategoryKey].Delete(materialKey.EntityID, item.Handle);
            }
            _cache.Remove(model.Id);
        }

        /// <summary>
        /// A request counts as system-wide for a null id, Guid.Empty, or the root organization's
        /// id. The root organization is fetched on every call that passes a non-empty id.
        /// </summary>
        private static bool IsSystemPartCodeRequested(Guid? orgId)
        {
            if (!orgId.HasValue || orgId.Value == Guid.Empty) {
                return true;
            }
            var managerBc = Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<Common.ConfigurationBlockComponent.Logic.OrganizationManagerBC, Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>();
            Common.IOrganization independentOrganization = managerBc.GetRootOrganization();
            return (Guid)orgId == independentOrganization.Id;
        }
    }

}
