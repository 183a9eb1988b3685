using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// The multi-family settings of a project: the names its phases, levels and releases go by.
    /// </summary>
    [Serializable]
    public class MultiFamilyDefinition : CacheableEntity
    {
        private long _projectId;
        private string _phaseAlias;
        private string _levelAlias;
        private string _releaseAlias;

        public MultiFamilyDefinition()
        {
        }

        public MultiFamilyDefinition(Guid id, long databaseId, long projectId, string phaseAlias, string levelAlias, string releaseAlias, SqlBinary timeStamp)
            : base(id)
        {
            DatabaseId = databaseId;
            _projectId = projectId;
            _phaseAlias = phaseAlias;
            _levelAlias = levelAlias;
            _releaseAlias = releaseAlias;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// A new definition of the project's phase, level and release names (not yet saved).
        /// </summary>
        public MultiFamilyDefinition(Guid id, long projectId, string phaseAlias, string levelAlias, string releaseAlias)
            : base(id)
        {
            _projectId = projectId;
            _phaseAlias = phaseAlias;
            _levelAlias = levelAlias;
            _releaseAlias = releaseAlias;
        }

        public long ProjectId
        {
            get { return _projectId; }
            set { Set(ref _projectId, value); }
        }

        public string PhaseAlias
        {
            get { return _phaseAlias; }
            set { Set(ref _phaseAlias, value); }
        }

        public string LevelAlias
        {
            get { return _levelAlias; }
            set { Set(ref _levelAlias, value); }
        }

        public string ReleaseAlias
        {
            get { return _releaseAlias; }
            set { Set(ref _releaseAlias, value); }
        }
    }
}
