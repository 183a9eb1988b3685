/*
 * Holds ManufacturerModel instances keyed by Guid. The table is built lazily from the data
 * handle's manufacturer collection, and Clear drops it so the next access rebuilds it. The indexer
 * always returns a model and adds one for an unknown id, while Contains, Realize and enumeration
 * only read the table. Realize attaches a manufacturer entity to a proprietary material only when
 * that manufacturer is known and licensed, and IsMaterialLicensed then checks for that attached
 * entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class ManufacturerCache : IEnumerable<ManufacturerModel>
    {
        private readonly DataModel _dataModel;
        private Dictionary<Guid, ManufacturerModel> _table;
        internal DataModel Parent { get { return _dataModel; } }
        internal Dictionary<Guid, ManufacturerModel> Table
        {
            get
            {
                // Built on first access after construction or Clear; ToDictionary throws if two
                // handles share an Id.
                if (_table == null)
                {
                    _table = _dataModel.DataHandle.ManufacturerCollection.ToDictionary(h => h.Id,
                                                                                       h => new ManufacturerModel(h, _dataModel));
                }
                return _table;
            }
        }

        public ManufacturerModel this[Guid id]
        {
            get
            {
                ManufacturerModel returnValue;
                // An unknown id gets a model that resolves its handle later. It is stored so
                // repeated lookups return the same instance, and from then on it also appears in
                // enumeration and Contains.
                if (!Table.TryGetValue(id, out returnValue))
                {
                    returnValue = new ManufacturerModel(id, _dataModel);
                    _table.Add(id, returnValue);
                }
                return returnValue;
            }
        }

        internal ManufacturerCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _table = null;
        }

        internal void Clear()
        {
            _table = null;
        }

        public bool Contains(Guid id)
        {
            return Table.ContainsKey(id);
        }

        public void Realize(LormeNix.MaterialManagement.BusinessEntities.Material material)
        {
            var proprietaryMaterial = material as LormeNix.MaterialManagement.BusinessEntities.Materials.ProprietaryMaterial;
            if (proprietaryMaterial != null)
            {
                Guid id = proprietaryMaterial.ManufacturersId;
                ManufacturerModel manufacturerModel;
                // Uses TryGetValue rather than the indexer, so an unknown id adds nothing and
                // leaves Manufacturer unset, just as an unlicensed manufacturer does.
                if (Table.TryGetValue(id, out manufacturerModel) && manufacturerModel.IsLicensed)
                {
                    proprietaryMaterial.Manufacturer = manufacturerModel.Entity;
                }
            }
        }

        public static bool IsMaterialLicensed(LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct material)
        {
            LormeNix.MaterialManagement.BusinessEntities.Materials.ProprietaryMaterial proprietaryMaterial = material as LormeNix.MaterialManagement.BusinessEntities.Materials.ProprietaryMaterial;
            // Any product that is not a ProprietaryMaterial counts as licensed; a proprietary one
            // counts only once Realize has given it a Manufacturer.
            return proprietaryMaterial == null || proprietaryMaterial.Manufacturer != null;
        }

        public IEnumerator<ManufacturerModel> GetEnumerator()
        {
            return Table.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
