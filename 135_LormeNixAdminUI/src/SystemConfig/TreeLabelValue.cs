namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// The text of one configured property in an entity's tree label.
    /// </summary>
    public class TreeLabelValue
    {
        public TreeLabelValue(TreeLabelPropertyInfo treeInfoItem, string labelValue)
        {
            TreeInfoItem = treeInfoItem;
            LabelValue = labelValue;
        }

        public TreeLabelPropertyInfo TreeInfoItem { get; }

        public string LabelValue { get; }
    }
}
