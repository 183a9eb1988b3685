using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Represents a TreeListNode wrapper
	/// </summary>
	public class LormeNixDevExTreeListNode
	{
		private TreeListNode _wrappedNode;
        internal TreeListNode WrappedNode { get { return _wrappedNode; } }

        /// <summary>
        /// Wraps a TreeListNode in a LormeNixDevExTreeListNode
        /// </summary>
        /// <param name="wrappedNode">Reference to the DevExpress TreeList node</param>
        public LormeNixDevExTreeListNode(TreeListNode wrappedNode)
		{
			_wrappedNode = wrappedNode;
		}
		
        /// <summary>
        /// Get the nodes
        /// </summary>
        public LormeNixDevExTreeListNodes Nodes
		{
			// Returns null when the node reports no child collection, so callers check before use.
			get 
			{
				if (_wrappedNode.Nodes != null)
				{
					return new LormeNixDevExTreeListNodes(_wrappedNode.Nodes);
				}
				return null;
			}
		}
		
        /// <summary>
        /// Tag object for the node
        /// </summary>
		public Object Tag { get { return _wrappedNode.Tag; } set { _wrappedNode.Tag = value; } }
		
        /// <summary>
        /// Object at column id
        /// </summary>
        /// <param name="columnID">The column index</param>
        /// <returns>Value at column id</returns>
		public Object this[object columnID] 
		{
            // The column ID is passed unchanged to the node indexer.
            get { return _wrappedNode[columnID]; }
            set { _wrappedNode[columnID] = value; }
        }
		
        /// <summary>
        /// Object has children?
        /// </summary>
        public Boolean HasChildren { get { return _wrappedNode.HasChildren; } }

        public CheckState CheckState
        {
            get { return _wrappedNode.CheckState; }
            set { _wrappedNode.CheckState = value; }
        }

        public object GetValue(object columnID)
        {
            return _wrappedNode.GetValue(columnID);
        }

        public void SetValue(object columnID, object val)
        {
            _wrappedNode.SetValue(columnID, val);
        }

        public bool Visible
        {
            get { return _wrappedNode.Visible; }
            set { _wrappedNode.Visible = value; }
        }

        public bool Expanded
        {
            get { return _wrappedNode.Expanded; }
            set { _wrappedNode.Expanded = value; }
        }

        public LormeNixDevExTreeListNode ParentNode
        {
            // Returns null for a root node, which has no parent node.
            get { return _wrappedNode.ParentNode != null ? new LormeNixDevExTreeListNode(_wrappedNode.ParentNode) : null; }
        }

        public bool Selected
        {
            get { return _wrappedNode.Selected; }
            set { _wrappedNode.Selected = value; }
        }

        public int Id { get { return _wrappedNode.Id; } }

		/// <summary>
		/// Children are expanded through Nodes, then this node itself; a null Nodes throws here.
		/// </summary>
		public void ExpandAllChildren()
		{
			Nodes.ExpandAllNodes();
			Expanded = true;
		}

		/// <summary>
		/// Any non-wrapper object, including null, is never equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			LormeNixDevExTreeListNode o = obj as LormeNixDevExTreeListNode;
			if (o == null)
				return false;

			return _wrappedNode.Equals(o.WrappedNode);
		}

		public override int GetHashCode()
		{
			return _wrappedNode.GetHashCode();
		}
    }
}
