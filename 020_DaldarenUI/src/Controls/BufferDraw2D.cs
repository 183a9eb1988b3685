/*
 * A WinForms control that paints a buffer of 2D drawing primitives in a Y-up world space. The user
 * can pan, zoom with the wheel or a rubber-band window, scroll, and best-fit the view. The view is
 * held as a scale in pixels per world unit plus a world translation (viewLookAt). DPtoWP, WPtoDP,
 * ApplyViewTransform and the scroll-bar math all derive from those two values and the drawing
 * size, so a change to one must stay consistent with the others. Setting the buffer or resizing
 * runs best fit when IsBestFitted is set, then recomputes scroll bars and repaints; manual pan or
 * zoom clears IsBestFitted. Highlight ID lists pick top-level group primitives by EntityID into
 * overlay buffers painted after the main buffer, and a timer can blink the primary overlay.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Geometry;
using Daldaren.Shared.Manufacturing;
using System.Collections.Generic;

namespace Daldaren.UI.Controls {
	using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
	public class BufferDraw2D : UserControl {
		/// <summary>
		/// Pan drags the view with the navigation button and Window zooms to a rubber-band
		/// rectangle on release. None disables navigation cursors and dragging, but wheel zoom is
		/// governed by ZoomWheelEnable alone.
		/// </summary>
		public enum NavigationType {
			None,
			Pan,
			Window
		}

		private NavigationType navigationMode = NavigationType.Pan;
		private bool zoomWheelEnable = true;
		private bool zoomAboutMouse = true;
		private MouseButtons mouseNavigationButton = MouseButtons.Left;
		/// <summary>
		/// When true, buffer changes and resizes re-run best fit; pan, wheel and window zoom set it
		/// false so the user's view survives a resize.
		/// </summary>
		private bool isBestFitted = true;
		private bool enableScrollBars = true;
		private int scrollBarSize = 10;

		// Drawing Buffers
		private PrimitiveBuffer primitives;
		/// <summary>
		/// Overlay buffers rebuilt by UpdateHightlightState from the top-level group primitives
		/// whose EntityID matched the primary or secondary ID list.
		/// </summary>
		PrimitiveBuffer highlightPrimitives = new PrimitiveBuffer();
		PrimitiveBuffer secondaryHighlightPrimitives = new PrimitiveBuffer();

		// Drawing Params
		PointF viewLookAt;
		/// <summary>
		/// Pixels per world unit; Y is drawn with its negative so world Y grows upward on screen. A
		/// zero value suppresses painting in OnPaint.
		/// </summary>
		float viewScale;
		/// <summary>
		/// Bounds the scroll bars are measured against; only BestFitView assigns it, so after a
		/// manual view change it keeps the last fitted bounds.
		/// </summary>
		RectangleF worldBounds;
		bool changeCursorOnlyWhenMouseDown;
		/// <summary>
		/// Best fit multiplies the scale by this, so the limiting axis keeps 5 percent of the
		/// display free on each side.
		/// </summary>
		const float bestFitArea = 0.9f;
		/// <summary>
		/// Each wheel event, whatever its delta, multiplies the scale by 1.2 or 0.8; one step in
		/// and one out leaves 0.96 of the starting scale.
		/// </summary>
		const float zoomPercent = 0.2f;
		HScrollBar horzScroll;
		VScrollBar vertScroll;
		/// <summary>
		/// Client-pixel anchor of a navigation drag; the rectangle between it and lastPt is the
		/// rubber band in Window mode.
		/// </summary>
		Point startPt;
		Point lastPt;
		/// <summary>
		/// Set once the pointer leaves startPt with the navigation button held; a dragged press
		/// then keeps click and mouse-up from reaching base handlers.
		/// </summary>
		bool mouseMoved;
		bool visibilityMaskEnable = false;
		Mask visibilityMask;
		Guid[] highlightPrimitiveIDs;
		/// <summary>
		/// When true, the primary overlay blinks with the timer; secondary highlights are drawn on
		/// every paint.
		/// </summary>
		bool highlightAnimate = false;
		Guid[] secondaryHighlightPrimitiveIDs;
		ColorLineStyleInfo secondaryHighlightColorInfo = new ColorLineStyleInfo(Color.Teal, Color.Teal, 2f, 1f, null);

		/// <summary>
		/// Cursor clip that was in effect before a Window-mode press confined the pointer;
		/// OnMouseUp puts it back.
		/// </summary>
		Rectangle origClipBounds;

		Timer highlightTimer;
		/// <summary>
		/// Toggled on every tick; with animation on, the primary overlay is painted only while it
		/// is true.
		/// </summary>
		bool highlightPolarity = false;
		/// <summary>
		/// Created lazily in UpdateHightlightState as half-transparent red (alpha 128 of 255) once
		/// a buffer is present.
		/// </summary>
		ColorLineStyleInfo highlightColorInfo = null;

		/// <summary>
		/// Either print bit switches DrawPrimitives into print rendering, and both may be set
		/// together.
		/// </summary>
		[Flags]
		public enum DrawFlags {
			None = 0,
			PrintDevice = 1,
			PrintPreview = 2,
		}

		///////////////////////////////////////////////////////////////////////
		#region PublicInterface
		public BufferDraw2D() {
			// DoubleBuffered together with these styles sends all painting through OnPaint and
			// OnPaintBackground into an off-screen buffer, which keeps frequent repaints during
			// panning from flickering.
			this.DoubleBuffered = true;
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// Scroll bars and menu items are created here because GetDrawingSize, UpdateScrollBars
			// and UpdateNavigationContextMenu use them without null checks.
			this.InitScrollBars();
			this.InitializeContextMenu();
		}

		public PrimitiveBuffer DrawingPrimitives {
			// Order matters. Best fit sets worldBounds and the view before the scroll bars are
			// measured. Highlights are rebuilt because the overlays hold entries of the previous
			// buffer, and the rebuild also reorders the new one. A null buffer hides the scroll
			// bars and, with IDs set, empties the overlays.
			set {
				this.primitives = value;
				if (this.IsBestFitted)
					this.BestFitView();
				this.UpdateScrollBars();
				if (this.HasHighlightPrimitives || this.HasSecondaryHighlightPrimitives)
					UpdateHightlightState();
				this.Invalidate();
			}
			get {
				return this.primitives;
			}
		}
		public bool HasPrimitives {
			get { return this.primitives != null && this.primitives.Count > 0; }
		}

		public NavigationType NavigationMode {
			set {
				this.navigationMode = value;
				this.UpdateNavigationContextMenu();
			}
			get { return this.navigationMode; }
		}
		public bool ViewNavigationEnabled { get { return this.navigationMode != NavigationType.None; } }
		public bool ZoomWheelEnable {
			set { this.zoomWheelEnable = value; }
			get { return this.zoomWheelEnable; }
		}
		public bool ZoomAboutMouse {
			set { this.zoomAboutMouse = value; }
			get { return this.zoomAboutMouse; }
		}
		public MouseButtons MouseNavigationButton {
			set { this.mouseNavigationButton = value; }
			get { return this.mouseNavigationButton; }
		}
		public bool ChangeCursorOnlyWhenMouseDown {
			set { this.changeCursorOnlyWhenMouseDown = value; }
			get { return this.changeCursorOnlyWhenMouseDown; }
		}
		public bool IsBestFitted {
			set { this.isBestFitted = value; }
			get { return this.isBestFitted; }
		}
		public bool EnableScrollBars {
			set { this.enableScrollBars = value; }
			get { return this.enableScrollBars; }
		}
		public bool VisibilityMaskEnable {
			set { this.visibilityMaskEnable = value; }
			get { return this.visibilityMaskEnable; }
		}
		public Mask VisibilityMask {
			set { this.visibilityMask = value; }
			get { return this.visibilityMask; }
		}
		public Guid[] HighlightPrimitiveIDs {
			set {
				this.highlightPrimitiveIDs = value;
				UpdateHightlightState();
			}
			get { return this.highlightPrimitiveIDs; }
		}
		public bool HasHighlightPrimitives {
			get { return this.highlightPrimitiveIDs != null && this.highlightPrimitiveIDs.Length > 0; }
		}
		public bool HighlightAnimate {
			set {
				this.highlightAnimate = value;
				UpdateHighlightTimer();
			}
			get { return this.highlightAnimate; }
		}
		public Guid[] SecondaryHighlightPrimitiveIDs {
			set {
				this.secondaryHighlightPrimitiveIDs = value;
				UpdateHightlightState();
			}
			get { return this.secondaryHighlightPrimitiveIDs; }
		}
		public bool HasSecondaryHighlightPrimitives {
			get { return this.secondaryHighlightPrimitiveIDs != null && this.secondaryHighlightPrimitiveIDs.Length > 0; }
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region Geometry



		protected Size GetDrawingSize() {
			// Client area less any visible scroll bar; for example, 300x200 with a visible
			// 10-pixel vertical bar gives 290x200. The coordinate transforms centre on this size.
			Size size = this.ClientSize;
			if (this.vertScroll.Visible)
				size.Width -= this.vertScroll.Width;
			if (this.horzScroll.Visible)
				size.Height -= this.horzScroll.Height;
			return size;
		}

		/// <summary>
		/// Computes the best fit scale and offset for a drawing with a given world bounds on the specificed drawing display of
		/// a specified size.
		/// </summary>
		/// <param name="displaySize">The size of the screen to be drawn to. For example, the picturebox client area size.</param>
		/// <param name="worldBounds">The bounds to fit.</param>
		/// <param name="scale">Returned: The scale for best fit.</param>
		/// <param name="offset">Returned: The translation for best fit.</param>
		protected void GetBestFitViewParams(SizeF displaySize, RectangleF worldBounds, out float scale, out PointF offset) {
			offset = PointF.Empty;
			scale = 1.0f;

			//no points, bail out
			if (this.HasPrimitives == false)
				return;

			// Only bounds degenerate in both dimensions bail out. With a positive display width, a
			// zero bounds width gives an infinite hScale under float division, so Math.Min picks
			// vScale.
			if (worldBounds.Width <= 0.0 && worldBounds.Height <= 0.0)
				return;

			//get the max scale...
			float hScale = (displaySize.Width / worldBounds.Width);
			// For example, bounds (0,0,100,50) on a 200x200 display give hScale 2 and vScale 4, so
			// the scale is 2 and the offset is (-50,-25).
			float vScale = (displaySize.Height / worldBounds.Height);

			//scale of one means that all the pixels have volume
			//when they come out of the draw calls
			if (hScale != 0.0f && vScale != 0.0f)
				scale = Math.Min(hScale, vScale);

			// When exactly one scale is zero, because a display dimension is zero, the other is
			// used instead of collapsing to zero.
			if ((hScale == 0.0f) ^ (vScale == 0.0f))
				scale = (hScale != 0.0f ? hScale : vScale);

			offset.X = (-(worldBounds.X) - (worldBounds.Width / 2.0f));
			offset.Y = (-(worldBounds.Y) - (worldBounds.Height / 2.0f));
		}

		public virtual void BestFitView() {
			// A null buffer falls back to a 10x10 box, though the overload then bails out because
			// HasPrimitives is false.
			RectangleF primBounds = new RectangleF(0, 0, 10, 10);
			if (this.primitives != null)
				primBounds = this.primitives.WorldBounds;

			// Setting the flag here makes later resizes and buffer changes refit.
			this.IsBestFitted = true;
			this.BestFitView(primBounds);
		}
		
		internal void BestFitView(RectangleF primBounds) {
			// The view is reset first, so an empty buffer or degenerate bounds leaves scale 1 and
			// no translation, without touching the scroll bars or repainting.
			this.viewLookAt = PointF.Empty;
			this.viewScale = 1.0f;
			this.worldBounds = new RectangleF(0, 0, 10, 10);

			if (this.HasPrimitives == false)
				return;

			//no points, bail out
			if (primBounds.Width <= 0.0 && primBounds.Height <= 0.0)
				return;

			this.worldBounds = primBounds;
			// Uses ClientSize rather than GetDrawingSize, so scroll bars are not subtracted. In
			// the earlier example, scale 2 becomes 1.8 after the margin.
			this.GetBestFitViewParams(new SizeF(this.ClientSize.Width, this.ClientSize.Height), primBounds,
				out this.viewScale, out this.viewLookAt);

			this.viewScale *= bestFitArea;

			this.UpdateScrollBars();
			this.Invalidate();
		}

		/// <summary>
		/// Inverse of WPtoDP: recentre on the drawing area, divide by the scale with Y negated,
		/// then remove the translation. With a 200x200 area, scale 2 and viewLookAt (-50,-25),
		/// pixel (100,100) maps to world (50,25) and pixel (120,80) maps to (60,35).
		/// </summary>
		public PointF DPtoWP(Point screenPoint) {
			Size dispSize = this.GetDrawingSize();
			PointF wp = new PointF(screenPoint.X - dispSize.Width / 2.0f, screenPoint.Y - dispSize.Height / 2.0f);
			wp = new PointF(wp.X / viewScale, wp.Y / -viewScale);
			wp = new PointF(wp.X - viewLookAt.X, wp.Y - viewLookAt.Y);
			return wp;
		}

		/// <summary>
		/// Adds the translation, scales with Y flipped, then recentres on the drawing area;
		/// fractional pixels are truncated toward zero by the int cast.
		/// </summary>
		public Point WPtoDP(PointF worldPoint) {
			Size dispSize = GetDrawingSize();
			worldPoint = new PointF(worldPoint.X + viewLookAt.X, worldPoint.Y + viewLookAt.Y);
			worldPoint = new PointF(worldPoint.X * viewScale, worldPoint.Y * -viewScale);
			return new Point((int)(worldPoint.X + dispSize.Width / 2.0f), (int)(worldPoint.Y + dispSize.Height / 2.0f));
		}

		/// <summary>
		/// Serves as the per-primitive visibility callback for both the main and overlay draws;
		/// args is not read, and with the mask disabled every primitive is drawn.
		/// </summary>
		protected virtual bool IsVisible(Primitive prim, CheckVisibilityArgs args) {

			bool isDrawn = true;
			if (this.visibilityMaskEnable)
				isDrawn = this.visibilityMask.ContainsMaskBits(prim.Mask);

			return isDrawn;
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region ScrollBar

		public int ScrollBarSize {
			get { return this.scrollBarSize; }
			// Values outside 4 to 32, or equal to the current size, are ignored without error.
			set {
				if (value != this.scrollBarSize && value >= 4 && value <= 32) { //arbitrary restraints
					this.scrollBarSize = value;

					//make sure controls are up-to-date
					if (this.horzScroll != null && this.horzScroll.Height != this.scrollBarSize)
						this.horzScroll.Height = this.scrollBarSize;
					if (this.vertScroll != null && this.vertScroll.Width != this.scrollBarSize)
						this.vertScroll.Width = this.scrollBarSize;
				}
			}
		}

		/// <summary>
		/// Both bars start hidden and docked bottom and right, and UpdateScrollBars decides their
		/// visibility. Their Cursor is fixed to Default so the control's hand or cross cursor does
		/// not show over them.
		/// </summary>
		private void InitScrollBars() {
			if (this.horzScroll == null) {
				this.horzScroll = new HScrollBar();
				this.horzScroll.Height = this.scrollBarSize;
				this.horzScroll.Dock = DockStyle.Bottom;
				this.horzScroll.Visible = false;
				this.horzScroll.Cursor = Cursors.Default;
				this.horzScroll.Scroll += new ScrollEventHandler(this.ScrollBarHandler);
				this.Controls.Add(this.horzScroll);
			}
			if (this.vertScroll == null) {
				this.vertScroll = new VScrollBar();
				this.vertScroll.Width = this.scrollBarSize;
				this.vertScroll.Dock = DockStyle.Right;
				this.vertScroll.Visible = false;
				this.vertScroll.Cursor = Cursors.Default;
				this.vertScroll.Scroll += new ScrollEventHandler(this.ScrollBarHandler);
				this.Controls.Add(this.vertScroll);
			}
		}

		/// <summary>
		/// Scroll values are pixel positions of the view centre. The old and new values go through
		/// DPtoWP, and the world difference shifts the translation on the scrolled axis. The same
		/// value is fed to X and Y because only one coordinate is read. Refresh paints at once
		/// instead of waiting.
		/// </summary>
		private void ScrollBarHandler(object sender, ScrollEventArgs e) {
			if (e.NewValue != e.OldValue) {//integer change, etc
				PointF oldPos = this.DPtoWP(new Point(e.OldValue, e.OldValue));
				PointF newPos = this.DPtoWP(new Point(e.NewValue, e.NewValue));
				if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
					this.viewLookAt.X += (oldPos.X - newPos.X);
				else
					this.viewLookAt.Y += (oldPos.Y - newPos.Y);
				this.Refresh();
			}
		}

		/// <summary>
		/// Measures the fitted world bounds in pixels and shows a bar on each axis where they spill
		/// past a shrunken client rectangle. Bar values are pixel coordinates of the view centre,
		/// matching ScrollBarHandler.
		/// </summary>
		private void UpdateScrollBars() {
			bool horzVis = false;
			bool vertVis = false;

			if (this.HasPrimitives && this.enableScrollBars) {
				//check to see if we need a horz scroll bar
				Point ll = this.WPtoDP(new PointF(this.worldBounds.Left, this.worldBounds.Bottom));
				Point ur = this.WPtoDP(new PointF(this.worldBounds.Right, this.worldBounds.Top));
				Rectangle physicalBounds = new Rectangle(ll, new Size(ur.X - ll.X, ur.Y - ll.Y));
				Rectangle clientRect = this.ClientRectangle;
				if (!clientRect.Contains(physicalBounds) && clientRect.Width > 0 && clientRect.Height > 0) {
					// ins is about -0.1, so Inflate shrinks each side by 10 percent. A 500x400
					// client becomes 400x320 at (50,40), then 380x300 after subtracting twice the
					// 10-pixel bar sizes.
					float ins = 1f - 1.1f; //10 percent
					clientRect.Inflate((int)(ins * clientRect.Width), (int)(ins * clientRect.Height));
					clientRect.Width -= 2 * this.vertScroll.Width;
					clientRect.Height -= 2 * this.horzScroll.Height;

					Rectangle union = Rectangle.Union(physicalBounds, clientRect);
					// The range runs from half a view inside the union's left edge to half a view
					// inside its right, covering the centre positions that keep the view within
					// the union. Value starts at the shrunken rectangle's centre. Steps are 1 and
					// 10 percent of the width plus one, for example 4 and 39 for a width of 380.
					if (union.Width > clientRect.Width) {
						horzVis = true;
						this.horzScroll.Minimum = union.Left + clientRect.Width / 2;
						this.horzScroll.Maximum = union.Right - clientRect.Width / 2;
						this.horzScroll.SmallChange = clientRect.Width / 100 + 1;
						this.horzScroll.LargeChange = clientRect.Width / 10 + 1;
						this.horzScroll.Value = clientRect.Left + clientRect.Width / 2;
					}

					// Same scheme in screen Y, which grows downward.
					if (union.Height > clientRect.Height) {
						vertVis = true;
						this.vertScroll.Minimum = union.Top + clientRect.Height / 2;
						this.vertScroll.Maximum = union.Bottom - clientRect.Height / 2;
						this.vertScroll.SmallChange = clientRect.Height / 100 + 1;
						this.vertScroll.LargeChange = clientRect.Height / 10 + 1;
						this.vertScroll.Value = clientRect.Top + clientRect.Height / 2;
					}
				}
			}
			// Both bars end hidden when there is no buffer, scroll bars are disabled, the drawing
			// fits, or the client area is empty.
			this.horzScroll.Visible = horzVis;
			this.vertScroll.Visible = vertVis;
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region View
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			if (this.HasPrimitives) {
				if (this.IsBestFitted == true)
					this.BestFitView();
				else
					this.UpdateScrollBars();
			}
			this.Invalidate();
		}

		protected bool CheckMouseNavigationButton(MouseButtons buttonState) {
			// Bitwise test, so it also matches when other buttons are held alongside the
			// navigation button.
			return (buttonState & this.mouseNavigationButton) > MouseButtons.None;
		}

		protected virtual void SetMouseCursor(MouseButtons buttonState) {
			// Navigation cursors appear only on a focused control with a buffer and navigation
			// enabled; with ChangeCursorOnlyWhenMouseDown set, the navigation button must also be
			// held.
			bool change = !this.ChangeCursorOnlyWhenMouseDown || this.CheckMouseNavigationButton(buttonState);
			if (this.Focused && this.ViewNavigationEnabled && this.HasPrimitives && change)
				switch (this.navigationMode) {
					case NavigationType.Pan:
						this.Cursor = Cursors.Hand; break;
					case NavigationType.Window:
						this.Cursor = Cursors.Cross; break;
					case NavigationType.None:
						this.Cursor = Cursors.Default; break;
				}
			else
				this.Cursor = Cursors.Default;
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);

			this.SetMouseCursor(e.Button);

			// Records the drag anchor. In Window mode the pointer is confined to the control's
			// on-screen client area so the rubber band cannot leave it, and the previous clip is
			// saved for OnMouseUp.
			if (this.CheckMouseNavigationButton(e.Button)) {
				this.mouseMoved = false;
				this.startPt = e.Location;
				this.lastPt = e.Location;
				if (this.navigationMode == NavigationType.Window) {
					this.origClipBounds = Cursor.Clip;
					Cursor.Clip = new Rectangle(this.PointToScreen(new Point(this.ClientRectangle.X, this.ClientRectangle.Y)), this.ClientSize);
				}
			}

			// Focus is taken because SetMouseCursor changes the cursor only on a focused control.
			if (!this.Focused)
				this.Focus();
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			this.SetMouseCursor(e.Button);

			// With navigation off or nothing to draw, the move goes to base handlers; otherwise
			// base.OnMouseMove is not called at all, even without a button held.
			if (!this.ViewNavigationEnabled || !this.HasPrimitives) {
				base.OnMouseMove(e);
				return;
			}


			if (this.CheckMouseNavigationButton(e.Button)) {
				if (this.startPt != e.Location)
					this.mouseMoved = true;

				switch (this.navigationMode) {
					case NavigationType.Pan:
						// Pan trace at scale 2: dragging 10 pixels right gives deltaPt.X of -10
						// and raises the translation by 5 world units, moving the drawing 10
						// pixels right with the pointer. The extra negation on Y keeps vertical
						// drags following the pointer despite the flipped axis.
						Point deltaPt = new Point(this.lastPt.X - e.X, this.lastPt.Y - e.Y);
						if (deltaPt != Point.Empty) {
							this.viewLookAt.X -= deltaPt.X / this.viewScale;
							this.viewLookAt.Y -= deltaPt.Y / -this.viewScale;
							this.IsBestFitted = false;
							this.UpdateScrollBars();
							this.Invalidate();
						}
						break;
					case NavigationType.Window:
						// Reversible frames invert the screen, so drawing the previous rectangle
						// again erases it before the new one is drawn. An empty previous rectangle
						// is skipped because nothing was drawn for it.
						Rectangle area = Rectangle.FromLTRB(this.startPt.X, this.startPt.Y, this.lastPt.X, this.lastPt.Y);
						Rectangle newArea = Rectangle.FromLTRB(this.startPt.X, this.startPt.Y, e.X, e.Y);
						if (area != newArea) {
							if (this.EmptyRectangleSize(area) == false)
								this.DrawSelectionBorder(area);
							this.DrawSelectionBorder(newArea);
						}
						break;
				}
				// Must follow the switch, since the pan delta and the frame to erase both depend
				// on the previous position.
				this.lastPt = e.Location;
			}
		}

		private bool EmptyRectangleSize(Rectangle rect) {
			// True only when both dimensions are zero; a line-thin rectangle counts as non-empty.
			return rect.Width == 0 && rect.Height == 0;
		}

		protected override void OnMouseClick(MouseEventArgs e) {
			// Click events are dropped after a drag, so a pan or zoom window is not also taken as
			// a click.
			if (!this.mouseMoved)
				base.OnMouseClick(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e) {
			// A middle double click refits the view whatever the navigation mode, and base
			// handlers still run afterwards.
			if (e.Button == MouseButtons.Middle)
				this.BestFitView();
			base.OnMouseDoubleClick(e);
		}


		protected override void OnMouseUp(MouseEventArgs e) {
			this.SetMouseCursor(e.Button);

			// The clip is restored on release of any button in Window mode. A release without
			// movement goes to base handlers; a dragged release does not reach them.
			if (this.navigationMode == NavigationType.Window)
				Cursor.Clip = this.origClipBounds;

			if (!this.mouseMoved) {
				base.OnMouseUp(e);
				return;
			}

			if (this.CheckMouseNavigationButton(e.Button)) {
				switch (this.navigationMode) {
					case NavigationType.Window:
						// Uses lastPt from the final move, not the release position.
						Rectangle area = Rectangle.FromLTRB(startPt.X, startPt.Y, lastPt.X, lastPt.Y);
						if (!EmptyRectangleSize(area))
							this.ZoomArea(area);
						break;
				}

				// Emptying both points also empties the rectangle that HighlightTimer_Tick would
				// otherwise keep redrawing.
				this.startPt = this.lastPt = Point.Empty;
			}
		}

		private void DrawSelectionBorder(Rectangle borderArea) {
			// Works in screen coordinates, and drawing the same rectangle twice restores the
			// screen, which the erase-then-draw pattern relies on.
			ControlPaint.DrawReversibleFrame(new Rectangle(this.PointToScreen(borderArea.Location), borderArea.Size),
				Color.Black, FrameStyle.Thick);
		}

		private void ZoomArea(Rectangle area) {
			// The window's centre becomes the view centre, and the scale grows by the smaller of
			// the client-to-window ratios so the whole window stays visible. Abs covers windows
			// dragged up or left. For example, a 400x300 client and a 100x50 window give ratios 4
			// and 6, so the scale is multiplied by 4.
			Point center = new Point(area.X + area.Width / 2, area.Y + area.Height / 2);
			PointF worldCenter = this.DPtoWP(center);

			this.viewLookAt = new PointF(-worldCenter.X, -worldCenter.Y);
			float vRatio = Math.Abs((float)this.ClientSize.Width / (float)area.Width);
			float hRatio = Math.Abs((float)this.ClientSize.Height / (float)area.Height);

			this.viewScale *= vRatio > hRatio ? hRatio : vRatio;
			this.IsBestFitted = false;
			this.UpdateScrollBars();
			this.Invalidate();
		}

		/// <summary>
		/// Only the sign of inc is used, so a multi-notch wheel delta still zooms a single step.
		/// </summary>
		private void ZoomView(Point aboutLocation, float inc) {
			// store World Coordinates of the location before we zoom
			PointF preZoomPoint = this.DPtoWP(aboutLocation);
			// scale the drawing view
			this.viewScale *= inc > 0 ? 1 + zoomPercent : 1 - zoomPercent;
			// store World Coordinates of the location after we zoom
			PointF postZoomPoint = this.DPtoWP(aboutLocation);
			// reset World Coordinates back to fixed location with an offset of our pan 
			PointF offset = new PointF(preZoomPoint.X - postZoomPoint.X, preZoomPoint.Y - postZoomPoint.Y);
			this.viewLookAt.X -= offset.X;
			this.viewLookAt.Y -= offset.Y;
			this.IsBestFitted = false;
			this.UpdateScrollBars();
			this.Invalidate();
		}

		private void ZoomView(float inc) {
			// Zooms about the drawing-area centre, since the translation is left unchanged and the
			// transforms centre on it.
			this.viewScale *= inc > 0 ? 1 + zoomPercent : 1 - zoomPercent;
			this.IsBestFitted = false;
			this.UpdateScrollBars();
			this.Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e) {
			// Wheel zoom ignores NavigationMode, and base.OnMouseWheel is never called, so
			// MouseWheel handlers on this control are not raised.
			if (this.zoomWheelEnable && this.HasPrimitives) {
				if (this.zoomAboutMouse)
					this.ZoomView(e.Location, e.Delta);
				else
					this.ZoomView(e.Delta);
			}
		}

		/// <summary>
		/// GDI+ prepends transforms by default, so points are translated first and then scaled: (p
		/// + offset + half/scale) * scale equals WPtoDP's (p + offset) * scale + half, with Y
		/// negated the same way. Display units at page scale 1 keep one unit per device pixel.
		/// </summary>
		protected void ApplyViewTransform(Graphics grfx, SizeF displaySize, float currentViewScale, PointF currentViewOffset) {
			//reset transform...
			grfx.ResetTransform();
			grfx.PageScale = 1.0f;
			grfx.PageUnit = GraphicsUnit.Display;

			//scale...
			grfx.ScaleTransform(currentViewScale, -currentViewScale);

			//translate...	
			float xTrans = ((displaySize.Width / 2.0f) / currentViewScale);
			float yTrans = ((displaySize.Height / 2.0f) / -currentViewScale);
			grfx.TranslateTransform(xTrans + currentViewOffset.X,
									yTrans + currentViewOffset.Y);
		}

		protected override void OnPaint(PaintEventArgs e) {
			if (this.HasPrimitives && viewScale != 0.0f) {
				// The white clear hides the gradient background whenever something is drawn; with
				// no buffer or a zero scale, only the background shows.
				e.Graphics.Clear(Color.White);
				// Configure Drawing
				SizeF displaySize = (SizeF)this.GetDrawingSize();
				this.ApplyViewTransform(e.Graphics, displaySize, viewScale, viewLookAt);

				// Draw Prims
				this.DrawPrimitives(e.Graphics);
				this.DrawDisplayInfo(e.Graphics);
			}
		}

		protected void DrawPrimitives(Graphics grfx) {
			// do true draw
			this.DrawPrimitives(grfx, DrawFlags.None);
		}

		/// <summary>
		/// Draws with whatever transform grfx already carries. Either print flag turns on
		/// OverrideAutomaticColorSwitchWith and records which print target is used. An exception
		/// from the buffer draw is caught, ending that draw without leaving the method.
		/// </summary>
		public virtual void DrawPrimitives(Graphics grfx, DrawFlags drawFlags) {
			if (this.HasPrimitives) {
				// Create DrawArgs
				DrawingInfo dk = new DrawingInfo(this.BackColor);
				dk.DrawFlags = DrawingInfo.DrawModifiers.Enhanced | DrawingInfo.DrawModifiers.TextMode;
				dk.Grfx = grfx;
				dk.VisibilityCheckCallback = this.IsVisible;

				// do generic print rendering
				if ((drawFlags & (DrawFlags.PrintDevice | DrawFlags.PrintPreview)) > DrawFlags.None) {
					dk.OverrideAutomaticColorSwitchWith = true;
					dk.IsPrintDevice = (drawFlags & DrawFlags.PrintDevice) > DrawFlags.None;
					dk.IsPrintPreview = (drawFlags & DrawFlags.PrintPreview) > DrawFlags.None;
				}

				// Draw Prims
				try {
					DrawingBuffer.Draw(primitives, dk);
				} catch (System.Exception) {
					//ignore draw exceptions
				}
			}
		}

		protected virtual void DrawDisplayInfo(System.Drawing.Graphics grfx){

			// Runs after the main draw, so overlays sit on top: the primary uses
			// highlightColorInfo and the secondary the teal style. An exception during the primary
			// draw also skips the secondary one.
			if (highlightPrimitives.Count > 0 || secondaryHighlightPrimitives.Count > 0) {
				DrawingInfo dk = new DrawingInfo();
				dk.DrawFlags = DrawingInfo.DrawModifiers.Enhanced | DrawingInfo.DrawModifiers.TextMode;
				dk.Grfx = grfx;
				dk.VisibilityCheckCallback = this.IsVisible;
				dk.OverrideSelectedWith = false;
				dk.OverrideColorLineStyleWith = highlightColorInfo;

				// Draw Highlighted Primitives
				try {
					if (!this.highlightAnimate || this.highlightPolarity)
						DrawingBuffer.Draw(this.highlightPrimitives, dk);

					dk.OverrideColorLineStyleWith = secondaryHighlightColorInfo;
					DrawingBuffer.Draw(this.secondaryHighlightPrimitives, dk);
				}catch(Exception){
				}
			}
		}

		private void UpdateHightlightState() {

			// Both overlays are cleared first, so a null or empty ID list, or a new buffer, drops
			// stale entries. Selected is then set on every top-level primitive and its
			// descendants, true only for matches.
			highlightPrimitives.Clear();
			secondaryHighlightPrimitives.Clear();

			if (this.HasPrimitives) {

				// need a copy, since we could add to the primitive buffer while we're iterating it in the loop
				PrimitiveBuffer origPrimitives = new PrimitiveBuffer();
				origPrimitives.AddRange(primitives);

				foreach (Primitive prim in origPrimitives) {
					// check if this primitive is to be drawn as highlighted
					bool highlightedPrim = false;
					// Only top-level group primitives are matched by EntityID; one found in both
					// ID lists goes to the primary overlay only.
					if (((prim as GroupPrimitive)) != null) {
						if (this.HasHighlightPrimitives)
							highlightedPrim = AddHighlightPrimitive(highlightPrimitives, primitives, highlightPrimitiveIDs, prim);

						if (highlightedPrim == false && this.HasSecondaryHighlightPrimitives)
							highlightedPrim = AddHighlightPrimitive(secondaryHighlightPrimitives, primitives, secondaryHighlightPrimitiveIDs, prim);
					}

					// set selected property, so that all existing sync holds.
					SetPrimitiveSelected(prim, highlightedPrim);
				}

				// Set Highlighted Color
				if (highlightColorInfo == null) {
					// Kept once created, so later rebuilds reuse the same style.
					Color color = Color.FromArgb(128, 255, 32, 32);
					highlightColorInfo = new ColorLineStyleInfo(color, color, 2.0f, 1.0f, null);
				}
			}
			// Runs even with no buffer, which stops the timer because the primary overlay is then
			// empty.
			UpdateHighlightTimer();
		}

		private static bool AddHighlightPrimitive(PrimitiveBuffer highlightPrimitives, PrimitiveBuffer primitives, Guid[] highlightPrimitiveIDs, Primitive prim) {
			bool highlightedPrim = false;
			// The first matching ID wins, so a duplicate ID still adds the primitive once. The
			// main buffer is reordered in place, which is why the caller iterates a copy.
			for (int i=0;i<highlightPrimitiveIDs.Length;i++) {
				if (((GroupPrimitive)(prim)).EntityID == highlightPrimitiveIDs[i]) {
					highlightPrimitives.Add(prim);
					// Move highlighted prim with ID to end of list, to be drawn last.
					primitives.Remove(prim);
					primitives.Add(prim);
					highlightedPrim = true;
					break;
				}
			}

			return highlightedPrim;
		}

		private void UpdateHighlightTimer() {
			// Runs only while animation is on and the primary overlay is non-empty; secondary
			// highlights alone never start it. The 1000 ms interval gives one second shown and one
			// second hidden.
			bool enabled = this.highlightAnimate && this.highlightPrimitives.Count > 0;

			// Init timer
			if (highlightTimer == null) {
				highlightTimer = new Timer();
				highlightTimer.Interval = 1000;
				highlightTimer.Tick += new EventHandler(this.HighlightTimer_Tick);
			}

			if (highlightTimer.Enabled != enabled)
				highlightTimer.Enabled = enabled;
		}

		protected override void Dispose(bool disposing) {
			// Stops, unhooks and releases the timer before base disposal, so no tick reaches the
			// control afterwards.
			if (disposing && highlightTimer != null) {
				highlightTimer.Stop();
				highlightTimer.Tick -= new EventHandler(this.HighlightTimer_Tick);
				highlightTimer.Dispose();
				highlightTimer = null;
			}
			base.Dispose(disposing);
		}

		void HighlightTimer_Tick(object sender, EventArgs e) {
			this.highlightPolarity = !this.highlightPolarity;

			bool invalidate = true;

			// keep the zoom window selection visible
			if (this.NavigationMode == NavigationType.Window) {
				// if active copy rectangle
				Rectangle area = Rectangle.FromLTRB(startPt.X, startPt.Y, lastPt.X, lastPt.Y);
				// Refresh paints synchronously and wipes the reversible frame, so the frame is
				// drawn again immediately; a deferred Invalidate would paint later and erase it.
				if (!EmptyRectangleSize(area)) {
					// erase the last rectangle
					this.Refresh();

					// make sure we don't invalidate
					invalidate = false;

					// draw the actual rectangle
					DrawSelectionBorder(area);
				}
			}

			// we dont need to invalidate as often if we have a mask selector...
			if (invalidate)
				Invalidate();
		}

		private void SetPrimitiveSelected(Primitive primitive, bool selected) {
			// Recurses through nested groups, so every descendant gets the same flag.
			primitive.Selected = selected;
			if (primitive is GroupPrimitive) {
				foreach (Primitive prim in (primitive as GroupPrimitive).Primitives)
					SetPrimitiveSelected(prim, selected);
			}
		}

		private void SetPrimitiveColor(Primitive primitive, ColorLineStyleInfo colorInfo) {
			// Same recursion as SetPrimitiveSelected, giving one style object to a primitive and
			// all its descendants.
			primitive.ColorLineStyle = colorInfo;
			if (primitive is GroupPrimitive) {
				foreach (Primitive prim in (primitive as GroupPrimitive).Primitives)
					SetPrimitiveColor(prim, colorInfo);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e) {
			// The diagonal gradient from ControlLightLight to Control shows only when OnPaint
			// draws nothing, since drawing clears to white.
			using (LinearGradientBrush brush = new LinearGradientBrush(
				this.ClientRectangle,
				SystemColors.ControlLightLight,
				SystemColors.Control,
				LinearGradientMode.ForwardDiagonal))
			e.Graphics.FillRectangle(brush, this.ClientRectangle);
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region Context Menu
		MenuItem contextMenuItem_BestFit;
		MenuItem contextMenuItem_Pan;
		MenuItem contextMenuItem_ZoomWindow;

		private void InitializeContextMenu() {
			// One handler serves all three items and tells them apart by sender; the "-" entry
			// adds a separator.
			contextMenuItem_BestFit = new MenuItem(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.BestFit), new EventHandler(this.ContextMenu_Click));
			contextMenuItem_Pan = new MenuItem(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.PanMode), new EventHandler(this.ContextMenu_Click));
			contextMenuItem_ZoomWindow = new MenuItem(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ZoomMode), new EventHandler(this.ContextMenu_Click));

			this.ContextMenu = new ContextMenu();
			this.ContextMenu.MenuItems.Add(contextMenuItem_BestFit);
			this.ContextMenu.MenuItems.Add("-");
			this.ContextMenu.MenuItems.Add(contextMenuItem_Pan);
			this.ContextMenu.MenuItems.Add(contextMenuItem_ZoomWindow);
			this.UpdateNavigationContextMenu();
		}

		private void UpdateNavigationContextMenu() {
			contextMenuItem_Pan.Checked = this.navigationMode == NavigationType.Pan;
			contextMenuItem_ZoomWindow.Checked = this.navigationMode == NavigationType.Window;
		}

		private void ContextMenu_Click(object sender, EventArgs e) {
			// The mode items write the field directly, bypassing the NavigationMode setter, so the
			// check marks are refreshed at the end instead. Best Fit leaves the mode unchanged.
			if (sender == contextMenuItem_BestFit)
				this.BestFitView();
			else if (sender == contextMenuItem_Pan)
				this.navigationMode = NavigationType.Pan;
			else if (sender == contextMenuItem_ZoomWindow)
				this.navigationMode = NavigationType.Window;
			this.UpdateNavigationContextMenu();
		}
		#endregion
	}
}
