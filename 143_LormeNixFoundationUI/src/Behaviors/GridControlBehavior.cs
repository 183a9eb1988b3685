/*
 * Attached properties that connect DevExpress grid controls, and in one case the WPF DataGrid, to
 * handlers and switches set in XAML. CustomColumnSort and CustomUnboundColumnData hold an
 * EventHandlerWithParameter. Their change callbacks subscribe shared static handlers once, and
 * those handlers look up the current delegate on the control each time the event fires and call it
 * with null as the extra argument. EndSortingAction subscribes the stored RoutedEventHandler
 * itself. EnableEditableGrid adds Enter-key row navigation and moves keyboard focus into the
 * current cell's editor, BestFitColumnsOnLoaded sizes columns when a view loads, and
 * ColumnSortComparer is only stored.
 */
namespace LormeNix.Foundation.UI.Behaviors
{
    using System;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.TreeList;
    using LormeNix.Foundation.UI.Helpers;

    public static class GridControlBehavior
    {
        public static EventHandlerWithParameter GetCustomUnboundColumnData(DependencyObject obj)
        {
            return (EventHandlerWithParameter) obj.GetValue(CustomUnboundColumnDataProperty);
        }

        public static void SetCustomUnboundColumnData(DependencyObject obj, EventHandlerWithParameter value)
        {
            obj.SetValue(CustomUnboundColumnDataProperty, value);
        }

        /// <summary>
        /// The change callback hooks either the GridControl or its TreeListView, chosen by the View
        /// set at the moment the property changes, but the delegate is always read back from the
        /// GridControl.
        /// </summary>
        public static readonly DependencyProperty CustomUnboundColumnDataProperty =
            DependencyProperty.RegisterAttached("CustomUnboundColumnData", typeof(EventHandlerWithParameter),
                                                typeof(GridControlBehavior),
                                                new UIPropertyMetadata(OnCustomUnboundColumnData));

        public static EventHandlerWithParameter GetCustomColumnSort(DependencyObject obj)
        {
            return (EventHandlerWithParameter) obj.GetValue(CustomColumnSortProperty);
        }

        public static void SetCustomColumnSort(DependencyObject obj, EventHandlerWithParameter value)
        {
            obj.SetValue(CustomColumnSortProperty, value);
        }

        public static readonly DependencyProperty CustomColumnSortProperty =
            DependencyProperty.RegisterAttached("CustomColumnSort", typeof(EventHandlerWithParameter),
                                                typeof(GridControlBehavior),
                                                new UIPropertyMetadata(OnCustomColumnSort));

        public static IComparer GetColumnSortComparer(DependencyObject obj)
        {
            // Unlike the other accessors here, these two check for a null object and throw
            // ArgumentNullException before touching it.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (IComparer) obj.GetValue(ColumnSortComparerProperty);
        }

        public static void SetColumnSortComparer(DependencyObject obj, IComparer value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(ColumnSortComparerProperty, value);
        }

        /// <summary>
        /// Registered without a change callback, so setting it subscribes nothing; it is only a
        /// value to be read back through GetColumnSortComparer.
        /// </summary>
        public static readonly DependencyProperty ColumnSortComparerProperty =
            DependencyProperty.RegisterAttached("ColumnSortComparer", typeof(IComparer), typeof(GridControlBehavior),
                                                new UIPropertyMetadata());

        /// <summary>
        /// Chooses the sort event by the target's type: DataGrid.Sorting,
        /// GridControl.CustomColumnSort or TreeListView.CustomColumnSort; any other target is
        /// ignored. A change to null unsubscribes and a change from null subscribes. A change
        /// between two non-null delegates does nothing, because the shared handler reads the
        /// delegate at event time.
        /// </summary>
        private static void OnCustomColumnSort(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (target != null)
            {
                if (target is DataGrid)
                {
                    var grid = (DataGrid) target;
                    if (e.NewValue == null)
                    {
                        grid.Sorting -= CustomColumnSort<DataGrid, DataGridSortingEventArgs>;
                    }
                    else if (e.OldValue == null)
                    {
                        grid.Sorting += CustomColumnSort<DataGrid, DataGridSortingEventArgs>;
                    }
                }
                else if (target is GridControl)
                {
                    var grid = (GridControl) target;
                    if (e.NewValue == null)
                    {
                        grid.CustomColumnSort -= CustomColumnSort<GridControl, CustomColumnSortEventArgs>;
                    }
                    else if (e.OldValue == null)
                    {
                        grid.CustomColumnSort += CustomColumnSort<GridControl, CustomColumnSortEventArgs>;
                    }
                }
                else if (target is TreeListView)
                {
                    var view = (TreeListView) target;
                    if (e.NewValue == null)
                    {
                        view.CustomColumnSort -= CustomColumnSort<TreeListView, TreeListCustomColumnSortEventArgs>;
                    }
                    else if (e.OldValue == null)
                    {
                        view.CustomColumnSort += CustomColumnSort<TreeListView, TreeListCustomColumnSortEventArgs>;
                    }
                }
            }
        }

        /// <summary>
        /// One generic handler serves all three sort events. TView only confirms the sender's type
        /// so the delegate can be read from it, and the raw event args are forwarded for the
        /// delegate to cast.
        /// </summary>
        private static void CustomColumnSort<TView, TEventArgs>(object sender, TEventArgs e)
            where TView : DependencyObject where TEventArgs : EventArgs
        {
            var view = sender as TView;
            if (view == null)
            {
                return;
            }

            EventHandlerWithParameter handler = GetCustomColumnSort(view);
            if (handler != null)
            {
                handler(sender, e, null);
            }
        }

        /// <summary>
        /// Example: a GridControl whose View is a TreeListView gets tree_CustomUnboundColumnData on
        /// the view, while one with a TableView gets grid_CustomUnboundColumnData on the grid
        /// itself.
        /// </summary>
        private static void OnCustomUnboundColumnData(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var grid = target as GridControl;
            if (grid == null)
            {
                return;
            }

            var view = grid.View as TreeListView;
            if (view != null)
            {
                if (e.NewValue == null)
                {
                    if (e.OldValue != null)
                    {
                        view.CustomUnboundColumnData -= tree_CustomUnboundColumnData;
                    }
                }
                else if (e.OldValue == null)
                {
                    view.CustomUnboundColumnData += tree_CustomUnboundColumnData;
                }
            }
            else
            {
                if (e.NewValue == null)
                {
                    if (e.OldValue != null)
                    {
                        grid.CustomUnboundColumnData -= grid_CustomUnboundColumnData;
                    }
                }
                else if (e.OldValue == null)
                {
                    grid.CustomUnboundColumnData += grid_CustomUnboundColumnData;
                }
            }
        }

        private static void grid_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            var grid = sender as GridControl;
            if (grid == null)
            {
                return;
            }

            EventHandlerWithParameter handler = GetCustomUnboundColumnData(grid);
            if (handler != null)
            {
                handler(sender, e, null);
            }
        }

        private static void tree_CustomUnboundColumnData(object sender, TreeListUnboundColumnDataEventArgs e)
        {
            var view = sender as TreeListView;
            if (view == null)
            {
                return;
            }

            // The delegate is stored on the GridControl, not the view, so the handler goes up to
            // DataControl to find it while still passing the view as sender.
            var grid = view.DataControl as GridControl;
            if (grid == null)
            {
                return;
            }

            EventHandlerWithParameter handler = GetCustomUnboundColumnData(grid);
            if (handler != null)
            {
                handler(sender, e, null);
            }
        }

        public static RoutedEventHandler GetEndSortingAction(DependencyObject obj)
        {
            return (RoutedEventHandler) obj.GetValue(EndSortingActionProperty);
        }

        public static void SetEndSortingAction(DependencyObject obj, RoutedEventHandler value)
        {
            obj.SetValue(EndSortingActionProperty, value);
        }

        public static readonly DependencyProperty EndSortingActionProperty =
            DependencyProperty.RegisterAttached("EndSortingAction", typeof(RoutedEventHandler), typeof(GridControlBehavior),
                                                new UIPropertyMetadata(OnEndSortingActionChanged));

        /// <summary>
        /// Here the delegate itself is the subscriber, so a change must remove the old one and add
        /// the new one. Setting A then B leaves only B on EndSorting, and then setting null removes
        /// B. Targets that are not GridControls are ignored.
        /// </summary>
        private static void OnEndSortingActionChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var grid = target as GridControl;
            if (grid == null)
            {
                return;
            }

            if (e.OldValue != null)
            {
                grid.EndSorting -= (RoutedEventHandler) e.OldValue;
            }

            if (e.NewValue != null)
            {
                grid.EndSorting += (RoutedEventHandler) e.NewValue;
            }
        }

        public static readonly DependencyProperty EnableEditableGridProperty =
         DependencyProperty.RegisterAttached("EnableEditableGrid", typeof(bool), typeof(GridControlBehavior),
                                             new PropertyMetadata(BeginEditingChanged));

        public static bool GetEnableEditableGrid(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableEditableGridProperty);
        }

        public static void SetEnableEditableGrid(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableEditableGridProperty, value);
        }

        /// <summary>
        /// WPF raises this callback only when the value actually changes, so true is never applied
        /// twice in a row and the two blocks cannot subscribe twice. Targets that are not
        /// GridDataControlBase are ignored.
        /// </summary>
        private static void BeginEditingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // If adding the handler
            if (sender is GridDataControlBase gridBase && (bool)e.NewValue)
            {
                gridBase.KeyDown += GridKeyDown;
                gridBase.CurrentColumnChanged += FocusCellControl;
                gridBase.CurrentItemChanged += FocusCellControl;
            }

            if (sender is GridDataControlBase gridBase2 && !(bool)e.NewValue)
            {
                gridBase2.KeyDown -= GridKeyDown;
                gridBase2.CurrentColumnChanged -= FocusCellControl;
                gridBase2.CurrentItemChanged -= FocusCellControl;
            }
        }

        /// <summary>
        /// Enter closes the open editor and moves focus one row down, or one row up when Shift is
        /// the only modifier held. Shift with Ctrl still moves down, because Modifiers must equal
        /// Shift exactly. The selection is then reduced to the newly focused row.
        /// </summary>
        private static void GridKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // open editor on Enter key
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return)
            {
                DataControlBase grid = sender as DataControlBase;
                DataViewBase view = null;

                // Only GridControl and TreeListControl supply a view here; for any other sender
                // view stays null and the key is left alone.
                if (sender is GridControl)
                {
                    view = (sender as GridControl).View;
                }
                else if (sender is TreeListControl)
                {
                    view = (sender as TreeListControl).View;
                }

                if (view != null)
                {
                    view.CloseEditor();

                    if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Shift)
                    {
                        view.MovePrevRow();
                    }
                    else
                    {
                        view.MoveNextRow();
                    }

                    grid.UnselectAll();
                    grid.SelectItem(view.FocusedRowHandle);
                }
            }
        }

        /// <summary>
        /// CurrentColumnChanged and CurrentItemChanged use different event-args types, so each gets
        /// its own overload. Both ignore the args and pass the grid and its view to the worker
        /// below.
        /// </summary>
        private static void FocusCellControl(object grid, CurrentColumnChangedEventArgs args)
        {
            if (grid is GridControl)
            {
                FocusCellControl((grid as GridControl), (grid as GridControl).View as DataViewBase);
            }
            else if (grid is TreeListControl)
            {
                FocusCellControl((grid as TreeListControl), (grid as TreeListControl).View as DataViewBase);
            }
        }

        private static void FocusCellControl(object grid, CurrentItemChangedEventArgs args)
        {
            if (grid is GridControl)
            {
                FocusCellControl((grid as GridControl), (grid as GridControl).View as DataViewBase);
            }
            else if (grid is TreeListControl)
            {
                FocusCellControl((grid as TreeListControl), (grid as TreeListControl).View as DataViewBase);
            }
        }

        /// <summary>
        /// Focuses the cell control.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="view">The view.</param>
        private static void FocusCellControl(GridDataControlBase grid, DataViewBase view)
        {
            // Skips grids that are not yet loaded or hold no keyboard focus, so changing the
            // current row or column from code while the user works elsewhere does not pull focus
            // into the grid.
            if (!grid.IsLoaded || !grid.IsKeyboardFocusWithin)
            {
                return;
            }

            // SystemIdle ranks below every other active dispatcher priority, so the focus call
            // waits until queued layout, rendering and input work has run, and only then passes
            // grid and view to DxGridHelper.FocusCurrentCellEditor.
            grid.Dispatcher.BeginInvoke(new Action<GridDataControlBase, DataViewBase>(DxGridHelper.FocusCurrentCellEditor), DispatcherPriority.SystemIdle, grid, view);
        }

        public static readonly DependencyProperty BestFitColumnsOnLoadedProperty =
           DependencyProperty.RegisterAttached("BestFitColumnsOnLoaded", typeof(bool), typeof(GridControlBehavior), new PropertyMetadata(BestFitColumnsChanged));

        public static bool GetBestFitColumnsOnLoaded(DependencyObject obj)
        {
            return (bool)obj.GetValue(BestFitColumnsOnLoadedProperty);
        }

        public static void SetBestFitColumnsOnLoaded(DependencyObject obj, bool value)
        {
            obj.SetValue(BestFitColumnsOnLoadedProperty, value);
        }

        /// <summary>
        /// Only TableView and TreeListView get the Loaded hook. Loaded can fire again when a view
        /// is placed back into the visual tree, and the columns are fitted anew each time.
        /// </summary>
        private static void BestFitColumnsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // If adding the handler
            if ((bool)e.NewValue)
            {
                if (sender is TableView || sender is TreeListView)
                {
                    (sender as FrameworkElement).Loaded += BestFitColumns;
                }
            }
            else if (sender is TableView || sender is TreeListView)
            {
                (sender as FrameworkElement).Loaded -= BestFitColumns;
            }
        }

        /// <summary>
        /// The type check is repeated because TableView and TreeListView each declare their own
        /// BestFitColumns method.
        /// </summary>
        private static void BestFitColumns(object sender, RoutedEventArgs e)
        {
            if (sender is TableView)
            {
                (sender as TableView).BestFitColumns();
            }
            else if (sender is TreeListView)
            {
                (sender as TreeListView).BestFitColumns();
            }
        }
    }
}
