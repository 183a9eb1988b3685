/*
 * Entity that pairs a group with a structure, each referenced by Guid and by database id, and
 * holds a delivery cost for that pairing. The group acts as the parent. The widest constructor
 * rebuilds a stored record with its database id and timestamp, while the others create fresh
 * records, optionally already tied to a group. On copy, both Guids are remapped through the id
 * dictionary and both database ids are reset to zero.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    [Serializable]
    public class GroupStructureInfo : BaseEntity, IGroupStructureInfo, IParentId
    {
        private Guid _groupsId;
        private long _groupsDbId;
        private long _structuresDbId;
        private Guid _structuresId;
        private decimal _deliveryCost;

        public Guid StructuresId
        {
            get
            {
                return _structuresId;
            }
            set
            {
                Set(ref _structuresId, value, "StructuresId");
            }
        }

        public Guid GroupsId
        {
            get
            {
                return _groupsId;
            }
            set
            {
                Set(ref _groupsId, value, "GroupsId");
            }
        }

        public long GroupsDbId
        {
            get
            {
                return _groupsDbId;
            }
            set
            {
                Set(ref _groupsDbId, value, "GroupsDbId");
            }
        }

        public long StructuresDbId
        {
            get
            {
                return _structuresDbId;
            }
            set
            {
                Set(ref _structuresDbId, value, "StructuresDbId");
            }
        }

        public decimal DeliveryCost
        {
            get
            {
                return _deliveryCost;
            }
            set
            {
                Set(ref _deliveryCost, value, "DeliveryCost");
            }
        }

        /// <summary>
        /// Read-only; the owning group's id serves as the parent, and it changes only through
        /// GroupsId.
        /// </summary>
        public Guid ParentId
        {
            get 
            {
                return _groupsId;
            }
        }

        public GroupStructureInfo()
            : base()
        {
        }

        public GroupStructureInfo(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// Ties a new record to a group by Guid alone; the group database id stays 0 and the
        /// structure is left unset.
        /// </summary>
        public GroupStructureInfo(Guid id, Guid groupsId)
            : this(id)
        {
            _groupsId = groupsId;
        }

        public GroupStructureInfo(Guid id
                                    , long databaseId
                                    , Guid groupsId
                                    , long groupsDbId
                                    , long structuresDbId
                                    , Guid structuresId
                                    , decimal deliveryCost
                                    , SqlBinary timestamp
                                   ) : this(id)
        {
            _groupsId = groupsId;
            _databaseId = databaseId;
            _groupsDbId = groupsDbId;            
            _structuresDbId = structuresDbId;
            _structuresId = structuresId;
            _deliveryCost = deliveryCost;
            TimeStamp = timestamp;
        }

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);

            GroupStructureInfo c = (GroupStructureInfo)copy;
            // The indexer throws when either id is absent, so both the group and the structure
            // must be in the copied set. Unlike GroupItem, the remapped ids go through the
            // Set-based setters.
            c.GroupsId = idDictionary[_groupsId];
            c.StructuresId = idDictionary[_structuresId];
            c.GroupsDbId = 0;
            c.StructuresDbId = 0;
        }
    }
}
