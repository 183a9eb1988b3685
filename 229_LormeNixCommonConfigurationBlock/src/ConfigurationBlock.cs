using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.ConfigurationBlockComponent
{
    /// <summary>
    ///     Configuration block entity. 
    ///     All specific problem context information will be inherited from Configuration block Entity.
    /// </summary>
    [Serializable]
    public class ConfigurationBlock : BaseEntity, IConfigurationBlock
    {
        #region Private fileds
        /// <summary>
        /// Read-only after construction, so the block type can only be set through one of the
        /// constructors; the parameterless one leaves it as Guid.Empty.
        /// </summary>
        readonly Guid _blockTypeId;
        
        //serialization
        [NonSerialized] 
        private IConfigurationBlockElement[] _elements;

        private Guid _organizationId;

        /// <summary>
        /// Ties this reference to _organizationId through the Associate attribute.
        /// </summary>
        [Associate("_organizationId", true)] 
        private IOrganization _organization;
        #endregion

        #region Interface IConfigurationBlock Members
        /// <summary>
        ///     Unique identifier
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set
            {
                // Assigns only when the value changes, so setting the same id again is a no-op.
                if (_id != value)
                {
                    _id = value;
                }
            }
        }

        /// <summary>
        ///     Configuration block type, same as setting model mode
        /// </summary>
        public Guid BlockTypeId
        {
            get { return _blockTypeId; }
        }

        /// <summary>
        ///     The Organization under which the configuration Block is creatd
        /// </summary>
        public Guid OrganizationId
        {
            get { return _organizationId; }
            set { _organizationId = value; }
        }

        /// <summary>
        /// 	Get elements
        /// </summary>
        public IConfigurationBlockElement[] Elements
        {
            get { return _elements; }
            set { _elements = value; }
        }

        /// <summary>
        /// 	Get returns organization and put puts the organization
        /// </summary>
        public IOrganization Organization 
        {
            get { return _organization; }
            set { _organization = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the block type as Guid.Empty and the organization unset.
        /// </summary>
        public ConfigurationBlock() :base()
        {
        }

        /// <summary>
        /// 	Constructor
        /// </summary>
        public ConfigurationBlock(Guid blockTypeId, Guid organizationId)
            : this()
        {
            _blockTypeId = blockTypeId;
            OrganizationId = organizationId;
        }

        /// <summary>
        /// Does not chain to this(), so only the base parameterless constructor runs before these
        /// assignments.
        /// </summary>
        public ConfigurationBlock(Guid id, Guid blockTypeId, Guid organizationId, SqlBinary timeStamp)
        {
            Id = id;
            _blockTypeId = blockTypeId;
            OrganizationId = organizationId;
            // Assigns the given SqlBinary timestamp to the TimeStamp member.
            TimeStamp = timeStamp;
        }

        #endregion
    }
}
