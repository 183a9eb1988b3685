/*
 * Exposes three behavior options of a DevExpress tree list through a LormeNix type. Each property
 * reads and writes the wrapped TreeListOptionsBehavior directly, so a change acts on the tree list
 * that owns that options object. The wrapper keeps no state of its own.
 */
namespace LormeNix.DevEx.Structure
{
    using DevExpress.XtraTreeList;

    public class LormeNixDevExTreeListOptionsBehavior
	{
		private TreeListOptionsBehavior _wrappedTreeListOptionsBehavior;

		public LormeNixDevExTreeListOptionsBehavior(TreeListOptionsBehavior behavior)
		{
			this._wrappedTreeListOptionsBehavior = behavior;
		}

		public bool AllowRecursiveNodeChecking 
		{
			get
			{
				return this._wrappedTreeListOptionsBehavior.AllowRecursiveNodeChecking;
			}
			set
			{
				this._wrappedTreeListOptionsBehavior.AllowRecursiveNodeChecking = value;
			}
		}

		public bool AllowExpandOnDblClick
		{
			get { return this._wrappedTreeListOptionsBehavior.AllowExpandOnDblClick; }
			set { this._wrappedTreeListOptionsBehavior.AllowExpandOnDblClick = value; }
		}

		public bool Editable
		{
			get
			{
				return this._wrappedTreeListOptionsBehavior.Editable;
			}
			set
			{
				this._wrappedTreeListOptionsBehavior.Editable = value;
			}
		}
	}
}
