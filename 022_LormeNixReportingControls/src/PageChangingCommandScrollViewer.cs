#region Imports

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using LormeNix.Reporting.Utilities.MathHelper;

#endregion

namespace LormeNix.Reporting.Controls
{
	/// <summary>
	/// A System.Windows.Controls.ScrollViewer that fires Previous/Next/First/Last/Zoom
	/// Commands on MouseWheel and arrowkey scrolling
	/// </summary>
	public class PageChangingCommandScrollViewer : ScrollViewer
	{
		#region Fields

		/// <summary>
		/// NextPageCommandProperty Dependency Property
		/// </summary>
		public static readonly DependencyProperty NextPageCommandProperty =
			DependencyProperty.Register("NextPageCommand", typeof(ICommand), typeof(PageChangingCommandScrollViewer));

		/// <summary>
		/// NextPageCommandParameterProperty Dependency Property
		/// </summary>
		public static readonly DependencyProperty NextPageCommandParameterProperty =
			DependencyProperty.Register("NextPageCommandParameter", typeof(object), typeof(PageChangingCommandScrollViewer));

		/// <summary>
		/// PreviousPageCommandProperty Dependency Property
		/// </summary>
		public static readonly DependencyProperty PreviousPageCommandProperty =
			DependencyProperty.Register("PreviousPageCommand", typeof(ICommand), typeof(PageChangingCommandScrollViewer));

		/// <summary>
		/// PreviousPageCommandParameterProperty Dependency Property
		/// </summary>
		public static readonly DependencyProperty PreviousPageCommandParameterProperty =
			DependencyProperty.Register("PreviousPageCommandParameter", typeof(object), typeof(PageChangingCommandScrollViewer));

		/// <summary>
		/// FirstPageCommandProperty Dependency Property
		/// </summary>
		public static readonly DependencyProperty FirstPageCommandProperty =
			DependencyProperty.Register("FirstPageCommand", typeof(ICommand), typeof(PageChangingCommandScrollViewer));

		/// <summary>
		/// FirstPageCommandParameterProperty Dependency Property
		/// </summary>
		public static readonly DependencyProperty FirstPageCommandParameterProperty =
			DependencyProperty.Register("FirstPageCommandParameter", typeof(object), typeof(PageChangingCommandScrollViewer));

		/// <summary>
		/// LastPageCommandProperty Dependency Property
		/// </summary>
		public static readonly DependencyProperty LastPageCommandProperty =
			DependencyProperty.Register("LastPageCommand", typeof(ICommand), typeof(PageChangingCommandScrollViewer));

		/// <summary>
		/// LastPageCommandParameterProperty Dependency Property
		/// </summary>
		public static readonly DependencyProperty LastPageCommandParameterProperty =
			DependencyProperty.Register("LastPageCommandParameter", typeof(object), typeof(PageChangingCommandScrollViewer));

		/// <summary>
		/// ChangeZoomCommand Dependency Property
		/// </summary>
		public static readonly DependencyProperty ChangeZoomCommandProperty =
			DependencyProperty.Register("ChangeZoomCommand", typeof(ICommand), typeof(PageChangingCommandScrollViewer));

		/// <summary>
		/// Minimum distance from anchor point before dragging the viewer content commences
		/// </summary>
		private const double _minimumDragPanDelta = 10;

		/// <summary>
		/// The vertical scroll bar
		/// </summary>
		private ScrollBar _verticalScrollBar;

		/// <summary>
		/// The horizontal scroll bar.
		/// </summary>
		private ScrollBar _horizontalScrollBar;

		/// <summary>
		/// The mouse input that triggered the zoom change.
		/// </summary>
		private MouseDevice _zoomMouse = null;

		/// <summary>
		/// The position of the anchor.
		/// </summary>
		private Point _dragPanAnchorPoint;

		/// <summary>
		/// The position of the drag.
		/// </summary>
		private Vector _dragPanDelta;

		/// <summary>
		/// Whether to check for mouse movement to perform dragging.
		/// </summary>
		private bool _inDragPanMode;

		/// <summary>
		/// Whether the mouse has gone up after mouse down.
		/// </summary>
		private bool _inStickyDragPanMode;

		/// <summary>
		/// The the viewer can be dragged up and down.
		/// </summary>
		private bool _canDragPanVertically;

		/// <summary>
		/// The the viewer can be dragged left and right.
		/// </summary>
		private bool _canDragPanHorizontally;

		/// <summary>
		/// Timer used to drive scrolling when panning.
		/// </summary>
		private DispatcherTimer _dragPanTimer;

		///<summary>
		///The horizontal offset to use if a zoom causes size changes outside the scroll range.
		///</summary>
		double _pendingHorizontalOffset = double.NaN;

		///<summary>
		///The vertical offset to use if a zoom causes size changes outside the scroll range.
		///</summary>
		double _pendingVerticalOffset = double.NaN;

		#endregion

		#region Properties

		/// <summary>
		/// The command that fires when a new page is selected
		/// </summary>
		public ICommand NextPageCommand
		{
			get
			{
				return (ICommand)GetValue(NextPageCommandProperty);
			}
			set
			{
				SetValue(NextPageCommandProperty, value);
			}
		}

		/// <summary>
		/// The command parameter used when Next Page Command is executed
		/// </summary>
		public object NextPageCommandParameter
		{
			get
			{
				return GetValue(NextPageCommandParameterProperty);
			}
			set
			{
				SetValue(NextPageCommandParameterProperty, value);
			}
		}

		/// <summary>
		/// The command that fires when a new page is selected
		/// </summary>
		public ICommand PreviousPageCommand
		{
			get
			{
				return (ICommand)GetValue(PreviousPageCommandProperty);
			}
			set
			{
				SetValue(PreviousPageCommandProperty, value);
			}
		}

		/// <summary>
		/// The command parameter used when Previous Page Command is executed
		/// </summary>
		public object PreviousPageCommandParameter
		{
			get
			{
				return GetValue(PreviousPageCommandParameterProperty);
			}
			set
			{
				SetValue(PreviousPageCommandParameterProperty, value);
			}
		}

		/// <summary>
		/// The command that fires when a new page is selected
		/// </summary>
		public ICommand FirstPageCommand
		{
			get
			{
				return (ICommand)GetValue(FirstPageCommandProperty);
			}
			set
			{
				SetValue(FirstPageCommandProperty, value);
			}
		}

		/// <summary>
		/// The command parameter used when First Page Command is executed
		/// </summary>
		public object FirstPageCommandParameter
		{
			get
			{
				return GetValue(FirstPageCommandParameterProperty);
			}
			set
			{
				SetValue(FirstPageCommandParameterProperty, value);
			}
		}

		/// <summary>
		/// The command that fires when a new page is selected
		/// </summary>
		public ICommand LastPageCommand
		{
			get
			{
				return (ICommand)GetValue(LastPageCommandProperty);
			}
			set
			{
				SetValue(LastPageCommandProperty, value);
			}
		}

		/// <summary>
		/// The command parameter used when Last Page Command is executed
		/// </summary>
		public object LastPageCommandParameter
		{
			get
			{
				return GetValue(LastPageCommandParameterProperty);
			}
			set
			{
				SetValue(LastPageCommandParameterProperty, value);
			}
		}

		/// <summary>
		/// The command that fires when the zoom level needs adjusting
		/// </summary>
		public ICommand ChangeZoomCommand
		{
			get
			{
				return (ICommand)GetValue(ChangeZoomCommandProperty);
			}
			set
			{
				SetValue(ChangeZoomCommandProperty, value);
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Fetches the mouse device that triggered the zoom level change.
		/// Clears it afterwards.
		/// </summary>
		/// <param name="zoomMouse">The zoom mouse.</param>
		/// <returns>Whether a mouse device was found.</returns>
		public bool TryGetZoomMouse(out MouseDevice zoomMouse)
		{
			zoomMouse = this._zoomMouse;
			this._zoomMouse = null;
			return zoomMouse != null;
		}

		/// <summary>
		/// Sets the zoom scroll adjust.
		/// </summary>
		/// <param name="zoomRate">The zoom rate.</param>
		/// <param name="newZoomRate">The new zoom rate.</param>
		/// <param name="xAdjust">The x adjust.</param>
		/// <param name="yAdjust">The y adjust.</param>
		public void SetZoomScrollAdjust(double zoomRate, double newZoomRate, double xAdjust, double yAdjust)
		{
			if (this.CanContentScroll)
			{
				return;
			}
			// Ratio of new to old zoom; 1.0 to 1.5 gives 1.5, so content and offsets grow by half.
			// A zoomRate of zero yields infinity or NaN here.
			double adjust = newZoomRate / zoomRate;
			Point zoomPoint;
			MouseDevice mouse;
			// Consumes the stored mouse, so a later keyboard zoom with no device falls back to the
			// viewport centre rather than a stale pointer position.
			if (TryGetZoomMouse(out mouse))
			{
				zoomPoint = mouse.GetPosition(this);
			}
			else
			{
				zoomPoint = new Point(ViewportWidth / 2, ViewportHeight / 2);
			}
			// Shifts the pointer position into the coordinate space the caller measures content
			// in, by the supplied x and y adjustments.
			zoomPoint.X -= xAdjust;
			zoomPoint.Y -= yAdjust;

			double nextWidth = ExtentWidth * adjust;
			double nextHeight = ExtentHeight * adjust;

			// The offsets are only stored; OnScrollChanged applies them once the extent has grown
			// enough to accept them, since scrolling now would be clamped to the old range.
			_pendingHorizontalOffset = CalculateNewScrollOffset(zoomPoint.X, HorizontalOffset, adjust, nextWidth, ViewportWidth);
			_pendingVerticalOffset = CalculateNewScrollOffset(zoomPoint.Y, VerticalOffset, adjust, nextHeight, ViewportHeight);
		}

		/// <summary>
		/// Calculates the new scroll offset.
		/// </summary>
		/// <param name="zoomCentre">The zoom centre.</param>
		/// <param name="currentOffset">The current offset.</param>
		/// <param name="scaleFactor">The scale factor.</param>
		/// <returns>The new offset.</returns>
		public static double CalculateNewScrollOffset(double zoomCentre, double currentOffset, double scaleFactor)
		{
			// Keeps the content point under the zoom centre fixed: with centre 100, offset 200 and
			// scale 1.5, the point at 300 moves to 450, so the new offset is 450 - 100 = 350.
			double targetBegin = (zoomCentre + currentOffset) * scaleFactor;
			// Negative offsets are clamped to zero, which happens when zooming out near the top or
			// left edge.
			return Math.Max(0.0, targetBegin - zoomCentre);
		}

		/// <summary>
		/// Calculates the new scroll offset, limited to the new scroll range.
		/// </summary>
		/// <param name="zoomCentre">The zoom centre.</param>
		/// <param name="currentOffset">The current offset.</param>
		/// <param name="scaleFactor">The scale factor.</param>
		/// <param name="newContentSize">New size of the content.</param>
		/// <param name="viewportSize">Size of the viewport.</param>
		/// <returns>The new offset.</returns>
		public static double CalculateNewScrollOffset(double zoomCentre, double currentOffset, double scaleFactor, double newContentSize, double viewportSize)
		{
			// When the new content fits inside the viewport there is no scroll range, so the
			// offset is forced to zero.
			double maxOffset = Math.Max(0, newContentSize - viewportSize);
			if (maxOffset == 0)
			{
				return 0;
			}
			// Clamps to the largest offset the resized content allows; 1000 content in a 400
			// viewport allows at most 600.
			return Math.Min(maxOffset, CalculateNewScrollOffset(zoomCentre, currentOffset, scaleFactor));
		}
		#endregion

		protected override void OnScrollChanged(ScrollChangedEventArgs e)
		{
			base.OnScrollChanged(e);

			//Only handle physical scroll mode here, let the standard viewer handle content scroll mode.
			if (this.CanContentScroll)
			{
				return;
			}

			// The pending offset waits until the scrollable range has caught up with the zoomed
			// extent, within 0.001 for rounding. NaN marks that nothing is pending.
			if (!double.IsNaN(this._pendingHorizontalOffset) && Tolerance.IsLessThanOrNearEqual(this._pendingHorizontalOffset, this.ScrollableWidth, .001))
			{
				this.ScrollToHorizontalOffset(this._pendingHorizontalOffset);
				// Cleared after one use so later ordinary scrolls are not pulled back to the zoom
				// target.
				this._pendingHorizontalOffset = double.NaN;
			}
			if (!double.IsNaN(this._pendingVerticalOffset) && Tolerance.IsLessThanOrNearEqual(this._pendingVerticalOffset, this.ScrollableHeight, .001))
			{
				this.ScrollToVerticalOffset(this._pendingVerticalOffset);
				this._pendingVerticalOffset = double.NaN;
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Either part may be missing from a custom template, leaving the field null;
			// CanDragPan then treats that direction as not pannable.
			this._verticalScrollBar = this.Template.FindName("PART_VerticalScrollBar", this) as ScrollBar;
			this._horizontalScrollBar = this.Template.FindName("PART_HorizontalScrollBar", this) as ScrollBar;
		}

		#region Mouse Input

		/// <summary>
		/// Handles the MouseWheel event
		/// </summary>
		protected override void OnMouseWheel(MouseWheelEventArgs e)
		{
			// Any wheel turn ends a sticky pan before the wheel is interpreted.
			if (this._inStickyDragPanMode)
			{
				// Mouse wheel triggers a sticky drag pan stop.
				StopDragPan();
			}
			// Exact equality means Shift combined with any other modifier falls through to the
			// page and scroll handling.
			if (Keyboard.Modifiers == ModifierKeys.Shift)
			{
				// Simulate horizontal scroll wheel.
				for (int i = System.Windows.SystemParameters.WheelScrollLines, j = 0; j < i; j++)
				{
					if (e.Delta > 0)
					{
						this.LineLeft();
					}
					else
					{
						this.LineRight();
					}
				}
				// Returns without calling the base handler, so the wheel does not also scroll
				// vertically.
				return;
			}
			else if (Keyboard.Modifiers == ModifierKeys.Control)
			{
				// Zoom level up/down.
				// -----------------------------------
				if (e.Delta > 0)
				{
					this.DoChangeZoomCommand(0.1f, e.MouseDevice);
				}
				else
				{
					this.DoChangeZoomCommand(-0.1f, e.MouseDevice);
				}
				return;
			}
			else
			{
				// Previous/Next page.
				// -----------------------------------
				if (e.Delta > 0)
				{
					// Turning the wheel up at the very top asks for the previous page; anywhere
					// else it just scrolls.
					if (this.VerticalOffset == 0)
					{
						this.DoPreviousPageCommand();
					}
				}
				else
				{
					// At the bottom of the extent, turning the wheel down asks for the next page.
					// The base handler still runs afterwards, so the wheel both changes page and
					// scrolls.
					if (this.VerticalOffset + this.ViewportHeight >= this.ExtentHeight)
					{
						this.DoNextPageCommand();
					}
				}
			}
			// Handle the event normally.
			base.OnMouseWheel(e);
		}

		/// <summary>
		/// Handles the MouseDown event
		/// - Middle-click starts or stops drag panning
		/// </summary>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			// Middle clicking switches to drag panning.
			if (e.MouseDevice.MiddleButton == MouseButtonState.Pressed)
			{
				// Stop sticky pan mode.
				if (this._inStickyDragPanMode)
				{
					// A middle press during sticky mode only ends the pan and does not start a new
					// one.
					this.StopDragPan();
					return;
				}

				// Start drag panning.
				this.StartDragPan(e);
				return;
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Handles the <see cref="E:MouseUp" /> event.
		/// </summary>
		/// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			if (this._dragPanTimer != null)
			{
				// A release within 10 units of the press switches to sticky mode, so panning
				// carries on without the button held. A release after real movement, or a second
				// release while already sticky, ends the pan.
				if (!this._inStickyDragPanMode
					&& Math.Abs(this._dragPanDelta.X) <= _minimumDragPanDelta
					&& Math.Abs(this._dragPanDelta.Y) <= _minimumDragPanDelta)
				{
					// Mouse didn't move after the initial down so switch into sticky mode.
					this._inStickyDragPanMode = true;
				}
				else
				{
					this.StopDragPan();
				}
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this._inDragPanMode)
			{
				this.UpdateDragPanData(e);
			}
			base.OnMouseMove(e);
		}

		#endregion

		#region Key Input

		/// <summary>
		/// Fires page commands on page up/down and Ctrl+Home/End
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			if (this._inStickyDragPanMode)
			{
				// Key presses trigger a sticky drag pan stop.
				this.StopDragPan();
			}
			if (e.Key == Key.Prior)
			{
				// Previous Page.
				if (this.VerticalOffset == 0 || System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
				{
					this.DoPreviousPageCommand();
					e.Handled = true;
					return;
				}
			}
			else if (e.Key == Key.Next)
			{
				// Next Page.
				if (this.VerticalOffset + this.ViewportHeight >= this.ExtentHeight || System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
				{
					this.DoNextPageCommand();
					e.Handled = true;
					return;
				}
			}
			else if (e.Key == Key.Home && System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
			{
				// First Page.
				this.DoFirstPageCommand();
				e.Handled = true;
				return;
			}
			else if (e.Key == Key.End && System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
			{
				// Last Page.
				this.DoLastPageCommand();
				e.Handled = true;
				return;
			}
			base.OnPreviewKeyDown(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Up)
			{
				if (Keyboard.Modifiers == ModifierKeys.Control)
				{
					// Zoom level up.
					this.DoChangeZoomCommand(0.1f);
					e.Handled = true;
					return;
				}
				else if (this.VerticalOffset == 0)
				{
					// Previous Page.
					this.DoPreviousPageCommand();
					e.Handled = true;
					return;
				}
			}
			else if (e.Key == Key.Down)
			{
				if (Keyboard.Modifiers == ModifierKeys.Control)
				{
					// Zoom level down.
					this.DoChangeZoomCommand(-0.1f);
					e.Handled = true;
					return;
				}
				else if (this.VerticalOffset + this.ViewportHeight >= this.ExtentHeight)
				{
					// Next Page.
					this.DoNextPageCommand();
					e.Handled = true;
					return;
				}
			}
			base.OnKeyDown(e);
		}

		#endregion

		#region Private Functions
		/// <summary>
		/// Fires the Next Page Command
		/// </summary>
		private void DoNextPageCommand()
		{
			if (NextPageCommand != null && NextPageCommand.CanExecute(NextPageCommandParameter))
			{
				NextPageCommand.Execute(NextPageCommandParameter);
			}
		}

		/// <summary>
		/// Fires the Previous Page Command
		/// </summary>
		private void DoPreviousPageCommand()
		{
			if (PreviousPageCommand != null && PreviousPageCommand.CanExecute(PreviousPageCommandParameter))
			{
				PreviousPageCommand.Execute(PreviousPageCommandParameter);
			}
		}

		/// <summary>
		/// Fires the First Page Command then scrolls to the top
		/// </summary>
		private void DoFirstPageCommand()
		{
			if (FirstPageCommand != null && FirstPageCommand.CanExecute(FirstPageCommandParameter))
			{
				FirstPageCommand.Execute(FirstPageCommandParameter);
				// The scroll happens only when the command ran, so a refused command leaves the
				// position as it is.
				this.ScrollToTop();
			}
		}

		/// <summary>
		/// Fires the Last Page Command then scrolls to the bottom
		/// </summary>
		private void DoLastPageCommand()
		{
			if (LastPageCommand != null && LastPageCommand.CanExecute(LastPageCommandParameter))
			{
				LastPageCommand.Execute(LastPageCommandParameter);
				this.ScrollToBottom();
			}
		}

		/// <summary>
		/// Fires the command to change the zoom level.
		/// </summary>
		/// <param name="change">The change.</param>
		/// <param name="device">The input mouse device.</param>
		private void DoChangeZoomCommand(float change, MouseDevice device = null)
		{
			// Stored before the command runs because the command's handler may call
			// SetZoomScrollAdjust, which reads and clears this device. Key zooms pass null so they
			// centre on the viewport.
			this._zoomMouse = device;

			// The zoom step itself, plus or minus 0.1, is both the CanExecute and the Execute
			// parameter.
			if (ChangeZoomCommand != null && ChangeZoomCommand.CanExecute(change))
			{
				ChangeZoomCommand.Execute(change);
			}
		}

		/// <summary>
		/// Starts automatic dragging of the content in the direction of the mouse.
		/// </summary>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
		private void StartDragPan(System.Windows.Input.MouseButtonEventArgs e)
		{
			// Some nested scroll viewers might not be using this logic. We'll check for the null timer.
			// Panning is not started while another element holds capture or a pan timer already
			// exists.
			if (Mouse.Captured == null && this._dragPanTimer == null)
			{
				this._dragPanAnchorPoint = e.MouseDevice.GetPosition(this);
				this._dragPanDelta = new Vector();
				this._canDragPanVertically = this.CanDragPan(this._verticalScrollBar);
				this._canDragPanHorizontally = this.CanDragPan(this._horizontalScrollBar);
				// Nothing starts when neither scroll bar is visible and enabled, since there is
				// nothing to pan.
				if (this._canDragPanVertically || this._canDragPanHorizontally)
				{
					this._inDragPanMode = true;
					// Capture the mouse.
					Mouse.Capture(this);

					// Run a timer to drive the drag scroll.
					this._dragPanTimer = new DispatcherTimer();
					// Scrolls every 100 ms. The speed comes from the distance from the anchor and
					// does not depend on how often the mouse moves.
					this._dragPanTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
					this._dragPanTimer.Tick += this.DoDragPan;
					this._dragPanTimer.Start();

					// Add the anchor adorner for when automatic mode commences.
					var adornerLayer = AdornerLayer.GetAdornerLayer(this);
					// The adorner layer can be null when no decorator sits above the viewer; the
					// pan still works, just without the anchor image.
					if (adornerLayer != null)
						adornerLayer.Add(new DragAnchorAdorner(this, this._dragPanAnchorPoint));
				}
			}
		}

		/// <summary>
		/// Whether the scrollbar being panned exists and is enabled.
		/// </summary>
		/// <param name="scrollBar">The scroll bar.</param>
		/// <returns>Whether dragging is possible.</returns>
		private bool CanDragPan(ScrollBar scrollBar)
		{
			return scrollBar != null && scrollBar.IsVisible && scrollBar.IsEnabled;
		}

		/// <summary>
		/// Stops the drag scrolling.
		/// </summary>
		private void StopDragPan()
		{
			if (this._dragPanTimer != null)
			{
				this._dragPanTimer.Stop();
				this._dragPanTimer.IsEnabled = false;
				this._dragPanTimer = null;
			}
			AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);
			if (adornerLayer != null)
			{
				// Only the first adorner is removed, which assumes the anchor adorner is the only
				// one on this element.
				Adorner[] adorners = adornerLayer.GetAdorners(this);
				if (adorners != null)
					adornerLayer.Remove(adorners[0]);
			}

			// Capture is released only if this viewer owns it, leaving other owners untouched.
			if (Mouse.Captured == this)
			{
				Mouse.Capture(null);
			}
			this._inDragPanMode = false;
			this._inStickyDragPanMode = false;
			// Clearing the cursor restores the inherited cursor in place of the scroll arrows.
			this.Cursor = null;
		}

		/// <summary>
		/// Updates the drag scroll direction and cursor based on the mouse input.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		private void UpdateDragPanData(MouseEventArgs e)
		{
			// Anchor minus pointer, so a positive X means the pointer is left of the anchor; the W
			// cursors and the leftward scroll in DoDragPan follow from this.
			this._dragPanDelta = this._dragPanAnchorPoint - e.MouseDevice.GetPosition(this);
			// A dead zone of 10 units on each axis, and zero for any axis that cannot pan, keep a
			// small wobble from scrolling.
			if (!this._canDragPanHorizontally || Math.Abs(this._dragPanDelta.X) <= _minimumDragPanDelta)
				this._dragPanDelta.X = 0;
			if (!this._canDragPanVertically || Math.Abs(this._dragPanDelta.Y) <= _minimumDragPanDelta)
				this._dragPanDelta.Y = 0;

			if (this._dragPanDelta.X < 0)
			{
				if (this._dragPanDelta.Y < 0)
				{
					this.Cursor = System.Windows.Input.Cursors.ScrollSE;
					return;
				}
				else if (this._dragPanDelta.Y > 0)
				{
					this.Cursor = System.Windows.Input.Cursors.ScrollNE;
					return;
				}
				this.Cursor = System.Windows.Input.Cursors.ScrollE;
				return;
			}
			else if (this._dragPanDelta.X > 0)
			{
				if (this._dragPanDelta.Y < 0)
				{
					this.Cursor = System.Windows.Input.Cursors.ScrollSW;
					return;
				}
				else if (this._dragPanDelta.Y > 0)
				{
					this.Cursor = System.Windows.Input.Cursors.ScrollNW;
					return;
				}
				this.Cursor = System.Windows.Input.Cursors.ScrollW;
				return;
			}
			else
			{
				if (this._dragPanDelta.Y < 0)
				{
					this.Cursor = System.Windows.Input.Cursors.ScrollS;
					return;
				}
				else if (this._dragPanDelta.Y > 0)
				{
					this.Cursor = System.Windows.Input.Cursors.ScrollN;
					return;
				}
				// When the pointer is still inside the dead zone, the cursor shows which axes are
				// able to pan.
				if (!this._canDragPanVertically)
				{
					this.Cursor = System.Windows.Input.Cursors.ScrollWE;
					return;
				}
				if (!this._canDragPanHorizontally)
				{
					this.Cursor = System.Windows.Input.Cursors.ScrollNS;
					return;
				}
				this.Cursor = System.Windows.Input.Cursors.ScrollAll;
			}
		}

		/// <summary>
		/// Executes the timer drag pan operation using the drag scroll direction.
		/// </summary>
		/// <param name="sender">The timer.</param>
		/// <param name="e">event</param>
		private void DoDragPan(object sender, EventArgs e)
		{
			// Losing capture, for example to another window or a focus change, ends the pan on the
			// next tick.
			if (Mouse.Captured != this)
			{
				this.StopDragPan();
				return;
			}

			double distance;
			if (this._dragPanDelta.X != 0 && this._canDragPanHorizontally)
			{
				// The dead zone is subtracted so speed starts from zero at its edge: a delta of 25
				// scrolls 15 per tick, and -25 scrolls -15.
				distance = this._dragPanDelta.X - _minimumDragPanDelta * Math.Sign(this._dragPanDelta.X);
				this.ScrollToHorizontalOffset(this.HorizontalOffset - distance);
			}
			if (this._dragPanDelta.Y != 0 && this._canDragPanVertically)
			{
				distance = this._dragPanDelta.Y - _minimumDragPanDelta * Math.Sign(this._dragPanDelta.Y);
				this.ScrollToVerticalOffset(this.VerticalOffset - distance);
			}
		}

		#endregion

		private class DragAnchorAdorner : Adorner
		{
			/// <summary>
			/// The viewer being adorned.
			/// </summary>
			private PageChangingCommandScrollViewer _adornedElement;

			/// <summary>
			/// The anchor image for panning in all directions.
			/// </summary>
			private BitmapImage _anchorAllImage;

			/// <summary>
			/// The anchor image for vertical panning.
			/// </summary>
			private BitmapImage _anchorNSImage;

			/// <summary>
			/// The anchor image for horizontal panning.
			/// </summary>
			private BitmapImage _anchorWEImage;

			/// <summary>
			/// Initializes a new instance of the <see cref="DragAnchorAdorner"/> class.
			/// </summary>
			/// <param name="adornedElement">The adorned element.</param>
			/// <param name="anchorPoint">The anchor point.</param>
			public DragAnchorAdorner(PageChangingCommandScrollViewer adornedElement, Point anchorPoint)
				: base(adornedElement)
			{
				this._adornedElement = adornedElement;
				// Turned off for hit testing so the anchor image never intercepts the mouse events
				// that drive the pan.
				this.IsHitTestVisible = false;
				// Each image may be absent from resources; a null image is simply not drawn.
				this._anchorAllImage = adornedElement.TryFindResource(ResourceKeys.DragPanAnchorAllImageKey) as BitmapImage;
				this._anchorNSImage = adornedElement.TryFindResource(ResourceKeys.DragPanAnchorNSImageKey) as BitmapImage;
				this._anchorWEImage = adornedElement.TryFindResource(ResourceKeys.DragPanAnchorWEImageKey) as BitmapImage;
			}

			/// <summary>
			/// Handle rendering.
			/// </summary>
			/// <param name="drawingContext">A drawing context.</param>
			protected override void OnRender(DrawingContext drawingContext)
			{
				BitmapImage image;
				// The viewer's live flags are read on each render, so the image matches the axes
				// chosen when the pan started.
				if (this._adornedElement._canDragPanHorizontally && this._adornedElement._canDragPanVertically)
				{
					image = this._anchorAllImage;
				}
				else if (this._adornedElement._canDragPanVertically)
				{
					image = this._anchorNSImage;
				}
				else
				{
					image = this._anchorWEImage;
				}
				if (image != null)
				{
					// Centres the image on the anchor point using the image's own size.
					Rect anchorRect = new Rect(this._adornedElement._dragPanAnchorPoint.X - image.Width / 2, this._adornedElement._dragPanAnchorPoint.Y - image.Height / 2, image.Width, image.Height);
					drawingContext.DrawImage(image, anchorRect);
				}
				base.OnRender(drawingContext);
			}
		}
	}
}
