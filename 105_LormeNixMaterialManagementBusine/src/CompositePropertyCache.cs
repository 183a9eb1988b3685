/*
 * Holds every composite property type model in one dictionary keyed by id. The dictionary is built
 * from the data handle's composite property type collection on first access through Table, dropped
 * by Clear, and rebuilt on the next access. Lookups by id or by handle add a model on a miss
 * instead of returning null, and Insert adds a model with a new handle built from a
 * MaterialProperty. The cache also enumerates all models and checks whether a name is taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;


namespace LormeNix.MaterialManagement.BusinessModel
{
    public class CompositePropertyCache : IEnumerable<CompositePropertyModel>
    {
        readonly DataModel _dataModel;

        Dictionary<Guid, CompositePropertyModel> _table;

        internal Dictionary<Guid, CompositePropertyModel> Table
        {
            get
            {
                if (_table == null)
                {
                    // Every handle becomes a model bound to it; ToDictionary throws if two handles
                    // share an id.
                    _table = _dataModel.DataHandle.CompositePropertyTypeCollection.ToDictionary(
                        h => h.Id,
                        h => new CompositePropertyModel(h, _dataModel)
                    );
                }

                return _table;
            }
        }

        public CompositePropertyModel this[Guid key]
        {
            get
            {
                CompositePropertyModel _value;

                if (!(Table.TryGetValue(key, out _value)))
                {
                    // An id-only model is unbound and looks up its handle when first read.
                    _value = new CompositePropertyModel(key, _dataModel);
                    // _table is non-null here because the Table read just above built it.
                    _table.Add(key, _value);
                }

                return _value;
            }
        }

        public CompositePropertyModel this[CompositePropertyTypeHandle handle]
        {
            get
            {
                CompositePropertyModel _value;

                if (!(Table.TryGetValue(handle.Id, out _value)))
                {
                    _value = new CompositePropertyModel(handle, _dataModel);
                    _table.Add(handle.Id, _value);
                }

                return _value;
            }
        }


        internal CompositePropertyCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _table = null;
        }

        internal void Clear()
        {
            _table = null;
        }

        public CompositePropertyModel Insert(MaterialProperty entity)
        {
            CompositePropertyModel _value;

            // An existing model is returned unchanged and the given entity is ignored.
            if (!(Table.TryGetValue(entity.Id, out _value)))
            {
                // The handle is built from the entity's id, name and description and is bound to
                // the new model.
                CompositePropertyTypeHandle _handle = new CompositePropertyTypeHandle(entity.Id, entity.Name, entity.Description); 
                _value = new CompositePropertyModel(entity, _handle, _dataModel);
                _table.Add(entity.Id, _value);
            }

            return _value;
        }


        public IEnumerable<Guid> GetIdsByParent(Guid parentId)
        {
            // Returns the id of every model in the table.
            return Table.Values.Select(p => p.Id);
        }

        public bool IsNameUnique(string name, Guid id)
        {
            // The comparison is exact and case-sensitive. The property with the given id is
            // excluded, so keeping a property's own name passes.
            return !(Table.Values.Any(p => ((p.Id != id) && (p.Name == name)) ));
        }


        #region IEnumerable<CompositePropertyModel> Members

        public IEnumerator<CompositePropertyModel> GetEnumerator()
        {
            // Enumeration goes through Table, so it builds the dictionary if Clear dropped it.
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
