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
    }
}
