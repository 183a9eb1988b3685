/*
 * Sizes a table group editor so that it spans its own share of the group area and sits to the left
 * of the table's first detail row. The canvas item for that row is looked up once through
 * FindCanvasItem and cached; its SizeChanged triggers a re-measure, and the row's
 * VisualItemDeleted clears the cache. MeasureOverride combines the row's desired width with the
 * group's index in the parent table's Groups to produce both the returned width and OffsetLeft.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.View.Designer
{
    public partial class TableGroupEditor : VisualItemControl
    {
        private LayoutCanvasItem _rowItemUI;

        public TableGroupEditor()
        {
            InitializeComponent();
        }

        protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
        {
            Size desiredSize = base.MeasureOverride(constraint);
            double minWidth = desiredSize.Width;
            double offsetLeft = 0.0;

            LayoutCanvasItem associatedRow;
            if (EnsureRowItemExists(out associatedRow))
            {
                // Forces a layout pass when the row item's measure is stale or its width is still
                // zero, so that its DesiredSize is usable below.
                if (!associatedRow.IsMeasureValid || associatedRow.DesiredSize.Width == 0)
                {
                    associatedRow.UpdateLayout();
                }

                offsetLeft -= associatedRow.DesiredSize.Width;
            }

            DesignTableGroup groupVM = DataContext as DesignTableGroup;
            if (groupVM != null)
            {
                DesignTable tableVM = groupVM.DesignParent as DesignTable;
                int index = tableVM.Groups.IndexOf(groupVM);
                int count = tableVM.Groups.Count;
                double width = desiredSize.Width;  // the footer and header buttons seem to cause a slight off dimension
                // with each widening of the cell.  We need to use the original width has a base for calculations.

                minWidth = (count - index) * width;
                offsetLeft -= minWidth;
                desiredSize.Width = minWidth;
            }
            else
            {
                // Without a group data context, the offset is minus the row width (if a row was
                // found) minus this control's own desired width.
                offsetLeft -= desiredSize.Width;
            }

            if (offsetLeft != OffsetLeft)
            {
                OffsetLeft = offsetLeft;
            }

            return desiredSize;
        }

        /// <summary>
        /// Returns true with the cached row item when it is already known. Otherwise it looks up
        /// the first detail row of the group's parent table and caches it only if found, so a miss
        /// is retried on a later measure.
        /// </summary>
        private bool EnsureRowItemExists(out LayoutCanvasItem rowItem)
        {
            bool exists = true;
            rowItem = _rowItemUI;
            if (_rowItemUI == null)
            {
                exists = false;
                DesignTableGroup groupVM = DataContext as DesignTableGroup;
                if (groupVM != null)
                {
                    DesignTable tableVM = groupVM.DesignParent as DesignTable;
                    if (tableVM.Details.TableRows.Count > 0)
                    {
                        DesignTableRow rowVM = tableVM.Details.TableRows[0];
                        _rowItemUI = FindCanvasItem(rowVM);
                        if (_rowItemUI != null)
                        {
                            rowItem = _rowItemUI;
                            rowVM.VisualItemDeleted += OnRowDeleted;
                            _rowItemUI.SizeChanged += OnRowSizeChanged;
                            exists = true;
                        }
                    }
                }
            }

            return exists;
        }

        private void OnRowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateMeasure();
        }

        /// <summary>
        /// Detaches from the deleted row through the event source, drops the cache and re-measures
        /// so that a new first row can be found.
        /// </summary>
        private void OnRowDeleted(object source, EventArgs e)
        {
            VisualDesignItem itemVM = source as VisualDesignItem;
            if (itemVM != null)
            {
                itemVM.VisualItemDeleted -= OnRowDeleted;
            }

            if (_rowItemUI != null)
            {
                _rowItemUI.SizeChanged -= OnRowSizeChanged;
                _rowItemUI = null;
            }

            InvalidateMeasure();
        }
    }
}
