namespace Daldaren.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using DevComponents.DotNetBar;

    using LormeNix.DevEx.Structure;
    using LormeNix.DevEx.Structure.EventArgs;
    using LormeNix.DevEx.Structure.Enums;
    using LormeNix.DisplayProperties.UnitDisplayTypes;

    using Daldaren.Interfaces;
    using Daldaren.Shared;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Shared.UI;
    using Daldaren.ServiceInterfaces.SearchAndView;
    using Daldaren.UI.Controls.DevEx;
    using Daldaren.LocalizedStrings;

    using ColumnSetting = ServiceInterfaces.SearchAndView.ColumnSetting;
    using SummaryType = ServiceInterfaces.SearchAndView.ColumnSetting.Grouping.SummaryType;
    using ID = LocalizedStrings.Strings.ID;

    /// <summary>
    /// Estimating UI control responsible for displaying model data for a core or custom model data group.
    /// </summary>
    public partial class SnVGroupControl : ModelDataUserControl
    {
        #region Member Variables

        /// <summary>
        /// The Popup menu command UIDs, this is so that we allow these commands when the grid is enabled and
        /// is not restricted to the selection rules.
        /// </summary>
        private static Guid _reviewPassCommandID = new Guid( "09444524-FFAB-432B-B3FA-E0E80B8C2986" );
        /// <summary>
        /// These are the only shortcut commands forwarded from GridView_KeyUp.
        /// </summary>
        private static Guid _reviewResetCommandID = new Guid( "32212773-243E-4DB9-B3C6-C2F61E5DEB2C" );

        /// <summary>
        /// Search and View view instance.
        /// </summary>
        private readonly SearchAndView _parentView;

        private Dictionary<string, ISupportBinaryOperators> _customSummaryValues = new Dictionary<string, ISupportBinaryOperators>( );

        /// <summary>
        /// Search and View view presenter instance.
        /// </summary>
        private SearchAndViewPresenter _presenter;

        /// <summary>
        /// Group key of the grid.
        /// </summary>
        private ModelDataGroupKey _groupKey;

        /// <summary>
        /// The tab page containing the control.
        /// </summary>
        private LormeNixDevExXtraTabPage _tabPage;
        private readonly bool _isSupplimentalView;
        private List<Guid> _selectedEntityIds = new List<Guid>( );

        private UpdateData _updateData;

        private struct UpdateData
        {
            public bool Updating;
            public bool RefreshSelections;
            public int Count;
            public bool StartedSorting;
            public bool SuppressLayoutChanges;
        }

        #endregion

        #region Events

        /// <summary>
        /// Event handler raised when the users selection changes.
        /// </summary>
        public event EventHandler<SelectionChangeEventArgs> SelectionChange;

        /// <summary>
        /// Event handler triggered when the layout changes.
        /// </summary>
        public event EventHandler<EventArgs> LayoutChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the search and view view instance.
        /// </summary>
        private SearchAndView ParentView
        {
            get { return _parentView; }
        }

        /// <summary>
        /// Gets a flag indicating whether this control is a supplimental tab.
        /// If true then this control cannot be closed.
        /// </summary>
        internal bool IsSupplimentalView
        {
            get { return _isSupplimentalView; }
        }

        /// <summary>
        /// Gets the tab page containing the control.
        /// </summary>
        private LormeNixDevExXtraTabPage TabPage
        {
            get
            {
                // A null lookup result is not cached, so the parent page is searched again on each
                // access until one is found.
                if ( _tabPage == null )
                {
                    _tabPage = LormeNixDevExXtraTabPage.FindParentPage( this );
                }
                return _tabPage;
            }
        }

        /// <summary>
        /// Gets the group control group key
        /// </summary>
        public ModelDataGroupKey GroupKey
        {
            get { return _groupKey; }
        }

        internal SearchAndViewPresenter ViewPresenter
        {
            get { return _presenter; }
        }

        internal override LormeNixDevExGridControl Grid
        {
            get { return _grid; }
        }

        internal override LormeNixDevExGridView GridView
        {
            get { return _gridView; }
        }

        internal override MainFrame ParentFrame
        {
            get { return ParentView.MainFrm; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SnVGroupControl" /> class.
        /// </summary>
        /// <param name="coreGroupType">Core group type it will display - associated with its <see cref="ModelDataGroupKey"/></param>
        /// <param name="parentView">Parent search and view view.</param>
        /// <param name="isSupplimentalView">Flag to indicate if this is a supplimental view.</param>
        public SnVGroupControl( ModelDataGroup coreGroupType, SearchAndView parentView, bool isSupplimentalView = false )
            : this( new ModelDataGroupKey( new[]{ coreGroupType }, null ) , parentView, isSupplimentalView )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SnVGroupControl" /> class.
        /// </summary>
        /// <param name="groupKey">Group key of the model data group.</param>
        /// <param name="parentView">Parent search and view view.</param>
        /// <param name="isSupplimentalView">Flag to indicate if this is a supplimental view.</param>
        public SnVGroupControl( ModelDataGroupKey groupKey, SearchAndView parentView, bool isSupplimentalView = false )
        {
            InitializeComponent( );
            _groupKey = groupKey;
            _parentView = parentView;
            _isSupplimentalView = isSupplimentalView;
            Name = Text = CreateControlName( _groupKey );

            // Initialize sets up the grid options before LoadGridColumns creates the columns.
            Initialize( );
            LoadGridColumns( );
        }
        #endregion

        #region Private Methods

        protected override void AttachHandlers( )
        {
            base.AttachHandlers( );
            GridView.CustomColumnFilterChanged += GridView_ColumnFilterChanged;
            GridView.CustomMouseDown += GridView_MouseDown;
            GridView.CustomMouseUp += GridView_MouseUp;
            GridView.CustomDoubleClick += GridView_DoubleClick;
            GridView.CustomKeyUp += GridView_KeyUp;
            GridView.CustomLayout += GridView_Layout;
            GridView.CustomSelectionChanged += GridView_SelectionChanged;
            GridView.CustomPopupMenuShowing += GridView_PopupMenuShowing;
            GridView.CustomStartSorting += GridView_StartSorting;
            GridView.CustomCustomSummaryCalculate += GridView_CustomSummaryCalculate;
            // Both handlers run for each summary event, in this order. The second one returns at
            // once for anything but total summaries.
            GridView.CustomCustomSummaryCalculate += GridView_CustomSumSummaryCalculate;
            Grid.Control.HelpRequested += GridControl_HelpRequested;
            // The condition uses the readonly flag, so AttachHandlers and DetachHandlers always
            // add and remove the same title bar handlers.
            if ( _isSupplimentalView )
            {
                LayoutChanged += UpdateTitleBar;
                GridView.CustomRowCountChange += UpdateTitleBar;
            }
        }

        protected override void DetachHandlers( )
        {
            base.DetachHandlers( );
            GridView.CustomColumnFilterChanged -= GridView_ColumnFilterChanged;
            GridView.CustomMouseDown -= GridView_MouseDown;
            GridView.CustomMouseUp -= GridView_MouseUp;
            GridView.CustomDoubleClick -= GridView_DoubleClick;
            GridView.CustomKeyUp -= GridView_KeyUp;
            GridView.CustomLayout -= GridView_Layout;
            GridView.CustomSelectionChanged -= GridView_SelectionChanged;
            GridView.CustomPopupMenuShowing -= GridView_PopupMenuShowing;
            GridView.CustomStartSorting -= GridView_StartSorting;
            GridView.CustomCustomSummaryCalculate -= GridView_CustomSummaryCalculate;
            GridView.CustomCustomSummaryCalculate -= GridView_CustomSumSummaryCalculate;
            Grid.Control.HelpRequested -= GridControl_HelpRequested;
            if ( _isSupplimentalView )
            {
                LayoutChanged -= UpdateTitleBar;
                GridView.CustomRowCountChange -= UpdateTitleBar;
            }
        }

        private void GridControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // This is the topic used when nothing is selected or the first selected row has no
            // HelpID. Only the first selected row is consulted.
            String topic = @"Search and View.htm";
			
			// grab help link from selected row
			if ( GridView != null && GridView.SelectedRowsCount >= 1 )
			{
				var row = _gridView.GetRow( GridView.GetSelectedRows( )[ 0 ] ) as ModelData;
				if ( row != null && !string.IsNullOrEmpty ( row.HelpID ) )
				{
					topic = row.HelpID;
				}
			}

            ParentView.MainFrm.ShowHelpTopic( topic );
        }

        public void UpdateGroupKey(ModelDataGroupKey newGroupKey)
        {
            var item = ParentView.MainFrm.CommandUI.FindBarItem( this );

            _groupKey = newGroupKey;
            Name = Text = CreateControlName( _groupKey );
            // Keeps the view's auto-expand option in step with the new key.
            _gridView.OptionsBehavior.AutoExpandAllGroups = newGroupKey.AutoExpandGroupRows;

            if ( item != null )
            {
                item.Name = item.Text = CreateControlName( newGroupKey );
                UpdateDockContainerDisplayText( item );
            }
        }

        private void UpdateDockContainerDisplayText( DockContainerItem item )
        {
            String name = GroupKey.GroupName;

            //If the grid is null or row count is 0, then there is no selection and a selection will not be raised. 
            if ( _gridView == null || _gridView.DataRowCount == 0 )
            {
                item.DisplayName = name;
                return;
            }

            int count = _gridView.DataRowCount;

            // If there is a specialty grouping column, we need to only count the rows not the groups
            // since its a dummy group, only having one group would result in a selection count of 1
            if ( _gridView.GroupedColumns.Count > 0 &&
                _gridView.GroupedColumns.GetColumnBylevel( 0 ).Tag is ColumnSetting &&
                ( ( ColumnSetting ) _gridView.GroupedColumns.GetColumnBylevel( 0 ).Tag ).SpecialtyGroupingColumn )
            {
                // With a specialty grouping column at level 0, only top-level group rows are
                // counted. For example, 12 data rows in 3 top-level groups show "Name (3)".
                count = 0;
                for ( int rowHandle = 0; rowHandle < _gridView.RowCount; rowHandle++ )
                {
                    if ( _gridView.IsGroupRow( _gridView.GetVisibleRowHandle( rowHandle ) ) &&
                         _gridView.GetRowLevel( _gridView.GetVisibleRowHandle( rowHandle ) ) == 0 )
                    {
                        count++;
                    }
                }
            }

            item.DisplayName = string.Format( "{0} ({1})", name, count.ToString( ) );
        }

        private void UpdateTitleBar( object sender, EventArgs e )
        {
            var item = ParentView.MainFrm.CommandUI.FindBarItem( this );

            if ( item != null )
            {
                UpdateDockContainerDisplayText( item );
            }
        }

        #endregion

        #region Grid Methods

        private void GridView_ColumnFilterChanged( object sender, EventArgs e )
        {
            if ( _presenter != null )
            {
                // Filter changes reach the presenter only when grid colours are in use and the
                // parent view allows updates.
                if ( _presenter.GridColors.Count > 0 || _presenter.UtilzingGridColors )
                {
                    if ( ParentView.AllowUpdate )
                    {
                        _presenter.FilterApplied( );
                        ParentView.MainFrm.RequestAppIdleBufferUpdate( ParentView );
                    }
                }
            }
        }

        /// <summary>
        /// For a custom summary item, the most primitive type comes in since it was naive about the typing since
        /// the SummaryItem.SummaryType is set to <see cref="LormeNixDevExSummaryItemType.Custom"/> for each summary
        /// item.  Hence its up to the control to calculate their own summaries.
        /// </summary>
        /// <example>In this case when this method is first called, the "e.SummaryProcess" is set to
        /// <see cref="LormeNixDevExCustomSummaryProcess.Start"/> and a call is made to display the start of sum process.
        /// For each row in the grid, there will be a <see cref="LormeNixDevExCustomSummaryProcess.Calculate"/> call and the e.FieldValue
        /// will contain the value of the property it bound too.  We safe cast it to the <see cref="ISupportBinaryOperators"/>
        /// and calculate the sum using the polymorphic methods.  Once we are at the end of the totals, the call will be
        /// <see cref="LormeNixDevExCustomSummaryProcess.Finalize"/> and this is where we perform totals, averages, etc and assign
        /// the value to the event argument so it can assign it in the gui.
        /// </example>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">The event arguments.</param>
        private void GridView_CustomSummaryCalculate(object sender, LormeNixDevExCustomSummaryEventArgs e )
        {
            LormeNixDevExGridGroupSummaryItem ev = e.Item as LormeNixDevExGridGroupSummaryItem;

            // Start resets the field's running value to null, which means no value has been added
            // yet in this pass.
            if ( e.SummaryProcess == LormeNixDevExCustomSummaryProcess.Start && ev != null && ev.Tag is SummaryType )
            {
                if ( !_customSummaryValues.ContainsKey( ev.FieldName ) )
                {
                    _customSummaryValues.Add( ev.FieldName, null );
                }
                else
                {
                    _customSummaryValues[ ev.FieldName ] = null;
                }
            }

            if ( e.SummaryProcess == LormeNixDevExCustomSummaryProcess.Calculate
                    && e.FieldValue is ISupportBinaryOperators
                    && ev != null && ev.Tag is SummaryType )
            {
                // Values that do not implement ISupportBinaryOperators are left out of the custom
                // summary.
                CalculateCustomSummary( ev.FieldName, ( ISupportBinaryOperators ) e.FieldValue, ( SummaryType ) ev.Tag );
            }

            if ( e.SummaryProcess == LormeNixDevExCustomSummaryProcess.Finalize )
            {
                ISupportBinaryOperators cachedSum;

                // A field that has ever passed through Start keeps its key in
                // _customSummaryValues, because entries are never removed. Its cached value, even
                // null, is then always used here, and the mirror branch below is never reached for
                // that field name.
                if ( ev != null && _customSummaryValues.TryGetValue( ev.FieldName, out cachedSum ) )
                {
                    e.TotalValue = cachedSum;
                    e.TotalValueReady = true;
                }
                else
                {
                    //Check if the grid is sorted and contains summaries in a group's summary row...							
                    int groupCount = _gridView.GroupedColumns.Count;

                    //First, check if the sort info contains more columns than the grouping columns.
                    if ( _gridView.SortInfo.Count > groupCount )
                    {
                        //Now get the group column for the item we are building the summary on.
                        LormeNixDevExGridColumn groupColumn = _gridView.GroupedColumns.GetColumnBylevel( e.GroupLevel );

                        // This cast assumes every grouped column carries a ColumnSetting tag.
                        if ( groupColumn == null ||
                            ( ( ColumnSetting ) groupColumn.Tag ).GroupingInfo.Type != SummaryType.Mirror )
                        {
                            return;
                        }

                        int mirrorChildHandle;
                        if ( GetMirrorRowHandle( e.GroupRowHandle, out mirrorChildHandle ) )
                        {
                            // For a mirror grouping, the group summary shows the first sort column
                            // after the grouping columns, read from the group's child row. For
                            // example, grouped by A and sorted by A then B, SortInfo.Count is 2
                            // and groupCount is 1, so index 1 gives column B.
                            LormeNixDevExGridColumn column = _gridView.SortInfo.GetColumnSortInfoAtIndex( groupCount ).Column;
                            object value = _gridView.GetRowCellValue( mirrorChildHandle, column );

                            e.TotalValue = value;
                            e.TotalValueReady = true;
                        }
                    }
                }
            }

            // This runs on every summary event, so group footers stay hidden whatever the layout
            // restored.
            _gridView.OptionsView.GroupFooterShowMode = LormeNixDevExGroupFooterShowMode.Hidden;
        }

        private void CalculateCustomSummary(string fieldName, ISupportBinaryOperators fieldValue, SummaryType summaryType)
        {
            ISupportBinaryOperators cachedSum;

            if ( _customSummaryValues.TryGetValue( fieldName, out cachedSum ) )
            {
                // Only SummaryType.Custom accumulates. Other types leave the entry at null, so
                // Finalize reports null for them.
                switch ( summaryType )
                {
                    case SummaryType.Custom:
                        if ( cachedSum != null )
                        {
                            // The first value is stored as is. Each later value is added with the
                            // new value as the left operand.
                            _customSummaryValues[ fieldName ] = fieldValue.Add( cachedSum );
                        }
                        else
                        {
                            _customSummaryValues[ fieldName ] = fieldValue;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// For each specialty grouping column, groups are ordered by a group summary in the
        /// direction of the first sort column after the grouping columns. That column's summary is
        /// used if one exists, otherwise the summary named after the grouping column.
        /// </summary>
        private void GridView_StartSorting( object sender, EventArgs e )
        {
            // Guards against re-entry: a StartSorting raised while this handler runs returns at
            // once.
            if ( _updateData.StartedSorting ) return;

            _updateData.StartedSorting = true;

            if ( _gridView.GroupedColumns.Count > 0 && _gridView.GroupSummary.Count > 0 )
            {
                foreach ( LormeNixDevExGridColumn column in _gridView.GroupedColumns )
                {
                    if ( ( ( ColumnSetting ) column.Tag ).SpecialtyGroupingColumn )
                    {
                        int groupCount = _gridView.GroupedColumns.Count;

                        //First, check if the sort info contains more columns than the grouping columns.
                        if ( _gridView.SortInfo.Count > groupCount )
                        {
                            LormeNixDevExGridColumn column2 = _gridView.SortInfo.GetColumnSortInfoAtIndex( groupCount ).Column;

                            LormeNixDevExGridSummaryItem groupSummary = _gridView.GroupSummary.MatchNameOrDefault( column2.FieldName );
                            if ( groupSummary == null )
                            {
                                groupSummary = _gridView.GroupSummary.MatchNameOrDefault( column.FieldName );
                            }
                            if ( groupSummary != null )
                            {
                                _gridView.GroupSummarySortInfo.Add( groupSummary, column2.SortOrder, column );
                            }
                        }
                    }
                }
            }

            _updateData.StartedSorting = false;
        }

        protected override void OnParentChanged( EventArgs e )
        {
            base.OnParentChanged( e );
            if ( IsSupplimentalView )
            {
                UpdateTitleBar( this, e );
            }
        }

        private void GridItemsChanged( object sender, ListChangedEventArgs e )
        {
            // Only a change to ModelData.Selected flags a selection refresh. Resets carry no
            // property descriptor and compare as false. The flag stays set until the outermost
            // EndUpdate clears it.
            _updateData.RefreshSelections |= e.PropertyDescriptor?.Name == nameof( ModelData.Selected );
        }

        private void GridView_SelectionChanged( object sender, LormeNixDevExSelectionChangedEventArgs e )
        {
            // No selection event is raised during a batch update. EndUpdate reapplies the Selected
            // flags instead.
            if ( _updateData.Updating || SelectionChange == null ) return;

            // Remove focused column
            if ( !_gridView.IsRowSelected( _gridView.FocusedRowHandle ) )
            {
                _gridView.FocusedColumn = null;
            }

            SelectionChangeEventArgs evArgs = new SelectionChangeEventArgs( GetSelectedEntityIds( ) );
            SelectionChange( this, evArgs );
        }

        private void GridView_MouseDown( object sender, MouseEventArgs e )
        {
            ParentView.MainFrm.ResetIdle( );
			
            // The second press of a double click is left to GridView_DoubleClick.
            if ( e.Clicks > 1 ) return;

            LormeNixDevExDXMouseEventArgs ea = new LormeNixDevExDXMouseEventArgs( e );
            LormeNixDevExGridHitInfo hi = _gridView.CalcHitInfo( ea.Location );
            if ( ea.Button == MouseButtons.Left )
            {
                if ( hi.InRow && _gridView.IsGroupRow( hi.RowHandle ) )
                {
                    if ( hi.HitTest == LormeNixDevExGridHitTest.RowGroupCell )
                    {
                        RowSelect( hi.RowHandle );
                    }
                    else if ( hi.HitTest == LormeNixDevExGridHitTest.RowGroupButton )
                    {
                        // The expand state is toggled here and the event is marked handled, with
                        // layout events suppressed so a group toggle does not raise LayoutChanged.
                        ea.Handled = true;

				        SuppressLayoutChanges( true );
				        bool isExpanded = _gridView.GetRowExpanded( hi.RowHandle );
				        _gridView.SetRowExpanded( hi.RowHandle, !isExpanded );
                        SuppressLayoutChanges( false );
                    }
                }
                else if ( hi.HitTest == LormeNixDevExGridHitTest.EmptyRow )
                {
                    _gridView.ClearSelection( );
                    _gridView.Focus( );
                    _gridView.FocusedColumn = null;
                }
                else if ( hi.HitTest == LormeNixDevExGridHitTest.Column && hi.Column.RealColumnEdit != null )
                {
                    // A column header editor gets the mouse down first, and the event is marked
                    // handled if it consumes it.
                    if ( hi.Column.RealColumnEdit.MouseDown( GridView, ea ) )
                    {
                        ea.Handled = true;
                    }					
                }
            }
            else
            {
                if ( e.Button == MouseButtons.Right && hi.InRow )
                {
                    if ( _gridView.IsGroupRow( hi.RowHandle ) && hi.HitTest == LormeNixDevExGridHitTest.RowGroupButton )
                    {							
                        // A right click on a group button opens the group menu directly. It
                        // returns early, so the general context menu is not shown as well.
                        LormeNixDevExGridViewMenu menu = new LormeNixDevExGridViewMenu( _gridView );
						menu.CustomBeforePopUp += ( o, a ) => PopupMenuShowing( hi, menu, LormeNixDevExGridMenuType.Group );
                        menu.Init( hi );
                        menu.Show( e.Location );
                        ea.Handled = true;
                        _gridView.FocusedRowHandle = hi.RowHandle;
                        return;
                    }
                    else
                    {
                        // A Guid group value is treated as an entity ID and checked against the
                        // current selection.
                        object value = _gridView.GetGroupRowValue( hi.RowHandle );
                        if ( value is Guid )
                        {
                            if ( !GetSelectedEntityIds( ).Contains( (Guid) value ) )
                            {
                                bool selectGroup = true;
                                // If we are right clicking within the boundaries of the group row we want to check if any row in the group had
                                // been selected before. We do this to simulate the ctrl click, but with a RBC, there is no reference to whether the 
                                // the ctrl key is also pressed, or shift key, so once we detect that we are within the group boundary immediately
                                // after detecting a RBC, we have to assume that the Alt key is pressed and just select the row, which only selects
                                // the current row.
                                foreach ( int rowHandle in _gridView.GetSelectedRows( ) )
                                {
                                    if ( value.Equals( _gridView.GetGroupRowValue( rowHandle ) ) )
                                    {
                                        selectGroup = false;
                                        break;
                                    }
                                }

                                //If the selectGroup still hasn't been false, then there are no rows in the group selected, therefore,
                                //select them.
                                if ( selectGroup )
                                {
									RowSelect( hi.RowHandle );
                                    _gridView.FocusedRowHandle = hi.RowHandle;
                                }
                            }
                        }
                        else if ( !_gridView.GetSelectedRows( ).Contains( hi.RowHandle ) )
                        {
                            // Right-clicking a row that is not selected selects it first.
                            // Right-clicking an already selected row keeps a multi-row selection
                            // for the context menu.
                            RowSelect( hi.RowHandle );
                        }

                        ea.Handled = true;
                        ParentView.DisplayContextMenu( e.Location, this );
                    }
                }
            }
        }

        /// <summary>
        /// Selection changes are batched between BeginSelection and EndSelection. Holding Ctrl
        /// keeps the existing selection, and the group's children are selected along with the group
        /// row.
        /// </summary>
        private void RowSelect( int rowHandle )
        {
            _gridView.BeginSelection( );

            //Now clear if ctrl is not pressed, having a conditional avoids a re-draw
            if ( !Control.ModifierKeys.HasFlag( Keys.Control ) )
            {
                _gridView.ClearSelection( );
            }

            DevExpressUtilities.SelectGroupChildren( _gridView, rowHandle );
            _gridView.SelectRow( rowHandle );
            _gridView.EndSelection( );
        }

        private void GridView_MouseUp( object sender, MouseEventArgs e )
        {
            LormeNixDevExDXMouseEventArgs ea = new LormeNixDevExDXMouseEventArgs( e );
            if ( ea.Button == MouseButtons.Left )
            {
                LormeNixDevExGridHitInfo hi = _gridView.CalcHitInfo( ea.Location );
                if ( hi.InRow && _gridView.IsGroupRow( hi.RowHandle ) )
                {
                    ea.Handled = true;
                    // A left release on a group row focuses it and stops further handling.
                    _gridView.FocusedRowHandle = hi.RowHandle;
                }
            }
        }

        protected override void GridView_DoubleClick( object sender, EventArgs e )
        {
            LormeNixDevExDXMouseEventArgs mouseDataArgs = LormeNixDevExDXMouseEventArgs.GetMouseArgs( e as MouseEventArgs );
            Point point = PointToClient( MousePosition );
            LormeNixDevExGridHitInfo hi = GridView.CalcHitInfo( point );

            if ( hi != null )
            {
                if ( _gridView.IsGroupRow( hi.RowHandle ) )
                {
                    object value = _gridView.GetGroupRowValue( hi.RowHandle );
                    if ( value is Guid )
                    {
                        mouseDataArgs.Handled = true;
                        // Only one row allowed, since this should only be called on the last group with the actual group data
                        ParentView.DoubleClicked( ( Guid ) value );
                    }
                }
                else
                {
                    ModelData selectedModelData = _gridView.GetRow( hi.RowHandle ) as ModelData;
                    if ( selectedModelData != null )
                    {
                        mouseDataArgs.Handled = true;
                        ParentView.DoubleClicked( selectedModelData.ID );
                    }
                }
            }
        }

        private void GridView_KeyUp(object sender, KeyEventArgs e)
        {
            // If the left arrow key is pressed, then we have to do some special work and not let the keydown go through at all.
            // We have an issue where the child is selected, but then the group is collapsed around it.
            if ( e.KeyValue == 0x25 )
            {
                // This applies only when a single data row is selected. Its parent group is
                // collapsed, and selection and focus move to the group and its children.
                if ( _gridView.SelectedRowsCount == 1 )
                {
                    int focusedRowHandle = _gridView.GetSelectedRows( )[ 0 ];
                    if ( !_gridView.IsGroupRow( focusedRowHandle ) )
                    {
                        SuppressLayoutChanges( true );

                        int parentRowHandle = _gridView.GetParentRowHandle( focusedRowHandle );
                        _gridView.CollapseGroupRow( parentRowHandle );
                        _gridView.SelectRow( parentRowHandle );
                        _gridView.FocusedRowHandle = parentRowHandle;
                        DevExpressUtilities.SelectGroupChildren( _gridView, parentRowHandle );
                        e.Handled = true;

                        SuppressLayoutChanges( false );
                    }
                }
            }
            //Now that we have the correct rows selected and the group focused, lets call the OnKeyDown in the Input Manager
            else if ( ParentFrame.ActiveView != null )
            {
                // Other keys are looked up as shortcuts. Only the review pass and reset commands
                // are processed from the grid.
                char key = Win32Helper.GetAsciiCharacter( e.KeyValue );

                UserKeyInput keyInfo = new UserKeyInput( ( Keys ) e.KeyValue, e.KeyData, key, ParentFrame.ActiveView.ViewType, false );
                Command command = null;
                
                Program.AppPortal.TryGetShortcutKeyCommand( keyInfo, ParentFrame.ActiveViewRouter, out command );

                if ( command != null && ( command.UniqueID.Equals( _reviewPassCommandID ) || command.UniqueID.Equals( _reviewResetCommandID ) ) )
                {
                    Program.AppPortal.ProcessKeyInput( ref keyInfo, ParentFrame.ActiveViewRouter );
                }
            }
        }

        private void GridView_Layout( object sender, EventArgs e )
        {
            // && !_gridView.GroupExpanding --> This is a special way to avoid triggering a layout event simply from expanding the grid.
            // The layout event is only triggered on an actual grid API opertation like sorting, collapse/expand, etc.
            if ( !_updateData.SuppressLayoutChanges && !_updateData.Updating && !_gridView.GroupExpanding )
            {
                if ( LayoutChanged != null )
                {
                    LayoutChanged( this, e );
                }
            }
        }

        private void GridView_PopupMenuShowing(object sender, LormeNixDevExPopupMenuShowingEventArgs e)
        {
            PopupMenuShowing( e.HitInfo, e.Menu, e.MenuType );
        }

        private void PopupMenuShowing( LormeNixDevExGridHitInfo hitInfo, LormeNixDevExGridViewMenu menu, LormeNixDevExGridMenuType menuType )
        {       
            // Group rows get Expand All and Collapse All, one Ungroup item per non-specialty
            // grouped column, and Ungroup All only when there are at least two such columns.
            if (hitInfo.InRow && _gridView.GroupedColumns.Count > 0 && _gridView.IsGroupRow(hitInfo.RowHandle))
            {     
                LormeNixDevExDXMenuItem item = new LormeNixDevExDXMenuItem( Strings.Text( ID.UICommon_MenuItemText_ExpandAllGroups ) );
                item.Click += ExpandAllGroups_MenuItem_Click;
                item.Tag = _gridView;
                item.BeginGroup = menu.Items.Count > 0;
                menu.Items.Add(item);
                
                item = new LormeNixDevExDXMenuItem( Strings.Text( ID.UICommon_MenuItemText_CollapseAllGroups ) );
                item.Click += CollapseAllGroups_MenuItem_Click;
                item.Tag = _gridView;
                menu.Items.Add(item);

                var count = 0;
                foreach ( LormeNixDevExGridColumn column in _gridView.GroupedColumns )
                {
                    if ( !( ( ColumnSetting ) column.Tag ).SpecialtyGroupingColumn )
                    {
                        item = new LormeNixDevExDXMenuItem( string.Format( Strings.Text( ID.UICommon_MenuItemText_UngroupColumn ), column.Caption ) );
                        item.Click += UngroupColumn_MenuItem_Click;
                        item.Tag = column;
                        item.BeginGroup = count == 0;
                        menu.Items.Add( item );
                        count++;
                    }
                }

                if ( count > 1 )
                {
                    item = new LormeNixDevExDXMenuItem( Strings.Text( ID.UICommon_MenuItemText_UngroupAllColumns ) );
                    item.Click += UngroupColumn_MenuItem_Click;
                    // A view tag, instead of a column, tells UngroupColumn_MenuItem_Click to
                    // ungroup every non-specialty column.
                    item.Tag = _gridView;
                    menu.Items.Add( item );
                }
            }
            else if ( menuType == LormeNixDevExGridMenuType.Column && menu.IsGridViewColumnMenu( ) != null )
            {
                // The expand item and the specialty column items are inserted one after another,
                // right after the column group box item. The freeze submenu goes two places after
                // the last inserted item.
                int checkIndex = 0;
                for ( ; checkIndex < menu.Items.Count; checkIndex++ )
                {
                    if ( menu.Items.ItemAtIndex( checkIndex ).CheckTagForMenuColumnGroupBox( ) ) break;
                }

                //Expand Groups as needed
                bool expanded = GridView.OptionsBehavior.AutoExpandAllGroups;
                // The lambda captures the state at the time the menu was built and sets the
                // opposite. It also writes the value to GroupKey so the key keeps the choice.
                LormeNixDevExDXMenuCheckItem expandAll = new LormeNixDevExDXMenuCheckItem( Strings.Text( ID.UICommon_MenuItemText_AutoExpandAllGroups ) );
                expandAll.Checked = expanded;
                expandAll.Click += ( o, a ) =>
                {
                    GridView.OptionsBehavior.AutoExpandAllGroups = !expanded;
                    GroupKey.AutoExpandGroupRows = GridView.OptionsBehavior.AutoExpandAllGroups;
                };
                menu.Items.Insert( ++checkIndex, expandAll );
                
                foreach ( LormeNixDevExGridColumn column in _gridView.Columns )
                {
                    if ( ( ( ColumnSetting ) column.Tag ).SpecialtyGroupingColumn )
                    {
                        LormeNixDevExDXMenuCheckItem menuItem = new LormeNixDevExDXMenuCheckItem( column.Caption );
                        menuItem.Tag = column;
                        // A GroupIndex of -1 means the column is not grouped.
                        menuItem.Checked = column.GroupIndex != -1;
                        menuItem.Click += ( o,a ) => ToggleColumnGrouping((LormeNixDevExGridColumn) ((LormeNixDevExDXMenuCheckItem) o).Tag);

                        menu.Items.Insert( ++checkIndex, menuItem );
                    }
                }

                //Freeze Column as needed
                LormeNixDevExGridViewColumnMenu columnMenu = menu.IsGridViewColumnMenu( );
                if ( columnMenu != null && columnMenu.Column != null )
                {
                    menu.Items.Insert( checkIndex + 2, BuildSubMenuFreezeColumn( columnMenu ) );
                }
            }
        }

        private void ToolTipController_GetActiveObjectInfo( object sender, LormeNixDevExToolTipControllerGetActiveObjectInfoEventArgs e )
        {
            // The controller may report objects from other controls, so only this control's grid
            // is handled.
            if ( !e.IsThisSelectedControl( _grid ) ) return;

            LormeNixDevExGridHitInfo hitInfo = _gridView.CalcHitInfo( e.ControlMousePosition );
            if ( _gridView.IsGroupRow( hitInfo.RowHandle ) )
            {
                int rowLevel = _gridView.GetRowLevel( hitInfo.RowHandle );
                LormeNixDevExGridColumn groupColumn = _gridView.GroupedColumns.GetColumnBylevel( rowLevel );
                ColumnSetting columnSetting = ( ColumnSetting ) groupColumn.Tag;
                if ( columnSetting != null && columnSetting.IsImage )
                {
                    e.Info = new LormeNixDevExToolTipControlInfo( );
                    // Object identifies the hovered item, so the tooltip is refreshed when the
                    // mouse moves to another group row or cell.
                    e.Info.Object = hitInfo.HitTest.ToString( ) + hitInfo.RowHandle.ToString( );
                    e.Info.ToolTipType = LormeNixDevExToolTipType.Default;

                    string displayText = _gridView.GetGroupRowDisplayText( hitInfo.RowHandle );
                    // The "Caption: " prefix is stripped so the tooltip shows only the value. A
                    // blank remainder sets no text.
                    displayText = displayText.Replace( groupColumn.Caption + ": ", "" );
                    if ( !string.IsNullOrWhiteSpace( displayText ) )
                    {
                        e.Info.Text = displayText;
                    }
                }
                else if ( columnSetting.GroupingInfo.Type == SummaryType.Mirror )
                {
                    // Mirror group rows show the text of the image column under the cursor, read
                    // from the group's child row.
                    LormeNixDevExGridColumn imageColumn = GetImageGridColumn( hitInfo.HitPoint.X );
                    int mirrorChildHandle;
                    if ( imageColumn != null && GetMirrorRowHandle( hitInfo.RowHandle, out mirrorChildHandle ) )
                    {
                        e.Info = new LormeNixDevExToolTipControlInfo( );
                        e.Info.Object = hitInfo.HitTest.ToString( ) + hitInfo.RowHandle.ToString( );
                        e.Info.ToolTipType = LormeNixDevExToolTipType.Default;
                        e.Info.Text = _gridView.GetRowCellDisplayText( mirrorChildHandle, imageColumn );
                    }
                }
            }
            else if ( hitInfo.InRow && hitInfo.RowHandle >= 0 && hitInfo.Column != null )
            {
                ColumnSetting columnSetting = ( ColumnSetting ) hitInfo.Column.Tag;
                if ( columnSetting != null && columnSetting.IsImage )
                {
                    string displayText = _gridView.GetRowCellDisplayText( hitInfo.RowHandle, hitInfo.Column );
                    if ( displayText != null )
                    {
                        e.Info = new LormeNixDevExToolTipControlInfo( );
                        e.Info.Object = hitInfo.HitTest.ToString( ) + hitInfo.RowHandle.ToString( ) + hitInfo.Column.FieldName;
                        e.Info.ToolTipType = LormeNixDevExToolTipType.Default;
                        e.Info.Text = displayText;
                    }
                }
            }
        }

        private LormeNixDevExGridColumn GetImageGridColumn( int x )
        {
            foreach ( LormeNixDevExGridColumn column in _gridView.Columns )
            {
                if ( ( ( ColumnSetting ) column.Tag ).IsImage )
                {
                    LormeNixDevExGridColumnInfoArgs columnInfo = _gridView.GetViewInfo( ).GetColumnInfo( column );
                    if ( columnInfo != null )
                    {
                        Rectangle bounds = columnInfo.Bounds;
                        // The bounds are strict, so a point exactly on a column edge matches no
                        // column.
                        if ( x > bounds.Left && x < bounds.Right )
                        {
                            return column;
                        }
                    }
                }
            }
            return null;
        }

        private void ExpandAllGroups_MenuItem_Click(Object sender, EventArgs e)
        {
            //This method changes the layout, which triggers a layout event fired, which in turn prompts search and view and doesn't
            //create a custom tab page. To avoid this, we suppress the layout changes and once the expand is complete, we
            //re-enable the layout changes, but dont trigger a save layout.
            SuppressLayoutChanges( true );
            _gridView.ExpandAllGroups( );
            SuppressLayoutChanges( false );
        }

        private void CollapseAllGroups_MenuItem_Click(Object sender, EventArgs e)
        {
            //This method changes the layout, which triggers a layout event fired, which in turn prompts search and view and doesn't
            //create a custom tab page. To avoid this, we suppress the layout changes and once the expand is complete, we
            //re-enable the layout changes, but dont trigger a save layout.
            SuppressLayoutChanges( true );
            _gridView.CollapseAllGroups( );
            SuppressLayoutChanges( false );
        }

        /// <summary>
        /// The tag is either one column, which is ungrouped, or the view, whose non-specialty
        /// grouped columns are all ungrouped.
        /// </summary>
        private static void UngroupColumn_MenuItem_Click( object sender, EventArgs e )
        {
            LormeNixDevExGridColumn column = ( ( LormeNixDevExDXMenuItem ) sender ).Tag as LormeNixDevExGridColumn;

            if ( column == null )
            {
                foreach ( LormeNixDevExGridColumn gColumn in ( ( LormeNixDevExGridView ) ( ( LormeNixDevExDXMenuItem ) sender ).Tag ).GroupedColumns )
                {
                    if ( !( ( ColumnSetting ) gColumn.Tag ).SpecialtyGroupingColumn )
                    {
                        gColumn.UnGroup( );
                    }
                }
            }
            else
            {
                column.UnGroup( );
            }
        }

        /// <summary>
        /// Ungrouping a specialty column also hides it. Grouping does not change its visibility.
        /// </summary>
        private static void ToggleColumnGrouping( LormeNixDevExGridColumn column )
        {
            if ( column.GroupIndex == -1 )
            {
                column.Group( );
            }
            else
            {
                column.UnGroup( );
                if ( ( ( ColumnSetting ) column.Tag ).SpecialtyGroupingColumn )
                {
                    column.Visible = false;
                }
            }
        }

        internal static string CreateControlName(ModelDataGroupKey groupKey)
        {
            return string.Format( "{0} - {1}", Strings.Text( ID.SearchAndView_TabPage_Title_Core ), groupKey.GroupName );
        }

        /// <summary>
        /// For mirror group rows, the price and mass of the child row are multiplied by the child
        /// count. For example, a child price of 12.50 with 4 children shows 50.00. Mass is
        /// multiplied in internal units and then converted for display. Other column types show the
        /// child's text unchanged.
        /// </summary>
        protected override string GetGroupRowColumnValue(int mirrorChildHandle, LormeNixDevExGridColumnInfoArgs columnInformation, int childCount)
        {
            string columnValue;
            if ( columnInformation.Column.ColumnType.Equals( typeof( PricingGridCellValueWrapper ) ) )
            {
                PricingGridCellValueWrapper fieldValue = GridView.GetRowCellValue(mirrorChildHandle, columnInformation.Column) as PricingGridCellValueWrapper;
                columnValue = new PricingGridCellValueWrapper( fieldValue.Price * childCount, true ).ToString();
            }
            else if ( columnInformation.Column.ColumnType.Equals( typeof( Mass ) ) )
            {
                Mass weight = GridView.GetRowCellValue(mirrorChildHandle, columnInformation.Column) as Mass;
                columnValue = weight.ConvertFromInternalToDisplay(weight.Value * childCount);
            }
            else
            {
                columnValue = GridView.GetRowCellDisplayText(mirrorChildHandle, columnInformation.Column);
            }
            return columnValue;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Set to true to suppress grid layout change events, required for updates from CreateSupplementalTab.  Only a single thread can be connected to the event
        /// </summary>
        /// <param name="suppress"></param>
        internal void SuppressLayoutChanges(bool suppress)
        {
            // This is a plain flag, not a counter. A false call ends suppression even if an outer
            // caller had set it to true.
            _updateData.SuppressLayoutChanges = suppress;
        }

        /// <summary>
        /// Starts an update operation.
        /// </summary>
        internal void BeginUpdate()
        {
            // Only the first of nested BeginUpdate calls starts the grid's data update. The
            // matching outermost EndUpdate ends it.
            if ( _updateData.Count == 0 )
            {
                _updateData.Updating = true;
                _gridView.BeginDataUpdate();
            }

            _updateData.Count++;
        }

        /// <summary>
        /// Ends an update operation.
        /// </summary>
        /// <param name="refreshSelections">Indicates whether selections were changed during the update.</param>
        internal void EndUpdate( bool refreshSelections )
        {
            _updateData.Count--;
            // Refresh requests from nested calls are OR'ed together. A single true anywhere makes
            // the outermost EndUpdate reapply the selection.
            _updateData.RefreshSelections |= refreshSelections;

            // Only the outermost EndUpdate does the work below. Every BeginUpdate must be matched
            // by exactly one EndUpdate, or Count never returns to zero.
            if ( _updateData.Count > 0 ) return;

            // Re-populate list of selected entity ID's
            _selectedEntityIds.Clear( );
            // The selected IDs are rebuilt before EndDataUpdate. Any summary pass from here on
            // therefore filters by the current Selected flags. Every item in the list must be a
            // ModelData, or the foreach cast throws.
            IList bindingList = _grid.DataSource as IList;
            if ( bindingList != null )
            {
                foreach ( ModelData item in bindingList )
                {
                    if ( item.Selected )
                    {
                        _selectedEntityIds.Add( item.ID );
                    }
                }
            }

            _gridView.EndDataUpdate( );
            // Hidden tab pages skip the selection sync and tab appearance updates. A control that
            // is not on a tab page still gets them.
            if ( TabPage == null || TabPage.PageVisible )
            {
                if ( bindingList != null && _updateData.RefreshSelections )
                {
                    _gridView.BeginSelection( );
                    _gridView.ClearSelection( );

                    // List indices differ from row handles once the view is sorted, grouped or
                    // filtered, so each index is converted with GetRowHandle before selecting.
                    for ( int rowHandle = 0; rowHandle < bindingList.Count; rowHandle++ )
                    {
                        if ( ( ( ModelData ) bindingList[ rowHandle ] ).Selected  )
                        {
                            _gridView.SelectRow( _gridView.GetRowHandle( rowHandle ) );
                        }
                    }

                    // Remove focused column
                    if ( !_gridView.IsRowSelected( _gridView.FocusedRowHandle ) )
                    {
                        _gridView.FocusedColumn = null;
                    }

                    _gridView.EndSelection( );
                }

                if ( TabPage != null )
                {
                    IBindingList list = _grid.DataSource as IBindingList;
                    if ( ( _groupKey.CoreGroupType.ModelDataProvidesCustomImage( ) ) )
                    {
                        if ( list == null || list.Count == 0 )
                        {
                            // An empty or unbound list gets the group's default image. Otherwise
                            // the first item supplies the image for the whole list.
                            TabPage.Image = _groupKey.CoreGroupType.GetDefaultImage( ( ( ISecondaryView ) ParentView ).ActiveTabViewType );
                        }
                        else if ( list[ 0 ] is IDynamicImageModelData )
                        {
                            TabPage.Image = ( list[ 0 ] as IDynamicImageModelData ).GetTabDisplayImage( list.Cast<ModelData>( ) );
                        }
                    }

                    if ( list == null || list.Count == 0 )
                    {
                        // An empty or unbound list greys out the tab header.
                        TabPage.Appearance.Header.ForeColor = Color.Gray;
                    }
                    else
                    {
                        TabPage.Appearance.Header.ForeColor = Color.Black;
                    }
                }


                _gridView.OptionsView.ShowFooter = true;
                // The first visible column is always set to Custom so that it carries the "Total"
                // label.
                _gridView.Columns.GetAtVisiblePosition( 0 ).SummaryItem.SummaryType = LormeNixDevExSummaryItemType.Custom;
            }

            if ( _isSupplimentalView )
            {
                UpdateTitleBar( this, null );
            }

            _updateData.Updating = false;
            // Both flags are cleared only when the outermost EndUpdate completes.
            _updateData.RefreshSelections = false;
        }

        /// <summary>
        /// Handler for LormeNixDevExGridView.CustomSummaryCalculate event (if enabled).
        /// </summary>
        /// <remarks>
        /// Calculations are only handled for columns which use summary items of type LormeNixDevExSummaryItemType.Custom. Typically a custom summary item is assigned only to columns
        /// which need to display a horizontal summary or to columns to display a totals summary. Contents of the FieldValue property depend on the summary item's SummaryProcess
        /// value and do not always contain the column's cell value. Calculating a custom summary can depend on either the cell values (FieldValue) or the underlying data object (gridView.GetRow(e.RowHandle)).
        /// </remarks>
        private void GridView_CustomSumSummaryCalculate( object sender, LormeNixDevExCustomSummaryEventArgs e )
        {
            // Only need to handle TotalValue (vs HorizontalValue and GroupLevel values). See explanation in remarks.
            if ( !e.IsTotalSummary ) return;

            LormeNixDevExGridSummaryItem item = e.Item as LormeNixDevExGridSummaryItem;
            LormeNixDevExCustomSummaryProcess process = e.SummaryProcess;
            Distance distanceValue;
            Mass massValue;
            PricingGridCellValueWrapper priceValue;
            float sum;
            int integer;
            float ftValue;
            switch ( process )
            {
                // item.Tag holds the running sum as a float and is reset at the start of every
                // pass. Distance and Mass add their internal values, prices add Price, and int and
                // float cells add their own value. For example, int cells 2, 5 and 7 leave Tag at
                // 14.0f.
                case LormeNixDevExCustomSummaryProcess.Start:
                    // Reset sum for next calculations
                    item.Tag = 0.0f;
                    // The Start case has no other work, so the new sum begins at zero for each
                    // pass.
                    break;
                // With no selected IDs every row is summed. Otherwise only rows whose ID is in the
                // list count toward the total.
                case LormeNixDevExCustomSummaryProcess.Calculate:
                    // Only sum with specefied ponits (non-zero), else show all points for the cumlative price at bottom of searchandview.
                    if ( _selectedEntityIds.Count == 0 || _selectedEntityIds.Contains( ( ( ModelData ) e.Row ).ID ) )
                    {
                        object value = e.FieldValue;
                        distanceValue = value as Distance;
                        if ( distanceValue != null )
                        {
                            object tagValue = item.Tag;
                            if ( tagValue is float )
                            {
                                float sum1 = ( float ) tagValue;
                                item.Tag = sum1 + distanceValue.InternalValue;
                            }
                        }
                        else
                        {
                            massValue = value as Mass;
                            if ( massValue != null )
                            {
                                object tagValue = item.Tag;
                                if ( tagValue is float )
                                {
                                    float sum2 = ( float ) tagValue;
                                    item.Tag = sum2 + massValue.InternalValue;
                                }
                            }
                            else
                            {
                                priceValue = value as PricingGridCellValueWrapper;
                                if ( priceValue != null )
                                {
                                    object tagValue = item.Tag;
                                    if ( tagValue is float )
                                    {
                                        float sum3 = ( float ) tagValue;
                                        item.Tag = sum3 + priceValue.Price;
                                    }
                                }
                                else if ( value is int )
                                {
                                    integer = ( int ) value;
                                    object tagValue = item.Tag;
                                    if ( tagValue is float )
                                    {
                                        float sum3 = ( float ) tagValue;
                                        item.Tag = sum3 + integer;
                                    }
                                }
                                else if ( value is float )
                                {
                                    ftValue = ( float ) value;
                                    object tagValue = item.Tag;
                                    if ( tagValue is float )
                                    {
                                        float sum3 = ( float ) tagValue;
                                        item.Tag = sum3 + ftValue;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case LormeNixDevExCustomSummaryProcess.Finalize:
                    // The first visible column's footer always shows the "Total" label instead of
                    // a sum.
                    if ( item.FieldName == GridView.Columns.GetAtVisiblePosition( 0 ).FieldName )
                    {
                        e.TotalValue = Strings.Text( ID.SearchAndView_GridColumnSum_Total );
                    }
                    else
                    {
                        e.TotalValue = Strings.Text( ID.SearchAndView_GridColumnSum_Sum );

                        // FieldValue may contain the data object instead of the cell value, depending on the summary item's SummaryProcess
                        distanceValue = e.FieldValue as Distance;

                        // The Finalize step picks the value type from e.FieldValue. An
                        // unrecognised type switches that column's summary to None, so later
                        // passes leave it out. Recognised types produce the "Sum" label followed
                        // by the formatted total. Int and float totals are formatted through the
                        // price wrapper.
                        Mass massValueSum;
                        if ( distanceValue == null )
                        {
                            massValueSum = e.FieldValue as Mass;
                            if ( massValueSum != null )
                            {
                                object tagValue = item.Tag;
                                if ( tagValue is float )
                                {
                                    sum = ( float ) tagValue;
                                    e.TotalValue = ( ( e.TotalValue ) + massValueSum.ConvertFromInternalToDisplay( sum ) );
                                }
                            }
                            else if ( e.FieldValue is PricingGridCellValueWrapper )
                            {
                                object tagValue = item.Tag;
                                if ( tagValue is float )
                                {
                                    sum = ( float ) tagValue;
                                    e.TotalValue = ( ( e.TotalValue ) + new PricingGridCellValueWrapper( sum, true ).ToString( ) );
                                }
                            }
                            else if ( e.FieldValue is float )
                            {
                                object tagValue = item.Tag;
                                if ( tagValue is float )
                                {
                                    sum = ( float ) tagValue;
                                    e.TotalValue = ( ( e.TotalValue ) + new PricingGridCellValueWrapper( sum, true ).ToString( ) );
                                }
                            }
                            else if ( e.FieldValue is int )
                            {
                                object tagValue = item.Tag;
                                if ( tagValue is float )
                                {
                                    sum = ( float ) tagValue;
                                    e.TotalValue = ( ( e.TotalValue ) + new PricingGridCellValueWrapper( sum, true ).ToString( ) );
                                }
                            }
                            else
                            {
                                // Disable Sum footer option if custom calculation cannot be determined
                                GridView.Columns.ColumnByFieldName( item.FieldName ).SummaryItem.SummaryType = LormeNixDevExSummaryItemType.None;
                            }
                        }
                        else
                        {
                            object tagValue = item.Tag;
                            if ( tagValue is float )
                            {
                                sum = ( float ) tagValue;
                                e.TotalValue = ( ( e.TotalValue ) + distanceValue.ConvertFromInternalToDisplay( sum ) );
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void HandleCustomSummaryPopupMenu( object sender, LormeNixDevExPopupMenuShowingEventArgs e )
        {
            // Toggles the column's footer between the custom sum and no summary.
            void CustomSumMenuClick( object s, EventArgs args )
            {
                LormeNixDevExGridColumn footerMenuColumnbypopup = ( s as LormeNixDevExDXMenuItem ).Tag as LormeNixDevExGridColumn;
                if ( footerMenuColumnbypopup == null ) // This handler added to each GridView, only calculating on the intended GridView
                {
                    return; // Return without modifying the SummaryItem
                }
                footerMenuColumnbypopup.SummaryItem.SummaryType = footerMenuColumnbypopup.SummaryItem.SummaryType != LormeNixDevExSummaryItemType.Custom
                                                                      ? LormeNixDevExSummaryItemType.Custom
                                                                      : LormeNixDevExSummaryItemType.None;
            }

            // The footer menu of the first visible column is emptied, so its Total label cannot be
            // changed. When the menu is not a footer menu, the null-conditional comparison is
            // false.
            if ( e.MenuAsGridViewFooterMenu?.Column.FieldName == GridView.Columns.GetAtVisiblePosition( 0 ).FieldName )
            {
                e.Menu.Items.Clear( );
                return;
            }

            if ( e.MenuType == LormeNixDevExGridMenuType.Summary )
            {
                LormeNixDevExGridColumn column = e.MenuAsGridViewFooterMenu?.Column;

                // Only Distance, Mass, price, int and float columns get the custom Sum and None
                // items, matching the types summed in GridView_CustomSumSummaryCalculate.
                if ( column != null &&
                    ( column.ColumnType == typeof( Distance ) || column.ColumnType == typeof( Mass ) ||
                     column.ColumnType == typeof( PricingGridCellValueWrapper ) || column.ColumnType == typeof( int ) ||
                     column.ColumnType == typeof( float ) ) )
                {
                    if ( column.SummaryItem.SummaryType == LormeNixDevExSummaryItemType.Custom )
                    {
                        // These removals are by position and assume the stock footer menu layout.
                        // Each removal shifts the later indices, so their order matters. The
                        // caption check below compares against the literal English text.
                        e.Menu.Items.RemoveAt( e.Menu.Items.Count - 1 );// remove "Add New Summary ->"
                        e.Menu.Items.Add(
                            new LormeNixDevExDXMenuItem(
                                Strings.Text( ID.SearchAndView_GridFooter_SummaryItemText_None ),
                                CustomSumMenuClick ) { Tag = e.HitInfo.Column } );
                    }
                    if ( e.Menu.Items.ItemAtIndex( 0 ).Caption == "Add New Summary" )
                    {
                        e.Menu.Items.RemoveAt( 0 );
                    }
                    e.Menu.Items.RemoveAt( e.Menu.Items.Count - 2 );// remove Rearrange Footers
                    e.Menu.Items.RemoveAt( 0 );// remove Clear Footers
                    e.Menu.Items.Insert( 0,
                        new LormeNixDevExDXMenuItem(
                            Strings.Text( ID.SearchAndView_GridFooter_SummaryItemText_Sum ),
                            CustomSumMenuClick ) { Tag = e.HitInfo.Column } );
                }
            }
        }

        private void HandleColumnPositionChanged( object sender, EventArgs e )
        {
            // After columns move, the new first visible column is switched to Custom so the Total
            // label follows it. UpdateSummary then recalculates the totals. The previous first
            // column keeps its Custom setting.
            _gridView.Columns.GetAtVisiblePosition( 0 ).SummaryItem.SummaryType = LormeNixDevExSummaryItemType.Custom;
            _gridView.UpdateSummary( );
        }

        internal int ApplySearchCriteria(String searchText)
        {
            BeginUpdate();
            GridView.ApplyFindFilter(searchText);
            EndUpdate(true);
            return GridView.RowCount;
        }

        internal void MakeRowVisible(Guid rowID)
        {
            if ( Grid == null || GridView == null ) return;
            IList list = Grid.DataSource as IList;

            if ( list == null ) return;
            for ( int index = 0; index < list.Count; index++ )
            {
                ModelData item = list[ index ] as ModelData;
                if ( item != null && item.ID == rowID )
                {
                    // Data Sorce uses ListIndex, which is different than RowHandle when filtering, make sure to use correct index
                    int rowHandle = GridView.GetRowHandle( index );
                    // Nothing is scrolled when the row is already visible or the view is grouped.
                    // A row ID that is not found returns without any change.
                    if ( GridView.IsRowVisible( rowHandle ) == LormeNixDevExRowVisibleState.Visible || GridView.GroupCount != 0)
                    {
                        break;
                    }
                    GridView.MakeRowVisible( rowHandle );
                    break;
                }
            }            
        }
        #endregion

        #region Initialization

        protected override void Initialize()
        {
            base.Initialize();

            // Required, since it maximizes the width of the first column and does not trigger a layout changes, 
            // required for main Search and View page, not supplimental pages
            Grid.ForceInitialize();

            GridView.OptionsBehavior.AllowFixedGroups = LormeNixDevExDefaultBoolean.True;
            GridView.OptionsSelection.MultiSelectMode = LormeNixDevExGridMultiSelectMode.RowSelect;

            // Save Autofilters and Icons in the saved layout
            GridView.OptionsLayout.StoreAllOptions = true;
            GridView.OptionsLayout.Columns.StoreAllOptions = true;

            GridView.OptionsView.ShowFooter = true;

            SelectionChange += ParentView.OnSelectionChanged;
            Dock = DockStyle.Fill;
        }

        internal void LoadPresenter( SearchAndViewPresenter viewPresenter )
        {
            // Skip redundant load
            if ( viewPresenter == ViewPresenter )
            {
                // Binding the same presenter again would only repeat the same reload.
                return;
            }

            BeginUpdate();
            _presenter = viewPresenter;

            IBindingList bindingList;
            if ( !_groupKey.IsCustomGroup )
            {
                bindingList = viewPresenter.GetGridData( _groupKey.CoreGroupType );
            }
            else
            {
                // A custom group binds one list per group type, combined in GroupTypes order.
                IModelDataGroupBindingList[] bindingLists = new IModelDataGroupBindingList[_groupKey.GroupCount];
                for ( int i = 0; i < _groupKey.GroupCount; i++ )
                {
                    bindingLists[ i ] =  viewPresenter.GetGridData( _groupKey.GroupTypes[ i ] );
                }
                bindingList = new CompositeModelDataBindingList( bindingLists );
            }

            // AllowUpdate stays false only while DataSource is assigned. Any column filter event
            // raised by the rebinding then skips FilterApplied in GridView_ColumnFilterChanged.
            ParentView.AllowUpdate = false;
            _grid.DataSource = bindingList;
            ParentView.AllowUpdate = true;

            if ( bindingList != null )
            {
                // Removing before adding keeps a single subscription when the same list is bound
                // again.
                bindingList.ListChanged -= GridItemsChanged;
                bindingList.ListChanged += GridItemsChanged;
            }

            _grid.RefreshDataSource();
            // Passing true makes EndUpdate reselect the rows whose Selected flag is set in the new
            // data.
            EndUpdate( true );
        }

        internal void UnloadPresenter()
        {
            BeginUpdate();
            // This cast requires DataSource to be null or an IBindingList. LoadPresenter only ever
            // assigns an IBindingList.
            IBindingList oldDataSource = ( IBindingList ) _grid.DataSource;
            if ( oldDataSource != null )
            {
                oldDataSource.ListChanged -= GridItemsChanged;
            }

            _grid.DataSource = null;
            _presenter = null;
            // Passing false skips reselection, since the grid has no data left.
            EndUpdate( false );
        }

        /// <summary>
        /// Return the grid layout as a byte array
        /// </summary>
        /// <returns></returns>
        internal byte[] SaveGridState( )
        {
            //Don't save the custom grouping of columns in the layout
            LormeNixDevExGridSummaryItem[] cachedSummaryItems = _gridView.GroupSummary.ToArray( );
            // Group summaries are removed only while the layout is written and are added back
            // straight after, so the saved layout never contains them.
            _gridView.GroupSummary.Clear( );

            //Save the layout into a bytestream
            System.IO.MemoryStream stream = new System.IO.MemoryStream( );
            GridView.SaveLayoutToStream( stream );

            _gridView.GroupSummary.AddRange( cachedSummaryItems ); //Add back

            return stream.ToArray( );
        }

        internal void RestoreGridState(byte[] gridLayoutData, bool optionsLayoutStoreAllOptions)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream( gridLayoutData );

            //Clear to add from the option string
            _gridView.GroupSummary.Clear();

            // Column tags are cached by column name and put back after the restore.
            // InitializeGridColumn then rebuilds each column from its ColumnSetting.
            Dictionary<string, ColumnSetting> cachedColumnSettingTags = new Dictionary<string, ColumnSetting>( );
            foreach ( LormeNixDevExGridColumn column in GridView.Columns )
            {
                cachedColumnSettingTags[ column.Name ] = column.Tag as ColumnSetting;
            }

            //Restore the saved layout in the datastream
            if ( optionsLayoutStoreAllOptions )
            {
                GridView.RestoreLayoutFromStream( stream );
            }
            else
            {
                foreach ( LormeNixDevExGridColumn column in GridView.Columns )
                {
                    // Without all options, frozen columns are cleared first, since the restore
                    // below uses default layout options.
                    column.Fixed = LormeNixDevExFixedStyle.None;
                }
                LormeNixDevExOptionsLayoutGrid restoreSettings = new LormeNixDevExOptionsLayoutGrid( );
                GridView.RestoreLayoutFromStream( stream, restoreSettings );
            }

            foreach ( LormeNixDevExGridColumn column in GridView.Columns )
            {
                column.Tag = cachedColumnSettingTags[ column.Name ];
            }
            // Cleared again after the restore, so the group summaries come only from
            // InitializeGridColumn.
            _gridView.GroupSummary.Clear();
            
            foreach ( LormeNixDevExGridColumn column in GridView.Columns )
            {
                InitializeGridColumn(column, column.Tag as ColumnSetting);
            }

            //Sometimes DevEx keeps columns that were added to a layout that was applied but then a selection change
            //occurred that changed the current layout, hence those columns stick around even though they are no longer
            //applicable, hence we track the property names of the column settings that were inserted and remove the
            //ones that results in a column (in the layout) that was not in the column settings.
            HashSet<string> insertedColumnProperties = new HashSet<string>( );
            foreach ( ModelDataGroup groupType in _groupKey.GroupTypes )
            {
                foreach ( var c in SearchAndViewPresenter.GenerateGridColumns( groupType ) )
                {
                    insertedColumnProperties.Add( c.PropertyName );
                }
            }

            // The loop walks backwards so that RemoveAt does not shift columns that are still to
            // be checked.
            for ( int i = _gridView.Columns.Count - 1; i >= 0; i-- )
            {
                LormeNixDevExGridColumn checkColumn = _gridView.Columns.GetAtPosition( i );
                if ( !insertedColumnProperties.Contains( checkColumn.FieldName ) )
                {
                    _gridView.Columns.RemoveAt( i );
                }
            }
        }

        private void LoadGridColumns()
        {
            // Batches the column creation so the grid updates once after all group types are
            // added.
            BeginUpdate();

            foreach ( ModelDataGroup groupType in _groupKey.GroupTypes )
            {
                IEnumerable<ColumnSetting> columnSettings = SearchAndViewPresenter.GenerateGridColumns( groupType );
                CreateGridColumns( columnSettings );
            }

            EndUpdate( false );
        }

        #endregion
    }
}
