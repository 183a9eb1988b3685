using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.Resources.Errors;

namespace LormeNix.MaterialManagement.BusinessEntities.RoundingWastage
{
    /// <summary>
    /// Define a rule which is part of a client specific rounding and wastage scheme.
    /// </summary>
    [Serializable]
    public abstract class RoundingWastageRule :
    CacheableEntity, IRoundingWastageRule
    {
        #region Fields
        /// <summary>
        /// This must match the ID of the owning scheme. The scheme copy rewrites it when IDs are
        /// regenerated.
        /// </summary>
        private Guid _schemesID;
        private bool _isObsolete;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundingWastageRule"/> class.
        /// </summary>
        public RoundingWastageRule()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundingWastageRule"/> class.
        /// </summary>
        /// <param name="scheme">The rounding and wastage scheme.</param>
        public RoundingWastageRule(IRoundingWastageScheme scheme)
        {
            // A null scheme is rejected at once, because its ID is needed to link the rule.
            if (scheme == null) throw new ArgumentNullException("scheme");
            // The rule's own ID is left to the base default constructor. Only the owning scheme's
            // ID is taken here.
            _schemesID = scheme.ID;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundingWastageRule"/> class.
        /// </summary>
        /// <param name="rulesID">The rules ID.</param>
        /// <param name="schemesID">The schemes ID.</param>
        /// <param name="timestamp">The timestamp.</param>
        public RoundingWastageRule(Guid rulesID, Guid schemesID, bool isObsolete, SqlBinary timestamp)
            : base(rulesID)
        {
            _schemesID = schemesID;
            _isObsolete = isObsolete;
            // Setting the timestamp from the stored row lets concurrency checks compare against
            // the version that was loaded.
            TimeStamp = timestamp;
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Get or Sets the Scheme ID of the Scheme this rule belongs to.
        /// </summary>
        public Guid SchemesID
        {
            get
            {
                return _schemesID;
            }
            set
            {
                Set(ref _schemesID, value);
            }
        }

        public bool IsObsolete
        {
            get
            {
                return _isObsolete;
            }
            set
            {
                Set(ref _isObsolete, value);
            }
        }

        #endregion
    }
}
