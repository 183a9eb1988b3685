/*
 * A two-pane split control that hosts up to two child controls on either side of a draggable bar
 * and keeps them sized to a shared ratio, lastSplitRatio. Most layout paths, including resize,
 * property setters, menu picks and animation ticks, pass a ratio to UpdateSplitLayout; it clamps
 * the ratio to 0..1, places the bar, and then UpdateSplitControls fits both panes around the bar
 * and refreshes the bar's context menu. Dragging moves the bar directly and reads the ratio back
 * from its position. A click without a drag collapses toward the far end, either at once or by a
 * timer-driven slide. The context menu must exist before the first layout call, because every
 * layout ends by updating its items.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Daldaren;
using Daldaren.LocalizedStrings;

namespace Daldaren.UI.Controls {
	/// <summary>
	/// This is a very simple splitter control.  The visual is very similar to .Net's
	/// splitter control, but has been greatly simplified in terms of features.  The
	/// function has been retained (limited)
	/// 
	/// This control may only have two child controls.  When the control is resized, the
	/// child controls will be resized according to the ratio defined by the split bar.
	/// </summary>
	public class BladeSplitter : Control {
		/// <summary>Simple enum to clarify split alignment</summary>
		public enum SplitType {
			Vertical,
			Horizontal
		}

		private SplitType bladeSplitType;
		/// <summary>
		/// Bar thickness in pixels; ratios map onto the client size minus this value, so the bar
		/// always fits inside the control.
		/// </summary>
		private int splitBarSize = 10;
		private BladeBar splitBar;
		/* Animation variables */
		private bool animateSplitSlide = true;
		private float animateSplitDuration = 0.25f;	//in seconds
		/// <summary>
		/// 0 puts the bar at the left or top edge, so the secondary pane fills the control; 1 puts
		/// it at the far edge, so the primary pane fills it.
		/// </summary>
		private float lastSplitRatio;
		/* Animation on/off tracking */
		private bool mouseMoved;
		private Point startMousePt;
		private float animateSplitBegin;
		private float animateSplitEnd;
		private Timer animateSplitTimer;

		/// <summary>	Control 1. </summary>
		private Control splitCtrl1;
		/// <summary>	Control 2. </summary>
		private Control splitCtrl2;

		public SplitType BladeSplitAlignment {
			get { return bladeSplitType; }
			// Relays out at the current ratio, so switching orientation keeps the same proportion.
			set {
				bladeSplitType = value;
				SuspendLayout();
				UpdateSplitLayout(lastSplitRatio);
				ResumeLayout();
			}
		}
		private bool BladeSplitVertical {
			get { return (bladeSplitType == SplitType.Vertical); }
		}

		//These control shared properties
		public float BladeSplitValue {
			// The stored value is clamped by UpdateSplitLayout, so setting 1.5 reads back as 1.0.
			set {
				lastSplitRatio = value;
				UpdateSplitLayout(lastSplitRatio);
			}
			get {
				return lastSplitRatio;
			}
		}
		public bool BladeSplitAnimate {
			set { animateSplitSlide = value; }
			get { return animateSplitSlide; }
		}

		public Control SplitControlPrimary {
			set {
				if (splitCtrl1 != null)
					Controls.Remove(splitCtrl1);
				splitCtrl1 = value;
				if (value != null) {
					Controls.Add(splitCtrl1);
					// Docking is turned off because UpdateSplitControls sets Location and Size by
					// hand. The new control is not placed until the next layout pass.
					splitCtrl1.Dock = DockStyle.None;
				}
			}
			get { return splitCtrl1; }
		}
		public Control SplitControlSecondary {
			set {
				if (splitCtrl2 != null)
					Controls.Remove(splitCtrl2);
				splitCtrl2 = value;
				if (value != null) {
					Controls.Add(splitCtrl2);
					splitCtrl2.Dock = DockStyle.None;
				}
			}
			get { return splitCtrl2; }
		}

		public BladeSplitter() {
			DoubleBuffered = true;
			splitBar = new BladeBar(this);
			splitBar.MouseDown += new MouseEventHandler(SplitBar_MouseDown);
			splitBar.MouseMove += new MouseEventHandler(SplitBar_MouseMove);
			splitBar.MouseUp += new MouseEventHandler(SplitBar_MouseUp);

			Controls.Add(splitBar);

			// Must run before UpdateSplitLayout below, which refreshes these menu items.
			InitializeSplitBarContextMenu();

			Size = new Size(100, 50);
			bladeSplitType = SplitType.Vertical;
			// Starts fully open on the primary side: with a 100-pixel-wide client, the bar sits at
			// Left = 1.0 * (100 - 10) = 90.
			UpdateSplitLayout(1.0f);
		}

		private void SplitBar_MouseDown(object sender, MouseEventArgs e) {
			if ((e.Button & MouseButtons.Left) > 0) {
				startMousePt = e.Location;
				mouseMoved = false;
			}
		}
		private void SplitBar_MouseUp(object sender, MouseEventArgs e) {
			if ((e.Button & MouseButtons.Left) > 0) {
				if (!mouseMoved) {
					SuspendLayout();
					// A click toggles to the opposite extreme; a ratio of exactly 0.5 counts as
					// low and opens fully to 1.
					if (GetSplitRatio() > 0.5f) {
						if (!animateSplitSlide)
							UpdateSplitLayout(0.0f);
						else
							BeginSplitAnimate(0.0f);
					} else {
						if (!animateSplitSlide)
							UpdateSplitLayout(1.0f);
						else
							BeginSplitAnimate(1.0f);
					}
					ResumeLayout();
				}
			}
		}

		private void BeginSplitAnimate(float finalPos) {
			// The timer is created once on first use and reused; a click during a slide restarts
			// it from the current ratio.
			if (animateSplitTimer == null) {
				animateSplitTimer = new Timer();
				animateSplitTimer.Interval = 50;
				animateSplitTimer.Tick += new EventHandler(SplitTimer_Tick);
			}

			animateSplitBegin = lastSplitRatio;
			animateSplitEnd = finalPos;

			animateSplitTimer.Start();
		}
		private void SplitTimer_Tick(object sender, EventArgs e) {
			// Fixed step per tick = (end - begin) / duration * interval seconds. Going from 1 to 0
			// over 0.25 s at 50 ms gives -1 / 0.25 * 0.05 = -0.2, so about five ticks.
			float divisor = animateSplitEnd - animateSplitBegin;
			divisor /= animateSplitDuration;
			divisor *= animateSplitTimer.Interval / 1000.0f;

			float splitRatio = lastSplitRatio + divisor;

			// The timer stops on the tick that reaches or passes the target; any overshoot is
			// clamped back to 0 or 1 by UpdateSplitLayout.
			if ((((divisor > 0.0f) && (splitRatio >= animateSplitEnd))
				|| ((divisor < 0.0f) && (splitRatio <= animateSplitEnd))))
				animateSplitTimer.Stop();

			UpdateSplitLayout(splitRatio);
		}

		private void SplitBar_MouseMove(object sender, MouseEventArgs e) {
			if (!mouseMoved)
				mouseMoved = (startMousePt != e.Location);
			if (mouseMoved && ((e.Button & MouseButtons.Left) > 0)) {
				SuspendLayout();

				splitBar.Cursor = (bladeSplitType == SplitType.Vertical ? Cursors.VSplit : Cursors.HSplit);
				// e.Location is relative to the bar, which itself moves, so it is converted into
				// this control's client space.
				Point currPt = PointToClient(splitBar.PointToScreen(e.Location));

				if (bladeSplitType == SplitType.Vertical) {
					int halfSplitBarSegment = splitBar.Width / 2;
					// The bar is centred under the pointer, but it only moves while the pointer is
					// at least half a bar from both edges. Outside that band the bar stays where
					// it last was rather than snapping to the edge.
					if (currPt.X >= halfSplitBarSegment)
						if (currPt.X <= ClientSize.Width - halfSplitBarSegment)
							splitBar.Left = currPt.X - halfSplitBarSegment;
				} else {
					int halfSplitBarSegment = splitBar.Height / 2;
					if (currPt.Y >= halfSplitBarSegment)
						if (currPt.Y <= ClientSize.Height - halfSplitBarSegment)
							splitBar.Top = currPt.Y - halfSplitBarSegment;
				}
				lastSplitRatio = GetSplitRatio();
				// Only the panes are refitted here, not UpdateSplitLayout, so the bar keeps the
				// exact pixel position the pointer gave it.
				UpdateSplitControls();
				ResumeLayout();
			} else
				splitBar.Cursor = Cursors.Default;
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			SuspendLayout();
			UpdateSplitLayout(lastSplitRatio);
			ResumeLayout();
		}

		/// <summary>
		/// Inverse of the mapping in UpdateSplitLayout: with a 100-pixel width and bar Left 45, the
		/// ratio is 45 / (100 - 10) = 0.5.
		/// </summary>
		private float GetSplitRatio() {
			float splitRatio = 0.5f;
			if (bladeSplitType == SplitType.Vertical)
				splitRatio = (float)splitBar.Left / (ClientSize.Width - splitBarSize);
			else
				splitRatio = (float)splitBar.Top / (ClientSize.Height - splitBarSize);
			return splitRatio;
		}
		private void UpdateSplitLayout(float splitRatio) {
			if (splitRatio < 0.0f)
				splitRatio = 0.0f;
			else if (splitRatio > 1.0f)
				splitRatio = 1.0f;
			lastSplitRatio = splitRatio;

			if (bladeSplitType == SplitType.Vertical) {
				// The pixel offset is truncated: ratio 0.5 at width 101 gives (int)(0.5 * 91) =
				// 45.
				splitBar.Location = new Point((int)(splitRatio * (ClientSize.Width - splitBarSize)), 0);
				splitBar.Size = new Size(splitBarSize, ClientSize.Height);
			}
			else {
				splitBar.Location = new Point(0, (int)(splitRatio * (ClientSize.Height - splitBarSize)));
				splitBar.Size = new Size(ClientSize.Width, splitBarSize);
			}
			UpdateSplitControls();
		}

		private void UpdateSplitControls() {
			splitBar.Invalidate();

			if (splitCtrl1 != null) {
				if (bladeSplitType == SplitType.Vertical) {
					splitCtrl1.Location = new Point(0, 0);
					// The primary pane runs from the origin up to the bar, and the secondary pane
					// runs from the bar's far edge to the control's edge.
					splitCtrl1.Size = new Size(splitBar.Left, ClientSize.Height);
				} else {
					splitCtrl1.Location = new Point(0, 0);
					splitCtrl1.Size = new Size(ClientSize.Width, splitBar.Top);
				}
				// Focus goes to whichever pane fills the control once the other is collapsed; this
				// needs the ratio to be exactly 0 or 1, which clamping and the menu produce.
				if (lastSplitRatio == 1.0f)
					SetPassiveFocus(splitCtrl1);
			}
			if (splitCtrl2 != null) {
				if (bladeSplitType == SplitType.Vertical) {
					splitCtrl2.Location = new Point(splitBar.Right, 0);
					splitCtrl2.Size = new Size(ClientSize.Width - splitBar.Right, ClientSize.Height);
				} else {
					splitCtrl2.Location = new Point(0, splitBar.Bottom);
					splitCtrl2.Size = new Size(ClientSize.Width, ClientSize.Height - splitBar.Bottom);
				}
				if (lastSplitRatio == 0.0f)
					SetPassiveFocus(splitCtrl2);
			}

			SplitBarContextMenu_Refresh();
		}
		private void SetPassiveFocus(Control ctrl) {
			ctrl.Focus();
			// Select(0, 0) leaves the caret at the start with nothing highlighted, so focusing
			// does not select the box's text.
			if (ctrl is TextBox)
				((TextBox)ctrl).Select(0, 0);
		}

		/// <summary>This custom Panel does the custom drawing of the split bar</summary>
		private class BladeBar : Panel {
			private BladeSplitter splitter;

			public BladeBar(BladeSplitter parent) {
				splitter = parent;
				DoubleBuffered = true;
				BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			}

			protected override void OnPaint(PaintEventArgs e) {
				Rectangle splitRect = ClientRectangle;
				using (LinearGradientBrush gradientBrush = new LinearGradientBrush(splitRect, SystemColors.ControlLightLight, SystemColors.ControlDark, (splitter.BladeSplitVertical ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical)))
					e.Graphics.FillRectangle(gradientBrush, splitRect);

				//Draw Arrow
				const int triLength = 7;	//Length of triangle side
				const int triOffset = 3;
				// Half the triangle's height: with a 10-pixel bar this is 2, giving a triangle 14
				// wide and 4 tall whose apex points down before rotation.
				int triCtr = (splitter.splitBarSize / 2 - triOffset);
				Point[] tri = new Point[]{  new Point(0, triCtr),
											new Point(triLength, -triCtr),
											new Point(-triLength, -triCtr)  };
				float degree = 0;
				if (splitter.BladeSplitVertical) {
					degree = -90;
				}
				// The rotation makes the arrow point the way a click will move the bar. A
				// horizontal bar above the middle points up; a vertical bar left of the middle
				// (rotated -90) points right.
				if (splitter.GetSplitRatio() > 0.5f)
					degree += 180;
				e.Graphics.TranslateTransform(splitRect.Width / 2, splitRect.Height / 2);
				e.Graphics.RotateTransform(degree);
				e.Graphics.FillPolygon(SystemBrushes.ControlDarkDark, tri);
			}
		}

		#region Split Bar Context Menu
		private MenuItem splitBarMenu_Top;
		private MenuItem splitBarMenu_Bottom;
		private MenuItem splitBarMenu_Left;
		private MenuItem splitBarMenu_Right;
		private MenuItem splitBarMenu_Horizontal;
		private MenuItem splitBarMenu_Vertical;

		/// <summary>
		/// All six items share one click handler, which tells them apart by sender.
		/// </summary>
		private void InitializeSplitBarContextMenu() {
			splitBarMenu_Top = new MenuItem(Strings.Text(Strings.ID.OFS_UI_ButtonPlumb_Text), new EventHandler(SplitBarContextMenu_Click));
			splitBarMenu_Bottom = new MenuItem(Strings.Text(Strings.ID.OFS_UI_ButtonProject_Text), new EventHandler(SplitBarContextMenu_Click));
			splitBarMenu_Left = new MenuItem(Strings.Text(Strings.ID.OFS_UI_ButtonLeft_Text), new EventHandler(SplitBarContextMenu_Click));
			splitBarMenu_Right = new MenuItem(Strings.Text(Strings.ID.OFS_UI_ButtonRight_Text), new EventHandler(SplitBarContextMenu_Click));
			splitBarMenu_Horizontal = new MenuItem(Strings.Text(Strings.ID.OFS_UI_ButtonHorizontal_Text), new EventHandler(SplitBarContextMenu_Click));
			splitBarMenu_Vertical = new MenuItem(Strings.Text(Strings.ID.OFS_UI_ButtonVertical_Text), new EventHandler(SplitBarContextMenu_Click));

			splitBar.ContextMenu = new ContextMenu();
			splitBar.ContextMenu.MenuItems.Add(splitBarMenu_Top);
			splitBar.ContextMenu.MenuItems.Add(splitBarMenu_Bottom);
			splitBar.ContextMenu.MenuItems.Add(splitBarMenu_Left);
			splitBar.ContextMenu.MenuItems.Add(splitBarMenu_Right);
			// A "-" caption adds a separator line in a WinForms menu.
			splitBar.ContextMenu.MenuItems.Add("-");
			splitBar.ContextMenu.MenuItems.Add(splitBarMenu_Horizontal);
			splitBar.ContextMenu.MenuItems.Add(splitBarMenu_Vertical);
		}

		private void SplitBarContextMenu_Refresh() {
			// Top and Bottom show only for a horizontal split, and Left and Right only for a
			// vertical one. Their check marks show which end is collapsed.
			splitBarMenu_Top.Visible = !BladeSplitVertical;
			splitBarMenu_Top.Checked = (lastSplitRatio == 1.0f);
			splitBarMenu_Bottom.Visible = !BladeSplitVertical;
			splitBarMenu_Bottom.Checked = (lastSplitRatio == 0.0f);
			splitBarMenu_Left.Visible = BladeSplitVertical;
			splitBarMenu_Left.Checked = (lastSplitRatio == 1.0f);
			splitBarMenu_Right.Visible = BladeSplitVertical;
			splitBarMenu_Right.Checked = (lastSplitRatio == 0.0f);
			splitBarMenu_Horizontal.Checked = !BladeSplitVertical;
			splitBarMenu_Vertical.Checked = BladeSplitVertical;
		}

		private void SplitBarContextMenu_Click(object sender, EventArgs e) {
			// Top and Left open the primary pane fully (1.0), and Bottom and Right collapse it
			// (0.0). Menu picks jump without animation.
			if (sender == splitBarMenu_Top)
				UpdateSplitLayout(1.0f);
			else if (sender == splitBarMenu_Bottom)
				UpdateSplitLayout(0.0f);
			else if (sender == splitBarMenu_Left)
				UpdateSplitLayout(1.0f);
			else if (sender == splitBarMenu_Right)
				UpdateSplitLayout(0.0f);
			else if (sender == splitBarMenu_Horizontal)
				BladeSplitAlignment = SplitType.Horizontal;
			else if (sender == splitBarMenu_Vertical)
				BladeSplitAlignment = SplitType.Vertical;
		}
		#endregion
	}
}
