/*
 * Caches one OrganizationModel per organization id and creates it on first request from a bare id,
 * an IOrganization entity or a BusinessHandle. A model holds only its id and, lazily, the
 * organization entity, which it fetches through the organization manager the first time Entity is
 * read. Clear empties each model's entity before dropping the table, so models still held
 * elsewhere fetch their entity again.
 */
using System;
using System.Collections.Generic;

using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class OrganizationCache
    {
        private readonly DataModel _dataModel;
        private Dictionary<Guid, OrganizationModel> _table;

        internal DataModel Parent { get { return _dataModel; } }

        /// <summary>
        /// This lookup never fails: an unknown id always gets a new model, whether or not such an
        /// organization exists.
        /// </summary>
        public OrganizationModel this[Guid id]
        {
            get
            {
                OrganizationModel me;
                if (!_table.TryGetValue(id, out me))
                {
                    me = new OrganizationModel(id, _dataModel);
                    _table.Add(id, me);
                }
                return me;
            }
        }
        public OrganizationModel this[IOrganization entity]
        {
            get
            {
                OrganizationModel me;
                // The entity is stored only when the id is new. A model already in the cache keeps
                // its own entity, or fetches one later, and the passed entity is ignored.
                if (!_table.TryGetValue(entity.Id, out me))
                {
                    me = new OrganizationModel(entity, _dataModel);
                    _table.Add(entity.Id, me);
                }
                return me;
            }
        }
        public OrganizationModel this[BusinessHandle handle]
        {
            get
            {
                OrganizationModel me;
                if (!_table.TryGetValue(handle.Id, out me))
                {
                    me = new OrganizationModel(handle, _dataModel);
                    _table.Add(handle.Id, me);
                }
                return me;
            }
        }


        public OrganizationCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _table = new Dictionary<Guid, OrganizationModel>();
        }

        public void Clear()
        {
            foreach (OrganizationModel me in _table.Values)
                me.Clear();
            _table.Clear();
        }
    }

    public sealed class OrganizationModel
    {
        private readonly Guid _id;
        private readonly DataModel _parent;

        private IOrganization _entity;

        public Guid Id { get { return _id; } }
        
        internal DataModel Parent { get { return _parent; } }

        internal IOrganization Entity
        {
            get
            {
                if (_entity == null)
                {
                    // Fetched through the manager that ManagerBCMapper returns for Organization. A
                    // null result is not kept, so the next read asks the manager again.
                    var manager = ((OrganizationManagerBC)ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>());
                    _entity = manager.Get(_id);
                }
                return _entity;
            }
        }


        internal OrganizationModel(Guid id, DataModel parent)
        {
            _id = id;
            _parent = parent;
        }
        internal OrganizationModel(IOrganization entity, DataModel parent)
            : this(entity.Id, parent)
        {
            _entity = entity;
        }
        /// <summary>
        /// Only the handle's id is kept; the entity is fetched later on demand.
        /// </summary>
        internal OrganizationModel(BusinessHandle handle, DataModel parent)
            : this(handle.Id, parent)
        { }

        internal void Clear()
        {
            _entity = null;
        }
    }
}
