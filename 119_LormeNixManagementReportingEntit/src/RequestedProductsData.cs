/*
 * Holds one requested product row for reporting. The owner id goes to the IntData base; name, sort
 * order, pattern and include flag are fixed at construction, and only the parent name can be set
 * later.
 */
namespace LormeNix.Management.Reporting.Entities
{
    public class RequestedProductsData : IntData
    {
        private string _requestedProductName;
        private string _requestedProductParentName;
        private string _patternName;
        private bool _includeFlag;
        private int _sortOrder;

        public RequestedProductsData(long ownerId, string requestedProductName, int sortOrder, string patternName, bool includeFlag)
            : base(ownerId)
        {
            _requestedProductName = requestedProductName;
            _sortOrder = sortOrder;
            _patternName = patternName;
            _includeFlag = includeFlag;
        }

        public string ProductName
        {
            get { return _requestedProductName; }
        }

        /// <summary>
        /// Not set by the constructor, so it stays null until the setter runs.
        /// </summary>
        public string ProductParentName
        {
            get { return _requestedProductParentName; }
            set { _requestedProductParentName = value; }
        }

        /// <summary>
        /// Exposed as patternName in lower case, unlike the other properties.
        /// </summary>
        public string patternName
        {
            get { return _patternName; }
        }

        public bool IncludeFlag
        {
            get { return _includeFlag; }
        }

        public int SortOrder
        {
            get { return _sortOrder; }
        }
    }
}
