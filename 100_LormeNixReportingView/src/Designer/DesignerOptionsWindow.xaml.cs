/*
 * Fits the options dialog's pages to the visible area of their scroll viewer. The constructor
 * raises the initial size to a minimum, makes the window a dialog and hooks window resizes and
 * viewport width changes, both of which rerun UpdatePageControlSizes. That method widens every
 * page to the viewport, but never below the widest page minimum plus border and margins.
 */
using LormeNix.Reporting.Helper;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for DesignerOptionsWindow.xaml
	/// </summary>
	public partial class DesignerOptionsWindow : BaseWindow
	{
		/// <summary>
		/// Floors applied only once, in the constructor, to the size set in XAML; later resizing is
		/// not limited by them.
		/// </summary>
		private double _minimumInitialWidth = 800;
		private double _minimumInitialHeight = 734;

		public DesignerOptionsWindow()
		{
			InitializeComponent();
			if (this.Width < _minimumInitialWidth)
				this.Width = _minimumInitialWidth;

			if (this.Height < _minimumInitialHeight)
				this.Height = _minimumInitialHeight;

			WindowHelper.MakeDialogWindow(this);

			SizeChanged += new SizeChangedEventHandler(DesignerOptionsWindow_SizeChanged);
			_pageScrollViewer.ScrollChanged += new ScrollChangedEventHandler(PageScrollViewer_ScrollChanged);
		}

		void DesignerOptionsWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdatePageControlSizes();
		}

		void PageScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// Vertical-only scrolling leaves the viewport width unchanged, so it does not trigger
			// a resize.
			if (e.ViewportWidthChange != 0)
				UpdatePageControlSizes();
		}

		private void UpdatePageControlSizes()
		{
			// Before the first measure the viewport reports 0, so the control's ActualWidth and
			// ActualHeight are used instead.
			double vieswportWidth = _pageScrollViewer.ViewportWidth > 0 ? _pageScrollViewer.ViewportWidth : _pageScrollViewer.ActualWidth;
			double vieswportHeight = _pageScrollViewer.ViewportHeight > 0 ? _pageScrollViewer.ViewportHeight : _pageScrollViewer.ActualHeight;
			vieswportWidth -= 1; // the docker reports width 1 greater than it really is
			vieswportHeight -= 1;

			// Nothing is laid out until there is a positive width, which keeps page widths from
			// going negative.
			if (vieswportWidth <= 0)
				return;

			double containerMinWidth = WindowHelper.FindBiggestMinWidthOfStackPanelChildren(_pagesStackPanel);

			containerMinWidth += _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
								_contentGrid.Margin.Left + _contentGrid.Margin.Right;

			// Example: viewport 500, widest page minimum 600, border 1+1, grid margin 10+10, gives
			// 622, so the viewer scrolls instead of squeezing pages.
			vieswportWidth = System.Math.Max(vieswportWidth, containerMinWidth);

			_titleDockPanel.Width = vieswportWidth -
									(_contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
									 _contentGrid.Margin.Left + _contentGrid.Margin.Right);

			_popularPage.Width = vieswportWidth -
								 (_popularPage.Margin.Left + _popularPage.Margin.Right +
								  _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
								  _contentGrid.Margin.Left + _contentGrid.Margin.Right);

			_customizeQatPage.Width = vieswportWidth -
									  (_customizeQatPage.Margin.Left + _customizeQatPage.Margin.Right +
									   _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
									   _contentGrid.Margin.Left + _contentGrid.Margin.Right);

			// Only the QAT page gets a height: the viewport minus border, the first two grid rows
			// and the grid margins, clamped at 0.
			_customizeQatPage.Height = System.Math.Max(0, vieswportHeight -
									   (_contentBorder.BorderThickness.Top + _contentBorder.BorderThickness.Bottom +
										_contentGrid.RowDefinitions[0].ActualHeight + _contentGrid.RowDefinitions[1].ActualHeight +
										_contentGrid.Margin.Top + _contentGrid.Margin.Bottom));

			_configurePage.Width = vieswportWidth -
								   (_configurePage.Margin.Left + _configurePage.Margin.Right +
									_contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
									_contentGrid.Margin.Left + _contentGrid.Margin.Right);

			_systemPage.Width = vieswportWidth -
								(_systemPage.Margin.Left + _systemPage.Margin.Right +
								 _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
								 _contentGrid.Margin.Left + _contentGrid.Margin.Right);
		}
	}
}
