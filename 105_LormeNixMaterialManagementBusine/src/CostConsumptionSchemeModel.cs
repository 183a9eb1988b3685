using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using System;
using System.Data.SqlTypes;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Represents a pairing of a valueWastageScheme located in a configuration block with an entity target architect.
    /// </summary>
    public class CostConsumptionSchemeModel
    {
        #region Fields

        /// <summary>
        /// The configuration block key.
        /// </summary>
        private readonly MaterialSchemeKey _key;

        /// <summary>
        /// Flag used to signal refreshing the handle.
        /// </summary>
        private bool _refreshHandle;

        /// <summary>
        /// The parent model.
        /// </summary>
        private readonly BlockModel _parent;

        /// <summary>
        /// The entity.
        /// </summary>
        private CostWastageScheme _entity;

        /// <summary>
        /// The handle.
        /// </summary>
        private CostConsumptionSchemeHandle _handle;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the key.
        /// </summary>
        public MaterialSchemeKey Key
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
        /// Gets a value indicating whether this instance is value.
        /// </summary>
        /// <value><c>true</c> if this instance is value; otherwise, <c>false</c>.</value>
        public bool IsValid
        {
            // Validity depends on a handle being found; reading it may trigger the one-time
            // lookup.
            get { return Handle != null; }
        }

        /// <summary>
        /// Gets the parent model.
        /// </summary>
        /// <value>The parent model.</value>
        internal BlockModel Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets the CostConsumptionScheme in the entity data domain.
        /// </summary>
        public CostWastageScheme Entity
        {
            get
            {
                // Attempt to retrieve costConsumption scheme
                if (_entity == null)
                {
                    if (!IsValid)
                    {
                        return null;
                    }

                    // This is reached only when IsValid is true, so the handle field read inside
                    // is not null.
                    CreateCostWastageScheme();
                }

                return _entity;
            }
        }

        /// <summary>
        ///  Gets the costConsumption scheme in the material data domain.
        /// </summary>
        /// <value></value>
        public CostConsumptionSchemeHandle Handle
        {
            get
            {
                // Attempt to retrieve costConsumption scheme
                if (_refreshHandle)
                {
                    // The flag is cleared before the parent check, so an invalid parent leaves the
                    // handle null until Clear is called.
                    _refreshHandle = false;
                    if (!_parent.IsValid)
                    {
                        return null;
                    }

                    _handle = _parent.Handle.CostConsumptionSchemeCollection.Find(Id);
                }

                return _handle;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CostConsumptionSchemeModel"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="parent">The parent.</param>
        internal CostConsumptionSchemeModel(MaterialSchemeKey key, BlockModel parent)
        {
            _key = key;
            _parent = parent;
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CostConsumptionSchemeModel" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="handle">The handle.</param>
        /// <param name="parent">The parent model.</param>
        internal CostConsumptionSchemeModel(CostWastageScheme entity, CostConsumptionSchemeHandle handle, BlockModel parent)
            : this(new MaterialSchemeKey(parent.Id, SchemeType.CostWastage, handle.Id), parent)
        {
            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CostConsumptionSchemeModel" /> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="parent">The parent model.</param>
        internal CostConsumptionSchemeModel(CostConsumptionSchemeHandle handle, BlockModel parent)
            : this(new MaterialSchemeKey(parent.Id, SchemeType.CostWastage, handle.Id), parent)
        {
            _handle = handle;
            _refreshHandle = false;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Clears the members of this instance so that they will be recreated when needed.
        /// </summary>
        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        /// <summary>
        /// Creates the valueWastage scheme for this instance.
        /// </summary>
        private void CreateCostWastageScheme()
        {
            CostConsumptionSchemeHandle scheme = _handle;
            _entity = new CostWastageScheme(
                scheme.Id,
                scheme.Name,
                scheme.Description,
                _parent.Id,
                scheme.IsObsolete,
                (SqlBinary)Timestamp.Empty);

            // The block entity is attached before the rules are realized so the scheme entity is
            // complete when rules are added to it.
            _entity.ConfigurationBlock = _parent.Entity;

            // Realize the rules
            DataModel.Instance.CostConsumptionRuleCache.Realize(this);
        }

        #endregion Methods
    }

}
