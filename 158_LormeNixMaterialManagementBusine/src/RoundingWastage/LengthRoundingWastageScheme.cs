using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Common;

namespace LormeNix.MaterialManagement.BusinessEntities.RoundingWastage
{
    /// <summary>
    /// Represents a client specific rounding and wastage length based scheme.
    /// </summary>
    [Serializable]
    public class LengthRoundingWastageScheme
        : RoundingWastageScheme
    {
        #region Fields

        /// <summary>
        /// The field is readonly, so the collection instance lives as long as the scheme. Callers
        /// see it read-only through the public property and change it only through the internal
        /// methods.
        /// </summary>
        private readonly EntityCollection<LengthRoundingWastageRule> _lengthRoundingWastageRules = new EntityCollection<LengthRoundingWastageRule>();
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthRoundingWastageScheme"/> class.
        /// </summary>
        public LengthRoundingWastageScheme()
            : base()
        {
            // The parameterless constructor does not pass a scheme type to the base constructor,
            // so it sets the type here. Without this, SchemeType would keep the enum default.
            this.SchemeType = MaterialSchemeType.RoundingAndWastageLengthBased;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthRoundingWastageScheme"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="configurationBlock">The configuration block.</param>
        public LengthRoundingWastageScheme(string name, IConfigurationBlock configurationBlock)
            : base(name, configurationBlock, MaterialSchemeType.RoundingAndWastageLengthBased)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthRoundingWastageScheme"/> class.
        /// </summary>
        /// <param name="schemesID">The schemes ID.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="configurationBlockID">The configuration block ID.</param>
        /// <param name="timestamp">The timestamp.</param>
        public LengthRoundingWastageScheme(Guid schemesID, string name, string description, Guid configurationBlockID, bool isObsolete, SqlBinary timestamp)
            : base(schemesID, name, description, configurationBlockID, isObsolete, MaterialSchemeType.RoundingAndWastageLengthBased, timestamp)
        {

        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets the rounding and wastage rules.
        /// </summary>
        /// <value>The rounding and wastage rules.</value>
        public IEnumerable<LengthRoundingWastageRule> LengthRoundingWastageRules
        {
            get
            {
                // The live collection is returned, not a snapshot. Its contents change as rules
                // are added.
                return _lengthRoundingWastageRules;
            }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Gets the length rounding wastage rules.
        /// </summary>
        /// <returns></returns>
        internal EntityCollection<LengthRoundingWastageRule> GetLengthRoundingWastageRules()
        {
            // Internal callers get the mutable collection so that child rules can be saved or
            // changed in place.
            return _lengthRoundingWastageRules;
        }
        #endregion

        internal LengthRoundingWastageScheme Copy()
        {
            // Clone is used here, not ShallowClone. The clone's rule collection is then walked to
            // give each rule a new identity.
            LengthRoundingWastageScheme clonedItem = (LengthRoundingWastageScheme)Clone();

            // Both the scheme and its rules get new IDs, and each rule is pointed at the new
            // scheme ID. Without this, the copy would share keys with the source.
            ResetCloneObjectIDWithChildren(clonedItem, clonedItem.LengthRoundingWastageRules);
            return clonedItem;
        }

        internal void Add(LengthRoundingWastageRule rule)
        {
            // Nothing here checks that rule.SchemesID matches this scheme, or that the rule is not
            // already present.
            _lengthRoundingWastageRules.Add(rule);
        }

        internal void AddRange(IEnumerable<LengthRoundingWastageRule> rules)
        {
            _lengthRoundingWastageRules.AddRange(rules);
        }
    }
}
