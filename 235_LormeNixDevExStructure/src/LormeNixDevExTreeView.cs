/*
 * Owns a DevExpress TreeList and exposes it through LormeNix types, forwarding node creation, data
 * binding, selection, focus, checking and layout calls to it. The constructor creates the tree
 * list and subscribes once to eight of its events. Each internal handler checks a single delegate
 * stored in a field and, when one is set, forwards the event, mostly after wrapping its arguments
 * in a LormeNix event-args class. Because the handlers read the fields when the event fires, a
 * delegate assigned later still takes effect. Nodes, options and hit info come back as new
 * wrappers on each call.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using LormeNix.DevEx.Structure.EventArgs;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// This class offers access to the DevExpress class 
    /// TreeList in the general LormeNix namespace.
    /// And therefore makes access to DevExpress treelists
    /// more independent from order specific usage.
    /// </summary>
    public class LormeNixDevExTreeView
    {
        /// <summary>
        /// Storage behind the event-like properties below. Assigning a property with = replaces the
        /// previous delegate, while += on the property combines delegates through its getter and
        /// setter.
        /// </summary>
        private LormeNixDevExNodeEventHandler _afterCheckNodeEvent = null;
        private LormeNixDevExGetCustomNodeCellStyleEventHandler _nodeCellStyle = null;
        private LormeNixDevExRowCellClickEventHandler _rowCellClick = null;
        private LormeNixDevExCustomDrawNodeCellEventHandler _customDrawNodeCell = null;
        private LormeNixDevExFocusedNodeChangedEventHandler _focusedNodeChanged = null;
        private LormeNixDevExFocusedColumnChangedEventHandler _focusedColumnChanged = null;
        private MouseEventHandler _mouseDown = null;
        private MouseEventHandler _doubleClick = null;

        /// <summary>
        /// Created by the constructor and never replaced. The Control property hands it out for
        /// hosting on a form.
        /// </summary>
        private TreeList _wrappedTreeList;
        public LormeNixDevExTreeView()
        {
            this._wrappedTreeList = new TreeList();
            this._wrappedTreeList.AfterCheckNode += new NodeEventHandler(this.InternalNodeEvent);
            this._wrappedTreeList.NodeCellStyle += new GetCustomNodeCellStyleEventHandler(this.InternalNodeCellStyleEvent);
            this._wrappedTreeList.RowCellClick += new RowCellClickEventHandler(this.InternalRowCellClickEvent);
            this._wrappedTreeList.MouseDown += new MouseEventHandler(this.InternalMouseDownEvent);
            this._wrappedTreeList.MouseDoubleClick += new MouseEventHandler(this.InternalDoubleClickEvent);
            this._wrappedTreeList.CustomDrawNodeCell +=
                new CustomDrawNodeCellEventHandler(this.InternalCustomDrawNodeCell);
            this._wrappedTreeList.FocusedNodeChanged +=
                new FocusedNodeChangedEventHandler(InternalFocusedNodeChanged);
            this._wrappedTreeList.FocusedColumnChanged +=
                new FocusedColumnChangedEventHandler(InternalFocusedColumnChanged);
        }

        public LormeNixDevExNodeEventHandler AfterCheckNode
        {
            get
            {
                return this._afterCheckNodeEvent;
            }
            set
            {
                this._afterCheckNodeEvent = value;
            }
        }

        public LormeNixDevExGetCustomNodeCellStyleEventHandler NodeCellStyle
        {
            get
            {
                return this._nodeCellStyle;
            }
            set
            {
                this._nodeCellStyle = value;
            }
        }

        public LormeNixDevExRowCellClickEventHandler RowCellClick
        {
            get
            {
                return this._rowCellClick;
            }
            set
            {
                this._rowCellClick = value;
            }
        }

        public MouseEventHandler MouseDown
        {
            get
            {
                return this._mouseDown;
            }
            set
            {
                this._mouseDown = value;
            }
        }

        public LormeNixDevExCustomDrawNodeCellEventHandler CustomDrawNodeCell
        {
            get
            {
                return this._customDrawNodeCell;
            }
            set
            {
                this._customDrawNodeCell = value;
            }
        }

        public LormeNixDevExFocusedNodeChangedEventHandler FocusedNodeChanged
        {
            get
            {
                return this._focusedNodeChanged;
            }
            set
            {
                this._focusedNodeChanged = value;
            }
        }

        public LormeNixDevExFocusedColumnChangedEventHandler FocusedColumnChanged
        {
            get
            {
                return this._focusedColumnChanged;
            }
            set
            {
                this._focusedColumnChanged = value;
            }
        }


        /// <summary>
        /// Wraps the arguments only when a handler is set, and passes this wrapper as the sender.
        /// The NodeCellStyle and RowCellClick forwarders do the same.
        /// </summary>
        private void InternalNodeEvent(object sender, NodeEventArgs e)
        {
            if (this.AfterCheckNode != null)
            {
                LormenixDevExpressNodeEventArgs args = new LormenixDevExpressNodeEventArgs(e);
                this.AfterCheckNode(this, args);
            }
        }

        private void InternalNodeCellStyleEvent(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (this.NodeCellStyle != null)
            {
                LormenixDevExpressGetCustomNodeCellStyleEventArgs args = new LormenixDevExpressGetCustomNodeCellStyleEventArgs(e);
                this.NodeCellStyle(this, args);
            }
        }

        private void InternalRowCellClickEvent(object sender, RowCellClickEventArgs e)
        {
            if (this.RowCellClick != null) 
            {
                LormeNixDevExpressRowCellClickEventArgs args = new LormeNixDevExpressRowCellClickEventArgs(e);
                this.RowCellClick(this, args);
            }
        }

        /// <summary>
        /// Forwards the tree list's own sender, not this wrapper, together with the unchanged
        /// MouseEventArgs.
        /// </summary>
        private void InternalMouseDownEvent(object sender, MouseEventArgs e)
        {
            if (this.MouseDown != null)
            {
                this.MouseDown(sender, e);
            }
        }

        /// <summary>
        /// Like the focus-change forwarders, this passes on the tree list's sender rather than this
        /// wrapper. Handlers of these events therefore see a different sender type than
        /// AfterCheckNode handlers.
        /// </summary>
        private void InternalCustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            if (CustomDrawNodeCell != null)
            {
                var args = new LormeNixDevExCustomDrawNodeCellEventArgs(e);
                this.CustomDrawNodeCell(sender, args);
            }
        }

        private void InternalFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (FocusedNodeChanged != null)
            {
                var args = new LormeNixDevExFocusedNodeChangedEventArgs(e);
                FocusedNodeChanged(sender, args);
            }
        }


        private void InternalFocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            if (FocusedColumnChanged != null)
            {
                var args = new LormeNixDevExFocusedColumnChangedEventArgs(e);
                FocusedColumnChanged(sender, args);
            }
        }

        public LormeNixDevExTreeListOptionsSelection OptionSelection
        {
            get
            {
                return new LormeNixDevExTreeListOptionsSelection(this._wrappedTreeList.OptionsSelection);
            }
        }

        public LormeNixDevExTreeListMultiSelection Selection
        {
            get
            {
                return new LormeNixDevExTreeListMultiSelection(this._wrappedTreeList.Selection);
            }
        }

        public Control Control
        {
            get
            {
                return this._wrappedTreeList;
            }
        }

        /// <summary>
        /// Always returns a wrapper, even when the tree list has no focused node. The setter reads
        /// WrappedNode from value, so assigning null throws NullReferenceException.
        /// </summary>
        public LormeNixDevExTreeListNode FocusedNode
        {
            get
            {
                return new LormeNixDevExTreeListNode(this._wrappedTreeList.FocusedNode);
            }
            set
            {
                this._wrappedTreeList.FocusedNode = value.WrappedNode;
            }
        }

        /// <summary>
        /// Only the root-level nodes. Each read builds a new collection wrapper over the tree
        /// list's Nodes.
        /// </summary>
        public LormeNixDevExTreeListNodes Nodes
        {
            get
            {
                return new LormeNixDevExTreeListNodes(this._wrappedTreeList.Nodes);
            }
        }

        public LormeNixDevExTreeListOptionsView OptionsView
        {
            get
            {
                return new LormeNixDevExTreeListOptionsView(this._wrappedTreeList.OptionsView);
            }
        }

        public LormeNixDevExTreeListOptionsBehavior OptionsBehavior
        {
            get
            {
                return new LormeNixDevExTreeListOptionsBehavior(this._wrappedTreeList.OptionsBehavior);
            }
        }

        public LormeNixDevExTreeListColumnCollection Columns
        {
            get
            {
                return new LormeNixDevExTreeListColumnCollection(this._wrappedTreeList.Columns);
            }
        }

        /// <summary>
        /// Counts nodes at every level, whereas Nodes.Count sees only the root level.
        /// </summary>
        public int AllNodesCount
        {
            get
            {
                return this._wrappedTreeList.AllNodesCount;
            }
        }

        /// <summary>
        /// Adds a node built from treeNodeData under parentNode, and returns the new DevExpress
        /// node in a new wrapper. A null parentNode is passed through as a null parent. For
        /// example, AppendNode(data, null) followed by AppendNode(child, thatResult) builds a
        /// two-level branch.
        /// </summary>
        public LormeNixDevExTreeListNode AppendNode(object treeNodeData, 
            LormeNixDevExTreeListNode parentNode)
        {
            TreeListNode w = parentNode == null ? null : parentNode.WrappedNode;
            return new LormeNixDevExTreeListNode(this._wrappedTreeList.AppendNode(treeNodeData, w));
        }

        /// <summary>
        /// Same as the two-argument overload, except that the new node starts with the given
        /// checkState.
        /// </summary>
        public LormeNixDevExTreeListNode AppendNode(object treeNodeData, 
            LormeNixDevExTreeListNode parentNode, CheckState checkState)
        {
            TreeListNode w = parentNode == null ? null : parentNode.WrappedNode;
            return new LormeNixDevExTreeListNode(this._wrappedTreeList.AppendNode(treeNodeData, w, checkState));
        }


        /// <summary>
        /// Pair each BeginUpdate with an EndUpdate. Between them the tree list holds off redrawing,
        /// so bulk changes repaint once.
        /// </summary>
        public void BeginUpdate()
        {
            this._wrappedTreeList.BeginUpdate();
        }

        public void EndUpdate()
        {
            this._wrappedTreeList.EndUpdate();
        }

        /// <summary>
        /// Wrap a run of AppendNode calls in BeginUnboundLoad and EndUnboundLoad. Both calls are
        /// forwarded as they are, so pairing them is up to the caller.
        /// </summary>
        public void BeginUnboundLoad()
        { 
            this._wrappedTreeList.BeginUnboundLoad();
        }

        public void EndUnboundLoad()
        { 
            this._wrappedTreeList.EndUnboundLoad();
        }

        /// <summary>
        /// Returns the wrapped TreeListNode independent the element of the selection changed.
        /// </summary>
        public LormeNixDevExTreeListNode this[int i]
        {
            // Indexes root-level nodes only, the same as Nodes[i]. The index must lie between 0
            // and Nodes.Count minus one.
            get
            {
                return new LormeNixDevExTreeListNode(this._wrappedTreeList.Nodes[i]);
            }
        }

        /// <summary>
        /// Returns the bound record behind the node. node must not be null, because its WrappedNode
        /// is read first.
        /// </summary>
        public object GetDataRecordByNode(LormeNixDevExTreeListNode node)
        {
            return this._wrappedTreeList.GetDataRecordByNode(node.WrappedNode);
        }

        public void CheckAll()
        {
            this._wrappedTreeList.CheckAll();
        }

        public void UncheckAll()
        {
            this._wrappedTreeList.UncheckAll();
        }

        public void ClearNodes()
        {
            this._wrappedTreeList.ClearNodes();
        }

        public void Refresh()
        {
            this._wrappedTreeList.Refresh();
        }

        /// <summary>
        /// pt is in the tree list's client coordinates, so a MouseDown handler can pass e.Location
        /// directly.
        /// </summary>
        public LormeNixDevExTreeListHitInfo CalcHitInfo(System.Drawing.Point pt)
        {
            return new LormeNixDevExTreeListHitInfo(this._wrappedTreeList.CalcHitInfo(pt));
        }

        /// <summary>
        /// Selects the block of cells from startColumn of node startNodeId to endColumn of node
        /// endNodeId. The ids and column strings reach the tree list unchanged.
        /// </summary>
        public void SelectCells(int startNodeId, string startColumn, int endNodeId, string endColumn)
        {
            this._wrappedTreeList.SelectCells(startNodeId, startColumn, endNodeId, endColumn);
        }

        /// <summary>
        /// Unlike FindNodeByKeyID, the result is wrapped without a null check, so a lookup that
        /// finds nothing still yields a wrapper object.
        /// </summary>
        public LormeNixDevExTreeListNode FindNodeByID(int nodeID)
        {
            return new LormeNixDevExTreeListNode(this._wrappedTreeList.FindNodeByID(nodeID));
        }

        /// <summary>
        /// The node of the bound record with that key; null when none has it.
        /// </summary>
        public LormeNixDevExTreeListNode FindNodeByKeyID(object keyID)
        {
            TreeListNode node = this._wrappedTreeList.FindNodeByKeyID(keyID);
            return node == null ? null : new LormeNixDevExTreeListNode(node);
        }

        /// <summary>
        /// Works together with KeyFieldName and ParentFieldName to bind the tree to data. Each
        /// record's parent field holds the key of its parent, which is how the hierarchy is built.
        /// For example, a record with key 5 and parent 2 appears under the record whose key is 2.
        /// </summary>
        public object DataSource
        {
            get { return this._wrappedTreeList.DataSource; }
            set { this._wrappedTreeList.DataSource = value; }
        }

        public string KeyFieldName
        {
            get { return this._wrappedTreeList.KeyFieldName; }
            set { this._wrappedTreeList.KeyFieldName = value; }
        }

        public string ParentFieldName
        {
            get { return this._wrappedTreeList.ParentFieldName; }
            set { this._wrappedTreeList.ParentFieldName = value; }
        }

        public System.Drawing.Font Font
        {
            get { return this._wrappedTreeList.Font; }
        }

        public LormeNixDevExTreeListOptionsCustomization OptionsCustomization
        {
            get { return new LormeNixDevExTreeListOptionsCustomization(this._wrappedTreeList.OptionsCustomization); }
        }

        public LormeNixDevExTreeListOptionsMenu OptionsMenu
        {
            get { return new LormeNixDevExTreeListOptionsMenu(this._wrappedTreeList.OptionsMenu); }
        }

        /// <summary>
        /// Like MouseDown, a single handler, forwarded with the tree list control as sender.
        /// </summary>
        public MouseEventHandler DoubleClick
        {
            get { return this._doubleClick; }
            set { this._doubleClick = value; }
        }

        /// <summary>
        /// The null-conditional call skips forwarding when no handler is set, matching the explicit
        /// null checks of the other forwarders.
        /// </summary>
        private void InternalDoubleClickEvent(object sender, MouseEventArgs e)
        {
            this.DoubleClick?.Invoke(sender, e);
        }

        public void ExpandAll()
        {
            this._wrappedTreeList.ExpandAll();
        }

        public void BestFitColumns()
        {
            this._wrappedTreeList.BestFitColumns();
        }

        /// <summary>
        /// node must not be null, because its WrappedNode is read before the call. The same holds
        /// for SetFocusedNode.
        /// </summary>
        public void SelectNode(LormeNixDevExTreeListNode node)
        {
            this._wrappedTreeList.SelectNode(node.WrappedNode);
        }

        public void SetFocusedNode(LormeNixDevExTreeListNode node)
        {
            this._wrappedTreeList.SetFocusedNode(node.WrappedNode);
        }

        public object GetFocusedRow()
        {
            return this._wrappedTreeList.GetFocusedRow();
        }

        /// <summary>
        /// Pair with EndSort, so the tree list re-sorts once after several sort settings change.
        /// </summary>
        public void BeginSort()
        {
            this._wrappedTreeList.BeginSort();
        }

        public void EndSort()
        {
            this._wrappedTreeList.EndSort();
        }
    }
}
