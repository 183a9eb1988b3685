using LormeNix.Common.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Implements model of effective date.
    /// </summary>
    public class CostEffectiveDateModel
    {
        private readonly EffectiveDateKey _key;
        private bool _refreshHandle;
        private readonly Guid _idMaterialCostCategory;
        private readonly MaterialCostCategoryModel _parent;
        private CostEffectiveDate _entity;
        private EffectiveDateHandle _handle;
        /// <summary>
        /// Holds the last date read from a handle, or today when there is no handle.
        /// </summary>
        private DateTime _dateTime;
        
        #region Properties

        /// <summary>
        /// Gets the key.
        /// </summary>
        public EffectiveDateKey Key
        {
            get { return _key; }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public Guid Id
        {
            get { return _key.EntityID; }
        }

        /// <summary>
        /// Gets whether item is valid within the cache.
        /// </summary>
        /// <remarks>
        /// Item may have been deleted.
        /// </remarks>
        public bool IsValid
        {
            get { return Handle != null; }
        }

        /// <summary>
        /// Gets the identifier of the materilal cost category parent.
        /// </summary>
        public Guid MaterialCostCategoryID
        {
            get { return _idMaterialCostCategory; }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        internal MaterialCostCategoryModel Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets the cost effective date entity.
        /// </summary>
        public CostEffectiveDate Entity
        {
            get
            {
                // The entity is built once and then cached. An invalid item yields null and
                // nothing is cached.
                if (_entity == null)
                {
                    if (!IsValid)
                        return null;

                    CreateCostEffectiveDate();
                }
                return _entity;
            }
        }

        #endregion Properties

        #region Internal properties

        /// <summary>
        /// Gets the data handle.
        /// </summary>
        public EffectiveDateHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // The flag is cleared before the parent check, so a lookup made while the
                    // parent is invalid is not retried until Clear.
                    _refreshHandle = false;
                    if (!_parent.IsValid)
                        return null;

                    // The handle is found by id in the parent's own collection, not through the
                    // data handle.
                    _handle = _parent.Handle.EffectiveDateCollection.Find(Id);

                    if (_handle != null)
                    {
                        // The date is updated only when a handle is found. Otherwise it keeps the
                        // constructor value, today.
                        _dateTime = _handle.DateTime;
                    }
                }
                return _handle;
            }
        }

        /// <summary>
        /// Gets the date time.
        /// </summary>
        /// <value>
        /// The date time.
        /// </value>
        public DateTime DateTime
        {
            get
            {
                // Going through Handle loads the handle and its date when needed.
                var handle = Handle;
                return _dateTime;
            }
        }

        #endregion Internal properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CostEffectiveDateModel"/> class.
        /// </summary>
        internal CostEffectiveDateModel(EffectiveDateKey key, MaterialCostCategoryModel parent)
        {
            _key = key;
            _idMaterialCostCategory = parent.Id;
            _parent = parent;
            _entity = null;
            _handle = null;
            _refreshHandle = true;
            // Today is a placeholder until the handle is loaded, and is local time, unlike the UTC
            // date used in the cache.
            _dateTime = DateTime.Today;
        }

        internal CostEffectiveDateModel(CostEffectiveDate entity, EffectiveDateHandle handle, MaterialCostCategoryModel parent)
        {
            _key = new EffectiveDateKey(parent.Key, entity.Id);
            _idMaterialCostCategory = parent.Id;
            _parent = parent;
            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
            // The date comes from the entity, not from the handle given alongside it.
            _dateTime = _entity.EffectiveDate;
        }

        internal CostEffectiveDateModel(EffectiveDateHandle handle, MaterialCostCategoryModel parent)
        {
            _key = new EffectiveDateKey(parent.Key, handle.Id);
            _idMaterialCostCategory = parent.Id;
            _parent = parent;
            _entity = null;
            _handle = handle;
            _refreshHandle = false;
            _dateTime = _handle.DateTime;
        }

        #endregion Constructors

        #region Methods internal

        /// <summary>
        /// Clears the cache.
        /// </summary>
        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;
            // Resets to today, so a cleared item reports today's date until it is reloaded.
            _dateTime = DateTime.Today;
        }

        #endregion Methods internal

        #region Methods private

        private void CreateCostEffectiveDate()
        {
            // invlaidate before recreating
            _entity = null;

            // Going through Handle may load the handle. No entity is made without one.
            var handle = Handle;
            if (handle == null)
                return;

            if (!_parent.IsValid)
                return;

            _entity = new CostEffectiveDate(Id,
                                            _parent.Id,
                                            DateTime,
                                            Timestamp.Empty);

            // Links the parent entity and marks the entity as fully loaded before the costs are
            // filled in.
            _entity.MaterialCostCategory = _parent.Entity;
            _entity.ShallowLoaded = false;
            // Uses the shared DataModel instance, not the parent's data model, to load the costs
            // for this date.
            DataModel.Instance.MaterialCostCache.GetMaterialCosts(this);
        }

        #endregion Methods private
    }
}
