/*
 * Keeps the table editor's grid wide and tall enough for the canvas items that show the table's
 * first column, first detail row and first group, and shifts the editor so its body lines up with
 * the table's canvas position. MeasureOverride calls the three Ensure methods, which find each
 * item on the same LayoutCanvas through FindCanvasItem and cache it. Each cached item's
 * SizeChanged re-measures the editor, and the matching design item's VisualItemDeleted clears the
 * cache. When the grid itself resizes, the header sizes become negative OffsetTop and OffsetLeft
 * values, which VisualItemControl adds to the model's canvas position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.View.Designer
{
    public partial class TableEditor : VisualItemControl
    {
        /// <summary>
        /// Cached canvas items for the table's first column, first detail row and first group. Each
        /// stays null until it is found and returns to null when its design item is deleted.
        /// </summary>
        private LayoutCanvasItem _columnEditor;
        private LayoutCanvasItem _rowEditor;
        private LayoutCanvasItem _groupEditor;

        public TableEditor()
        {
            InitializeComponent();
            _layoutGrid.SizeChanged += OnGridSizeChanged;
        }

        /// <summary>
        /// Uses the editor column's current width as the drag width; the base class returns NaN
        /// here.
        /// </summary>
        internal override double RequiredDragWidth
        {
            get { return _editorColumn.ActualWidth; }
        }

        /// <summary>
        /// Finds any associated items not yet cached and copies their actual sizes into the grid's
        /// minimum sizes, writing only when the value changed. The base measure then runs with
        /// those minimums in place.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            LayoutCanvasItem columnEditor;
            if (EnsureColumnEditorExists(out columnEditor))
            {
                if (_editorRow.MinHeight != columnEditor.ActualHeight)
                {
                    _editorRow.MinHeight = columnEditor.ActualHeight;
                }
            }

            double minWidth = 0.0;
            LayoutCanvasItem rowEditor;
            if (EnsureRowEditorExists(out rowEditor))
            {
                minWidth = rowEditor.ActualWidth;
                if (minWidth != _rowColumn.MinWidth)
                {
                    _rowColumn.MinWidth = minWidth;
                }
            }

            // Reset so that when no group item is found, the editor column minimum drops back to
            // 0. A group item 40 wide gives a minimum of 40, and after that group is deleted the
            // next pass sets 0. The row column, by contrast, keeps its last minimum when no row
            // item is found.
            minWidth = 0.0;
            LayoutCanvasItem groupEditor;
            if (EnsureGroupEditorExists(out groupEditor))
            {
                minWidth = groupEditor.ActualWidth;
            }

            if (minWidth != _editorColumn.MinWidth)
            {
                _editorColumn.MinWidth = minWidth;
            }

            return base.MeasureOverride(constraint);
        }

        /// <summary>
        /// Returns the cached column item if there is one. Otherwise it looks one up, but only when
        /// the DataContext is a DesignTable with at least one column, and a failed lookup is tried
        /// again on the next measure pass. On success it hooks SizeChanged to re-measure and
        /// VisualItemDeleted to drop the cache.
        /// </summary>
        private bool EnsureColumnEditorExists(out LayoutCanvasItem columnEditor)
        {
            bool exists = _columnEditor != null;
            columnEditor = _columnEditor;
            if (!exists)
            {
                DesignTable tableItemVM = DataContext as DesignTable;
                if (tableItemVM != null && tableItemVM.Columns.Count > 0)
                {
                    DesignTableColumn colVM = tableItemVM.Columns[0];
                    _columnEditor = FindCanvasItem(colVM);
                    if (_columnEditor != null)
                    {
                        columnEditor = _columnEditor;
                        columnEditor.SizeChanged += OnAssociatedControlSizeChanged;
                        colVM.VisualItemDeleted += OnColumnDeleted;
                        exists = true;
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// Same pattern as EnsureColumnEditorExists, applied to the first row of the table's
        /// Details.
        /// </summary>
        private bool EnsureRowEditorExists(out LayoutCanvasItem rowEditor)
        {
            bool exists = _rowEditor != null;
            rowEditor = _rowEditor;
            if (!exists)
            {
                DesignTable tableItemVM = DataContext as DesignTable;
                if (tableItemVM != null && tableItemVM.Details.TableRows.Count > 0)
                {
                    DesignTableRow rowVM = tableItemVM.Details.TableRows[0];
                    _rowEditor = FindCanvasItem(rowVM);
                    if (_rowEditor != null)
                    {
                        rowEditor = _rowEditor;
                        rowEditor.SizeChanged += OnAssociatedControlSizeChanged;
                        rowVM.VisualItemDeleted += OnRowDeleted;
                        exists = true;
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// Same pattern as EnsureColumnEditorExists, applied to the table's first group.
        /// </summary>
        private bool EnsureGroupEditorExists(out LayoutCanvasItem groupEditor)
        {
            bool exists = _groupEditor != null;
            groupEditor = _groupEditor;
            if (!exists)
            {
                DesignTable tableItemVM = DataContext as DesignTable;
                if (tableItemVM != null && tableItemVM.Groups.Count > 0)
                {
                    DesignTableGroup groupVM = tableItemVM.Groups[0];
                    _groupEditor = FindCanvasItem(groupVM);
                    if (_groupEditor != null)
                    {
                        groupEditor = _groupEditor;
                        groupEditor.SizeChanged += OnAssociatedControlSizeChanged;
                        groupVM.VisualItemDeleted += OnGroupDeleted;
                        exists = true;
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// Any resize of an associated item invalidates this control's measure, so MeasureOverride
        /// copies the new size.
        /// </summary>
        private void OnAssociatedControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateMeasure();
        }

        /// <summary>
        /// Unhooks the resize handler and clears the cache, then unsubscribes through the event
        /// source. The re-measure lets the next pass look up whichever column is first now.
        /// </summary>
        private void OnColumnDeleted(object source, EventArgs e)
        {
            DesignTableColumn columnVM = source as DesignTableColumn;
            if (_columnEditor != null)
            {
                _columnEditor.SizeChanged -= OnAssociatedControlSizeChanged;
                _columnEditor = null;
            }

            if (columnVM != null)
            {
                columnVM.VisualItemDeleted -= OnColumnDeleted;
            }

            InvalidateMeasure();
        }

        /// <summary>
        /// Same teardown as OnColumnDeleted, for the cached row item.
        /// </summary>
        private void OnRowDeleted(object source, EventArgs e)
        {
            DesignTableRow rowVM = source as DesignTableRow;
            if (_rowEditor != null)
            {
                _rowEditor.SizeChanged -= OnAssociatedControlSizeChanged;
                _rowEditor = null;
            }

            if (rowVM != null)
            {
                rowVM.VisualItemDeleted -= OnRowDeleted;
            }

            InvalidateMeasure();
        }

        /// <summary>
        /// Same teardown as OnColumnDeleted, for the cached group item.
        /// </summary>
        private void OnGroupDeleted(object source, EventArgs e)
        {
            DesignTableGroup groupVM = source as DesignTableGroup;
            if (_groupEditor != null)
            {
                _groupEditor.SizeChanged -= OnAssociatedControlSizeChanged;
                _groupEditor = null;
            }

            if (groupVM != null)
            {
                groupVM.VisualItemDeleted -= OnGroupDeleted;
            }

            InvalidateMeasure();
        }

        /// <summary>
        /// Turns the header sizes into negative offsets. An editor row 20 high, an editor column 40
        /// wide and a row column 30 wide give OffsetTop -20 and OffsetLeft -70.
        /// </summary>
        private void OnGridSizeChanged(Object sender, SizeChangedEventArgs e)
        {
            double offsetTop = -_editorRow.ActualHeight;
            double offsetLeft = -_editorColumn.ActualWidth - _rowColumn.ActualWidth;
            if (offsetTop != OffsetTop)
            {
                OffsetTop = offsetTop;
            }

            if (offsetLeft != OffsetLeft)
            {
                OffsetLeft = offsetLeft;
            }
        }
    }
}
