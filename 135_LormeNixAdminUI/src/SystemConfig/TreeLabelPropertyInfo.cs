using System.ComponentModel;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// One property of a tree label's configuration: the business property, where it sorts (0: it
    /// does not), in which direction, and whether its value shows in the label.
    /// </summary>
    public class TreeLabelPropertyInfo
    {
        public TreeLabelPropertyInfo(BusinessPropertyMetadata businessProperty, int sortOrder, ListSortDirection sortDirection, bool isDisplayed)
        {
            BusinessProperty = businessProperty;
            SortOrder = sortOrder;
            SortDirection = sortDirection;
            IsDisplayed = isDisplayed;
        }

        public BusinessPropertyMetadata BusinessProperty { get; }

        public int SortOrder { get; }

        public ListSortDirection SortDirection { get; }

        public bool IsDisplayed { get; }
    }
}
