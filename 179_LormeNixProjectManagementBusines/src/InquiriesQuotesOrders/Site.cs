using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A named site, kept by its own DAC.
    /// </summary>
    [Serializable]
    public class Site : CacheableEntity
    {
        private string _name;

        public Site()
        {
        }

        public Site(Guid id, long databaseId, string name, SqlBinary timeStamp)
            : base(id)
        {
            DatabaseId = databaseId;
            _name = name;
            TimeStamp = timeStamp;
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }
    }
}
