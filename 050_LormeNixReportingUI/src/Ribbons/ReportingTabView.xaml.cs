using Prism.Commands;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using ActiproSoftware.Windows.Data;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using ContextMenu = ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextMenu;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;

namespace LormeNix.Reporting.UI.Ribbons
{
	/// <summary>
	/// ReportingTabView
	/// </summary>
	public partial class ReportingTabView : Tab
	{
		#region Proeprties
		/// <summary>
		/// Gets or sets the <see cref="ReportingTabViewModel"/> that provides the data for this view.
		/// </summary>
		[Unity.Dependency]
		public ReportingTabViewModel ViewModel
		{
			get { return (ReportingTabViewModel)base.DataContext; }
			set
			{
				// The assignment is skipped for the same instance so bindings are not re-evaluated
				// needlessly.
				if (value != base.DataContext)
					base.DataContext = value;
			}
		}
		#endregion

		#region Readonly properties
		/// <summary>
		/// Represents a bottom left empty size of a ToolTip control.
		/// </summary>
		private readonly Point _toolTipEmptyPosition = new Point(0, 0);
		#endregion

		#region Readonly member variables
		#region The gap between bottom of a ToolTip and a screen tip under it.
		/// <summary>
		/// The gap between bottom of a ToolTip and a screen tip under it.
		/// </summary>
		private readonly double _toolTipBottompGap = 2d;
		#endregion
		#endregion

		#region Member variables
		#region The original vertical offset of a current screen tip.
		/// <summary>
		/// The original vertical offset of a current screen tip.
		/// </summary>
		private double _screenTipOriginalOffset = double.NaN;
		#endregion

		#region The bottom left coordinates of a current ToolTip.
		/// <summary>
		/// The bottom left coordinates of a current ToolTip.
		/// </summary>
		private Point _toolTipBottomLeft = new Point(0, 0);

		/// <summary>
		/// Whether a ToolTip is currently open.
		/// </summary>
		private bool _isToolTipOpen = false;
		#endregion

		#region The timer to close the tool tip if it was left open
		/// <summary>
		/// Timer to close the tool tip if it was left open.
		/// </summary>
		private DispatcherTimer _toolTipCloseTimer = null;

		private TimeSpan _toolTipCloseDelay = new TimeSpan(0, 0, 0, 0, 500);

		#endregion
		#endregion




		#region Construction

		/// <summary>
		/// Constructor.
		/// </summary>
		public ReportingTabView()
		{
			InitializeComponent();
		}

		#endregion

		#region Gallery methods
		private void ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			var menu = sender as ContextMenu;
			if (menu == null) return;

			// Each lookup stops the handler quietly if the template part is absent, leaving the
			// width unchanged.
			var imageContainer = LogicalTreeHelper.FindLogicalNode(menu, "_taskItemMenuHeaderImageContentControl") as ContentControl;
			if (imageContainer == null) return;

			var textContainer = LogicalTreeHelper.FindLogicalNode(menu, "_taskItemMenuHeaderDescriptionBorder") as Border;
			if (textContainer == null) return;

			var menuItemContainer = LogicalTreeHelper.FindLogicalNode(menu, "_taskContextRibbonMenu") as Menu;
			if (menuItemContainer == null) return;

			//Determine maximum width of menuItems. ContextMenu has for some reasons internal programming bug and can't stretch to its desired width in some cases.
			//We try to catch this case and fix it at the same time prevening that our text container becomes to wide.
			double menuItemMaxWidth = 0;
			foreach (var menuItem in menuItemContainer.Items)
			{
				var button = menuItem as Button;
				if (button != null)
					menuItemMaxWidth = Math.Max(menuItemMaxWidth, button.DesiredSize.Width);
			}
			// The description width follows the widest menu button minus the image, with a floor
			// of 150 so a narrow or empty menu still leaves room for text.
			textContainer.MaxWidth = Math.Max(150, menuItemMaxWidth - imageContainer.ActualWidth);
		}

		private void SelectGalleryMenuPopupOpening(object sender, ActiproSoftware.Windows.CancelRoutedEventArgs e)
		{
			// The refresh is deferred to DataBind priority so the popup's items exist before the
			// command re-evaluates which galleries can be selected.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				ViewModel.SelectTaskGalleryCommand.RaiseCanExecuteChanged();
			}), DispatcherPriority.DataBind);

		}

		#endregion 

		#region Screen tip methods

		/// <summary>
		/// Occurs when a screen tip on a gallery button is about to show, after the mouse has been paused over the button 
		/// for the screen tip initial delay.
		/// Here we delay a little call to ShiftScreenTip method. This is because at this stage ScreenTipService instance 
		/// is yet not created. A little delay that we apply here must help ShiftScreenTip method to avoid an exception.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached. </param>
		/// <param name="e">Event Arguments</param>
		private void GalleryScreenTipOpening(object sender, RoutedEventArgs e)
		{
			// ContextIdle runs the shift after layout and rendering work, when CurrentScreenTip is
			// available.
			Dispatcher.BeginInvoke(new Action(() => ShiftScreenTip()), DispatcherPriority.ContextIdle);
		}

		/// <summary>
		/// Handles the Opened event of any ToolTip control that is placed in this view. This method update bottom position of a current ToolTip.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e"> The event arguments.</param>
		private void ToolTipOpened(object sender, RoutedEventArgs e)
		{
			var toolTip = sender as System.Windows.Controls.ToolTip;
			if (toolTip != null)
			{
				if (_toolTipCloseTimer != null)
					_toolTipCloseTimer.IsEnabled = false;
				// A point in screen coordinates just below the ToolTip's bottom-left corner.
				_toolTipBottomLeft = toolTip.PointToScreen(new Point(0, toolTip.ActualHeight + _toolTipBottompGap));
				_isToolTipOpen = true;
				ShiftScreenTip();
			}
		}

		/// <summary>
		/// Handles the Closed event of any ToolTip control that is placed in this view. This method switches off tooltip shift logic to avoid sreen tips freezing.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e"> The event arguments.</param>
		private void ToolTipClosed(object sender, RoutedEventArgs e)
		{
			// Clearing the open flag makes ShiftScreenTip and the timer tick treat this as
			// "no ToolTip open", so the screen tip is put back to its original offset.
			_toolTipBottomLeft = _toolTipEmptyPosition;
			_isToolTipOpen = false;
			if (_toolTipCloseTimer == null)
			{
				_toolTipCloseTimer = new DispatcherTimer();
				_toolTipCloseTimer.Tick += ToolTipCloseTimer_Tick;
			}
			// The 500 ms delay lets a ToolTip that reopens right away (moving between items)
			// disable the timer in ToolTipOpened before the screen tip is restored, so it does not
			// jump back and forth.
			_toolTipCloseTimer.Interval = _toolTipCloseDelay;
			_toolTipCloseTimer.IsEnabled = true;
		}
		/// <summary>
		/// Timer Tick event used to switch off tool tip close timer if some tool tip appears again in a short while.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e"> The event arguments.</param>
		private void ToolTipCloseTimer_Tick(object sender, EventArgs e)
		{
			_toolTipCloseTimer.IsEnabled = false;
			// The position is checked again because another ToolTip may have opened during the
			// delay; restoring then would put the screen tip back under it.
			if (!_isToolTipOpen)
				ShiftScreenTip();
		}

		/// <summary>
		/// This method checks if a current ToolTip overlaps a current ScreenTip created by a fly-parent gallery and shifts the ScreenTip
		/// if necessary. When ScreenTip needs to be shifted it's position is changed by modifying its VerticalOffset property.
		/// </summary>
		private void ShiftScreenTip()
		{
			var screenTip = ScreenTipService.CurrentScreenTip;
			if (screenTip != null)
			{
				// The offset is captured only once, on the first screen tip seen, and is the lower
				// bound for every later shift.
				if (double.IsNaN(_screenTipOriginalOffset))
					_screenTipOriginalOffset = screenTip.VerticalOffset;

				if (_isToolTipOpen)
				{
					var menuRightPoint = screenTip.PointToScreen(new Point(screenTip.ActualWidth, 0));
					//If menu and tool tips overlap
					if (_toolTipBottomLeft.X <= menuRightPoint.X)
					{
						// The delta moves the screen tip's top edge to the ToolTip's bottom plus
						// the gap, e.g. a ToolTip ending at Y 300 and a screen tip top at 280 give
						// +20.
						var verticalDelta = _toolTipBottomLeft.Y - menuRightPoint.Y;
						if (verticalDelta != 0)
						{
							screenTip.VerticalOffset += verticalDelta;
							// A ToolTip lower than the screen tip gives a negative delta; clamping
							// keeps the screen tip from moving above its original offset.
							screenTip.VerticalOffset = Math.Max(screenTip.VerticalOffset, _screenTipOriginalOffset);
						}
					}
					else
						screenTip.VerticalOffset = _screenTipOriginalOffset;
				}
				else
					screenTip.VerticalOffset = _screenTipOriginalOffset;
			}
		}
		#endregion
	}
}
