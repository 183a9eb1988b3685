/*
 * Describes one grouped item row for reporting and lists the kinds of item such a row can be.
 * GroupItemData passes its id to the IntData base and keeps everything else in fields with public
 * getters and setters, so values given to the constructor can be overwritten later. ItemType names
 * the item categories as plain enum values.
 */
namespace LormeNix.Management.Reporting.Entities.DataItems
{
    /// <summary>
    /// Class to represent GroupItem data for reporting.
    /// </summary>
    public class GroupItemData : IntData
    {
        private long _itemsId;
        /// <summary>
        /// GroupId is nullable, unlike ItemsId, so a row may carry no group id at all.
        /// </summary>
        private long?    _groupId;
        private int     _sortOrder;
        private int     _quantity;
        private string  _groupReference;
        private string  _itemReference;
        private string  _itemReferenceSuffix;
        private string _productType;
        private string _applicationCategoryName;
        /// <summary>
        /// The three project group fields have no constructor parameters; they stay null until
        /// assigned through their setters.
        /// </summary>
        private long? _projectGroupId;
        private int? _projectGroupSortOrder;
        private string _projectGroupReference;

        public long ItemsId { get => _itemsId; set =>  _itemsId = value; }
        public long?  GroupId { get =>  _groupId; set => _groupId = value; }
        public int SortOrder { get => _sortOrder; set => _sortOrder = value; }
        public int Quantity { get => _quantity; set => _quantity = value; }
        public string GroupReference { get => _groupReference; set => _groupReference = value; }
        public string ItemReference { get =>  _itemReference; set => _itemReference = value; }
        public string ItemReferenceSuffix { get => _itemReferenceSuffix; set => _itemReferenceSuffix = value; }
        public string ProductType { get => _productType; set => _productType = value; }
        public string ApplicationCategoryName { get => _applicationCategoryName; set => _applicationCategoryName = value; }
        public int? ProjectGroupSortOrder { get => _projectGroupSortOrder; set => _projectGroupSortOrder = value; }
        public long? ProjectGroupId { get => _projectGroupId; set => _projectGroupId = value; }
        public string ProjectGroupReference { get => _projectGroupReference; set => _projectGroupReference = value; }


        /// <summary>
        /// Argument order differs from field order: groupReference comes before itemReference, and
        /// itemReferenceSuffix is last, after applicationCategoryName. Positional callers must
        /// therefore follow this signature, not the property list.
        /// </summary>
        public GroupItemData(long id, long itemsId, long? groupId, int sortOrder, int quantity, string groupReference, string itemReference, string productType, string applicationCategoryName, string itemReferenceSuffix) : base(id)
        {
            _itemsId = itemsId;
            _groupId = groupId;
            _sortOrder = sortOrder;
            _quantity = quantity;
            _itemReference = itemReference;
            _itemReferenceSuffix = itemReferenceSuffix;
            _groupReference = groupReference;
            _productType = productType;
            _applicationCategoryName = applicationCategoryName;
        }
    }

    /// <summary>
    /// No values are given, so Ancillary is 0, Truss 1 and Wall 2. The members after the note
    /// continue at Items = 3, Work = 4 and Parts = 5, leaving the first three numbers unchanged.
    /// </summary>
    public enum ItemType
    {
        Ancillary,
        Truss,
        Wall,
        // Read by the Management report data provider (part 044), appended.
        Items,
        Work,
        Parts
    }
}
