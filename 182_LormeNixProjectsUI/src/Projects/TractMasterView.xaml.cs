/*
 * Code-behind for a view hosting a DevExpress grid of tract option combinations. It keeps the
 * grid's group rows expanded or collapsed across data reloads: each time the user expands or
 * collapses a group, it records the state of every visible group row. When the grid's ItemsSource
 * is replaced, it reapplies those saved states. The view model is injected by Unity through a
 * property and held as the DataContext.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Unity;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// Interaction logic for TractMasterView.xaml
    /// </summary>
    public partial class TractMasterView : UserControl, ITractView
    {
        /// <summary>
        /// Pairs a grid row handle with whether that group row was expanded when the states were
        /// saved.
        /// </summary>
        class GroupInfo
        {
            public int RowHandle { get; set; }
            public bool State { get; set; }
        }
        /// <summary>
        /// Starts empty, so a source change before any user toggle restores nothing.
        /// </summary>
        private List<GroupInfo> _groupStates = new List<GroupInfo>();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TractMasterView"/> class.
        /// </summary>
        public TractMasterView()
        {
            InitializeComponent();

            // Save the group state when the user expands/collapses rows.
            _tractOptionCombinationsGrid.GroupRowExpanded += (o, e) => { SetGroupStates(); };
            _tractOptionCombinationsGrid.GroupRowCollapsed += (o, e) => { SetGroupStates(); };

            // Restore the group state.
            _tractOptionCombinationsGrid.ItemsSourceChanged += (o, e) => { RestoreGroupStates(); };
        }
        #endregion

        #region Properties

        /// <summary>
        /// Unity fills this through property injection. The getter is a cast of DataContext, so it
        /// throws if DataContext holds a different type and returns null when DataContext is null.
        /// </summary>
        [Dependency]
        public TractMasterViewModel ViewModel
        {
            get => (TractMasterViewModel)DataContext;
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Saves the current group state.
        /// </summary>
        private void SetGroupStates()
        {
            // The whole list is replaced on each save. Only visible rows are scanned, so groups
            // nested inside a collapsed parent are not recorded and their earlier states are
            // dropped.
            _groupStates = new List<GroupInfo>();
            for (int i = 0; i < _tractOptionCombinationsGrid.VisibleRowCount; i++)
            {
                // The visible index is converted to a row handle because the expand and collapse
                // calls take row handles.
                int originRowHandle = _tractOptionCombinationsGrid.GetRowHandleByVisibleIndex(i);
                if (_tractOptionCombinationsGrid.IsGroupRowHandle(originRowHandle))
                    _groupStates.Add(new GroupInfo
                    {
                        RowHandle = originRowHandle,
                        State = _tractOptionCombinationsGrid.IsGroupRowExpanded(originRowHandle)
                    });
            }
        }

        /// <summary>
        /// Restores the saved group state.
        /// </summary>
        private void RestoreGroupStates()
        {
            foreach (GroupInfo groupInfo in _groupStates)
            {
                // States are matched by row handle, not by group value. If the new data groups
                // differently, a saved handle may point at another group. Handles that are no
                // longer group rows are skipped.
                if (_tractOptionCombinationsGrid.IsGroupRowHandle(groupInfo.RowHandle))
                {
                    if (groupInfo.State)
                        _tractOptionCombinationsGrid.ExpandGroupRow(groupInfo.RowHandle);
                    else
                        _tractOptionCombinationsGrid.CollapseGroupRow(groupInfo.RowHandle);
                }
            }
        }

        #endregion
    }
}
