/*
 * Keeps an in-memory cache of MaterialModel objects in two levels: first by material category id,
 * then by material id. Each category is loaded lazily from the handles of the category model that
 * DataModel.MaterialCategoryCache returns. Lookups by key, id or category load a category's
 * materials the first time that category is touched. Insert and Update turn a Material business
 * entity into a MaterialHandle through the Exchange conversion methods. For a new material the
 * handle is attached to the category handle and its key is registered with the data handle. For an
 * existing material the entity's fields are copied onto the handle it already has. Refresh pulls
 * fresh entity values from the handles and adds models for handles not yet cached, and Clear drops
 * everything so the next access reloads.
 */
#region References

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Material = LormeNix.MaterialManagement.BusinessEntities.Material;
using UserDefinedMaterial = LormeNix.MaterialManagement.BusinessEntities.UserDefinedMaterial;

#endregion References

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// One instance is created per DataModel through the internal constructor. The static
    /// conversion and update methods can also be used on their own, without a cache instance.
    /// </summary>
    public sealed class MaterialCache 
    {
        #region Fields

        /// <summary>
        /// Supplies the category models (MaterialCategoryCache) and the data handle used to turn an
        /// id into a key. It is set once in the constructor and is never null.
        /// </summary>
        private readonly DataModel _dataModel;

        /// <summary>
        /// The outer key is a material category id and the inner key is a material id. Only Load
        /// creates outer entries and only Clear removes them, so an empty inner dictionary means
        /// the category was loaded and has no materials, not that it was never loaded.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<Guid, MaterialModel>> _cache =
            new Dictionary<Guid, Dictionary<Guid, MaterialModel>>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Never returns null for a well-formed key. If the material id is not cached, a model is
        /// built from the key and its category and then stored, so later lookups with the same key
        /// return that same instance.
        /// </summary>
        public MaterialModel this[MaterialKey key]
        {
            get
            {
                Dictionary<Guid, MaterialModel> cache;
                // Load stores the new inner dictionary in _cache before returning it, so the Add
                // further down writes into the live cache rather than a temporary copy.
                if (!_cache.TryGetValue(key.MaterialCategoryKey, out cache))
                {
                    var parentModel = _dataModel.MaterialCategoryCache[key.MaterialCategoryKey];
                    cache = Load(parentModel);
                }

                MaterialModel model;
                // This is reached when the category is cached but has no entry for this material
                // id. The new model is built from the key alone, with no handle, and it persists
                // until Clear.
                if (!cache.TryGetValue(key.EntityID, out model))
                {
                    var parentModel = _dataModel.MaterialCategoryCache[key.MaterialCategoryKey];
                    model = new MaterialModel(key, parentModel);
                    cache.Add(key.EntityID, model);
                }

                return model;
            }
        }

        /// <summary>
        /// Scans the category dictionaries in whatever order the outer dictionary enumerates them
        /// and takes the first match that reports IsValid. Invalid entries are skipped here, but
        /// the fallback below goes through the key indexer, which returns the cached entry for that
        /// key even if it is invalid.
        /// </summary>
        public MaterialModel this[Guid id]
        {
            get
            {
                var model = (MaterialModel) null;

                foreach (var cache in _cache.Values)
                {
                    MaterialModel foundModel;
                    if (cache.TryGetValue(id, out foundModel) && foundModel.IsValid)
                    {
                        model = foundModel;
                        break;
                    }
                }

                // When no category holds a valid model for the id, the data handle resolves the id
                // to a full key. The key indexer then loads or creates the model, so this indexer
                // also never answers with a cached null.
                if (model == null)
                {
                    var key = _dataModel.DataHandle.FindMaterialKey(id);
                    model = this[key];
                }

                return model;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// A null data model is rejected here, so every other member can use _dataModel without
        /// checking it.
        /// </summary>
        internal MaterialCache(DataModel dataModel)
        {
            _dataModel = dataModel ?? throw new ArgumentNullException("dataModel");
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Models handed out earlier stay as they are in their holders. The next lookup reloads the
        /// category and builds new MaterialModel instances.
        /// </summary>
        internal void Clear()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Enumerates a shallow copy of the outer map, so the loop is not broken if the outer map
        /// gains entries meanwhile. The inner dictionaries are still the same shared instances, so
        /// models added below land in the live cache.
        /// </summary>
        internal void Refresh()
        {
            var cache = new Dictionary<Guid, Dictionary<Guid, MaterialModel>>(_cache);

            foreach (var idLookup in cache)
            {
                var parentModel = _dataModel.MaterialCategoryCache[idLookup.Key];

                // Categories whose CanMaterialBeCreated is false are skipped entirely. Their
                // entities are not refreshed and their missing handles are not added.
                if (!parentModel.CanMaterialBeCreated)
                {
                    continue;
                }

                var modelLookup = idLookup.Value;

                // Refresh
                foreach (var model in modelLookup.Values) {
                    // Only models holding both an entity and a handle are refreshed. A fresh
                    // entity is built from the handle and deep-copied onto the existing entity
                    // object, so anyone holding model.Entity sees the new values through the same
                    // reference.
                    if(model.Entity != null && model.Handle != null) {
                        var v4 = MaterialExchange.CreateMaterial(model.MaterialHandle);
                        ManagerBCHelper.DeepCopy((BaseEntity) v4, (BaseEntity) model.Entity,
                            EntityCacheFactory.Instance.GetCache(v4.GetType()));
                    }
                }

                // Go through the handle to see what we are missing.
                foreach (var handle in parentModel.Handle.MaterialCollection)
                {
                    // Existing models are kept as they are, and only handles with no cached entry
                    // get a new model. Models whose handle no longer appears in the category
                    // handle stay in the cache. This loop runs after the values loop above has
                    // finished, so adding entries does not disturb that enumeration.
                    if (modelLookup.ContainsKey(handle.Id))
                    {
                        continue;
                    }

                    modelLookup.Add(handle.Id, new MaterialModel(handle, parentModel));
                }
            }
        }

        /// <summary>
        /// Does nothing beyond the lookup when the category is already cached. Otherwise it
        /// registers an empty dictionary first and fills it only if the category model is valid. An
        /// invalid category therefore stays cached as empty until Clear, or until Refresh adds its
        /// handles.
        /// </summary>
        private Dictionary<Guid, MaterialModel> Load(MaterialCategoryModel parentModel)
        {
            Dictionary<Guid, MaterialModel> cache;
            if (!_cache.TryGetValue(parentModel.Id, out cache))
            {
                cache = new Dictionary<Guid, MaterialModel>();
                _cache.Add(parentModel.Id, cache);

                if (parentModel.IsValid)
                {
                    foreach (var handle in parentModel.Handle.MaterialCollection)
                    {
                        // If the handle collection repeats an id, the first handle wins and the
                        // later ones are ignored, so Add cannot throw on a duplicate key.
                        if (cache.ContainsKey(handle.Id))
                        {
                            continue;
                        }

                        cache.Add(handle.Id, new MaterialModel(handle, parentModel));
                    }
                }
            }

            return cache;
        }

        /// <summary>
        /// Goes through the key indexer, so it returns the cached model or a newly stored one
        /// rather than null.
        /// </summary>
        public MaterialModel Find(MaterialHandle handle)
        {
            return this[handle.Key];
        }

        /// <summary>
        /// Returns the live Values view of the inner dictionary, not a copy. Materials inserted
        /// later show up in it, and changing that category while a caller is still enumerating
        /// makes Dictionary throw InvalidOperationException.
        /// </summary>
        public IEnumerable<MaterialModel> GetByMaterialCategory(MaterialCategoryModel parentModel)
        {
            return Load(parentModel).Values;
        }

        /// <summary>
        /// The projection is deferred: ids are read when the caller enumerates, and they reflect
        /// the category's contents at that moment.
        /// </summary>
        public IEnumerable<Guid> GetIdsByParent(Guid parentId)
        {
            var parentModel = _dataModel.MaterialCategoryCache[parentId];
            return GetByMaterialCategory(parentModel).Select(m => m.Id);
        }

        /// <summary>
        /// Loads the key's category and reports whether no other non-obsolete material in that
        /// category has exactly this OriginalName. The comparison is ordinal and case-sensitive,
        /// and the material named by key.EntityID is excluded. Example: if the category holds B1
        /// named "Joist" and an obsolete B2 named "Beam", then "Beam" is unique, and "Joist" is
        /// unique only when key.EntityID is B1's id.
        /// </summary>
        public bool IsNameUnique(string name, MaterialKey key)
        {
            var parentModel = _dataModel.MaterialCategoryCache[key.MaterialCategoryKey];
            var cache = Load(parentModel);

            var value = cache.Values.Any(
                m => m.MaterialCategory.Id == key.MaterialCategoryKey && m.Id != key.EntityID &&
                     m.OriginalName == name && !m.IsObsolete);

            return !value;
        }

        /// <summary>
        /// Behaves exactly like Update. Whether a new model is created or an existing one is
        /// changed depends only on what the cache holds for entity.Id.
        /// </summary>
        public MaterialModel Insert(Material entity)
        {
            return Update(entity);
        }

        /// <summary>
        /// Converts the entity into a new handle. Only when the category model is valid is the
        /// handle appended to the category handle's MaterialCollection and its key registered with
        /// the data handle. Otherwise the model exists in this cache alone.
        /// </summary>
        private MaterialModel Insert(MaterialCategoryModel parentModel, Dictionary<Guid, MaterialModel> lookup,
            Material entity)
        {
            var handle = Exchange(entity);

            if (parentModel.IsValid)
            {
                parentModel.Handle.MaterialCollection.Add(handle);
                parentModel.ParentModel.DataHandle.AddOrUpdateMaterialKey(handle.Key);
            }

            var model = new MaterialModel(entity, handle, parentModel);
            // Dictionary.Add throws on a duplicate id. The public Update only comes here after
            // finding no entry, or after removing an invalid one.
            lookup.Add(entity.Id, model);
            return model;
        }

        /// <summary>
        /// Resolves the category from entity.MaterialCategoriesId and loads it. A valid cached
        /// model keeps its instance and has its existing handle overwritten from the entity. A
        /// missing or invalid model is replaced by a freshly inserted one with a new handle.
        /// </summary>
        public MaterialModel Update(Material entity)
        {
            var parentModel = _dataModel.MaterialCategoryCache[entity.MaterialCategoriesId];
            var lookup = Load(parentModel);

            MaterialModel model;
            if (lookup.TryGetValue(entity.Id, out model))
            {
                // An entry reporting IsValid false is dropped before Insert runs, so that Insert's
                // Add does not hit a duplicate key.
                if (!model.IsValid)
                {
                    lookup.Remove(entity.Id);
                    model = null;
                }
            }

            if (model == null)
            {
                model = Insert(parentModel, lookup, entity);
            }
            else
            {
                Update(entity, model.MaterialHandle);
            }

            return model;
        }

        #endregion Methods

        #region Conversion Methods

        /// <summary>
        /// The first matching case wins. C# rejects a case that an earlier case already covers, so
        /// a derived entity type has to be listed before its base type. UserDefinedMaterial comes
        /// last and catches user-defined materials not matched above. A null or unlisted type gives
        /// null.
        /// </summary>
        public static MaterialHandle Exchange(Material v4)
        {
            switch (v4) {
                case AlternateLumber alternateLumber: return Hybrid(alternateLumber);
                case OddSizeLumber OddSizeLumber: return OddSize(OddSizeLumber);
                case UserDefinedIShapeEWP userDefinedIShapeEWP: return UDMIShapeEWP(userDefinedIShapeEWP);
                case UserDefinedIShape userDefinedIShape: return UDMIShapeND(userDefinedIShape);
                case UserDefinedCShape userDefinedCShape: return UDMCShape(userDefinedCShape);
                case UserDefinedTShape userDefinedTShape: return UDMTShape(userDefinedTShape);
                case UserDefinedReceptacle userDefinedReceptacle: return UDMReceptacle(userDefinedReceptacle);
                case UserDefinedRectangularEWP userDefinedRectangularEWP: return UDMRectangularEWP(userDefinedRectangularEWP);
                case UserDefinedLumber userDefinedLumber: return UDMRectangularTimber(userDefinedLumber);
                case UserDefinedRectangular userDefinedRectangular: return UDMRectangularND(userDefinedRectangular);
                case UserDefinedFastener userDefinedFastener: return UDMFastener(userDefinedFastener);
                case UserDefinedInsulation userDefinedInsulation: return UDMInsulation(userDefinedInsulation);
                case UserDefinedSheet userDefinedSheet: return UDMSheet(userDefinedSheet);
                case UserDefinedStrip userDefinedStrip: return UDMStripBracing(userDefinedStrip);
                case UserDefinedMaterial userDefinedMaterial: return GenericMaterial(userDefinedMaterial);
                default: return null;
            }
        }

        /// <summary>
        /// The enum type name is passed only for enum-typed properties that are not defined at the
        /// composite material only. A property with no MaterialProperty, or any other property,
        /// gets string.Empty.
        /// </summary>
        private static PropertyValueHandle PropertyValue(MaterialPropertyValue v4)
        {
            var enumTypeName = (v4.MaterialProperty != null && v4.MaterialProperty.DataType == DataType.Enum &&
                                  !v4.MaterialProperty.IsDefinedAtCompositeMaterialOnly)
                ? v4.MaterialProperty.EnumTypeName
                : string.Empty;

            var handle = new PropertyValueHandle(v4.Id, v4.PropertyId, enumTypeName, v4.Value,
                v4.IsConsumerModifiable);

            return handle;
        }

        /// <summary>
        /// Returns a deferred sequence, so the conversion runs each time the result is enumerated,
        /// not when this method is called.
        /// </summary>
        private static IEnumerable<PropertyValueHandle> PropertyValues(IEnumerable<MaterialPropertyValue> v4)
        {
            return v4.Select(pv => PropertyValue(pv));
        }

        /// <summary>
        /// Every conversion here passes ApplicationGroup.Empty. Cast throws InvalidCastException at
        /// enumeration if any property value is not a MaterialPropertyValue.
        /// </summary>
        public static GenericMaterialHandle GenericMaterial(UserDefinedMaterial v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new GenericMaterialHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues);

            return handle;
        }

        /// <summary>
        /// Carries the keys of the hybrid members, as a deferred projection, instead of any
        /// property values.
        /// </summary>
        public static HybridHandle Hybrid(AlternateLumber v4)
        {
            var keys = v4.HybridMembers.Select(m => m.Key);

            var handle = new HybridHandle(v4.Key, v4.OriginalName, v4.Description, v4.Alias, ApplicationGroup.Empty,
                v4.IsObsolete, keys);

            return handle;
        }

        /// <summary>
        /// Builds the parent lumber key from the parent lumber's category id and ParentLumberId.
        /// ParentLumber must therefore be loaded, or this throws NullReferenceException.
        /// </summary>
        public static OddSizeHandle OddSize(OddSizeLumber v4)
        {
            var handle = new OddSizeHandle(v4.Key, v4.OriginalName, v4.Description, v4.Alias, ApplicationGroup.Empty,
                v4.IsObsolete, v4.DepthUndersize, v4.NominalDepthUndersize, v4.NominalWidthUndersize,
                new MaterialKey(v4.ParentLumber.MaterialCategoriesId, v4.ParentLumberId), v4.Size, v4.WidthUndersize,
                v4.TreatmentType, v4.TreatmentCode, v4.IsCambered, v4.CamberRadius, v4.MaxLength);

            return handle;
        }

        /// <summary>
        /// Passes ManufactureDepth and ManufactureWidth together with Series. The non-EWP I-shape
        /// below uses Depth and Width and has no series.
        /// </summary>
        public static UDMIShapeEWPHandle UDMIShapeEWP(UserDefinedIShapeEWP v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMIShapeEWPHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.FlangeDepth, v4.Grade, v4.ManufactureDepth, v4.ManufactureWidth,
                v4.Treatment, v4.WebThickness, v4.MassPerUnitLength, v4.Series, v4.MaxLength);

            return handle;
        }

        /// <summary>
        /// Uses the same handle layout as the C- and T-shape conversions, with Depth and Width in
        /// the positions that follow Grade.
        /// </summary>
        public static UDMIShapeNDHandle UDMIShapeND(UserDefinedIShape v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMIShapeNDHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.FlangeDepth, v4.Grade, v4.Depth, v4.Width, v4.Treatment,
                v4.WebThickness, v4.MassPerUnitLength, v4.MaxLength);

            return handle;
        }

        public static UDMCShapeHandle UDMCShape(UserDefinedCShape v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMCShapeHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.FlangeDepth, v4.Grade, v4.Depth, v4.Width, v4.Treatment,
                v4.WebThickness, v4.MassPerUnitLength, v4.MaxLength);

            return handle;
        }

        public static UDMTShapeHandle UDMTShape(UserDefinedTShape v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMTShapeHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.FlangeDepth, v4.Grade, v4.Depth, v4.Width, v4.Treatment,
                v4.WebThickness, v4.MassPerUnitLength, v4.MaxLength);

            return handle;
        }

        /// <summary>
        /// Receptacles carry shape, size, diameter and weight instead of grade and treatment
        /// fields.
        /// </summary>
        internal static UDMReceptacleHandle UDMReceptacle(UserDefinedReceptacle v4) {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMReceptacleHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.Shape, v4.Length, v4.Width, v4.Depth, v4.Diameter, v4.Weight);

            return handle;
        }

        /// <summary>
        /// DesignUsage is converted between two enum types by its numeric value, so both enums must
        /// keep the same number for each member. Design data is always passed as an empty sequence.
        /// </summary>
        public static UDMRectangularEWPHandle UDMRectangularEWP(UserDefinedRectangularEWP v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMRectangularEWPHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.Depth, v4.Width, v4.Condition, v4.Grade, v4.Size, v4.Treatment,
                (LormeNix.Materials.Common.DesignUsageTypes)v4.DesignUsage, v4.Series, v4.Weight, Enumerable.Empty<DesignDataHandle>(), v4.MaxLength,
                v4.CanBeRotated);

            return handle;
        }

        /// <summary>
        /// Passes Weight where the I-shape conversions pass MassPerUnitLength, and adds the nominal
        /// size and CanBeRotated.
        /// </summary>
        public static UDMRectangularNDHandle UDMRectangularND(UserDefinedRectangular v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMRectangularNDHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.Depth, v4.Width, v4.Condition, v4.Grade, v4.Size, v4.Treatment,
                v4.NominalDepth, v4.NominalWidth, v4.Weight, v4.MaxLength, v4.CanBeRotated);

            return handle;
        }

        /// <summary>
        /// The same numeric enum cast applies to DesignUsage here. Design data is again always
        /// empty.
        /// </summary>
        public static UDMRectangularTimberHandle UDMRectangularTimber(UserDefinedLumber v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMRectangularTimberHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.Depth, v4.Width, v4.Condition, v4.Grade, v4.Size, v4.Treatment,
                v4.DesignDepth, (LormeNix.Materials.Common.DesignUsageTypes)v4.DesignUsage, v4.DesignWidth, v4.NominalDepth, v4.NominalWidth, v4.Species,
                v4.Weight, Enumerable.Empty<DesignDataHandle>(), v4.MaxLength, v4.CanBeRotated);

            return handle;
        }

        /// <summary>
        /// Only diameter, length and weight are passed beyond the shared fields and property
        /// values.
        /// </summary>
        public static UDMFastenerHandle UDMFastener(UserDefinedFastener v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMFastenerHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.Diameter, v4.Length, v4.Weight);

            return handle;
        }

        /// <summary>
        /// Passes area-based values: Coverage and MassPerUnitArea instead of a mass per length.
        /// </summary>
        public static UDMInsulationHandle UDMInsulation(UserDefinedInsulation v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMInsulationHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.Coverage, v4.Length, v4.Thickness, v4.MassPerUnitArea, v4.Width);

            return handle;
        }

        /// <summary>
        /// ProductType is converted to SheetProductType by its numeric value, so the two enums must
        /// stay aligned.
        /// </summary>
        public static UDMSheetHandle UDMSheet(UserDefinedSheet v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMSheetHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.Grade, v4.Length, (LormeNix.Materials.Common.SheetProductType)v4.ProductType, v4.Thickness, v4.MassPerUnitArea,
                v4.Width);

            return handle;
        }

        /// <summary>
        /// Strip bracing carries grade, thickness, mass per length and width.
        /// </summary>
        public static UDMStripBracingHandle UDMStripBracing(UserDefinedStrip v4)
        {
            var propertyValues = PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>());

            var handle = new UDMStripBracingHandle(v4.Key, v4.OriginalName, v4.Description, ApplicationGroup.Empty,
                v4.IsObsolete, propertyValues, v4.Grade, v4.Thickness, v4.MassPerUnitLength, v4.Width);

            return handle;
        }

        /// <summary>
        /// Dispatches in the same case order as Exchange and casts the existing handle to the type
        /// that Exchange would have produced. If the handle was created for another kind of
        /// material, the cast throws InvalidCastException. An entity type with no case leaves the
        /// handle unchanged.
        /// </summary>
        private void Update(Material v4, MaterialHandle v5)
        {
            switch (v4)
            {
                case AlternateLumber alternateLumber:
                    UpdateHybrid(alternateLumber, (HybridHandle) v5);
                    break;

                case OddSizeLumber OddSizeLumber:
                    UpdateOddSize(OddSizeLumber, (OddSizeHandle) v5);
                    break;

                case UserDefinedIShapeEWP userDefinedIShapeEWP:
                    UpdateUDMIShapeEWP(userDefinedIShapeEWP, (UDMIShapeEWPHandle) v5);
                    break;

                case UserDefinedIShape userDefinedIShape:
                    UpdateUDMIShapeND(userDefinedIShape, (UDMIShapeNDHandle) v5);
                    break;

                case UserDefinedCShape userDefinedCShape:
                    UpdateUDMCShape(userDefinedCShape, (UDMCShapeHandle) v5);
                    break;

                case UserDefinedTShape userDefinedTShape:
                    UpdateUDMTShape(userDefinedTShape, (UDMTShapeHandle) v5);
                    break;

                case UserDefinedReceptacle userDefinedReceptacle:
                    UpdateUDMReceptacle(userDefinedReceptacle, (UDMReceptacleHandle) v5);
                    break;

                case UserDefinedRectangularEWP userDefinedRectangularEWP:
                    UpdateUDMRectangularEWP(userDefinedRectangularEWP, (UDMRectangularEWPHandle) v5);
                    break;

                case UserDefinedLumber userDefinedLumber:
                    UpdateUDMRectangularTimber(userDefinedLumber, (UDMRectangularTimberHandle) v5);
                    break;

                case UserDefinedRectangular userDefinedRectangular:
                    UpdateUDMRectangularND(userDefinedRectangular, (UDMRectangularNDHandle) v5);
                    break;

                case UserDefinedFastener userDefinedFastener:
                    UpdateUDMFastener(userDefinedFastener, (UDMFastenerHandle) v5);
                    break;

                case UserDefinedInsulation userDefinedInsulation:
                    UpdateUDMInsulation(userDefinedInsulation, (UDMInsulationHandle) v5);
                    break;

                case UserDefinedSheet userDefinedSheet:
                    UpdateUDMSheet(userDefinedSheet, (UDMSheetHandle) v5);
                    break;

                case UserDefinedStrip userDefinedStrip:
                    UpdateUDMStripBracing(userDefinedStrip, (UDMStripBracingHandle) v5);
                    break;

                case UserDefinedMaterial userDefinedMaterial:
                    UpdateGenericMaterial(userDefinedMaterial, (GenericMaterialHandle) v5);
                    break;
            }
        }

        /// <summary>
        /// Rewrites the name, description and obsolete flag, then replaces the whole property list
        /// with values converted from the entity.
        /// </summary>
        public static void UpdateGenericMaterial(UserDefinedMaterial v4, GenericMaterialHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;
            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));
        }

        /// <summary>
        /// Copies the naming fields, alias and member keys. MaterialKeys receives a deferred
        /// projection of HybridMembers that is evaluated whenever it is enumerated.
        /// </summary>
        public static void UpdateHybrid(AlternateLumber v4, HybridHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;
            v5.Alias = v4.Alias;
            v5.MaterialKeys = v4.HybridMembers.Select(m => m.Key);
        }

        /// <summary>
        /// Copies the naming fields, undersize values, size and parent key. TreatmentType,
        /// TreatmentCode, IsCambered, CamberRadius and MaxLength are set only when OddSize first
        /// creates a handle. ParentLumber must be non-null here as well.
        /// </summary>
        public static void UpdateOddSize(OddSizeLumber v4, OddSizeHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;
            v5.Alias = v4.Alias;
            v5.DepthUndersize = v4.DepthUndersize;
            v5.NominalDepthUndersize = v4.NominalDepthUndersize;
            v5.NominalWidthUndersize = v4.NominalWidthUndersize;
            v5.ParentLumberKey = new MaterialKey(v4.ParentLumber.MaterialCategoriesId, v4.ParentLumberId);
            v5.Size = v4.Size;
            v5.WidthUndersize = v4.WidthUndersize;
        }

        /// <summary>
        /// Overwrites the shared fields, replaces the property list, then copies the shape values.
        /// MaxLength is set only when UDMIShapeEWP first creates the handle.
        /// </summary>
        public static void UpdateUDMIShapeEWP(UserDefinedIShapeEWP v4, UDMIShapeEWPHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.FlangeDepth = v4.FlangeDepth;
            v5.Grade = v4.Grade;
            v5.ManufactureDepth = v4.ManufactureDepth;
            v5.ManufactureWidth = v4.ManufactureWidth;
            v5.Treatment = v4.Treatment;
            v5.WebThickness = v4.WebThickness;
            // The entity's MassPerUnitLength goes to the handle's MassPerLength.
            v5.MassPerLength = v4.MassPerUnitLength;
            v5.Series = v4.Series;
        }

        /// <summary>
        /// The entity's Depth and Width go to the handle's ManufactureDepth and ManufactureWidth,
        /// and no Series is copied. MaxLength stays as it was at creation.
        /// </summary>
        public static void UpdateUDMIShapeND(UserDefinedIShape v4, UDMIShapeNDHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.FlangeDepth = v4.FlangeDepth;
            v5.Grade = v4.Grade;
            v5.ManufactureDepth = v4.Depth;
            v5.ManufactureWidth = v4.Width;
            v5.Treatment = v4.Treatment;
            v5.WebThickness = v4.WebThickness;
            v5.MassPerLength = v4.MassPerUnitLength;
        }

        /// <summary>
        /// Same field mapping as the I-shape update: Depth and Width go to ManufactureDepth and
        /// ManufactureWidth.
        /// </summary>
        public static void UpdateUDMCShape(UserDefinedCShape v4, UDMCShapeHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.FlangeDepth = v4.FlangeDepth;
            v5.Grade = v4.Grade;
            v5.ManufactureDepth = v4.Depth;
            v5.ManufactureWidth = v4.Width;
            v5.Treatment = v4.Treatment;
            v5.WebThickness = v4.WebThickness;
            v5.MassPerLength = v4.MassPerUnitLength;
        }

        /// <summary>
        /// Same field mapping as the C-shape update, applied to a T-shape handle.
        /// </summary>
        public static void UpdateUDMTShape(UserDefinedTShape v4, UDMTShapeHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.FlangeDepth = v4.FlangeDepth;
            v5.Grade = v4.Grade;
            v5.ManufactureDepth = v4.Depth;
            v5.ManufactureWidth = v4.Width;
            v5.Treatment = v4.Treatment;
            v5.WebThickness = v4.WebThickness;
            v5.MassPerLength = v4.MassPerUnitLength;
        }

        /// <summary>
        /// Sets the name before description and obsolete flag, then replaces the properties and
        /// copies every receptacle dimension and the weight.
        /// </summary>
        internal static void UpdateUDMReceptacle(UserDefinedReceptacle v4, UDMReceptacleHandle v5) {
            v5.OriginalName = v4.OriginalName;
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            v5.Shape = v4.Shape;
            v5.Length = v4.Length;
            v5.Width = v4.Width;
            v5.Depth = v4.Depth;
            v5.Diameter = v4.Diameter;
            v5.Weight = v4.Weight;
        }

        /// <summary>
        /// Depth and Width go to ActualDepth and ActualWidth, and Weight goes to MassPerLength.
        /// DesignUsage is cast numerically. CanBeRotated and MaxLength are left as they were at
        /// creation.
        /// </summary>
        public static void UpdateUDMRectangularEWP(UserDefinedRectangularEWP v4, UDMRectangularEWPHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.ActualDepth = v4.Depth;
            v5.ActualWidth = v4.Width;
            v5.Condition = v4.Condition;
            v5.Grade = v4.Grade;
            v5.Size = v4.Size;
            v5.Treatment = v4.Treatment;
            v5.DesignUsage = (LormeNix.Materials.Common.DesignUsageTypes)v4.DesignUsage;
            v5.Series = v4.Series;
            v5.MassPerLength = v4.Weight;
        }

        /// <summary>
        /// Same actual-size mapping as the EWP update, plus the nominal depth and width.
        /// CanBeRotated and MaxLength keep their creation values.
        /// </summary>
        public static void UpdateUDMRectangularND(UserDefinedRectangular v4, UDMRectangularNDHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.ActualDepth = v4.Depth;
            v5.ActualWidth = v4.Width;
            v5.Condition = v4.Condition;
            v5.Grade = v4.Grade;
            v5.Size = v4.Size;
            v5.Treatment = v4.Treatment;
            v5.NominalDepth = v4.NominalDepth;
            v5.NominalWidth = v4.NominalWidth;
            v5.MassPerLength = v4.Weight;
        }

        /// <summary>
        /// Species goes to SpeciesAbbr and Weight to MassPerLength. The design depth, design width
        /// and DesignUsage are copied as well. CanBeRotated and MaxLength keep their creation
        /// values.
        /// </summary>
        public static void UpdateUDMRectangularTimber(UserDefinedLumber v4, UDMRectangularTimberHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.ActualDepth = v4.Depth;
            v5.ActualWidth = v4.Width;
            v5.Condition = v4.Condition;
            v5.Grade = v4.Grade;
            v5.Size = v4.Size;
            v5.Treatment = v4.Treatment;
            v5.DesignDepth = v4.DesignDepth;
            v5.DesignUsage = (LormeNix.Materials.Common.DesignUsageTypes)v4.DesignUsage;
            v5.DesignWidth = v4.DesignWidth;
            v5.NominalDepth = v4.NominalDepth;
            v5.NominalWidth = v4.NominalWidth;
            v5.SpeciesAbbr = v4.Species;
            v5.MassPerLength = v4.Weight;
        }

        /// <summary>
        /// Beyond the shared fields and properties, only diameter, length and weight are rewritten.
        /// </summary>
        public static void UpdateUDMFastener(UserDefinedFastener v4, UDMFastenerHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.Diameter = v4.Diameter;
            v5.Length = v4.Length;
            v5.Weight = v4.Weight;
        }

        /// <summary>
        /// MassPerUnitArea goes to MassPerArea. Coverage, length, thickness and width are copied
        /// directly.
        /// </summary>
        public static void UpdateUDMInsulation(UserDefinedInsulation v4, UDMInsulationHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.Coverage = v4.Coverage;
            v5.Length = v4.Length;
            v5.Thickness = v4.Thickness;
            v5.MassPerArea = v4.MassPerUnitArea;
            v5.Width = v4.Width;
        }

        /// <summary>
        /// ProductType is converted numerically as in UDMSheet, and MassPerUnitArea goes to
        /// MassPerArea.
        /// </summary>
        public static void UpdateUDMSheet(UserDefinedSheet v4, UDMSheetHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.Grade = v4.Grade;
            v5.Length = v4.Length;
            v5.ProductType = (LormeNix.Materials.Common.SheetProductType)v4.ProductType;
            v5.Thickness = v4.Thickness;
            v5.MassPerArea = v4.MassPerUnitArea;
            v5.Width = v4.Width;
        }

        /// <summary>
        /// MassPerUnitLength goes to MassPerLength. Grade, thickness and width are copied directly.
        /// </summary>
        public static void UpdateUDMStripBracing(UserDefinedStrip v4, UDMStripBracingHandle v5)
        {
            v5.Description = v4.Description;
            v5.IsObsolete = v4.IsObsolete;
            v5.OriginalName = v4.OriginalName;

            // Update entity
            v5.Properties.Replace(PropertyValues(v4.MaterialPropertyValues.Cast<MaterialPropertyValue>()));

            // Update model
            v5.Grade = v4.Grade;
            v5.Thickness = v4.Thickness;
            v5.MassPerLength = v4.MassPerUnitLength;
            v5.Width = v4.Width;
        }

        #endregion Conversion Methods
    }
}
