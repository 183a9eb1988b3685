/*
 * Caches MaterialPropertyModel objects by property id. The table is built lazily from every
 * property type handle in the data handle and dropped as a whole by Clear. The indexers create and
 * store a model for any id or handle that is not found, so a read never returns null, and Insert
 * builds a new handle only for an unknown id. Enumeration goes over the cached models.
 */
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class MaterialPropertyCache:IEnumerable<MaterialPropertyModel>
    {
        #region Fields

        private readonly DataModel _dataModel;
        private Dictionary<Guid, MaterialPropertyModel> _table;

        #endregion

        #region Properties

        /// <summary>
        /// Rebuilds the dictionary from PropertyTypeCollection whenever _table is null, which
        /// happens at construction and after Clear. ToDictionary throws if two handles share an id.
        /// </summary>
        internal Dictionary<Guid, MaterialPropertyModel> Table
        {
            get
            {
                if (_table==null)
                {
                    _table = _dataModel.DataHandle.PropertyTypeCollection.ToDictionary(h=>h.Id, h=>new MaterialPropertyModel(h, _dataModel));
                }

                return _table;
            }
        }

        public MaterialPropertyModel this[Guid key]
        {
            get
            {
                MaterialPropertyModel model;
                // Reading Table first guarantees _table is filled, so the Add below goes into the
                // same dictionary. An unknown id gets a model that looks its handle up later.
                if (!Table.TryGetValue(key, out model))
                {
                    model = new MaterialPropertyModel(key, _dataModel);
                    _table.Add(key, model);
                }
                return model;
            }
        }

        /// <summary>
        /// Unlike the Guid indexer, a miss here wraps the given handle, so the new model is valid
        /// at once.
        /// </summary>
        public MaterialPropertyModel this[PropertyTypeHandle handle]
        {
            get
            {
                MaterialPropertyModel model;
                if (!Table.TryGetValue(handle.Id, out model))
                {
                    model = new MaterialPropertyModel(handle, _dataModel);
                    _table.Add(handle.Id, model);
                }
                return model;
            }
        }

        #endregion

        #region Constructor

        internal MaterialPropertyCache(DataModel dataModel)
        {
            _dataModel = dataModel;

            _table = null;
        }

        #endregion

        #region Methods

        internal void Clear()
        {
            _table = null;
        }

        /// <summary>
        /// An id that is already cached returns the existing model unchanged, without an error and
        /// without applying the entity's values. A missing measurement type is stored as 0. The new
        /// handle is held only by the model; this method adds it to no collection.
        /// </summary>
        public MaterialPropertyModel Insert(BusinessEntities.MaterialProperty entity)
        {
            MaterialPropertyModel model;
            if (!Table.TryGetValue(entity.Id, out model))
            {
                var measurementType = entity.MeasurementType.HasValue?(short)entity.MeasurementType.Value: (short)0;

                var handle = new PropertyTypeHandle(entity.Id
                                                    , entity.Name
                                                    , entity.Description
                                                    , entity.IsUserDefined
                                                    , (LormeNix.Materials.Model.DataTypeEnum)entity.DataType
                                                    , measurementType
                                                    , entity.EnumTypeName);

                model = new MaterialPropertyModel(entity, handle, _dataModel);
                _table.Add(entity.Id, model);
            }

            return model;
        }

        public IEnumerable<Guid> GetIdsByParent(Guid parentId)
        {
            return Table.Values.Select(p => p.Id);
        }

        /// <summary>
        /// Returns true when no other cached property has exactly this name. The comparison is
        /// ordinal and case-sensitive, and the property with the given id is skipped so it can keep
        /// its own name.
        /// </summary>
        public bool IsNameUnique(string name, Guid id)
        {
            return !Table.Values.Any(p => p.Id != id && p.Name == name);
        }

        #endregion

        #region IEnumerable<MaterialPropertyModel> Members

        public IEnumerator<MaterialPropertyModel> GetEnumerator()
        {
            return Table.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
