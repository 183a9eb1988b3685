using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Common;

namespace LormeNix.MaterialManagement.BusinessEntities.RoundingWastage
{
    /// <summary>
    /// Represents a client specific rounding and wastage scheme.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This class aggregates a lot, not a lot of inter-class dependencies.")]
    public class QuantityRoundingWastageScheme 
        : RoundingWastageScheme, IQuantityRoundingWastageScheme
    {
        #region Fields

        /// <summary>
        /// Rules are held only in memory here. The disabled categories below are mapped to a link
        /// table by their attribute.
        /// </summary>
        private readonly EntityCollection<QuantityRoundingWastageRule> _quantityRoundingWastageRules = new EntityCollection<QuantityRoundingWastageRule>();
        /// <summary>
        /// The association names the link table "WastageSchemeDisabledApplicationCategories", keyed
        /// by RoundingWastageSchemesID and ApplicationCategoriesID. Changing these strings changes
        /// how the children are stored.
        /// </summary>
        [AssociateChildren("MaterialMgmt", "WastageSchemeDisabledApplicationCategories", "RoundingWastageSchemesID", "ApplicationCategoriesID")]
        private readonly EntityCollection<ApplicationCategory> _disabledApplicationCategories = new EntityCollection<ApplicationCategory>();
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuantityRoundingWastageScheme"/> class.
        /// </summary>
        public QuantityRoundingWastageScheme()
            : base()
        {
            // The parameterless path must set the scheme type itself, because the base default
            // constructor leaves it at the enum default.
            this.SchemeType = MaterialSchemeType.RoundingAndWastageQuantityBased;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuantityRoundingWastageScheme"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="configurationBlock">The configuration block.</param>
        public QuantityRoundingWastageScheme(string name, IConfigurationBlock configurationBlock)
            : base(name, configurationBlock, MaterialSchemeType.RoundingAndWastageQuantityBased)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuantityRoundingWastageScheme"/> class.
        /// </summary>
        /// <param name="schemesID">The schemes ID.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="configurationBlockID">The configuration block ID.</param>
        /// <param name="timestamp">The timestamp.</param>
        public QuantityRoundingWastageScheme(Guid schemesID, string name, string description, Guid configurationBlockID, bool isObsolete, SqlBinary timestamp)
            : base(schemesID, name, description, configurationBlockID, isObsolete, MaterialSchemeType.RoundingAndWastageQuantityBased, timestamp)
        {

        }
        #endregion

        #region "Properties"
        /// <summary>
        /// Gets the disabled application categories.
        /// </summary>
        /// <value>The disabled application categories.</value>
        public IEnumerable<IApplicationCategory> DisabledApplicationCategories
        {
            // This exposes the live collection as IApplicationCategory. Changes go through
            // GetDisabledApplicationCategories.
            get { return _disabledApplicationCategories; }
        }

        /// <summary>
        /// Gets the rounding and wastage rules
        /// </summary>
        /// <value>The rounding and wastage rules.</value>
        public IEnumerable<QuantityRoundingWastageRule> QuantityRoundingWastageRules
        {
            get
            {
                return _quantityRoundingWastageRules;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the  disabled application categories collection to allow internal child entities to be saved.
        /// </summary>
        /// <returns>Disabled Application Categories</returns>
        internal EntityCollection<ApplicationCategory> GetDisabledApplicationCategories()
        {
            // The concrete, mutable collection is returned so that the save path can persist the
            // link rows.
            return _disabledApplicationCategories;
        }

        /// <summary>
        /// Gets the rounding and wastage rules.
        /// </summary>
        /// <returns></returns>
        internal EntityCollection<QuantityRoundingWastageRule> GetQuantityRoundingWastageRules()
        {
            return _quantityRoundingWastageRules;
        }
        #endregion

        #region Copy
        internal QuantityRoundingWastageScheme Copy()
        {
            // Only the rules are given new IDs. Disabled application categories keep their own
            // IDs, because they refer to shared categories, not to owned children.
            QuantityRoundingWastageScheme clonedItem = (QuantityRoundingWastageScheme)Clone();

            // After this, every rule points at the clone's new ID, not at the source scheme.
            ResetCloneObjectIDWithChildren(clonedItem, clonedItem.QuantityRoundingWastageRules);
            return clonedItem;
        }
         #endregion

        internal void Add(QuantityRoundingWastageRule rule)
        {
            _quantityRoundingWastageRules.Add(rule);
        }

        internal void AddRange(IEnumerable<QuantityRoundingWastageRule> rules)
        {
            // No check is made on duplicates or on the rules' SchemesID.
            _quantityRoundingWastageRules.AddRange(rules);
        }
    }
}
