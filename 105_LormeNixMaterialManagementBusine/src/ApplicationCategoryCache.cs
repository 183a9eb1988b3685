/*
 * Caches ApplicationCategoryModel objects by id over the data handle's application category
 * collection. The table is built lazily on first use and dropped by Clear, so the next access
 * rebuilds it from that collection. Indexers and Insert add models to the same table, while the
 * tree queries (children, top-level categories) and enumeration read its values. The material
 * queries walk the shared DataModel's material category and material caches to relate application
 * categories to materials.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;
using ApplicationCategory = LormeNix.MaterialManagement.BusinessEntities.ApplicationCategory;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class ApplicationCategoryCache : IEnumerable<ApplicationCategoryModel>
    {
        private readonly DataModel _dataModel;
        private Dictionary<System.Guid, ApplicationCategoryModel> _table;

        /// <summary>
        /// Built on first access with one model per handle. After Clear it is rebuilt from the
        /// collection alone, so models not backed by a handle in that collection are dropped.
        /// </summary>
        internal Dictionary<System.Guid, ApplicationCategoryModel> Table
        {
            get
            {
                if (_table == null)
                {
                    _table = _dataModel.DataHandle.ApplicationCategoryCollection.ToDictionary(h => h.Id, h => new ApplicationCategoryModel(h, _dataModel));
                }
                return _table;
            }
        }

        public IEnumerable<System.Guid> IDs
        {
            // Reads ids straight from the data handle's collection rather than from Table, so it
            // neither builds the table nor lists models created for unknown keys.
            get { return _dataModel.DataHandle.ApplicationCategoryCollection.Select(a => a.Id); }
        }

        public ApplicationCategoryModel this[System.Guid key]
        {
            get
            {
                ApplicationCategoryModel model;
                // Going through Table first guarantees _table is non-null before the Add below. An
                // unknown id still yields a model, built from the id alone and cached so later
                // lookups return the same instance.
                if (!Table.TryGetValue(key, out model))
                {
                    model = new ApplicationCategoryModel(key, _dataModel);
                    _table.Add(key, model);
                }
                return model;
            }
        }

        public ApplicationCategoryModel this[ApplicationCategoryHandle handle]
        {
            get
            {
                ApplicationCategoryModel model;
                // Same pattern as the id indexer, but a miss builds the model from the supplied
                // handle.
                if (!Table.TryGetValue(handle.Id, out model))
                {
                    model = new ApplicationCategoryModel(handle, _dataModel);
                    _table.Add(handle.Id, model);
                }
                return model;
            }
        }

        internal ApplicationCategoryCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _table = null;
        }

        internal void Clear()
        {
            _table = null;
        }

        /// <summary>
        /// Iterator method, so nothing runs until it is enumerated. It yields valid materials whose
        /// valid material category's application group contains appCatId but whose own application
        /// group does not.
        /// </summary>
        public IEnumerable<MaterialModel> GetExcludedMaterials(System.Guid appCatId)
        {
            foreach (MaterialCategoryModel matCat in _dataModel.MaterialCategoryCache)
            {
                if (matCat.IsValid && matCat.Handle.ApplicationGroup.Contains(appCatId))
                {
                    foreach (MaterialModel mat in _dataModel.MaterialCache.GetByMaterialCategory(matCat))
                    {
                        if (mat.IsValid && !mat.MaterialHandle.ApplicationGroup.Contains(appCatId))
                            yield return mat;
                    }
                }
            }
        }

        public IEnumerable<System.Guid> GetApplicationCategoryIdsForMaterialCategory(System.Guid matCatId)
        {
            // The MaterialCategoryCache indexer can return a model for an unknown id, so validity
            // is checked before its handle is read; an invalid category gives an empty sequence.
            MaterialCategoryModel dataSet = _dataModel.MaterialCategoryCache[matCatId];

            if (!dataSet.IsValid)
                return Enumerable.Empty<System.Guid>();

            return dataSet.Handle.ApplicationGroup.Applications;
        }

        public ApplicationCategoryModel Insert(ApplicationCategory entity)
        {
            ApplicationCategoryModel model;

            // An existing entry is returned unchanged; the entity's fields are not applied to it.
            if (!Table.TryGetValue(entity.Id, out model))
            {
                // A missing parent or substitution id becomes Guid.Empty, which
                // GetParentApplicationCategories treats as top level.
                Guid parentApplicationCategoryID = entity.ParentApplicationCategoryId.HasValue ? entity.ParentApplicationCategoryId.GetValueOrDefault() : Guid.Empty;

                Guid substitutionCategoryID = entity.SubstitutionCategoriesId.HasValue ? entity.SubstitutionCategoriesId.GetValueOrDefault() : Guid.Empty;


                ApplicationCategoryHandle handle = new ApplicationCategoryHandle(
                        entity.Id, entity.Name, entity.Description,
                        entity.Note, entity.IsUserDefined, parentApplicationCategoryID, substitutionCategoryID,
                        (byte)entity.SortPropertyEnum);

                model = new ApplicationCategoryModel(entity, handle, _dataModel);
                _table.Add(entity.Id, model);
            }
            return model;
        }

        public bool HasChildren(System.Guid appCatId)
        {
            // Scans every table value, including invalid models that the enumerator hides.
            return Table.Values.Any(a => a.ParentApplicationCategoryID == appCatId);
        }

        public IEnumerable<ApplicationCategoryModel> GetChildren(System.Guid appCatId)
        {
            // Deferred: the filter runs over the table's values only when enumerated, and adding
            // to the table during that enumeration makes the dictionary throw.
            return Table.Values.Where(a => a.ParentApplicationCategoryID == appCatId);
        }

        public IEnumerable<ApplicationCategoryModel> GetParentApplicationCategories()
        {
            return Table.Values.Where(a => a.ParentApplicationCategoryID == Guid.Empty);
        }

        public ApplicationCategoryModel GetApplicationCategory(ApplicationCategoryEnum appCatEnum)
        {
            // Guid.Empty means the enum has no mapped id. A fresh model is returned for it and not
            // cached, so no empty key enters the table.
            System.Guid id = AppCatEnumID.Lookup(appCatEnum);

            if (id == Guid.Empty)
                return new ApplicationCategoryModel(id, _dataModel);

            return this[id];
        }

        public IEnumerable<ApplicationCategoryEnum> GetApplicationCategoryTypes(ApplicationCategoryHandle applicationCategory)
        {
            // Both overloads ask AppCatEnumID for the enum values mapped to the category id.
            return AppCatEnumID.Lookup(applicationCategory.Id);
        }

        public IEnumerable<ApplicationCategoryEnum> GetApplicationCategoryTypes(Guid appCatId)
        {
            return AppCatEnumID.Lookup(appCatId);
        }

        #region IEnumerable Implement

        public IEnumerator<ApplicationCategoryModel> GetEnumerator()
        {
            // Only valid models are enumerated, though invalid ones stay in the table and still
            // count in HasChildren and GetChildren.
            return Table.Values.Where(ac => ac.IsValid).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
