/*
 * Wraps one application category as a lazily built model over a data-handle record and a business
 * entity. The handle is found by id through the parent DataModel, and on first read its name,
 * parent, description and note are copied into fields that the plain properties return. The entity
 * is built on demand from the handle and linked to its parent category's entity, its applicable
 * material categories, its licensed application materials and its substitution category, all drawn
 * from the DataModel's caches. Clear resets everything so that the next Handle read looks the
 * record up again. A nested provider loads excluded materials into an entity once, when asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using ApplicationCategory = LormeNix.MaterialManagement.BusinessEntities.ApplicationCategory;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class ApplicationCategoryModel : ICategoryModel
    {
        /// <summary>
        /// The category id; Key and Id both return it.
        /// </summary>
        private readonly Guid _key;
        /// <summary>
        /// When true, the next Handle read does a fresh lookup; it is set by the key-only
        /// constructor and by Clear.
        /// </summary>
        private bool _refreshHandle;
        private readonly DataModel _parent;

        private ApplicationCategory _entity;
        private ApplicationCategoryHandle _handle;

        private string _name;
        private bool _isUserDefined;
        private Guid _parentAppCatID;
        private string _description;
        private string _note;

        /// <summary>
        /// Both lists are built on first read and dropped by Clear.
        /// </summary>
        private List<MaterialCategoryModel> _materialCategories;
        private List<MaterialModel> _materials;

        public Guid Key
        {
            get { return _key; }
        }

        public Guid Id
        {
            get { return _key; }
        }

        public bool IsValid
        {
            // Reading Handle here also triggers the lazy lookup and the field copy.
            get { return this.Handle != null; }
        }

        internal DataModel Parent
        {
            get { return _parent; }
        }

        public ApplicationCategory Entity
        {
            get
            {
                // The entity is built once; while the handle cannot be found, null is returned and
                // the build is tried again on the next read.
                if (_entity == null)
                {
                    if (!this.IsValid)
                    {
                        return null;
                    }
                    CreateApplicationCategory();
                }
                return _entity;
            }
        }
        
        public ApplicationCategoryHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // The flag is cleared before the lookup, so a failed Find leaves _handle null
                    // and is not repeated until Clear sets the flag again.
                    _refreshHandle = false;
                    _handle = _parent.DataHandle.ApplicationCategoryCollection.Find(Id);
                    // When the record is not found, the copied fields keep their current values,
                    // which are the constructor defaults after the key-only constructor or Clear.
                    if(_handle != null)
                    {
                        _name = _handle.Name;
                        _isUserDefined = _handle.IsUserDefined;
                        _parentAppCatID = _handle.Parent;
                        _description = _handle.Description;
                        _note = _handle.Note;
                    }
                }
                return _handle;
            }
        }

        public string Name
        {
            // With the key-only constructor this stays null until Handle or IsValid has been read.
            get { return _name; }
        }

        public bool IsUserDefined
        {
            get { return _isUserDefined; }
        }

        public Guid ParentApplicationCategoryID
        {
            get { return _parentAppCatID; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string Note
        {
            get { return _note; }
        }

		public string FullName
		{
			get
            {
                // Walks up the parent chain through the application category cache's table,
                // putting each ancestor's name and a backslash in front. For example, "Doors"
                // whose parent "Interior" has no parent gives "Interior\Doors". The walk stops at
                // an empty parent id or at an id not in the table.
                String fullname = _name;
                Guid guid = _parentAppCatID;
                while (guid != Guid.Empty)
                {
                    ApplicationCategoryModel model;
                    if (!_parent.ApplicationCategoryCache.Table.TryGetValue(guid, out model))
                    {
                        break;
                    }
                    fullname = model._name + @"\" + fullname;
                    guid = model._parentAppCatID;
                }
                return fullname;
			}
		}

        public MaterialListType Type
        {
            get { return MaterialListType.Application; }
        }
        
        public LormeNix.MaterialManagement.BusinessInterfaces.ICategory Category
        {
            get { return this.Entity; }
        }

        public IEnumerable<MaterialCategoryModel> MaterialCategories
        {
            get
            {
                if (_materialCategories != null)
                {
                    return _materialCategories;
                }

                // Nothing is cached when the handle is missing, so a later read after the record
                // appears computes the list.
                if (!this.IsValid)
                {
                    return Enumerable.Empty<MaterialCategoryModel>();
                }
                ApplicationCategoryHandle handle = this.Handle;
                // Reading IsValid above has already loaded the handle, so it is non-null here.
                if (handle.IsUserDefined)
                {
                    // All material categories are applicable for a user-defined category. 
                    _materialCategories = _parent.MaterialCategoryCache.ToList();
                }
                else
                {
                    Guid appCatId = handle.Id; 
                    // For a built-in category, keeps only valid material categories whose handle
                    // lists this category's id in its application group.
                    _materialCategories = _parent.MaterialCategoryCache.Where(mc => (mc.IsValid && mc.Handle.ApplicationGroup.Contains(appCatId))).ToList();
                }
                return _materialCategories;
            }
        }

        public IEnumerable<MaterialModel> Materials
        {
            get
            {
                if (_materials == null)
                {
                    _materials = new List<MaterialModel>();
                    // Materials are found per applicable material category, and each material id
                    // is paired with its category id to form the material cache key.
                    foreach (MaterialCategoryApplicationHandle mca in _handle.GetApplicationMaterials(this.MaterialCategories.Select(mc => mc.Id)))
                    {
						foreach(Guid materialId in mca.MaterialIDs)
						{
							MaterialKey key = new MaterialKey(mca.Id, materialId);
							MaterialModel material = _parent.MaterialCache[key];
								// Only valid, licensed materials are kept; the list stays cached
								// until Clear.
								if (material.IsValid && ManufacturerCache.IsMaterialLicensed(material.Entity))
                            {
                                _materials.Add(material);
                            }
						}
                    }
                }
                return _materials;
            }
   		}

        /// <summary>
        /// Key-only constructor: nothing is loaded, and the handle lookup waits for the first
        /// Handle read.
        /// </summary>
        internal ApplicationCategoryModel(Guid key, DataModel parent)
        {
            _key = key;
            _parent = parent;
            _entity = null;
            _handle = null;
            _refreshHandle = true;
            _name = null;
            _isUserDefined = false;
            _parentAppCatID = Guid.Empty;
            _description = String.Empty;
            _note = String.Empty;
            _materialCategories = null;
            _materials = null;
        }

        /// <summary>
        /// The name, user-defined flag and parent id come from the entity, with a null parent id
        /// becoming Guid.Empty, while the description and note come from the handle.
        /// </summary>
        internal ApplicationCategoryModel(ApplicationCategory entity, ApplicationCategoryHandle handle, DataModel parent)
        {
            _key = handle.Id;
            _parent = parent;
            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
            _name = entity.Name;
            _isUserDefined = entity.IsUserDefined;
            _parentAppCatID = (entity.ParentApplicationCategoryId.HasValue ? entity.ParentApplicationCategoryId.Value : Guid.Empty);
            _description = handle.Description;
            _note = handle.Note;
            _materialCategories = null;
            _materials = null;
        }

        /// <summary>
        /// Built from a handle alone; the entity is created later, on demand.
        /// </summary>
        internal ApplicationCategoryModel(ApplicationCategoryHandle handle, DataModel parent)
        {
            _key = handle.Id;
            _parent = parent;
            _entity = null;
            _handle = handle;
            _refreshHandle = false;
            _name = handle.Name;
            _isUserDefined = _handle.IsUserDefined;
            _parentAppCatID = _handle.Parent;
            _description = handle.Description;
            _note = handle.Note;
            _materialCategories = null;
            _materials = null;
        }

        /// <summary>
        /// Returns to the key-only state; the key and parent DataModel are kept, so the same cached
        /// instance reloads on its next use.
        /// </summary>
        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;
            _name = null;
            _isUserDefined = false;
            _parentAppCatID = Guid.Empty;
            _description = String.Empty;
            _note = String.Empty;
            _materialCategories = null;
            _materials = null;
        }

        private void CreateApplicationCategory()
        {
            ApplicationCategoryHandle appHandle = this.Handle;
            // The parent's entity comes from the cache, whose Entity getter builds ancestors
            // first, up the chain; a root category gets no parent link.
            if (appHandle.Parent != Guid.Empty)
            {
                ApplicationCategoryModel parentModel = _parent.ApplicationCategoryCache[appHandle.Parent];
                _entity = ExchangeChild(parentModel.Entity, appHandle);

            }
            else
            {
                _entity = ExchangeParent(appHandle);
            }
            // Only built-in categories get explicit material category links; a user-defined one
            // still uses all categories through MaterialCategories.
            if (!appHandle.IsUserDefined)
            {
                _entity.GetApplicationMaterialCategories().AddRange(MaterialCategories.Select(mc => mc.Entity));
            }
            // Excluded materials are not loaded here; the provider loads them later, keyed by this
            // entity's id.
            _entity.SetExcludedMaterialsProvider(new ExcludedMaterialsProvider(_entity.Id));
            foreach (MaterialCategoryApplicationHandle mca in appHandle.GetApplicationMaterials(this.MaterialCategories.Select(mc => mc.Id)))
            {
                List<ApplicationMaterial> appMats = new List<ApplicationMaterial>();
                foreach (Guid matId in mca.MaterialIDs)
                {
                    MaterialKey matKey = new MaterialKey(mca.Id, matId);
                    MaterialModel matModel = _parent.MaterialCache[matKey];
                    if (matModel.IsValid)
                    {
                        // Each link gets a fresh Guid id and an empty timestamp, and takes its
                        // material and category ids from the cache key.
                        ApplicationMaterial appMat = new ApplicationMaterial(Guid.NewGuid(), matKey.EntityID, _entity.Id, matKey.MaterialCategoryKey, LormeNix.Materials.Model.Timestamp.Empty);

                        // Intra links. Makes creation much quicker, and assures ManufacturerCache will get the right
                        // manufacturer when employed in a model created from this entity.
                        appMat.Material = matModel.Entity; // Double link.
                        appMat.ApplicationCategory = _entity; // Double link.

                        // Only add licensed materials.
                        if (ManufacturerCache.IsMaterialLicensed(appMat.Material))
                        {
                            appMats.Add(appMat);
                        }
                    }
                }
                // Added once per material category, after the validity and licence filtering.
                _entity.GetApplicationMaterials().AddRange(appMats);
            }
            if (_entity.SubstitutionCategoriesId.HasValue)
            {
                // The nullable id is cast directly, and the cache indexer supplies the
                // substitution category model.
                _entity.SubstitutionCategory = _parent.SubstitutionCategoryCache[(Guid)_entity.SubstitutionCategoriesId].Entity;
            }
        }

        /// <summary>
        /// When the parent has no parent.
        /// </summary>
        public static LormeNix.MaterialManagement.BusinessEntities.ApplicationCategory ExchangeParent(ApplicationCategoryHandle v5AppCat)
        {
            // A null handle gives null; otherwise the entity is built with null where a child
            // entity gets its parent's id and an empty timestamp.
            if (v5AppCat == null)
            {
                return null;
            }
            return new LormeNix.MaterialManagement.BusinessEntities.ApplicationCategory(v5AppCat.Id, v5AppCat.Name,
                v5AppCat.Description, v5AppCat.Note, v5AppCat.IsUserDefined, null, null,
                v5AppCat.SubstitutionCategoryId, (LormeNix.MaterialManagement.BusinessEntities.SortPropertyEnum)v5AppCat.SortType);
        }

        /// <summary>
        /// Truly 'ExchangeChild', where the parent object passed in will not be re-created.
        /// </summary>
        public static ApplicationCategory ExchangeChild(ApplicationCategory v4Parent, ApplicationCategoryHandle v5AppCat)
        {
            if (v5AppCat == null)
            {
                return null;
            }
            // The given parent entity is linked as it is, not rebuilt, and its id becomes the
            // parent id.
            return new LormeNix.MaterialManagement.BusinessEntities.ApplicationCategory(v5AppCat.Id, v5AppCat.Name,
                v5AppCat.Description, v5AppCat.Note, v5AppCat.IsUserDefined, v4Parent.Id,
                Timestamp.Empty, v5AppCat.SubstitutionCategoryId,
                (LormeNix.MaterialManagement.BusinessEntities.SortPropertyEnum)v5AppCat.SortType)
            {ParentApplicationCategory = v4Parent};
        }

        // For purposes of deletion
        public void Delete(ApplicationMaterial entity)
        {
            // Does nothing when the handle cannot be found.
            if(!IsValid)
            {
                return;
            }
            // Clears the handle's flag for this material under its material category; entity
            // objects already built are not changed here.
            Handle.ApplicationMaterials[entity.MaterialCategoriesID][entity.MaterialsID] = false;
        }

        #region IExcludedMaterialsProvider
        [Serializable]
        private class ExcludedMaterialsProvider : ApplicationCategory.IExcludedMaterialsProvider, ICloneable
        {
            private readonly Guid _applicationCategoryId;
            private bool _loaded;
            /// <summary>
            /// Each provider instance, clones included, gets its own lock object from this
            /// initializer.
            /// </summary>
            private readonly Object _thisLock = new Object();

            public ExcludedMaterialsProvider(Guid applicationCategoryId)
            {
                _applicationCategoryId = applicationCategoryId;
                _loaded = false;
            }
            public ExcludedMaterialsProvider(ExcludedMaterialsProvider excludedMaterialsProvider)
            {
                _applicationCategoryId = excludedMaterialsProvider._applicationCategoryId;
                _loaded = excludedMaterialsProvider._loaded;
            }

            /// <summary>
            /// Exclued Materials will be obtained with the ApplicationCategory's application materials as required.
            /// </summary>
            public void Realize(ApplicationCategory appCat, EntityCollection<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial> materials)
            {
                // The lock serializes Realize calls on this instance, so its excluded materials
                // are added at most once.
                lock (_thisLock) // Only allowing one access, loading can only happen once.
                {
                    if (!_loaded)
                    {
                        // The Select is deferred, so Any and the loop below each run the
                        // projection over the excluded materials.
                        var excMats = DataModel.Instance.ApplicationCategoryCache.GetExcludedMaterials(_applicationCategoryId).Select(a => a.Entity);
                        if (excMats.Any())
                        {
                            // Goal is to have the ApplicationMaterialCategory.Entity's (found in ApplicationCategory.Entity.ApplicationMaterialCategories) have ApplicationMaterial properly loaded for the life of the materials we will retrieve, since the material will be reference the object below.
                            foreach (var appMatCat in appCat.ApplicationMaterialCategories)
                            {
                                // Reading Materials on each application material category loads
                                // them before the excluded materials that reference them are
                                // added.
                                var appMat = appMatCat.Materials; // Don't remove - force loading.
                            }

                            foreach (LormeNix.MaterialManagement.BusinessEntities.Material material in excMats)
                            {
                                // Only add licensed materials.
                                if(ManufacturerCache.IsMaterialLicensed(material))
                                {
                                    materials.Add(material);
                                }
                            }
                        }
                        // Set even when nothing was excluded, so every later call does nothing.
                        _loaded = true;
                    }
                }
            }

            public object Clone()
            {
                // Copies the id and the loaded flag, so a clone of an already loaded provider will
                // not load again.
                return new ExcludedMaterialsProvider(this);
            }
        }

        #endregion
    }
}
