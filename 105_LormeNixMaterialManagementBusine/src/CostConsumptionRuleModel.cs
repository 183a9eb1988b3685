using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using LormeNix.MaterialManagement.Resources;
using System;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Represents a pairing of a value consumption rule located in a configuration block with an entity object market architect.
    /// </summary>
    public class CostConsumptionRuleModel
    {
        #region Fields

        /// <summary>
        /// The configuration block key.
        /// </summary>
        private readonly MaterialRuleKey _key;

        /// <summary>
        /// Flag used to signal refreshing the handle.
        /// </summary>
        private bool _refreshHandle;

        /// <summary>
        /// The parent model.
        /// </summary>
        private readonly CostConsumptionSchemeModel _parent;

        /// <summary>
        /// The entity.
        /// </summary>
        private CostWastageRule _entity;

        /// <summary>
        /// The handle.
        /// </summary>
        private CostConsumptionRuleHandle _handle;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the key.
        /// </summary>
        public MaterialRuleKey Key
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
            // Validity depends only on whether a handle was found; reading it may trigger the
            // one-time handle lookup.
            get { return Handle != null; }
        }

        /// <summary>
        /// Gets the parent model.
        /// </summary>
        /// <value>The parent model.</value>
        internal CostConsumptionSchemeModel Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets the CostConsumptionRule in the entity data domain.
        /// </summary>
        public CostWastageRule Entity
        {
            get
            {
                // Attempt to retrieve value consumption rule
                if (_entity == null)
                {
                    if (!IsValid)
                    {
                        return null;
                    }

                    // The entity is built once and kept; later handle changes are not reflected
                    // until Clear is called.
                    _entity = CreateCostWastageRule(_parent.Id, Handle);
                }

                return _entity;
            }
        }

        /// <summary>
        ///  Gets the value consumption rule in the material data domain.
        /// </summary>
        /// <value></value>
        public CostConsumptionRuleHandle Handle
        {
            get
            {
                // Attempt to retrieve value consumption rule
                if (_refreshHandle)
                {
                    // The flag is cleared before the parent check, so if the parent is invalid now
                    // the handle stays null even after the parent becomes valid, until Clear is
                    // called.
                    _refreshHandle = false;
                    if (!_parent.IsValid)
                    {
                        return null;
                    }

                    // The result may be null when the id is not in the collection, which makes the
                    // model invalid.
                    _handle = _parent.Handle.CostConsumptionRuleCollection.Find(Id);
                }

                return _handle;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CostConsumptionRuleModel"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="parent">The parent.</param>
        internal CostConsumptionRuleModel(MaterialRuleKey key, CostConsumptionSchemeModel parent)
        {
            _key = key;
            _parent = parent;
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CostConsumptionRuleModel" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="handle">The handle.</param>
        /// <param name="parent">The parent model.</param>
        internal CostConsumptionRuleModel(CostWastageRule entity, CostConsumptionRuleHandle handle, CostConsumptionSchemeModel parent)
            : this(new MaterialRuleKey(parent.Key, handle.Id), parent)
        {
            // Fields set by the chained constructor are overwritten here, so no lookup happens for
            // a freshly inserted rule.
            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CostConsumptionRuleModel" /> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="parent">The parent model.</param>
        internal CostConsumptionRuleModel(CostConsumptionRuleHandle handle, CostConsumptionSchemeModel parent)
            : this(new MaterialRuleKey(parent.Key, handle.Id), parent)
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
            // Setting the flag makes the next Handle access search the parent's collection again.
            _refreshHandle = true;
        }

        /// <summary>
        /// Creates the entity from the specified handle.
        /// </summary>
        /// <param name="schemeId">The scheme.</param>
        /// <param name="v5">The handle.</param>
        /// <returns>Newly realized <see cref="CostWastageRule"/> instance.</returns>
        private static CostWastageRule CreateCostWastageRule(Guid schemeId, CostConsumptionRuleHandle v5)
        {
            if (v5 == null)
            {
                return null;
            }

            CostWastageRule rule = new CostWastageRule(
                v5.Id,
                schemeId,
                v5.MaterialCategoryId,
                (LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage.CostConsumptionProductTypeEnum)v5.ProductType,
                v5.CostValue,
                v5.IsObsolete,
                LormeNix.Materials.Model.Timestamp.Empty);

            return rule;
        }

        #endregion Methods
    }

}
