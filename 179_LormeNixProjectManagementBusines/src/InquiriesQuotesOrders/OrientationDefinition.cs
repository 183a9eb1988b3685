using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// An orientation that an order transaction defines for its structures: the names of its
    /// standard and reverse sides.
    /// </summary>
    [Serializable]
    public class OrientationDefinition : CacheableEntity
    {
        private string _standardOrientation;
        private string _reverseOrientation;

        public OrientationDefinition()
        {
        }

        public OrientationDefinition(Guid id, long databaseId, string standardOrientation, string reverseOrientation, SqlBinary timeStamp)
            : base(id)
        {
            DatabaseId = databaseId;
            _standardOrientation = standardOrientation;
            _reverseOrientation = reverseOrientation;
            TimeStamp = timeStamp;
        }

        public string StandardOrientation
        {
            get { return _standardOrientation; }
            set { Set(ref _standardOrientation, value); }
        }

        public string ReverseOrientation
        {
            get { return _reverseOrientation; }
            set { Set(ref _reverseOrientation, value); }
        }
    }
}
