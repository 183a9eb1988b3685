/*
 * Wraps one quantity rounding-wastage scheme of a block: it finds the scheme's handle in the
 * block's quantity scheme collection and builds the business entity from it on demand.
 * Constructors either defer the handle search, take a known handle, or take both handle and
 * entity, and Clear returns the model to the deferred state. Building the entity also attaches the
 * block entity, passes the model to the quantity rule cache through Realize, and fills the list of
 * disabled application categories.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;

using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class QuantityConsumptionSchemeModel
    {
        private readonly MaterialSchemeKey _key;
        /// <summary>
        /// When set, _handle must be looked up again by Id in the parent block's collection on the
        /// next Handle read.
        /// </summary>
        private bool _refreshHandle;

        private readonly BlockModel _parent;
        private QuantityRoundingWastageScheme _entity;
        private QuantityConsumptionSchemeHandle _handle;

        public MaterialSchemeKey Key { get { return _key; } }

        public Guid Id { get { return _key.EntityID; } }

        public bool IsValid { get { return this.Handle != null; } }
        internal BlockModel Parent { get { return _parent; } }

        public QuantityRoundingWastageScheme Entity
        {
            get
            {
                if (_entity == null)
                {
                    // IsValid runs the handle search and leaves _handle filled for the builder,
                    // which reads the field directly.
                    if (!IsValid) return null;
                    CreateQuantityRoundingWastageScheme();
                }
                return _entity;
            }
        }
        public QuantityConsumptionSchemeHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    _refreshHandle = false;
                    // The flag is already off here, so an invalid block leaves the handle null
                    // until Clear sets the flag again.
                    if (!_parent.IsValid) return null;
                    _handle = _parent.Handle.QuantityConsumptionSchemeCollection.Find(Id);
                }
                return _handle;
            }
        }


        internal QuantityConsumptionSchemeModel(MaterialSchemeKey key, BlockModel parent)
        {
            _key = key;
            _parent = parent;

            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }
        internal QuantityConsumptionSchemeModel(QuantityRoundingWastageScheme entity, QuantityConsumptionSchemeHandle handle, BlockModel parent)
        {
            _key = new MaterialSchemeKey(parent.Id, SchemeType.QuantityWastage, handle.Id);
            _parent = parent;

            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
        }
        internal QuantityConsumptionSchemeModel(QuantityConsumptionSchemeHandle handle, BlockModel parent)
        {
            _key = new MaterialSchemeKey(parent.Id, SchemeType.QuantityWastage, handle.Id);
            _parent = parent;

            _entity = null;
            _handle = handle;
            _refreshHandle = false;
        }

        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        void CreateQuantityRoundingWastageScheme()
        {
            var handle = _handle;

            _entity = new QuantityRoundingWastageScheme(handle.Id, handle.Name, handle.Description, _parent.Id, handle.IsObsolete, Timestamp.Empty);
            _entity.ConfigurationBlock = _parent.Entity;

            // _entity is already set when the rule cache receives this model, so reading Entity
            // from there returns this entity and does not build another.
            DataModel.Instance.QuantityConsumptionRuleCache.Realize(this);

            // Each disabled application id on the handle is resolved through the
            // ApplicationCategoryCache of the DataModel singleton, and its entity is appended to
            // the scheme's list; an empty id list on the handle leaves the list unchanged.
            _entity.GetDisabledApplicationCategories().AddRange(handle.DisabledApplications.Select(appCatId => DataModel.Instance.ApplicationCategoryCache[appCatId].Entity));
        }
    }
}
