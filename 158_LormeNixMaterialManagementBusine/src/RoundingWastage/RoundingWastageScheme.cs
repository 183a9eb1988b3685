using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.Common;

namespace LormeNix.MaterialManagement.BusinessEntities.RoundingWastage
{
    /// <summary>
    /// Represents a client specific rounding and wastage scheme.
    /// </summary>
    [Serializable]
    public class RoundingWastageScheme
        : CacheableEntity, IRoundingWastageScheme
    {
        #region Fields

        private string _name;
        private string _description;
        private Guid _configurationBlockID;
        [Associate("_configurationBlockID", true)]
        private IConfigurationBlock _configurationBlock;
        private bool _isObsolete;
        private MaterialSchemeType _schemeType;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundingWastageScheme"/> class.
        /// </summary>
        public RoundingWastageScheme()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundingWastageScheme"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="configurationBlock">The configuration block.</param>
        public RoundingWastageScheme(string name, IConfigurationBlock configurationBlock, MaterialSchemeType schemeType)
        {
            // Null is rejected so that the block ID can be read. The name is not checked and may
            // be null.
            if (configurationBlock == null) throw new ArgumentNullException("configurationBlock");
            _name = name;
            // Only the ID is stored. The associated block object stays unset until it is loaded or
            // assigned.
            _configurationBlockID = configurationBlock.Id;
            _schemeType = schemeType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundingWastageScheme"/> class.
        /// </summary>
        /// <param name="roundingWastageSchemesID">The rounding and wastage schemes ID.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="configurationBlockID">The configuration block ID.</param>
        /// <param name="timestamp">The timestamp.</param>
        public RoundingWastageScheme(Guid roundingWastageSchemesID, string name, string description, Guid configurationBlockID, bool isObsolete, MaterialSchemeType schemeType, SqlBinary timestamp)
            : base(roundingWastageSchemesID)
        {
            _name = name;
            _description = description;
            _configurationBlockID = configurationBlockID;
            _isObsolete = isObsolete;
            _schemeType = schemeType;
            TimeStamp = timestamp;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // The true flag is passed to SetString for both Name and Description. Its effect
                // is defined in the base class.
                SetString(ref _name, value, true);
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetString(ref _description, value, true);
            }
        }

        /// <summary>
        /// Gets or sets the configuration block ID.
        /// </summary>
        /// <value>The configuration block ID.</value>
        public Guid ConfigurationBlockID
        {
            get
            {
                return _configurationBlockID;
            }
            set
            {
                Set(ref _configurationBlockID, value);
            }
        }

        /// <summary>
        /// Gets or sets the configuration block.
        /// </summary>
        /// <value>The configuration block.</value>
        public IConfigurationBlock ConfigurationBlock
        {
            get
            {
                return _configurationBlock;
            }
            set
            {
                // The ID is synced only when Set reports a change. Assigning the same block again
                // leaves the ID alone.
                if (Set(ref _configurationBlock, value))
                {
                    // Clearing the block sets the ID to Guid.Empty, so the ID and the object stay
                    // consistent.
                    ConfigurationBlockID = (_configurationBlock == null) ? new Guid() : _configurationBlock.Id;
                }

            }
        }

        /// <summary>
        /// Get or set the Obsolete status of this rounding and wastage scheme.
        /// </summary>
        /// <value>Whether this rounding and wastage scheme is obsolete or not.</value>
        /// <remarks>This flag gets set if the configuration this rounding and wastage scheme was part of becomes obsolete.</remarks>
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

        /// <summary>
        /// Gets the unique ID (that is also a key in the database) of this rounding and wastage scheme.
        /// </summary>
        public Guid ID
        {
            get
            {
                // This exposes the base Id under the ID name required by IRoundingWastageScheme.
                return base.Id;
            }
        }

        public MaterialSchemeType SchemeType
        {
            get
            {
                return _schemeType;
            }
            // The setter is internal, so only this assembly can change the type after
            // construction. The typed subclasses fix it.
            internal set
            {
                Set(ref _schemeType, value);
            }
        }
        #endregion

        #region internal Interface

        /// <summary>
        /// This must run on a fresh clone, not on the source. Otherwise the stored scheme and its
        /// rules would have their keys changed.
        /// </summary>
        protected void ResetCloneObjectIDWithChildren(RoundingWastageScheme clonedObject, IEnumerable<RoundingWastageRule> children)
        {
            //new ID
            clonedObject.Id = Guid.NewGuid();

            //set parent ID on children
            foreach (RoundingWastageRule rule in children)
            {
                      
                //new child id's
                rule.Id = Guid.NewGuid();
                //Set parent
                rule.SchemesID = clonedObject.Id;
            }
        }

        #endregion
    }
}
