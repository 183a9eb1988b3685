using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    public partial class OptionsWindow
    {
        /// <summary>
        /// Starting size floor; a larger size set in XAML or by the base window is kept, only
        /// smaller values are raised.
        /// </summary>
        private double _minimumInitialWidth = 800;
        private double _minimumInitialHeight = 600;
        public OptionsWindow()
        {
            this.InitializeComponent();

            if (this.Width < _minimumInitialWidth)
            {
                this.Width = _minimumInitialWidth;
            }

            if (this.Height < _minimumInitialHeight)
            {
                this.Height = _minimumInitialHeight;
            }

            // Runs after the size floor so the dialog setup sees the final starting size.
            WindowHelper.MakeDialogWindow(this);

            // Both handlers resize the pages; the window event covers outer resizes, the scroll
            // event covers a vertical scroll bar appearing or hiding.
            this.SizeChanged += new SizeChangedEventHandler(this.ViewerOptionsWindow_SizeChanged);
            _pageScrollViewer.ScrollChanged += new ScrollChangedEventHandler(this.PageScrollViewer_ScrollChanged);
        }

        // Set the max widths of the pages to fit within the window, with a min of the widest 'min width'
        // Make it so page contents are stacked with uniform grouping, which will still have a scroll bar in resulting in some chop off
        private void ViewerOptionsWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdatePageControlSizes();
        }

        private void PageScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only width changes matter here, and ignoring offset-only scrolls avoids resizing
            // pages on every scroll step.
            if (e.ViewportWidthChange != 0)
            {
                this.UpdatePageControlSizes();
            }
        }

        // Set the max widths of the pages to fit within the window, with a min of the widest 'min width'
        // Make it so page contents are stacked with uniform grouping, which will still have a scroll bar in resulting in some chop off
        private void UpdatePageControlSizes()
        {
            // Ensure that the scroll view has valid values, using either ViewportWidth or ActualWidth, whichever is greater
            double viewportWidth = (_pageScrollViewer.ViewportWidth > 0 ? _pageScrollViewer.ViewportWidth : _pageScrollViewer.ActualWidth) - 1;
            // The extra 1 is taken off so the content stays just inside the viewport; a 500 wide
            // viewport gives pages 499 less overhead.
            double viewportHeight = (_pageScrollViewer.ViewportHeight > 0 ? _pageScrollViewer.ViewportHeight : _pageScrollViewer.ActualHeight) - 1;

            // Both viewport values should always agree whether they are valid or not. If one is invalid, then we need to check and return
            if (viewportWidth <= 0) { return; }

            // The static widths and heights need to be in the current height/width calcuations
            double currentContentWidthOverhead =
                _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
                _contentGrid.Margin.Left + _contentGrid.Margin.Right;
            // Rows 0 and 1 are the heading and the empty spacer row; their measured heights plus
            // border and margin are what the customize page cannot use.
            double currentContentHeightOverhead =
                _contentBorder.BorderThickness.Top + _contentBorder.BorderThickness.Bottom +
                _contentGrid.RowDefinitions[0].ActualHeight +
                _contentGrid.RowDefinitions[1].ActualHeight +
                _contentGrid.Margin.Top + _contentGrid.Margin.Bottom;

            // Get the biggest min width out of all the controls cascading down and currently shown within the pages stack panel
            double minPageItemsWidth = WindowHelper.FindBiggestMinWidthOfStackPanelChildren(_pagesStackPanel);
            // The biggest minimum is page-only, so overhead is added before comparing with the
            // viewport width.
            minPageItemsWidth += currentContentWidthOverhead;
            // Never shrink below the widest minimum; the horizontal scroll bar then takes over.
            // With viewport 600 and minimum 700 the pages are sized for 700.
            viewportWidth = Math.Max(viewportWidth, minPageItemsWidth);

            // Update the widths to their new values
            _titleDockPanel.Width = viewportWidth - currentContentWidthOverhead;
            // Each page subtracts its own margins so its outer edge meets the viewport.
            _popularPage.Width = viewportWidth - (_popularPage.Margin.Left + _popularPage.Margin.Right) - currentContentWidthOverhead;
            _mediaSizePage.Width = viewportWidth - (_mediaSizePage.Margin.Left + _mediaSizePage.Margin.Right) - currentContentWidthOverhead;
            _customizeQatPage.Width = viewportWidth - (_customizeQatPage.Margin.Left + _customizeQatPage.Margin.Right) - currentContentWidthOverhead;

            // Set the height values as well
            _customizeQatPage.Height = Math.Max(0, viewportHeight - currentContentHeightOverhead);
        }
    }
}
