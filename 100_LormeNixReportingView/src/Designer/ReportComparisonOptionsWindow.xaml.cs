using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Provides an interface to allow the user to update options for a report comparison view.
    /// </summary>
    public partial class ReportComparisonOptionsWindow : BaseWindow
    {
        /// <summary>
        /// These are floors only; a larger size set in the XAML is kept.
        /// </summary>
        private double _minimumInitialWidth = 800;
        private double _minimumInitialHeight = 600;

        #region Constructors

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportComparisonOptionsWindow"/> class.
        /// </summary>
        // --------------------------------------------------------------------------------------------------------------
        public ReportComparisonOptionsWindow()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the XAML-set size is compared, and before the
            // dialog setup and handlers are attached.
            if (Width < _minimumInitialWidth)
            {
                Width = _minimumInitialWidth;
            }

            if (Height < _minimumInitialHeight)
            {
                Height = _minimumInitialHeight;
            }

            WindowHelper.MakeDialogWindow(this);

            this.SizeChanged += ReportComparisonOptionsWindow_SizeChanged;
            // When the window is smaller than its content, scroll bars change the viewport without
            // any window resize, so both events are needed.
            _pageScrollViewer.ScrollChanged += PageScrollViewer_ScrollChanged;
        }

        #endregion Constructors

        #region Methods

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Updates the page control sizes if the window is initially shown bigger than the content.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs"/> instance containing the event data.</param>
        // --------------------------------------------------------------------------------------------------------------
        private void ReportComparisonOptionsWindow_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            UpdatePageControlSizes();
        }

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Updates the page control sizes if the scroll viewer area changes with the window is shows smaller than the content.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.ScrollChangedEventArgs"/> instance containing the event data.</param>
        // --------------------------------------------------------------------------------------------------------------
        private void PageScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Scrolling alone leaves ViewportWidth unchanged, so only width changes trigger a
            // resize.
            if (e.ViewportWidthChange != 0)
            {
                UpdatePageControlSizes();
            }
        }

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Updates the width of the pages, to make sure one or two pages can fit side by side within the window.
        /// .</summary>
        // --------------------------------------------------------------------------------------------------------------
        private void UpdatePageControlSizes()
        {
            // Before layout the viewport is zero, so ActualWidth is used instead. One pixel is
            // subtracted to keep pages from filling the viewport exactly. For example, a 900
            // viewport gives 899.
            double areWidth = (_pageScrollViewer.ViewportWidth > 0 ? _pageScrollViewer.ViewportWidth : _pageScrollViewer.ActualWidth) - 1;

            double areaHeight = (_pageScrollViewer.ViewportHeight > 0 ? _pageScrollViewer.ViewportHeight : _pageScrollViewer.ActualHeight) - 1;

            if (areWidth <= 0)
            {
                // Called before the scroll viewer has been created, so don't proceed with the updates.
                return;
            }

            // These are the horizontal chrome widths around the pages, which are added to the
            // minimum page width and later removed from each page width.
            double borderWidths = _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right + _contentGrid.Margin.Left + _contentGrid.Margin.Right;
            
            // Assumes _contentGrid has at least two rows; the first two rows count as chrome above
            // the pages.
            double borderHeight = _contentBorder.BorderThickness.Top + _contentBorder.BorderThickness.Bottom + _contentGrid.RowDefinitions[0].ActualHeight + _contentGrid.RowDefinitions[1].ActualHeight + _contentGrid.Margin.Top + _contentGrid.Margin.Bottom;

            double biggestMinWidth = WindowHelper.FindBiggestMinWidthOfStackPanelChildren(_pagesStackPanel);

            biggestMinWidth += borderWidths;

            // The area never drops below the widest page minimum plus chrome. For example, a
            // minimum of 700 with 20 of chrome gives at least 720, so pages scroll rather than
            // being squeezed.
            areWidth = Math.Max(areWidth, biggestMinWidth);

           _titleDockPanel.Width = areWidth - borderWidths;

            _popularPageStackPanel.Width = areWidth - (_popularPageStackPanel.Margin.Left + _popularPageStackPanel.Margin.Right) - borderWidths;
            
                _customizeQatPage.Width = areWidth - (_customizeQatPage.Margin.Left + _customizeQatPage.Margin.Right) - borderWidths;
                // This is kept at zero or more, as the viewport can be shorter than the chrome rows,
                // and WPF throws on a negative Height.
                _customizeQatPage.Height = Math.Max(0, areaHeight - borderHeight);
        }

        #endregion Methods
    }
}
