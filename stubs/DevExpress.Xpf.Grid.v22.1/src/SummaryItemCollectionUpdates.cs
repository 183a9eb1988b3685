// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1), as the projects screens' pieces
// grid (part 182) uses it: a summary collection made for a grid and a kind (group or total), and
// batched changes (BeginUpdate ... EndUpdate tell of the changes once, at the end).
using System.Collections.Specialized;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The kind of summaries a summary collection holds.</summary>
    public enum SummaryItemCollectionType
    {
        Total,
        Group,
    }

    public partial class GridSummaryItemCollection
    {
        private int _updateLevel;
        private bool _changedDuringUpdate;

        public GridSummaryItemCollection()
        {
        }

        public GridSummaryItemCollection(DataControlBase dataControl, SummaryItemCollectionType itemsType)
        {
            DataControl = dataControl;
            ItemsType = itemsType;
        }

        /// <summary>The grid the summaries belong to (null for a free collection).</summary>
        public DataControlBase DataControl { get; }

        public SummaryItemCollectionType ItemsType { get; }

        /// <summary>Holds back the change notices until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            _updateLevel++;
        }

        /// <summary>Ends a batch; the last one tells of the changes made in it, as one reset.</summary>
        public void EndUpdate()
        {
            if (_updateLevel == 0)
            {
                return;
            }

            _updateLevel--;
            if (_updateLevel == 0 && _changedDuringUpdate)
            {
                _changedDuringUpdate = false;
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_updateLevel > 0)
            {
                _changedDuringUpdate = true;
                return;
            }

            base.OnCollectionChanged(e);
        }
    }
}
