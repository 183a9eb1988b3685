using System;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Materials.ModelAccess;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Represents facility side of Cache
    /// </summary>
    public class FacilityModel
    {
        private readonly Guid _id;
        /// <summary>
        /// A single lookup per load. After it, a null handle stays null until Clear.
        /// </summary>
        private bool _refreshHandle;
        private readonly DataModel _parent;
        private IOrganization _entity;
        private FacilityHandle _handle;

        #region Properties

        /// <summary>
        /// Gets the unique id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets whether model is valid (entity may have been deleted).
        /// </summary>
        public bool IsValid
        {
            get { return Handle != null; }
        }

        /// <summary>
        /// Gets the parent data model.
        /// </summary>
        internal DataModel Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        internal IOrganization Entity
        {
            get
            {
                if (_entity == null)
                {
                    // The entity is fetched only for a facility that the data handle knows about.
                    if (!IsValid)
                        return null;

                    var managerBC = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
                    // Loaded through the organization manager by id, and cached until Clear.
                    _entity = managerBC.Get(_id, null, false);
                }
                return _entity;
            }
        }

        /// <summary>
        /// Gets the handle.
        /// </summary>
        internal FacilityHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    _refreshHandle = false;
                    _handle = _parent.DataHandle.FindFacility(_id);
                }
                return _handle;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FacilityModel"/> class.
        /// </summary>
        internal FacilityModel(Guid id, DataModel parent)
        {
            _id = id;
            _parent = parent;
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        internal FacilityModel(IOrganization entity, DataModel parent)
        {
            _id = entity.Id;
            _parent = parent;
            _entity = entity;
            _handle = null;
            // A handle is still looked up later, so IsValid depends on the data handle and not on
            // the entity given here.
            _refreshHandle = true;
        }

        internal FacilityModel(FacilityHandle handle, DataModel parent)
        {
            _id = handle.Id;
            _parent = parent;
            _entity = null;
            _handle = handle;
            _refreshHandle = false;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Clears the cache.
        /// </summary>
        internal void Clear()
        {
            _entity = null;
            _handle = null;
            // Forces a new lookup on the next Handle read, and a new entity fetch after that.
            _refreshHandle = true;
        }

        #endregion Methods
    }
}
