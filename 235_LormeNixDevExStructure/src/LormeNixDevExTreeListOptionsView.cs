/*
 * Exposes view options of a DevExpress tree list through a LormeNix type. Every member writes
 * straight into the wrapped TreeListOptionsView, so changes act on the owning tree list.
 */
namespace LormeNix.DevEx.Structure
{
    using DevExpress.XtraTreeList;

    public class LormeNixDevExTreeListOptionsView
    {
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

        public bool ShowIndicator
        {
            get { return this._wrappedTreeListOptionsView.ShowIndicator; }
            set { this._wrappedTreeListOptionsView.ShowIndicator = value; }
        }

        public bool ShowFilterPanel
        {
            get { return this._wrappedTreeListOptionsView.ShowFilterPanel; }
            set { this._wrappedTreeListOptionsView.ShowFilterPanel = value; }
        }

        /// <summary>
        /// True sizes the columns to their content.
        /// </summary>
        public void SetBestFit(bool bestFit)
        {
            this._wrappedTreeListOptionsView.BestFit = bestFit;
        }
    }
}
