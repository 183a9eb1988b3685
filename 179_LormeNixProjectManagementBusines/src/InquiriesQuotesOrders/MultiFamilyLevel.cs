using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A level of a multi-family project, within one of its phases.
    /// </summary>
    [Serializable]
    public class MultiFamilyLevel : CacheableEntity
    {
        private long _phaseId;
        private string _name;
        private EntityCollection<OrderTransaction> _releases = new EntityCollection<OrderTransaction>();

        public MultiFamilyLevel()
        {
        }

        public MultiFamilyLevel(Guid id, long databaseId, long phaseId, string name, SqlBinary timeStamp)
            : base(id)
        {
            DatabaseId = databaseId;
            _phaseId = phaseId;
            _name = name;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// A new level of the phase (not yet saved).
        /// </summary>
        public MultiFamilyLevel(Guid id, long phaseId, string name)
            : base(id)
        {
            _phaseId = phaseId;
            _name = name;
        }

        /// <summary>
        /// The database id of the phase the level is in.
        /// </summary>
        public long PhaseId
        {
            get { return _phaseId; }
            set { Set(ref _phaseId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        /// <summary>
        /// The level's releases (its order transactions).
        /// </summary>
        public EntityCollection<OrderTransaction> Releases
        {
            get { return _releases; }
        }

        internal EntityCollection<OrderTransaction> GetReleases()
        {
            return _releases;
        }
    }
}
