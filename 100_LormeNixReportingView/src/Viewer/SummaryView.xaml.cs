using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LormeNix.Reporting.View.Viewer
{
    public partial class SummaryView : Page
    {
        public static readonly DependencyProperty SavedWidthProperty = DependencyProperty.Register("SavedWidth", typeof(double), typeof(SummaryView));

        private bool _widthChanged;

        public double SavedWidth
        {
            get { return (double)GetValue(SavedWidthProperty); }
            set { SetValue(SavedWidthProperty, value); }
        }

        public SummaryView()
        {
            InitializeComponent();
            this.SizeChanged += SummaryViewSizeChanged;
        }

        private void SummaryViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // When we first start up, the sizes will be auto. Keep track of what our size is only if it hasn't been set.
            if (SavedWidth == 0)
            {
                SavedWidth = e.NewSize.Width;
            }

            if (e.WidthChanged)
            {
                if (e.NewSize.Width != 0)
                {
                    double scaleFactor;
                    // After a collapse to zero width there is no usable previous size, so scale
                    // from the last width stored in SavedWidth instead; for example 800 then 0
                    // then 1000 gives 1.25.
                    if (e.PreviousSize.Width == 0)
                    {
                        scaleFactor = e.NewSize.Width / SavedWidth;
                    }
                    else
                    {
                        // Normal resize: scale the side columns by the window's growth, so going
                        // from 1000 to 1200 multiplies a 200 column to 240.
                        scaleFactor = e.NewSize.Width / e.PreviousSize.Width;
                    }

                    // Only the two fixed-width side columns are scaled; the star-sized printers
                    // column takes up whatever width is left.
                    AdjustColumnWidthByRatio(_collationFlowColumn, scaleFactor);
                    AdjustColumnWidthByRatio(_dynamicStreamsColumn, scaleFactor);

                    // Store the width even when scaling came from the previous size, so a later
                    // resize up from zero has a base.
                    SavedWidth = e.NewSize.Width;
                }

                // Set for any width change, including a change to zero, so the next splitter drag
                // records the rescaled widths as preferred.
                _widthChanged = true;
            }
        }

        // When the user, starts dragging the grid splitter bar, we'll need to save off the column
        // preferred width, if the SummaryView is resized (i.e. window width change) the column widths are adjusted.
        private void OnGridSplitterDragStarted(object sender, DragStartedEventArgs e)
        {
            // Preferred widths are only taken again after a window resize; otherwise the widths
            // stored at the end of the last drag stay in the Tags.
            if (_widthChanged)
            {
                SavePreferredWidth(_collationFlowColumn);
                SavePreferredWidth(_dynamicStreamsColumn);

                _widthChanged = false;
            }
        }

        private void OnGridSplitterDragDelta(object sender, DragDeltaEventArgs e)
        {
            GridSplitter splitter = sender as GridSplitter;

            // The left splitter moves the printers column's left edge, so the streams column on
            // the far side absorbs the change with the sign flipped: dragging left by 10 gives a
            // delta of +10.
            if (splitter == _leftGridSplitter)
            {
                AdjustColumnWidth(e.HorizontalChange * -1.0, _dynamicStreamsColumn, _dynamicPrintersColumn); 
            }
            else if (splitter == _rightGridSplitter)
            {
                AdjustColumnWidth(e.HorizontalChange, _collationFlowColumn, _dynamicPrintersColumn); 
            }
        }

        private void OnGridSplitterDragCompleted(object sender, DragCompletedEventArgs e)
        {
            GridSplitter splitter = sender as GridSplitter;

            if (splitter == _leftGridSplitter)
            {
                // Each splitter stores the preferred width of the column it sits next to, not of
                // the column AdjustColumnWidth changed during the drag.
                SavePreferredWidth(_collationFlowColumn); 
            }
            else if (splitter == _rightGridSplitter)
            {
                SavePreferredWidth(_dynamicStreamsColumn); 
            }
        }

        private void AdjustColumnWidthByRatio(ColumnDefinition columnToAdjust, double scaleFactor)
        {
            // If the preferred width is the min. width, we'll just assign it the min. width.
            // Round it off, so that it's a whole number; i.e. not 200.66666, it'll be 201
            double newWidth = Math.Round(columnToAdjust.Width.Value * scaleFactor);
            double preferredWidth;

            // A column that the user had pinned at its minimum stays at its minimum instead of
            // growing with the window.
            if (TryGetPreferredWidth(columnToAdjust, out preferredWidth))
            {
                if (preferredWidth == columnToAdjust.MinWidth) 
                {
                    newWidth = columnToAdjust.MinWidth;
                }
            }

            // Scaling down never takes a column below its MinWidth.
            newWidth = Math.Max(newWidth, columnToAdjust.MinWidth);

            // Changes of one pixel or less are skipped, so rounding does not make the layout pass
            // again on every small resize.
            if (Math.Abs(columnToAdjust.Width.Value - newWidth) > 1) 
            {
                columnToAdjust.Width = new GridLength(newWidth);
            }
        }

        private void AdjustColumnWidth(double delta, ColumnDefinition columnToAlter, ColumnDefinition centralColumn)
        {
            // We are using the new width as is it would be, but for the purpose of testing only. We want to know if after it is set,  will push the central column below it's minimum 
            double testNewWidth = -1;   

            // We are shrinking the central column
            if (delta < 0)
            {
                // Calculate the central column width as it will be, after it's shrunk
                double centralWidthAfterChange = centralColumn.ActualWidth + delta;

                // If the central column will shrink to below it's min width
                if (centralColumn.MinWidth > centralWidthAfterChange)
                {
                    // Calculate how far below the min width it is going
                    double amountToShrinkColumnToAlter = centralColumn.MinWidth - centralWidthAfterChange;                  // Amount which it will shrink below the min

                    // New width the test column would be - before we do the actual change
                    testNewWidth = columnToAlter.ActualWidth - amountToShrinkColumnToAlter;

                    // Whatever the central column needs, the altered column is never pushed below
                    // 20.
                    if (testNewWidth < 20)
                    {
                        testNewWidth = 20;
                    }
                }
            }
            // We are enlarging, the central column will automatically shrink, but if the user specifically sized the column
            // we want to make sure that the central column isn't shrunken below it's min.
            else if (delta > 0)
            {
                double preferredWidth;
                if (TryGetPreferredWidth(columnToAlter, out preferredWidth))
                {
                    // The column only grows back toward the width the user last gave it, and never
                    // past that width.
                    if (columnToAlter.Width.Value < preferredWidth)
                    {
                        testNewWidth = Math.Min(columnToAlter.ActualWidth + delta, preferredWidth);
                    }
                }
            }

            // -1 is the marker for no change; it is never a real width, because widths here are
            // clamped to at least 20 or come from ActualWidth plus a positive delta.
            if (testNewWidth != -1)
            {
                // If we're shrinking the column, the width will shrink below it's minwidth, so we're setting the width instead.
                columnToAlter.Width = new GridLength(testNewWidth);
            }
        }

        private void SavePreferredWidth(ColumnDefinition column)
        {
            // This code is a bit of a hack; there doesn't seem to be a way to tell the difference between the column
            // width actively being set by the user vs. the grid splitter deciding to automatically adjust the size of the
            // column to make room for the central column to expand/contract.

            // We set the Tag of the column with it's current width when the user starts dragging the grid splitter.  The reason
            // is that there's no way to get the preferred width of the column (the actual width is not the preferred width, because
            // the grid splitter has shrunken the column to make room for the central column).
            column.Tag = column.ActualWidth;
        }

        private bool TryGetPreferredWidth(ColumnDefinition column, out double preferredWidth)
        {
            double? tagValue = column.Tag as double?;
            // -1 is returned when the Tag is not a double, which includes a column that has not
            // been dragged yet.
            preferredWidth = tagValue != null ? (double)tagValue : -1;

            return tagValue != null;
        }
    }
}
