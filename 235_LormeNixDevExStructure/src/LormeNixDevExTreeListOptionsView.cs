namespace LormeNix.DevEx.Structure
{
    using DevExpress.XtraTreeList;

    public class LormeNixDevExTreeListOptionsView
    {
        /// <summary>
        /// Holds the live view options; setting ShowCheckBoxes changes the control at once.
        /// </summary>
        TreeListOptionsView _wrappedTreeListOptionsView;

        public LormeNixDevExTreeListOptionsView(TreeListOptionsView view)
        {
            this._wrappedTreeListOptionsView = view;
        }

        public bool ShowCheckBoxes 
        {
            get
            {
                return this._wrappedTreeListOptionsView.ShowCheckBoxes;
            }
            set
            {
                this._wrappedTreeListOptionsView.ShowCheckBoxes = value;
            }
        }
    }
}
