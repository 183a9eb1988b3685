/*
 * Models one group in a data provider tree: a display name, a selection-rule flag, nested child
 * groups and item leaves, so groups and items together form a tree of any depth.
 */
using System.Collections.Generic;



namespace LormeNix.Common.DataTransferLib
{

    /// <summary>
    /// Represents a group of elements in a data provider tree.
    /// </summary>

    public sealed class DataTransferGroupNode
    {

        private string _displayName;
        private bool _supportsSelectionRule;

        private List<DataTransferGroupNode> _subGroups = new List<DataTransferGroupNode>();
        private List<DataTransferItemNode> _items = new List<DataTransferItemNode>();



        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value;}
        }
        
        public bool SupportsSelectionRule
        {
            get { return _supportsSelectionRule; }
            set { _supportsSelectionRule = value; }
        }
        
        /// <summary>
        /// Both lists are created with the node and have no setter, so callers fill them in place
        /// and they are never null.
        /// </summary>
        public List<DataTransferGroupNode> SubGroups
        {
            get { return _subGroups;}
        }

        public List<DataTransferItemNode> Items
        {
            get { return _items;}
        }
        
    }
}
