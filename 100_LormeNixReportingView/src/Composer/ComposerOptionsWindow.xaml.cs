/*
 * Fits the option pages of a dialog to the visible area of the page scroll viewer. The constructor
 * raises the window to at least 800 by 650 and then subscribes to two events: window size changes
 * and scroll viewer viewport-width changes. Both lead to UpdatePageControlSizes. That method takes
 * the viewport size and subtracts border thickness, grid margins and each page's own margin. It
 * never lets the width drop below the widest minimum width among the stacked pages plus that
 * chrome, so a narrow viewport makes the content overflow instead of squeezing the pages.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.View.Designer;

namespace LormeNix.Reporting.View.Composer
{
	/// <summary>
	/// Interaction logic for ComposerOptionsWindow.xaml
	/// </summary>
	public partial class ComposerOptionsWindow : BaseWindow
	{
		#region Fields (2)

		/// <summary>
		/// Floors for the starting size. They are checked once, after InitializeComponent, so a
		/// larger size set in the markup is kept.
		/// </summary>
		private double _minimumInitialWidth = 800;
		private double _minimumInitialHeight = 650;

		#endregion Fields

		#region Constructors (1)

		public ComposerOptionsWindow ()
		{
			InitializeComponent();

			// Make sure the window is big enough to display its contents.  
			if (Width < _minimumInitialWidth)
			{
				Width = _minimumInitialWidth;
			}
			if (Height < _minimumInitialHeight)
			{
				Height = _minimumInitialHeight;
			}

			LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);

			// Subscribed only after the initial size is fixed, so the constructor's own size
			// changes are not handled here.
			SizeChanged += ComposerOptionsWindow_SizeChanged;
			_pageScrollViewer.ScrollChanged += PageScrollViewer_ScrollChanged;
		}

		#endregion Constructors

		#region Methods (3)

		// Private Methods (3) 

		private void ComposerOptionsWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdatePageControlSizes();
		}

		private void PageScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// Plain scrolling changes only offsets and is ignored; a change in viewport width,
			// such as a vertical scrollbar appearing or disappearing, needs the pages resized.
			if (e.ViewportWidthChange != 0)
			{
				UpdatePageControlSizes();
			}
		}

		private void UpdatePageControlSizes()
		{
			// Before layout the viewport size is 0, so the control's ActualWidth is used instead.
			// One pixel is then subtracted from whichever value is used.
			double width = (_pageScrollViewer.ViewportWidth > 0 ? _pageScrollViewer.ViewportWidth : _pageScrollViewer.ActualWidth) - 1;
			double height = (_pageScrollViewer.ViewportHeight > 0 ? _pageScrollViewer.ViewportHeight : _pageScrollViewer.ActualHeight) - 1;
			// With no layout yet, ActualWidth 0 gives -1 here, and nothing is resized until a
			// later event brings a real width.
			if (width <= 0)
			{
				return;
			}

			// Make sure we are not going to cut off content in the groups.
			double minWidth = LormeNix.Reporting.Helper.WindowHelper.FindBiggestMinWidthOfStackPanelChildren(_pagesStackPanel);
			// Example: a biggest child minimum of 600, border 1+1 and grid margin 10+10 give 622.
			// A 500 viewport is then widened to 622, and the scroll viewer scrolls instead of
			// clipping the groups.
			minWidth += _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
						_contentGrid.Margin.Left + _contentGrid.Margin.Right;
			width = System.Math.Max(width, minWidth);

			// The title panel has no margin of its own, so only border and grid margins are taken
			// off.
			_titleDockPanel.Width = width - (_contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
								 _contentGrid.Margin.Left + _contentGrid.Margin.Right);

			_popularPage.Width = width - (_popularPage.Margin.Left + _popularPage.Margin.Right +
								 _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
								 _contentGrid.Margin.Left + _contentGrid.Margin.Right);

			_customizeQatPage.Width = width - (_customizeQatPage.Margin.Left + _customizeQatPage.Margin.Right +
								 _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
								 _contentGrid.Margin.Left + _contentGrid.Margin.Right);
			// This page alone also gets a height: the viewport minus the first two grid rows,
			// border and margins. It is clamped at 0 because WPF rejects a negative Height.
			_customizeQatPage.Height = System.Math.Max(0, height - (_contentBorder.BorderThickness.Top + _contentBorder.BorderThickness.Bottom +
								 _contentGrid.RowDefinitions[0].ActualHeight +
								 _contentGrid.RowDefinitions[1].ActualHeight +
								 _contentGrid.Margin.Top + _contentGrid.Margin.Bottom));

			_configurePage.Width = width - (_configurePage.Margin.Left + _configurePage.Margin.Right +
								 _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
								 _contentGrid.Margin.Left + _contentGrid.Margin.Right);

			_systemPage.Width = width - (_systemPage.Margin.Left + _systemPage.Margin.Right +
								 _contentBorder.BorderThickness.Left + _contentBorder.BorderThickness.Right +
								 _contentGrid.Margin.Left + _contentGrid.Margin.Right);
		}
		#endregion Methods
	}
}
