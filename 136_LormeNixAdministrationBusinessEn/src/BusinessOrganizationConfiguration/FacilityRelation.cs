using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// A business object that captures the relationship between a facility (customer, supplier, sales outlet, consolidated facility) and a various entities (contacts, addresses )
    /// </summary>
    [Serializable]
    public class FacilityRelation : BaseEntity, IParentId
    {
        #region Fields
        private Guid _facilityId;
        private Guid _entityId;
        /// <summary>
        /// The entity type says which kind of record EntityId points to; the relation type gives
        /// the facility's role.
        /// </summary>
        private FacilityRelationEntityType _entityType;
        private FacilityTypes _relationType;
        /// <summary>
        /// Zero marks a relation that did not come from the current database (see
        /// ResolveDependencies).
        /// </summary>
        private long _ownerDbId;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the FacilityId of the Facility object.
        /// </summary>
        public Guid FacilityId
        {
            get { return _facilityId; }
            set
            {
                if (_facilityId != value)
                {
                    _facilityId = value;
                    OnPropertyChanged(CommonProperties.FacilityId);
                }
            }
        }

        /// <summary>
        /// Gets or sets the id of the related entity.
        /// </summary>
        public Guid EntityId
        {
            get { return _entityId; }
            set
            {
                if (_entityId != value)
                {
                    _entityId = value;
                    OnPropertyChanged(CommonProperties.EntityId);
                }
            }
        }

        public FacilityRelationEntityType EntityType
        {
            get { return _entityType; }
            set
            {
                if (_entityType != value)
                {
                    _entityType = value;
                    OnPropertyChanged(CommonProperties.EntityType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the relation type of the relation.
        /// </summary>
        public FacilityTypes RelationType
        {
            get { return _relationType; }
            set
            {
                if (_relationType != value)
                {
                    _relationType = value;
                    OnPropertyChanged(CommonProperties.RelationType);
                }
            }
        }

        /// <summary>
        /// This is the Owner database id of this relation, used in the import process to differentiate the parent from the relation so that parentIds can be resolved correctly.
        /// </summary>
        public long OwnerDbId
        {
            get { return _ownerDbId; }
            set
            {
                if (_ownerDbId != value)
                {
                    _ownerDbId = value;
                    OnPropertyChanged(CommonProperties.OwnerDbId);
                }
            }
        }



        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FacilityRelation"/> class.
        /// </summary>
        public FacilityRelation()
        {
        }

        /// <summary>
        /// Constructor used for new facility relation
        /// </summary>
        /// <param name="facilityId">The facility ID.</param>
        /// <param name="entityId">The entity ID.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="relationType">Type of the relation.</param>
        public FacilityRelation(Guid facilityId, Guid entityId, FacilityRelationEntityType entityType, FacilityTypes relationType)
        {
            _facilityId = facilityId;
            _entityId = entityId;
            _entityType = entityType;
            _relationType = relationType;
        }

        /// <summary>
        /// This is a full constructor for a FacilityRelation.
        /// </summary>
        /// <param name="id">The Id for the new FacilityRelation.</param>
        /// <param name="facilityId">The facility Id for the new relation.</param>
        /// <param name="entityId">The entity Id for the new relation.</param>
        /// <param name="entityType">The entity type for the new relation.</param>
        /// <param name="relationType">The relation type for the new relation.</param>
        /// <param name="timeStamp">The timestamp for the new relation.</param>
        /// <param name="ownerDbId">The owner database id.</param>
        /// <param name="databaseId">The database id.</param>
        public FacilityRelation(Guid id, Guid facilityId, Guid entityId, FacilityRelationEntityType entityType, FacilityTypes relationType, System.Data.SqlTypes.SqlBinary timeStamp, long ownerDbId, long databaseId)
            : base(id, null)
        {
            // Fields are set directly so that loading raises no change notifications. The id is
            // passed to the base with a null second argument.
            _facilityId = facilityId;
            _entityId = entityId;
            _entityType = entityType;
            _relationType = relationType;
            TimeStamp = timeStamp;
            _ownerDbId = ownerDbId;
            _databaseId = databaseId;
        }
        #endregion

        #region IParentId Members

        /// <summary>
        /// The parent id of this item
        /// </summary>
        public Guid ParentId
        {
            get
            {
                // The parent is the related entity, not the facility. This differs from
                // FacilityProduct, MaterialCostCategoryFacility and PricingSetting, which all
                // return the facility id.
                return _entityId;
            }
        }

        #endregion

        /// <summary>
        /// A copy repoints EntityId to the new id of the copied entity. The dictionary must hold an
        /// entry for the current EntityId, or the indexer throws KeyNotFoundException.
        /// </summary>
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            // The base runs first so that the copy is fully resolved before the relation's own
            // fields are overridden.
            base.ResolveDependencies(copy, idDictionary);
            FacilityRelation rel = copy as FacilityRelation;
            // The owner database id is reset to 0 because the copy did not originate in this
            // database.
            rel.OwnerDbId = 0L; // This is a new copy not derived from current database
            rel.EntityId = idDictionary[_entityId];
        }
    }
}
