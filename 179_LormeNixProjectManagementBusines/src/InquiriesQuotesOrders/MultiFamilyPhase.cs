using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A phase of a multi-family project.
    /// </summary>
    [Serializable]
    public class MultiFamilyPhase : CacheableEntity
    {
        private long _projectId;
        private string _name;
        private Guid _projectGuidId;
        private EntityCollection<MultiFamilyLevel> _levels = new EntityCollection<MultiFamilyLevel>();

        public MultiFamilyPhase()
        {
        }

        public MultiFamilyPhase(Guid id, long databaseId, long projectId, string name, SqlBinary timeStamp)
            : base(id)
        {
            DatabaseId = databaseId;
            _projectId = projectId;
            _name = name;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// A new phase of the project (not yet saved).
        /// </summary>
        public MultiFamilyPhase(Guid id, long projectId, string name)
            : base(id)
        {
            _projectId = projectId;
            _name = name;
        }

        /// <summary>
        /// The database id of the project the phase belongs to.
        /// </summary>
        public long ProjectId
        {
            get { return _projectId; }
            set { Set(ref _projectId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        /// <summary>
        /// The id of the project the phase belongs to.
        /// </summary>
        public Guid ProjectGuidId
        {
            get { return _projectGuidId; }
            set { Set(ref _projectGuidId, value); }
        }

        /// <summary>
        /// The phase's levels.
        /// </summary>
        public EntityCollection<MultiFamilyLevel> Levels
        {
            get { return _levels; }
        }

        internal EntityCollection<MultiFamilyLevel> GetLevels()
        {
            return _levels;
        }
    }
}
