using System;
using System.Collections.Generic;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel.Cache;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Implements a cache for BsModel.  Facility.
    /// </summary>
    public class FacilityCache
    {
        private readonly DataModel _dataModel;
        /// <summary>
        /// Created empty. Models are added only through the indexers and are never loaded in bulk.
        /// </summary>
        private Dictionary<Guid, FacilityModel> _table;

        #region Properties

        /// <summary>
        /// Gets the parent data model.
        /// </summary>
        internal DataModel Parent
        {
            get { return _dataModel; }
        }

        /// <summary>
        /// Gets the <see cref="FacilityModel"/> with the specified id.
        /// </summary>
        public FacilityModel this[Guid id]
        {
            get
            {
                // An unknown id still gets a model. Its IsValid is false if the data handle has no
                // such facility.
                if (!_table.TryGetValue(id, out var item))
                {
                    item = new FacilityModel(id, _dataModel);
                    _table.Add(id, item);
                }
                return item;
            }
        }

        /// <summary>
        /// Gets the <see cref="FacilityModel"/> with the specified entity.
        /// </summary>
        public FacilityModel this[IOrganization entity]
        {
            get
            {
                // An existing model wins. The given entity is ignored when the id is already
                // cached.
                if (!_table.TryGetValue(entity.Id, out var item))
                {
                    item = new FacilityModel(entity, _dataModel);
                    _table.Add(entity.Id, item);
                }
                return item;
            }
        }

        /// <summary>
        /// Gets the <see cref="FacilityModel"/> with the specified provider.
        /// </summary>
        public FacilityModel this[FacilityHandle handle]
        {
            get
            {
                // As above, a cached model is returned and the given handle is not stored in it.
                if (!_table.TryGetValue(handle.Id, out var item))
                {
                    item = new FacilityModel(handle, _dataModel);
                    _table.Add(handle.Id, item);
                }
                return item;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FacilityCache"/> class.
        /// </summary>
        public FacilityCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _table = new Dictionary<Guid, FacilityModel>();
        }

        #endregion Constructors

        /// <summary>
        /// 	<para>Clears the cache.</para>
        /// </summary>
        public void Clear()
        {
            // Each model is cleared first so outside references reload. The table itself is then
            // emptied.
            foreach (var item in _table.Values)
            {
                item.Clear();
            }
            _table.Clear();
        }
    }


}
