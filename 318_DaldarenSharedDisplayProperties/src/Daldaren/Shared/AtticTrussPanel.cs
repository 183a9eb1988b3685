/*
 * Draws a scaled side view of an attic truss, with its chords, bearings, floor band, walls and
 * collar tie, and places editable dimension and pitch labels over it. Init builds the pens,
 * brushes and hidden edit boxes and then calls UpdateProfileData, which maps the profile and
 * reaction geometry to pixel fields through a Converter. OnPaint draws everything once into a
 * BufferedGraphics and re-renders that cached image until UpdateProfile disposes it. Each full
 * draw also moves the edit boxes onto their labels and tags them with a VisualControlHelper, which
 * mouse clicks and Tab and Return handling rely on. A validated edit writes its value into
 * ContainedProperties and calls UpdateProfileData again, which rebuilds and repaints.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using LormeNix.TrussBase.Interfaces;
using LormeNix.Defaults.Interfaces;
using Units = Daldaren.Shared.Units;
using Utilities = LormeNix.Foundation.Utilities;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
	#region AtticTrussPanel Class

	/// <summary>
	/// Init must run before anything is drawn, because OnPaint returns early while the pens and
	/// chords are still null.
	/// </summary>
	public class AtticTrussPanel : System.Windows.Forms.Panel
	{
		#region Nested class: ConvertedBearing

		/// <summary>
		/// Pixel copy of a four-corner bearing polygon, converted once for each layout pass.
		/// </summary>
		private class ConvertedBearing
		{
			#region Fields: Public

			/// <summary>
			/// Corners keep the polygon's order; DrawBearing draws the diagonals p0-p2 and p1-p3,
			/// so reordering them changes the cross that is drawn.
			/// </summary>
			public Point _p0, _p1, _p2, _p3;

			#endregion
			#region Methods: Public

			public ConvertedBearing(Converter converter, Daldaren.Geometry.Polygon4 poly)
			{
				_p0 = converter.Convert(poly[0]);
				_p1 = converter.Convert(poly[1]);
				_p2 = converter.Convert(poly[2]);
				_p3 = converter.Convert(poly[3]);
			}

			/// <summary>
			/// Screen Y grows downward, so the largest Y is the bearing's lowest pixel;
			/// WorldToDialog uses it to put the wall dimension rows below every bearing.
			/// </summary>
			public int GetMaxY()
			{
				return Math.Max(Math.Max(_p0.Y, _p1.Y), Math.Max(_p2.Y, _p3.Y));
			}

			#endregion
		}

		#endregion
		#region Nested class: ConvertedChord

		/// <summary>
		/// Pixel polygon for one chord area, filled and outlined by DrawChord.
		/// </summary>
		private class ConvertedChord
		{
			#region Fields: Public

			public Point[] _points;

			#endregion
			#region Methods: Public

			public ConvertedChord(Converter converter, Daldaren.Geometry.PolygonN poly)
			{
				_points = ConvertPoints(converter, poly);
			}

			#endregion
		}

		#endregion
		#region Nested class: Converter

		/// <summary>
		/// Maps world X and Z to panel pixels with one scale for both axes, centring the world box
		/// in the panel area left inside the borders.
		/// </summary>
		private class Converter
		{
			#region Constants

			/// <summary>
			/// The world box is fitted into the area between these margins; a 400x300 panel leaves
			/// 390x210 pixels.
			/// </summary>
			private const int _xBorder = 5, _topBorder = 30, _botBorder = 60;

			#endregion
			#region Methods: Public

			/// <summary>
			/// Example: a 400x300 panel and a world box X 0..10, Z 0..3 give width 390 and height
			/// 210, w = 39 and h = 70, so _s = 39; the drawing then fills the full width but only
			/// 117 of the 210 pixels of height, centred vertically.
			/// </summary>
			public Converter(int widthFull, int heightFull, float minX, float minY, float maxX, float maxY)
			{
				int width = widthFull - (2 * _xBorder);
				int height = heightFull - (_topBorder + _botBorder);
				_halfWidth = width / 2.0f;
				_halfHeight = height / 2.0f;

				_midX = (maxX + minX) / 2.0f;
				_midY = (maxY + minY) / 2.0f;
				// Pixels per world unit needed on each axis for the box to fill that axis exactly.
				float w = width / (maxX - minX);
				float h = height / (maxY - minY);
				// Use the smaller scale factor to fit the desired rect within the region.
				if (w < h)
					_s = w;
				else
					_s = h;
			}

			public Point Convert(Daldaren.Geometry.FPoint point)
			{
				return new Point(ConvertX(point.X), ConvertY(point.Y));
			}

			public Point Convert(float x, float y)
			{
				return new Point(ConvertX(x), ConvertY(y));
			}

			/// <summary>
			/// Example with _s = 39, _midX = 5 and _halfWidth = 195: x = 0 gives 5 + 0 = 5 and x =
			/// 10 gives 5 + 390 = 395. The cast truncates toward zero, so fractional pixels are
			/// dropped.
			/// </summary>
			public int ConvertX(float x)
			{
				return _xBorder + (int)(_halfWidth + _s * (x - _midX));
			}

			// World coordinates are "upside down", so negate the Y value.
			public int ConvertY(float y)
			{
				// Example with _halfHeight = 105, _midY = 1.5 and _s = 39: y = 3 gives 30 +
				// (int)46.5 = 76 and y = 0 gives 30 + (int)163.5 = 193, so higher world points get
				// smaller screen Y.
				return _topBorder + (int)(_halfHeight - _s * (y - _midY));
			}

			/// <summary>
			/// Inverse of ConvertX, but because ConvertX truncates, a round trip can land up to
			/// 1/_s world units away from the starting value.
			/// </summary>
			public float BackToX(int x)
			{
				return _midX + (x - _xBorder - _halfWidth) / _s;
			}

			/// <summary>
			/// Inverse of ConvertY, with the same sign flip and the same truncation loss.
			/// </summary>
			public float BackToY(int y)
			{
				return _midY - (y - _topBorder - _halfHeight) / _s;
			}

			#endregion
			#region Fields: Private

			/// <summary>
			/// Pixels per world unit, shared by both axes so the truss keeps its proportions.
			/// </summary>
			private float	_s;
			private float	_midX;
			private float	_midY;
			private float	_halfWidth;
			private float	_halfHeight;

			#endregion
		}

		#endregion

		#region Data members: Public

		/// <summary>
		/// The properties object handed to Init; null until Init has run.
		/// </summary>
		public DisplayProperties.DisplayAtticProperties DisplayAtticProperties
		{
			get { return _displayAtticProperties; }
		}
		#endregion
		#region Data members: Private

		private DisplayProperties.DisplayAtticProperties _displayAtticProperties = null;

		/// <summary>
		/// Cached offscreen image of the last full draw. Null means the next OnPaint must redraw
		/// everything; UpdateProfile and Dispose set it back to null.
		/// </summary>
		private System.Drawing.BufferedGraphicsContext	_graphicsContext	= null;
		private System.Drawing.BufferedGraphics			_graphicsBuffer		= null;

		/// <summary>
		/// Hidden editors laid over the dimension labels. Each full draw moves them onto their
		/// label, sets their value and enables or disables them.
		/// </summary>
		private DistanceBox		_distBoxRoomHeight			= null;
		private DistanceBox		_distBoxLeftWallHeight		= null;
		private DistanceBox		_distBoxRightWallHeight		= null;
		private DistanceBox		_distBoxLeftCollarTieOffset	= null;
		private DistanceBox		_distBoxRightCollarTieOffset= null;
		private DistanceBox		_distBoxLeftWallOffset		= null;
		private DistanceBox		_distBoxRightWallOffset		= null;
		private DistanceBox		_distBoxRoomWidth			= null;
		private DistanceBox		_distBoxFloorDepth			= null;
		private TextBox			_textBoxRightPitch			= null;
		private TextBox			_textBoxLeftPitch			= null;
		private CheckBox		_checkBoxSlopeCollar		= null;
		/// <summary>
		/// Rebuilt by every successful WorldToDialog from the current panel size and profile
		/// extents.
		/// </summary>
		private Converter		_converter					= null;

		/// <summary>
		/// Pixel polylines of the chord profile lines; the two top lines are lengthened downward by
		/// ExtendPoints.
		/// </summary>
		private Point[]				_insideTopPoints	= null;
		private Point[] 			_insideBotPoints	= null;
		private Point[] 			_outsideTopPoints	= null;
		private Point[] 			_outsideBotPoints	= null;
		private ConvertedChord[] 	_topChords			= null;
		private ConvertedChord[] 	_botChords			= null;
		private ConvertedBearing[] 	_bearings			= null;
		/// <summary>
		/// Wall points are refreshed only when the reaction reports ValidAttic; otherwise they keep
		/// the previous layout's values, or (0,0) before the first valid one.
		/// </summary>
		private Point 				_leftWallBot;
		private Point				_leftWallFloor;
		private Point 				_leftWallTop;
		private Point 				_rightWallBot;
		private Point				_rightWallFloor;
		private Point 				_rightWallTop;
		private Point[] 			_floorPoints		= null;
		private Point[] 			_fullPoints			= null;

		/// <summary>
		/// Set from the reaction in WorldToDialog; the collar tie points are left at (0,0) when no
		/// collar tie is shown.
		/// </summary>
		private bool	_showCollarTie;
		private bool	_showAppex;
		private Point	_leftCollarTieBase;
		private Point	_rightCollarTieBase;
		private Point	_leftCollarTie;
		private Point	_rightCollarTie;
		private Point	_apexCollarTie;
		/// <summary>
		/// Screen Y of the attic levels. Larger values are lower on screen, so the base normally
		/// has the largest Y and the ceiling the smallest.
		/// </summary>
		private int 	_yAtticBase;
		private int 	_yAtticFloor;
		private int 	_yAtticDeck;
		private int 	_yAtticCeiling;
		private int 	_xLeftRef;
		private int 	_xRightRef;
		/// <summary>
		/// Screen Y values where the dimension rows and extension lines start. They come from chord
		/// intersections found in WorldToDialog.
		/// </summary>
		private int 	_yDimWall;
		private int 	_yDimLeftRef;
		private int 	_yDimRightRef;
		private int 	_yDimLeftOffset;
		private int 	_yDimRightOffset;
		private int 	_yDimLeftCollar;
		private int 	_yDimRightCollar;

		private	Pen			_penAttic		= null;
		private	Pen			_penFloor		= null;
		private	SolidBrush	_brushFloor		= null;
		private	Pen			_penTruss		= null;
		private	SolidBrush	_brushTruss		= null;
		private	Pen			_penDim			= null;
		private	SolidBrush	_brushDim		= null;
		private	SolidBrush	_brushReadOnly	= null;
		private	Font		_fontDim		= null;
		private	Pen			_penMouse		= null;

		/// <summary>
		/// Pixel spacing for dimension rows and ticks; _dimHorzLengthMax is the gap between stacked
		/// horizontal rows.
		/// </summary>
		private const int _dimHorzLengthMin	= 3, _dimHorzLengthMax	= 13;
		private const int _dimVertLengthMin	= 7, _dimVertLengthMax	= 12;
		private const int _borderWidth = 5;
		private const int _borderHeight = 30;
		/// <summary>
		/// Pitch triangle placement: offset from the collar tie base, and the triangle's horizontal
		/// and vertical legs.
		/// </summary>
		private const int _pitchOffsetX	= 20, _pitchOffsetY = 5;
		private const int _pitchWidth	= 16, _pitchHeight	= 8;

		#endregion
		#region Construction

		/// <summary>
		/// The control's own double buffering together with AllPaintingInWmPaint keeps the
		/// background from being erased separately; the manual BufferedGraphics cache in OnPaint
		/// sits on top of this.
		/// </summary>
		public AtticTrussPanel()
		{
			DoubleBuffered = true;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		#endregion
		#region Methods: Public

		/// <summary>
		/// The properties are stored first because UpdateProfileData near the end dereferences
		/// them. checkBoxSlopeCollar must not be null, since WorldToDialog writes Enabled and
		/// Checked on it.
		/// </summary>
		public void Init(DisplayProperties.DisplayAtticProperties displayAtticProperties, EventHandler onOverrideEnterKey, CheckBox checkBoxSlopeCollar)
		{
			_displayAtticProperties = displayAtticProperties;
			_checkBoxSlopeCollar = checkBoxSlopeCollar;

			// The process-wide context is only borrowed, so Dispose does not release it.
			_graphicsContext = System.Drawing.BufferedGraphicsManager.Current;
			_graphicsBuffer = null;

			_penFloor = new System.Drawing.Pen(System.Drawing.Color.Maroon);
			_brushFloor = new SolidBrush(System.Drawing.Color.LemonChiffon);

			_penAttic = new Pen(System.Drawing.Color.DarkGreen);
			_penAttic.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

			_penTruss = new Pen(System.Drawing.Color.DarkTurquoise);
			_brushTruss = new SolidBrush(System.Drawing.Color.LightSteelBlue);

			_penDim = new Pen(System.Drawing.Color.Black);
			_brushDim = new SolidBrush(System.Drawing.Color.Black);
			_brushReadOnly = new SolidBrush(System.Drawing.Color.FromArgb(150, System.Drawing.Color.Black));
			// Reuses the panel's own Font object, which is why Dispose leaves it alone.
			_fontDim = this.Font;

			_penMouse = new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 3.0f);

			// Every editor starts hidden at the origin. Its real location and Tag are only set
			// when its dimension is drawn, so before the first paint it cannot be clicked or
			// reached with Tab.
			_distBoxRoomHeight = new DistanceBox();
			_distBoxRoomWidth = new DistanceBox();
			_distBoxLeftWallOffset = new DistanceBox();
			_distBoxRightWallOffset = new DistanceBox();
			_distBoxLeftWallHeight = new DistanceBox();
			_distBoxRightWallHeight = new DistanceBox();
			_distBoxLeftCollarTieOffset = new DistanceBox();
			_distBoxRightCollarTieOffset = new DistanceBox();
			_distBoxFloorDepth = new DistanceBox();
			_textBoxRightPitch = new TextBox();
			_textBoxLeftPitch = new TextBox();

			this.Controls.Add(_distBoxRoomHeight);
			this.Controls.Add(_distBoxRoomWidth);
			this.Controls.Add(_distBoxLeftWallOffset);
			this.Controls.Add(_distBoxRightWallOffset);
			this.Controls.Add(_distBoxLeftWallHeight);
			this.Controls.Add(_distBoxRightWallHeight);
			this.Controls.Add(_distBoxLeftCollarTieOffset);
			this.Controls.Add(_distBoxRightCollarTieOffset);
			this.Controls.Add(_distBoxFloorDepth);
			this.Controls.Add(_textBoxRightPitch);
			this.Controls.Add(_textBoxLeftPitch);

			_distBoxRoomHeight.BorderStyle = BorderStyle.Fixed3D;
			_distBoxRoomHeight.Location = new Point(0, 0);
			_distBoxRoomHeight.Margin = new Padding(4);
			_distBoxRoomHeight.Name = "_distBoxRoomHeight";
			_distBoxRoomHeight.Size = new Size(80, 23);
			// These TabIndex values drive the custom Tab order in ProcessCmdKey: room height 0,
			// width 1, wall offsets 2 and 3, wall heights 4 and 5, collar offsets 6 and 7, floor
			// depth 8, left pitch 9 and right pitch 10.
			_distBoxRoomHeight.TabIndex = 0;
			_distBoxRoomHeight.Visible = false;
			// Validated writes the edited value back into the properties and rebuilds the drawing.
			_distBoxRoomHeight.Validated += new System.EventHandler(OnRoomHeightValidate);

			_distBoxRoomWidth.BorderStyle = BorderStyle.Fixed3D;
			_distBoxRoomWidth.Location = new Point(0, 0);
			_distBoxRoomWidth.Margin = new Padding(4);
			_distBoxRoomWidth.Name = "_distBoxRoomWidth";
			_distBoxRoomWidth.Size = new Size(80, 23);
			_distBoxRoomWidth.TabIndex = 1;
			_distBoxRoomWidth.Visible = false;
			_distBoxRoomWidth.Validated += new System.EventHandler(OnRoomWidthValidate);

			_distBoxLeftWallOffset.BorderStyle = BorderStyle.Fixed3D;
			_distBoxLeftWallOffset.Location = new Point(0, 0);
			_distBoxLeftWallOffset.Margin = new Padding(4);
			_distBoxLeftWallOffset.Name = "_distBoxLeftWallOfffset";
			_distBoxLeftWallOffset.Size = new Size(80, 23);
			_distBoxLeftWallOffset.TabIndex = 2;
			_distBoxLeftWallOffset.Visible = false;
			_distBoxLeftWallOffset.Validated += new System.EventHandler(OnLeftWallOffsetValidate);

			_distBoxRightWallOffset.BorderStyle = BorderStyle.Fixed3D;
			_distBoxRightWallOffset.Location = new Point(0, 0);
			_distBoxRightWallOffset.Margin = new Padding(4);
			_distBoxRightWallOffset.Name = "_distBoxRightWallOffset";
			_distBoxRightWallOffset.Size = new Size(80, 23);
			_distBoxRightWallOffset.TabIndex = 3;
			_distBoxRightWallOffset.Visible = false;
			_distBoxRightWallOffset.Validated += new System.EventHandler(OnRightWallOffsetValidate);

			_distBoxLeftWallHeight.BorderStyle = BorderStyle.Fixed3D;
			_distBoxLeftWallHeight.Location = new Point(0, 0);
			_distBoxLeftWallHeight.Margin = new Padding(4);
			_distBoxLeftWallHeight.Name = "_distBoxLeftWallHeight";
			_distBoxLeftWallHeight.Size = new Size(80, 23);
			_distBoxLeftWallHeight.TabIndex = 4;
			_distBoxLeftWallHeight.Visible = false;
			_distBoxLeftWallHeight.Validated += new System.EventHandler(OnLeftWallHeightValidate);

			_distBoxRightWallHeight.BorderStyle = BorderStyle.Fixed3D;
			_distBoxRightWallHeight.Location = new Point(0, 0);
			_distBoxRightWallHeight.Margin = new Padding(4);
			_distBoxRightWallHeight.Name = "_distBoxRightWallHeight";
			_distBoxRightWallHeight.Size = new Size(80, 23);
			_distBoxRightWallHeight.TabIndex = 5;
			_distBoxRightWallHeight.Visible = false;
			_distBoxRightWallHeight.Validated += new System.EventHandler(OnRightWallHeightValidate);

			_distBoxLeftCollarTieOffset.BorderStyle = BorderStyle.Fixed3D;
			_distBoxLeftCollarTieOffset.Location = new Point(0, 0);
			_distBoxLeftCollarTieOffset.Margin = new Padding(4);
			_distBoxLeftCollarTieOffset.Name = "_distBoxLeftCollarTieOffset";
			_distBoxLeftCollarTieOffset.Size = new Size(80, 23);
			_distBoxLeftCollarTieOffset.TabIndex = 6;
			_distBoxLeftCollarTieOffset.Visible = false;
			_distBoxLeftCollarTieOffset.Validated += new System.EventHandler(OnLeftCollarTieOffsetValidate);

			_distBoxRightCollarTieOffset.BorderStyle = BorderStyle.Fixed3D;
			_distBoxRightCollarTieOffset.Location = new Point(0, 0);
			_distBoxRightCollarTieOffset.Margin = new Padding(4);
			_distBoxRightCollarTieOffset.Name = "_distBoxRightCollarTieOffset";
			_distBoxRightCollarTieOffset.Size = new Size(80, 23);
			_distBoxRightCollarTieOffset.TabIndex = 7;
			_distBoxRightCollarTieOffset.Visible = false;
			_distBoxRightCollarTieOffset.Validated += new System.EventHandler(OnRightCollarTieOffsetValidate);

			_distBoxFloorDepth.BorderStyle = BorderStyle.Fixed3D;
			_distBoxFloorDepth.Location = new Point(0, 0);
			_distBoxFloorDepth.Margin = new Padding(4);
			_distBoxFloorDepth.Name = "_distBoxFloorDepth";
			_distBoxFloorDepth.Size = new Size(80, 23);
			_distBoxFloorDepth.TabIndex = 8;
			_distBoxFloorDepth.Visible = false;
			_distBoxFloorDepth.Validated += new System.EventHandler(OnFloorDepthValidate);

			_textBoxRightPitch.Location = new Point(0, 0);
			_textBoxRightPitch.Name = "_textBoxRightPitch";
			_textBoxRightPitch.Size = new Size(80, 20);
			// The right pitch box is added to Controls before the left one, but its TabIndex of 10
			// still puts it after the left pitch box in Tab order.
			_textBoxRightPitch.TabIndex = 10;
			_textBoxRightPitch.Visible = false;
			_textBoxRightPitch.Validated += new System.EventHandler(OnRightPitchValidate);

			_textBoxLeftPitch.Location = new Point(0, 0);
			_textBoxLeftPitch.Name = "_textBoxLeftPitch";
			_textBoxLeftPitch.Size = new Size(80, 20);
			_textBoxLeftPitch.TabIndex = 9;
			_textBoxLeftPitch.Visible = false;
			_textBoxLeftPitch.Validated += new System.EventHandler(OnLeftPitchValidate);

			// Computes the first layout. It does nothing visible while the panel has no size or no
			// profile or reaction.
			UpdateProfileData();

			this.MouseUp += new MouseEventHandler(OnPanelDrawMouseUp);

			// Enter key handling is delegated to the caller through the boxes' OverrideEnterKey.
			_distBoxRoomWidth.OverrideEnterKey = onOverrideEnterKey;
			_distBoxRoomHeight.OverrideEnterKey = onOverrideEnterKey;
			_distBoxLeftWallOffset.OverrideEnterKey = onOverrideEnterKey;
			_distBoxRightWallOffset.OverrideEnterKey = onOverrideEnterKey;
			_distBoxLeftWallHeight.OverrideEnterKey = onOverrideEnterKey;
			_distBoxRightWallHeight.OverrideEnterKey = onOverrideEnterKey;
			_distBoxLeftCollarTieOffset.OverrideEnterKey = onOverrideEnterKey;
			_distBoxRightCollarTieOffset.OverrideEnterKey = onOverrideEnterKey;
			_distBoxFloorDepth.OverrideEnterKey = onOverrideEnterKey;
		}

		/// <summary>
		/// Hides only controls tagged with a VisualControlHelper. The floor depth box has its Tag
		/// cleared when the floor is not a truss, so it is skipped then.
		/// </summary>
		private void HideControls()
		{
			foreach (var c in this.Controls)
			{
				if (c is Control control && control.Visible && control.Tag is VisualControlHelper)
					control.Visible = false;
			}
		}

		/// <summary>
		/// Return hides any open editor and is consumed. Tab moves from the visible editor to the
		/// enabled tagged control with the next higher TabIndex. Other keys go to the base class,
		/// and so does Tab when no editor is open or none follows.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool processed = false;
			if (msg.Msg == 0x100 && keyData == Keys.Return)
			{
				// Turn off any visible edit controls.
				HideControls();
				processed = true;
			}
			else if (msg.Msg == 0x100 && keyData == Keys.Tab)
			{
				// If more than one editor were visible, the last one in Controls order sets
				// curIndex.
				int curIndex = -1;
				foreach (var c in this.Controls)
				{
					if (c is Control control && control.Visible && control.Tag is VisualControlHelper)
						curIndex = control.TabIndex;
				}
				if (0 <= curIndex)
				{
					// Find the next control to be visible.
					Control nextControl = null;
					int minIndex = Int32.MaxValue;
					foreach (var c in this.Controls)
					{
						// Disabled editors are skipped. For example, with the room width method
						// active, both wall offset boxes (2 and 3) are disabled, so Tab from room
						// width (1) lands on the first enabled control above 1.
						if (c is Control control && control.Enabled && control.Tag is VisualControlHelper && curIndex < control.TabIndex && control.TabIndex < minIndex)
						{
							minIndex = control.TabIndex;
							nextControl = control;
						}
					}
					if (nextControl != null)
					{
						HideControls();
						((VisualControlHelper)nextControl.Tag).Activate();
						processed = true;
					}
				}
			}

			// A key that was not handled here still reaches normal dialog processing, so Tab from
			// the last pitch box behaves as ordinary focus navigation.
			return processed ? true : base.ProcessCmdKey (ref msg, keyData);
		}
		
		/// <summary>
		/// Rebuilds the pixel geometry and drops the cached image so the next OnPaint redraws. It
		/// does not invalidate the control itself; callers do that.
		/// </summary>
		public void UpdateProfile()
		{
			WorldToDialog();

		    if (_graphicsBuffer != null)
			{
				_graphicsBuffer.Dispose();
			    _graphicsBuffer = null;
			}
		}
		
        #endregion

		#region Methods: internal

        /// <summary>
        /// Every edit handler ends here. It calls InvalidateReaction on the properties before the
        /// pixel geometry is rebuilt from AtticTrussReaction, then invalidates to repaint.
        /// </summary>
        internal void UpdateProfileData()
        {
            _displayAtticProperties.InvalidateReaction();
            UpdateProfile(); 
            this.Invalidate();
        }

        #endregion
        #region Methods: protected

        /// <summary>
        /// Editor positions belong to the old size, so they are hidden first. The Converter depends
        /// on Width and Height, so the layout is rebuilt after the base call.
        /// </summary>
        protected override void OnSizeChanged(System.EventArgs e)
		{
			HideControls();
			base.OnSizeChanged(e);

			UpdateProfile();
		    this.Invalidate();
		}

		/// <summary>
		/// Releases only the GDI objects created in Init, plus the cached buffer. The font and the
		/// shared buffer context are not owned here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_penAttic != null)
				{
					_penAttic.Dispose();
					_penAttic = null;
				}
				if (_penFloor != null)
				{
					_penFloor.Dispose();
					_penFloor = null;
				}
				if (_brushFloor != null)
				{
					_brushFloor.Dispose();
					_brushFloor = null;
				}
				if (_penTruss != null)
				{
					_penTruss.Dispose();
					_penTruss = null;
				}
				if (_brushTruss != null)
				{
					_brushTruss.Dispose();
					_brushTruss = null;
				}
				if (_penDim != null)
				{
					_penDim.Dispose();
					_penDim = null;
				}
				if (_brushDim != null)
				{
					_brushDim.Dispose();
					_brushDim = null;
				}
				if (_brushReadOnly != null)
				{
					_brushReadOnly.Dispose();
					_brushReadOnly = null;
				}
				if (_penMouse != null)
				{
					_penMouse.Dispose();
					_penMouse = null;
				}
				if (_graphicsBuffer != null)
				{
					_graphicsBuffer.Dispose();
					_graphicsBuffer = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Methods: Private static

		/// <summary>
		/// Returns the screen Y of a left-to-right polyline at column x, so points must be sorted
		/// by increasing X and there must be at least two. A segment spanning one pixel or less in
		/// X gets the average of its end Y values and sets isEstimate, which avoids dividing by a
		/// zero or tiny X span. Example: p0 = (10,100), p1 = (30,60) and x = 20 give 100 +
		/// 10*(-40)/20 = 80.
		/// </summary>
		static private int IntersectVerticalLine(int x, Point[] points, out bool isEstimate)
        {
			isEstimate = false;
            Point p0 = points[0];
            Point p1 = points[1];
            // Points left of the first vertex, or on its first segment, are extrapolated or
            // interpolated along that segment. Later segments are chosen with a strict comparison.
            if (x <= p1.X)
            {
                if (1 < Math.Abs(p1.X - p0.X))
                    return p0.Y + (x - p0.X) * (p1.Y - p0.Y) / (p1.X - p0.X);
				isEstimate = true;
                return (p0.Y + p1.Y) / 2;
            }
            // Finds the first segment whose right end lies past x and interpolates on it, using
            // integer division that truncates.
            for (int n = 2; n < points.Length; n++)
            {
                p0 = p1;
                p1 = points[n];
                if (x < p1.X)
                {
                    if (1 < Math.Abs(p1.X - p0.X))
                        return p0.Y + (x - p0.X) * (p1.Y - p0.Y) / (p1.X - p0.X);
					isEstimate = true;
                    return (p0.Y + p1.Y) / 2;
                }
            }
            // x lies at or beyond the last vertex, so the last segment is extrapolated.
            if (1 < Math.Abs(p1.X - p0.X))
                return p0.Y + (x - p0.X) * (p1.Y - p0.Y) / (p1.X - p0.X);
            isEstimate = true;
            return (p0.Y + p1.Y) / 2;
		}
		
		/// <summary>
		/// Collects every X where the polyline meets row y and returns the first and last in point
		/// order, not the minimum and maximum. Left and right are only correct for a polyline that
		/// runs left to right. Example: (0,100), (50,0), (100,100) at y = 50 gives crossings 25 and
		/// 75.
		/// </summary>
		static private bool IntersectHorizontalLine(int y, Point[] points, out int xLeft, out int xRight)
		{
			List<int> list = new List<int>();
			Point p2 = points[0];
			for (int i = 1; i < points.Length; i++)
			{
				Point p1 = p2;
				p2 = points[i];
				// A vertex exactly on the row is counted once, as the start of its segment. The
				// strict comparisons for interior crossings keep the same vertex from being
				// counted twice.
				if (p1.Y == y)
					list.Add(p1.X);
				else if ((p1.Y < y && y < p2.Y) || (p2.Y < y && y < p1.Y))
				{
					int x = p1.X + (y - p1.Y) * (p2.X - p1.X) / (p2.Y - p1.Y);
					list.Add(x);
				}
			}
			// The last vertex never starts a segment, so it is checked separately.
			if (p2.Y == y)
				list.Add(p2.X);
			bool intersects;
			// With fewer than two crossings the outputs are set to the int extremes and false is
			// returned; callers then use chord end points instead.
			if (list.Count < 2)
			{
				xLeft = Int32.MinValue;
				xRight = Int32.MaxValue;
				intersects = false;
			}
			else
			{
				xLeft = list[0];
				xRight = list[list.Count - 1];
				intersects = true;
			}
			return intersects;
		}
		
		#endregion

		#region Methods: Private

		/// <summary>
		/// Each distance handler follows the same pattern: hide the editor, copy its Distance into
		/// ContainedProperties, then rebuild and repaint.
		/// </summary>
		private void OnRoomHeightValidate(object sender, EventArgs e)
		{
			_distBoxRoomHeight.Visible = false;
			_displayAtticProperties.ContainedProperties.Height = _distBoxRoomHeight.Distance.Value;
            UpdateProfileData();
		}

		private void OnRoomWidthValidate(object sender, EventArgs e)
		{
			_distBoxRoomWidth.Visible = false;
			_displayAtticProperties.ContainedProperties.Width = _distBoxRoomWidth.Distance.Value;
            UpdateProfileData();
		}

		private void OnLeftWallOffsetValidate(object sender, EventArgs e)
		{
			_distBoxLeftWallOffset.Visible = false;
			_displayAtticProperties.ContainedProperties.LeftWallOffset = _distBoxLeftWallOffset.Distance.Value;
            UpdateProfileData();
		}

		private void OnRightWallOffsetValidate(object sender, EventArgs e)
		{
			_distBoxRightWallOffset.Visible = false;
			_displayAtticProperties.ContainedProperties.RightWallOffset = _distBoxRightWallOffset.Distance.Value;
            UpdateProfileData();
		}

		private void OnLeftWallHeightValidate(object sender, EventArgs e)
		{
			_distBoxLeftWallHeight.Visible = false;
			_displayAtticProperties.ContainedProperties.LeftWallHeight = _distBoxLeftWallHeight.Distance.Value;
            UpdateProfileData();
		}

		private void OnRightWallHeightValidate(object sender, EventArgs e)
		{
			_distBoxRightWallHeight.Visible = false;
			_displayAtticProperties.ContainedProperties.RightWallHeight = _distBoxRightWallHeight.Distance.Value;
            UpdateProfileData();
		}

		private void OnLeftCollarTieOffsetValidate(object sender, EventArgs e)
		{
			_distBoxLeftCollarTieOffset.Visible = false;
			_displayAtticProperties.ContainedProperties.LeftOffsetFromCollarTie = _distBoxLeftCollarTieOffset.Distance.Value;
            UpdateProfileData();
        }

		private void OnRightCollarTieOffsetValidate(object sender, EventArgs e)
		{
			_distBoxRightCollarTieOffset.Visible = false;
			_displayAtticProperties.ContainedProperties.RightOffsetFromCollarTie = _distBoxRightCollarTieOffset.Distance.Value;
            UpdateProfileData();
        }

		private void OnFloorDepthValidate(object sender, EventArgs e)
		{
			_distBoxFloorDepth.Visible = false;
			_displayAtticProperties.ContainedProperties.FloorDepth = _distBoxFloorDepth.Distance.Value;
            UpdateProfileData();
        }

		/// <summary>
		/// The box is hidden before validation. On a rejected value nothing is written and nothing
		/// is rebuilt; the box keeps the typed text until the next full draw resets it to the
		/// stored pitch.
		/// </summary>
		private void OnLeftPitchValidate(object sender, EventArgs e)
		{
			_textBoxLeftPitch.Visible = false;

			// The limits come from the display-level pitch descriptor, while the accepted value is
			// written to ContainedProperties.
			if (!ValidatePitch(_textBoxLeftPitch.Text,
				"Invalid left pitch.", _displayAtticProperties.LeftCollarTiePitch.MinValue, _displayAtticProperties.LeftCollarTiePitch.MaxValue, out float pitch))
			{
				return;
			}
			_displayAtticProperties.ContainedProperties.LeftCollarTiePitch = pitch;
            UpdateProfileData();
		}

		private void OnRightPitchValidate(object sender, EventArgs e)
		{
			_textBoxRightPitch.Visible = false;

			if (!ValidatePitch(_textBoxRightPitch.Text,
				"Invalid right pitch.", _displayAtticProperties.RightCollarTiePitch.MinValue, _displayAtticProperties.RightCollarTiePitch.MaxValue, out float pitch))
			{
				return;
			}
			_displayAtticProperties.ContainedProperties.RightCollarTiePitch = pitch;
            UpdateProfileData();
		}

		/// <summary>
		/// Parses the text as a slope in display units. On parse failure or a value outside the
		/// inclusive range, it shows a message box and returns false. The message shows the range
		/// converted back to display units.
		/// </summary>
		private bool ValidatePitch(string text, string errMsg, float minValue, float maxValue, out float pitch)
		{
			pitch = UnitsFactory.DefaultInstance.DisplayStringToInternal(text, Units.Type.Slope, out bool isOK);
			if (!isOK)
			{
				MessageBox.Show(errMsg + "\nCould not parse " + text);
				return false;
			}
			if (pitch < minValue || maxValue < pitch)
			{
				string msg = string.Format("Pitch cannot be less than {0} or greater than {1}.",
					UnitsFactory.DefaultInstance.InternalToDisplayString(minValue, Units.Type.Slope, true),
					UnitsFactory.DefaultInstance.InternalToDisplayString(maxValue, Units.Type.Slope, true));
				MessageBox.Show(errMsg + "\n" + msg);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Converts each polygon vertex through the Converter, keeping the original order.
		/// </summary>
		private static Point[] ConvertPoints(Converter converter, Daldaren.Geometry.PolygonN poly)
		{
			var ptList = poly.Points;
			Point[] points = new Point[ptList.Length];
			for (int i = 0; i < ptList.Length; i++)
				points[i] = converter.Convert(ptList[i]);
			return points;
		}

		/// <summary>
		/// Returns early, keeping the previous layout, when the panel has no size or the
		/// properties, profile or reaction are missing. OnPaint tests _topChords, so nothing is
		/// drawn until one pass gets through.
		/// </summary>
		private void WorldToDialog()
		{
			if (this.Width < 1 || this.Height < 1 || _displayAtticProperties == null)
				return;
			var profile = _displayAtticProperties.AtticTrussProfile;
			if (profile == null)
				return;
			var reaction = _displayAtticProperties.AtticTrussReaction;
			if (reaction == null)
				return;

			// Sloped walls force the collar slope checkbox off and disable it; otherwise it is
			// left enabled with its current check state.
			_checkBoxSlopeCollar.Enabled = true;
			if (_checkBoxSlopeCollar.Enabled && _displayAtticProperties.ContainedProperties.SlopeWalls)
			{
				_checkBoxSlopeCollar.Checked = false;
				_checkBoxSlopeCollar.Enabled = false;
			}
			// The fitted box reaches up to whichever is higher, the ceiling or the profile top, so
			// the ceiling line stays inside the drawing.
			_converter = new Converter(this.Width, this.Height, profile.MinX, profile.MinZ, profile.MaxX, Math.Max(reaction.AtticCeilingHeight, profile.MaxZ));
			_insideBotPoints = ConvertPoints(_converter, profile.BottomChordProfile.InsideLine);
			_outsideBotPoints = ConvertPoints(_converter, profile.BottomChordProfile.OutsideLine);
			_insideTopPoints = ConvertPoints(_converter, profile.TopChordProfile.InsideLine);
			_outsideTopPoints = ConvertPoints(_converter, profile.TopChordProfile.OutsideLine);
			// yMax is 300 pixels below the higher of the two outside bottom chord ends. Both top
			// chord lines are lengthened straight down to that depth for the horizontal-line
			// probes made later at the floor levels.
			int yMax = Math.Min(_outsideBotPoints[0].Y, _outsideBotPoints[_outsideBotPoints.Length - 1].Y) + 300;
			_insideTopPoints = ExtendPoints(yMax, _insideTopPoints);
			_outsideTopPoints = ExtendPoints(yMax, _outsideTopPoints);
			var plyList = profile.TopChordProfile.Area;
			_topChords = new ConvertedChord[plyList.Length];
			for (int i = 0; i < plyList.Length; i++)
				_topChords[i] = new ConvertedChord(_converter, plyList[i]);
			plyList = profile.BottomChordProfile.Area;
			_botChords = new ConvertedChord[plyList.Length];
			for (int i = 0; i < plyList.Length; i++)
				_botChords[i] = new ConvertedChord(_converter, plyList[i]);
			_bearings = new ConvertedBearing[profile.Bearings.Length];
			for (int i = 0; i < profile.Bearings.Length; i++)
				_bearings[i] = new ConvertedBearing(_converter, profile.Bearings[i]);
			if (reaction.ValidAttic)
			{
				_leftWallBot = _converter.Convert(reaction.LeftWallBottom);
				_leftWallFloor = _converter.Convert(reaction.LeftWallFloor);
				_leftWallTop = _converter.Convert(reaction.LeftWallTop);
				_rightWallBot = _converter.Convert(reaction.RightWallBottom);
				_rightWallFloor = _converter.Convert(reaction.RightWallFloor);
				_rightWallTop = _converter.Convert(reaction.RightWallTop);
			}
			_showCollarTie = reaction.ShowCollarTie;
			_showAppex = reaction.ApexCollarTie != null;
			// Reset the fields that are set in the code below ...
			_leftCollarTieBase = new Point();
			_rightCollarTieBase = new Point();
			_leftCollarTie = new Point();
			_rightCollarTie = new Point();
			_apexCollarTie = new Point();
			if (_showCollarTie)
			{
				_leftCollarTieBase = _converter.Convert(reaction.LeftCollarTieBase);
				_rightCollarTieBase = _converter.Convert(reaction.RightCollarTieBase);
				_leftCollarTie = _converter.Convert(reaction.LeftCollarTie);
				_rightCollarTie = _converter.Convert(reaction.RightCollarTie);
				if (_showAppex)
					_apexCollarTie = _converter.Convert(reaction.ApexCollarTie);
				bool isEstimateLeft = false;
				// The collar offset dimension sits where a vertical through the collar tie base
				// meets the outside top chord. Near-vertical chord segments give only an estimate,
				// so 7 pixels below the base is used instead.
				_yDimLeftCollar = AtticTrussPanel.IntersectVerticalLine(_leftCollarTieBase.X, _outsideTopPoints, out isEstimateLeft);
				if (isEstimateLeft)
					_yDimLeftCollar = _leftCollarTieBase.Y + _dimVertLengthMin;
				bool isEstimateRight = false;
				_yDimRightCollar = AtticTrussPanel.IntersectVerticalLine(_rightCollarTieBase.X, _outsideTopPoints, out isEstimateRight);
				if (isEstimateRight)
					_yDimRightCollar = _rightCollarTieBase.Y + _dimVertLengthMin;
				// Keep the left and right collar tie dim on the same level, with no crossing overlap.
				if (isEstimateLeft)
					_yDimLeftCollar = _yDimRightCollar;
				if (isEstimateRight)
					_yDimRightCollar = _yDimLeftCollar;
			}
			_yAtticBase = _converter.ConvertY(reaction.AtticFloorBase);
			// The floor line is the top of the floor minus the decking thickness; _yAtticDeck is
			// the decking's top surface.
			_yAtticFloor = _converter.ConvertY(reaction.AtticFloorHeight-reaction.AtticFloorDeckingThickness);
			_yAtticDeck = _converter.ConvertY(reaction.AtticFloorHeight);
			_yAtticCeiling = _converter.ConvertY(reaction.AtticCeilingHeight);
			_xLeftRef = _converter.ConvertX(profile.LeftWallReference);
			_xRightRef = _converter.ConvertX(profile.RightWallReference);
			// The wall dimension rows hang from the lowest bearing pixel. With no bearings, the
			// bottom of the profile is used.
			_yDimWall = Int32.MinValue;
			foreach (var cb in _bearings)
				_yDimWall = Math.Max(_yDimWall, cb.GetMaxY());
			if (_yDimWall == Int32.MinValue)
				_yDimWall = _converter.ConvertY(profile.MinZ);
			bool dummy;
			// The estimate flags are ignored here; an averaged Y is good enough for extension line
			// starts.
			_yDimLeftOffset = AtticTrussPanel.IntersectVerticalLine(_leftWallFloor.X, _outsideBotPoints, out dummy);
			_yDimRightOffset = AtticTrussPanel.IntersectVerticalLine(_rightWallFloor.X, _outsideBotPoints, out dummy);

			// The reference line start falls back from the outside bottom chord to the inside top
			// chord, and then to the wall offset start.
			_yDimLeftRef = AtticTrussPanel.IntersectVerticalLine(_xLeftRef, _outsideBotPoints, out dummy);
			if (_yDimLeftRef == Int32.MinValue)
			{
				_yDimLeftRef = AtticTrussPanel.IntersectVerticalLine(_xLeftRef, _insideTopPoints, out dummy);
				if (_yDimLeftRef == Int32.MinValue)
					_yDimLeftRef = _yDimLeftOffset;
			}
			_yDimRightRef = AtticTrussPanel.IntersectVerticalLine(_xRightRef, _outsideBotPoints, out dummy);
			if (_yDimRightRef == Int32.MinValue)
			{
				_yDimRightRef = AtticTrussPanel.IntersectVerticalLine(_xRightRef, _insideTopPoints, out dummy);
				if (_yDimRightRef == Int32.MinValue)
					_yDimRightRef = _yDimRightOffset;
			}

			// For a framed floor, _fullPoints outlines the band between attic base and floor
			// level. Its sides come from where those rows cross the outside top chord, or from the
			// chord ends when no crossing is found. The order is left base, left floor, right
			// floor, right base, then the first point again.
			if (_displayAtticProperties.ContainedProperties.FloorMemberType == Daldaren.ServiceInterfaces.AtticInfo.FloorMember.Floor)
			{
				_fullPoints = new Point[5];
				int xLeft, xRight;
				if (AtticTrussPanel.IntersectHorizontalLine(_yAtticBase, _outsideTopPoints, out xLeft, out xRight))
				{
					_fullPoints[0] = new Point(xLeft, _yAtticBase);
					_fullPoints[3] = new Point(xRight, _yAtticBase);
				}
				else
				{
					_fullPoints[0] = new Point(_outsideBotPoints[0].X, _yAtticBase);
					_fullPoints[3] = new Point(_outsideBotPoints[_outsideBotPoints.Length - 1].X, _yAtticBase);
				}
				if (AtticTrussPanel.IntersectHorizontalLine(_yAtticFloor, _outsideTopPoints, out xLeft, out xRight))
				{
					_fullPoints[1] = new Point(xLeft, _yAtticFloor);
					_fullPoints[2] = new Point(xRight, _yAtticFloor);
				}
				else
				{
					_fullPoints[1] = new Point(_insideBotPoints[0].X, _yAtticFloor);
					_fullPoints[2] = new Point(_insideBotPoints[_insideBotPoints.Length - 1].X, _yAtticFloor);
				}
				_fullPoints[4] = _fullPoints[0]; // close the shape
				// The floor rectangle between the walls runs from the floor line up to the wall
				// floor points.
				_floorPoints = new Point[5];
				_floorPoints[0] = new Point(_leftWallFloor.X, _yAtticFloor);
				_floorPoints[1] = _leftWallFloor;
				_floorPoints[2] = _rightWallFloor;
				_floorPoints[3] = new Point(_rightWallFloor.X, _yAtticFloor);
				_floorPoints[4] = _floorPoints[0]; // close the shape
			}
			else
			{
				// With any other floor member there is no full band, and the floor rectangle
				// between the walls extends down to the attic base.
				_fullPoints = null;
				_floorPoints = new Point[5];
				_floorPoints[0] = new Point(_leftWallFloor.X, _yAtticBase);
				_floorPoints[1] = _leftWallFloor;
				_floorPoints[2] = _rightWallFloor;
				_floorPoints[3] = new Point(_rightWallFloor.X, _yAtticBase);
				_floorPoints[4] = _floorPoints[0]; // close the shape
			}
		}

		/// <summary>
		/// Adds a vertical leg at each end that lies above minDepth, where a smaller Y is higher on
		/// screen. Example: end Y values of 150 and 160 with minDepth 400 get (x0,400) prepended
		/// and (xLast,400) appended. If neither end needs a leg, the same array is returned.
		/// </summary>
		private Point[] ExtendPoints(int minDepth, Point[] points)
		{
			int last = points.Length - 1;
			if (points[0].Y < minDepth || points[last].Y < minDepth)
			{
				List<Point> pointList = new List<Point>(points);
				if (points[0].Y < minDepth)
					pointList.Insert(0, new Point(points[0].X, minDepth));
				if (points[last].Y < minDepth)
					pointList.Add(new Point(points[last].X, minDepth));
				points = pointList.ToArray();
			}
			return points;
		}

		/// <summary>
		/// When a cached image exists it is copied to the screen unchanged, so layout changes only
		/// show up after UpdateProfile has dropped it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_penAttic == null || _topChords == null || _graphicsContext == null)
				return;
			// Allocates an offscreen graphics to draw in.
			System.Drawing.Graphics g = e.Graphics;
			if (_graphicsBuffer != null)
			{
				_graphicsBuffer.Render(g);
				return;
			}

			// The buffer is kept until the next UpdateProfile or Dispose. Editor positions and
			// Tags are therefore only refreshed on full draws.
			_graphicsBuffer = _graphicsContext.Allocate(g, this.DisplayRectangle);
			Graphics gOff = _graphicsBuffer.Graphics;

			gOff.Clear(Color.White);
			// Draw order decides what covers what: bottom chords, then the floor fills, then top
			// chords, then bearings, then attic lines and dimensions on top.
			DrawChord(gOff, _botChords);
			if (_fullPoints != null)
			{
				gOff.FillPolygon(_brushFloor, _fullPoints);
				gOff.DrawLines(_penFloor, _fullPoints);
			}
			gOff.FillPolygon(_brushFloor, _floorPoints);
			gOff.DrawLines(_penFloor, _floorPoints);
			// Marks the floor level across the span between the two wall floor points.
			gOff.DrawLine(_penFloor, _floorPoints[1].X, _yAtticFloor, _floorPoints[2].X, _yAtticFloor);
			DrawChord(gOff, _topChords);
			foreach (var cb in _bearings)
				DrawBearing(gOff, cb);
			gOff.DrawLine(_penAttic, _leftWallFloor, _leftWallTop);
			gOff.DrawLine(_penAttic, _rightWallFloor, _rightWallTop);
			if (_showCollarTie)
			{
				if (_showAppex)
				{
					gOff.DrawLine(_penAttic, _leftCollarTie, _apexCollarTie);
					gOff.DrawLine(_penAttic, _rightCollarTie, _apexCollarTie);
				}
				else
					gOff.DrawLine(_penAttic, _leftCollarTie, _rightCollarTie);
			}
			else
				gOff.DrawLine(_penAttic, _leftWallTop.X, _yAtticCeiling, _rightWallTop.X, _yAtticCeiling);
			
			DisplayProperties.AtticProperties.WidthMethod widthMethod = _displayAtticProperties.ContainedProperties.WidthMethodType;
			
			// Two stacked rows below the lowest bearing. Example: with _yDimWall = 200, the wall
			// offsets sit at 213 and the room width at 226. The extension lines run 3 pixels past
			// their row.
			int yDimOffset1 = _yDimWall + _dimHorzLengthMax;
			int yDimOffset2 = yDimOffset1 + _dimHorzLengthMax;
			
			gOff.DrawLine(_penDim, _xLeftRef, _yDimLeftRef, _xLeftRef, yDimOffset1+3);
			gOff.DrawLine(_penDim, _leftWallFloor.X, _yDimLeftOffset, _leftWallFloor.X, yDimOffset2+3);
			gOff.DrawLine(_penDim, _rightWallFloor.X, _yDimRightOffset, _rightWallFloor.X, yDimOffset2+3);
			gOff.DrawLine(_penDim, _xRightRef, _yDimRightRef, _xRightRef, yDimOffset1+3);
			
			// Only the dimensions of the active width method are drawn in solid black and have
			// enabled editors. The others are drawn in the translucent brush and their disabled
			// boxes are skipped by clicks and Tab.
			bool wallOffsetEnabled = widthMethod == DisplayProperties.AtticProperties.WidthMethod.WallOffset;
			DrawHorizontalDimension(gOff, _xLeftRef, _leftWallFloor.X, yDimOffset1,  _displayAtticProperties.LeftWallOffset, false, _distBoxLeftWallOffset, wallOffsetEnabled);
			DrawHorizontalDimension(gOff, _rightWallFloor.X,  _xRightRef, yDimOffset1, _displayAtticProperties.RightWallOffset, false, _distBoxRightWallOffset, wallOffsetEnabled);
			DrawHorizontalDimension(gOff, _leftWallFloor.X,  _rightWallFloor.X, yDimOffset2, _displayAtticProperties.DisplayWidth, false, _distBoxRoomWidth, widthMethod == DisplayProperties.AtticProperties.WidthMethod.RoomWidth);
			
			bool wallHeightEnabled = widthMethod == DisplayProperties.AtticProperties.WidthMethod.WallHeight;
			// The left wall height dimension sits 15 pixels inside the wall top. Example: a wall
			// top at X 100 gives xLeftDim 115 and a tick from 103 to 122.
			int xLeftDim = _leftWallTop.X+3+_dimVertLengthMax;
			gOff.DrawLine(_penDim, xLeftDim-_dimVertLengthMax, _leftWallTop.Y, xLeftDim+7, _leftWallTop.Y);
			// shiftX 25 puts a quarter of the label left of the line; shiftY 7 moves it 7 pixels
			// down from the midpoint.
			DrawVerticalDimension(gOff, xLeftDim, _leftWallTop.Y, _yAtticDeck, _displayAtticProperties.LeftWallHeight, 7, 25, _distBoxLeftWallHeight, wallHeightEnabled);
			
			int xRightDim = _rightWallTop.X-3-_dimVertLengthMax;
			gOff.DrawLine(_penDim, xRightDim+_dimVertLengthMax, _rightWallTop.Y,  xRightDim-7, _rightWallTop.Y);
			DrawVerticalDimension(gOff, xRightDim, _rightWallTop.Y, _yAtticDeck, _displayAtticProperties.RightWallHeight, 7, 75, _distBoxRightWallHeight, wallHeightEnabled);
			int xMid = (int)((_leftWallTop.X + _rightWallTop.X)/2f);
			if (_showCollarTie)
			{
				// An extension line at ceiling height, from the left collar base to just past
				// mid-span, is drawn when there is an apex or either pitch is above zero.
				if (_showAppex || 0 < _displayAtticProperties.ContainedProperties.LeftCollarTiePitch || 0 < _displayAtticProperties.ContainedProperties.RightCollarTiePitch)
					gOff.DrawLine(_penDim, _leftCollarTieBase.X, _yAtticCeiling, xMid+7, _yAtticCeiling);
			}
			// Room height is always editable. Its label is centred on the line and raised 7
			// pixels.
			DrawVerticalDimension(gOff, xMid, _yAtticCeiling,  _yAtticDeck, _displayAtticProperties.DisplayHeight, -7, 50, _distBoxRoomHeight, true);
			// Floor depth is only shown for a truss floor. Otherwise its box is disabled and its
			// Tag cleared, so HideControls, Tab and clicks all ignore it.
			if (_displayAtticProperties.ContainedProperties.FloorMemberType == Daldaren.ServiceInterfaces.AtticInfo.FloorMember.Truss)
			{
				int xDepth = (int)((_leftWallFloor.X + _rightWallFloor.X)/2f) - _pitchOffsetX;
				// shiftX -3 starts the text just right of the line, and because it is below zero
				// the line is drawn unbroken.
				DrawVerticalDimension(gOff, xDepth, _yAtticFloor,  _yAtticBase, _displayAtticProperties.DisplayFloorDepth, 2, -3, _distBoxFloorDepth, true);
			}
			else
			{
				_distBoxFloorDepth.Enabled = false;
				_distBoxFloorDepth.Tag = null;
			}
			
			if (_showCollarTie)
			{
				bool slopeWalls = _displayAtticProperties.ContainedProperties.SlopeWalls;
				// The collar offset row sits 13 pixels above the chord intersection, with its
				// label above the line. The extension lines run from 3 pixels above the row down
				// to the intersection. Example: an intersection at 120 gives a row at 107 and
				// lines from 104 to 120.
				int yDim = _yDimLeftCollar-_dimHorzLengthMax;
				int yLine1 = yDim-3;
				int yLine2 = yDim+_dimHorzLengthMax;
				gOff.DrawLine(_penDim, _leftCollarTieBase.X, yLine1, _leftCollarTieBase.X, yLine2);
				gOff.DrawLine(_penDim, _leftWallTop.X, yLine1, _leftWallTop.X, yLine2);
				DrawHorizontalDimension(gOff, _leftWallTop.X, _leftCollarTieBase.X, yDim, _displayAtticProperties.LeftOffsetFromCollarTie, true, _distBoxLeftCollarTieOffset, slopeWalls);
				yDim = _yDimRightCollar-_dimHorzLengthMax;
				yLine1 = yDim-3;
				yLine2 = yDim+_dimHorzLengthMax;
				gOff.DrawLine(_penDim, _rightCollarTieBase.X, yLine1, _rightCollarTieBase.X, yLine2);
				gOff.DrawLine(_penDim, _rightWallTop.X, yLine1, _rightWallTop.X, yLine2);
				DrawHorizontalDimension(gOff, _rightWallTop.X, _rightCollarTieBase.X, yDim, _displayAtticProperties.RightOffsetFromCollarTie, true, _distBoxRightCollarTieOffset, slopeWalls);
				
				DrawPitch(gOff, _leftCollarTieBase, _rightCollarTieBase, _displayAtticProperties.ContainedProperties.LeftCollarTiePitch, _displayAtticProperties.ContainedProperties.RightCollarTiePitch, _textBoxLeftPitch, _textBoxRightPitch);
			}
			
			// Copies the off-screen buffer to the screen.
			_graphicsBuffer.Render(g);
		}

		/// <summary>
		/// Fills the bearing, outlines it as a closed loop, then draws both diagonals as a cross.
		/// </summary>
		private void DrawBearing(System.Drawing.Graphics g, ConvertedBearing bearing)
		{
			Point p0 = bearing._p0;
			Point p1 = bearing._p1;
			Point p2 = bearing._p2;
			Point p3 = bearing._p3;
			g.FillPolygon(_brushTruss, new Point[] { p0, p1, p2, p3 });
			g.DrawLines(_penTruss, new Point[] { p0, p1, p2, p3, p0 });
			g.DrawLine(_penTruss, p0, p2);
			g.DrawLine(_penTruss, p1, p3);
		}

		/// <summary>
		/// DrawLines does not close the outline, so the last edge appears only if the chord polygon
		/// repeats its first point. FillPolygon always closes the fill.
		/// </summary>
		private void DrawChord(System.Drawing.Graphics g, ConvertedChord[] chords)
		{
			foreach (var cc in chords)
			{
				g.FillPolygon(_brushTruss, cc._points);
				g.DrawLines(_penTruss, cc._points);
			}
		}

		/// <summary>
		/// Centres the label on the dimension midpoint, 4 pixels above the line when placeOnTop is
		/// true and 4 below it otherwise. The rounded text rectangle becomes the click area, and
		/// the box is placed 1 pixel left and 2 pixels up from it so it covers the label.
		/// </summary>
		private void DrawHorizontalDimension(System.Drawing.Graphics g, int x1, int x2, int y, LormeNix.DisplayProperties.UnitDisplayTypes.Distance dist, bool placeOnTop, DistanceBox distBox, bool enabled)
		{
			Point p1 = new Point(x1, y);
			Point p2 = new Point(x2, y);
			Point midTop = new Point((x1 + x2)/2, y);
			// Convert the internal measurement to a display string.
			string distStr = UnitsFactory.DefaultInstance.InternalToDisplayString(dist.Value, Units.Type.Distance, true);
			SizeF sizeText = g.MeasureString(distStr, _fontDim);
			// Locate the upper left-hand corner of the text.
			PointF cornerText;
			if (placeOnTop)
				cornerText = new PointF(midTop.X - sizeText.Width / 2, midTop.Y - 4 - sizeText.Height);
			else
				cornerText = new PointF(midTop.X - sizeText.Width / 2, midTop.Y + 4);
			Rectangle textRect = new Rectangle ((int)(cornerText.X + 0.5f), (int)(cornerText.Y + 0.5f), (int)(sizeText.Width + 0.5f), (int)(sizeText.Height + 0.5f));
			g.DrawLine(_penDim, p1, p2);
			DrawLeftHash(g, p1);
			DrawLeftHash(g, p2);
			if (enabled)
				g.DrawString(distStr, _fontDim, _brushDim, cornerText);
			else
				g.DrawString(distStr, _fontDim, _brushReadOnly, cornerText);
			// The Tag is replaced on every full draw, so the hit rectangle always follows the
			// current layout.
			distBox.Tag = new VisualControlHelper(distBox, textRect);
			distBox.Location = new Point(textRect.X-1, textRect.Y-2);
			distBox.SetDistance(dist, UnitsFactory.DefaultInstance);
			distBox.SetReadOnly(!enabled);
			distBox.Enabled = enabled;
		}

		/// <summary>
		/// shiftX is the percentage of label width placed left of the line. For 0 to 100 the label
		/// sits on the line, so the line is split, leaving 2/3 of the text height free on each side
		/// of the midpoint. Example: text height 15 at mid Y 200 stops the lines at 190 and 210.
		/// </summary>
		private void DrawVerticalDimension(System.Drawing.Graphics g, int x, int y1, int y2, LormeNix.DisplayProperties.UnitDisplayTypes.Distance dist, int shiftY, int shiftX, DistanceBox distBox, bool enabled)
		{
			Point p1 = new Point(x, y1);
			Point p2 = new Point(x, y2);
			Point mid = new Point(x, (int)((y1 + y2)/2f) + shiftY);
			// Convert the internal measurement to a display string.
			string distStr = UnitsFactory.DefaultInstance.InternalToDisplayString(dist.Value, Units.Type.Distance, true);
			SizeF sizeText = g.MeasureString(distStr, _fontDim);
			// Locate the upper left-hand corner of the text.
			PointF cornerText = new PointF(mid.X - sizeText.Width * shiftX / 100, mid.Y - sizeText.Height / 2);
			Rectangle textRect = new Rectangle ((int)(cornerText.X + 0.5f), (int)(cornerText.Y + 0.5f), (int)(sizeText.Width + 0.5f), (int)(sizeText.Height + 0.5f));
			if (shiftX < 0 || 100 < shiftX)
			{
				// Dim between the points.
				g.DrawLine(_penDim, p1, p2);
			}
			else
			{
				g.DrawLine(_penDim, p1, new Point(x, (int)(mid.Y - (2 * sizeText.Height/3))));
				g.DrawLine(_penDim, p2, new Point(x, (int)(mid.Y + (2 * sizeText.Height/3))));
			}
			DrawRightHash(g, p1);
			DrawRightHash(g, p2);
			if (enabled)
				g.DrawString(distStr, _fontDim, _brushDim, cornerText);
			else
				g.DrawString(distStr, _fontDim, _brushReadOnly, cornerText);
			distBox.Tag = new VisualControlHelper(distBox, textRect);
			distBox.Location = new Point(textRect.X-1, textRect.Y-2);
			distBox.SetDistance(dist, UnitsFactory.DefaultInstance);
			distBox.SetReadOnly(!enabled);
			distBox.Enabled = enabled;
		}

		/// <summary>
		/// The left triangle starts 20 pixels right of the left collar base and 13 pixels below it,
		/// which is 8 more with SlopeToRoomHeight. Its legs are 16 across and 8 up, with the text
		/// just right of the vertical leg. The right triangle is a mirror image, with its text
		/// ending 2 pixels left of its vertical leg.
		/// </summary>
		private void DrawPitch(System.Drawing.Graphics g, Point pointLeft, Point pointRight, float pitchLeft, float pitchRight, TextBox textBoxLeft, TextBox textBoxRight)
		{
			string pitchStr = UnitsFactory.DefaultInstance.InternalToDisplayString(pitchLeft, Units.Type.Slope, true);
			SizeF sizeText = g.MeasureString(pitchStr, _fontDim);

			int xAPre = pointLeft.X + _pitchOffsetX;
			int yAPre = pointLeft.Y + _pitchOffsetY + _pitchHeight;
			if (_displayAtticProperties.ContainedProperties.CollarTieHeight == DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight)
				yAPre += _pitchHeight;
			int xBPre = xAPre + _pitchWidth;
			int yBPre = yAPre - _pitchHeight;
			int xCPre = xBPre;
			int yCPre = yAPre;
			Point textPre = new Point(xCPre + 2, yBPre - 3);
			Rectangle recPre = new Rectangle(textPre.X, textPre.Y,  (int)(sizeText.Width + 2.5f), (int)(sizeText.Height + 2.5f));

			g.DrawLine(_penDim, new Point(xAPre, yAPre), new Point(xBPre, yBPre));
			g.DrawLine(_penDim, new Point(xAPre, yAPre), new Point(xCPre, yCPre));
			g.DrawLine(_penDim, new Point(xBPre, yBPre), new Point(xCPre, yCPre));
			g.DrawString(pitchStr, _fontDim, _brushDim, textPre);
			textBoxLeft.Tag = new VisualControlHelper(textBoxLeft, recPre);
			textBoxLeft.Location = new Point(recPre.X-1, recPre.Y-2);
			textBoxLeft.Text = pitchStr;
			textBoxLeft.Enabled = true;

			pitchStr = UnitsFactory.DefaultInstance.InternalToDisplayString(pitchRight, Units.Type.Slope, true);
			sizeText = g.MeasureString(pitchStr, _fontDim);

			int xAPost = pointRight.X - _pitchOffsetX;
			int yAPost = pointRight.Y + _pitchOffsetY + _pitchHeight;
			if (_displayAtticProperties.ContainedProperties.CollarTieHeight == DisplayProperties.AtticProperties.CollarTieHeightMethod.SlopeToRoomHeight)
				yAPost += _pitchHeight;
			int xBPost = xAPost - _pitchWidth;
			int yBPost = yAPost - _pitchHeight;
			int xCPost = xBPost;
			int yCPost = yAPost;
			Point textPost = new Point(xCPost - 2 - (int)sizeText.Width, yBPost - 3);
			Rectangle recPost = new Rectangle(textPost.X, textPost.Y,  (int)(sizeText.Width + 1.5f), (int)(sizeText.Height + 1.5f));

			// If the two labels would overlap, the whole right triangle and its text move down by
			// the text height plus 4.5, truncated. Example: a height of 13 moves it 17 pixels.
			if (recPre.IntersectsWith(recPost))
			{
				int shiftY = (int)(sizeText.Height + 4.5);
				yAPost += shiftY;
				yBPost += shiftY;
				yCPost += shiftY;
				textPost = new Point(xCPost - 2 - (int)sizeText.Width, yBPost - 3);
				recPost = new Rectangle(textPost.X, textPost.Y, (int)(sizeText.Width + 1.5f), (int)(sizeText.Height + 1.5f));
			}

			g.DrawLine(_penDim, new Point(xAPost, yAPost), new Point(xBPost, yBPost));
			g.DrawLine(_penDim, new Point(xAPost, yAPost), new Point(xCPost, yCPost));
			g.DrawLine(_penDim, new Point(xBPost, yBPost), new Point(xCPost, yCPost));
			g.DrawString(pitchStr, _fontDim, _brushDim, textPost);
			textBoxRight.Tag = new VisualControlHelper(textBoxRight, recPost);
			textBoxRight.Location = new Point(recPost.X-1, recPost.Y-2);
			textBoxRight.Text = pitchStr;
			textBoxRight.Enabled = true;
		}

		/// <summary>
		/// A 6-pixel tick at 45 degrees, rising to the right; DrawRightHash draws the opposite
		/// diagonal for vertical dimensions.
		/// </summary>
		private void DrawLeftHash(System.Drawing.Graphics g, Point p)
		{
			g.DrawLine(_penDim, p.X - 3, p.Y + 3, p.X + 3, p.Y - 3);
		}

		private void DrawRightHash(System.Drawing.Graphics g, Point p)
		{
			g.DrawLine(_penDim, p.X - 3, p.Y - 3, p.X + 3, p.Y + 3);
		}

		/// <summary>
		/// A left click first hides any open editor, then opens the first enabled tagged control
		/// whose label rectangle contains the click. Controls order decides which one wins when
		/// rectangles overlap.
		/// </summary>
		private void OnPanelDrawMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				HideControls();
				foreach (var c in this.Controls)
				{
					if (c is Control control && control.Enabled && control.Tag is VisualControlHelper)
					{
						var other = (VisualControlHelper)control.Tag;
						if (other.LabelRect.Contains(e.X, e.Y))
						{
							other.Activate();
							return;
						}
					}
				}
			}
		}

		#endregion

		#region Helper class: VisualControlHelper

		/// <summary>
		/// Links an editor to the label area it covers; Tab handling and mouse clicks find editors
		/// through this Tag.
		/// </summary>
		private class VisualControlHelper
		{
			#region Properties: Public

			public Control OwningControl
			{
				get { return _control; }
			}

			public Rectangle LabelRect
			{
				get { return _labelRect; }
			}

			#endregion
			#region Methods: Public

			public VisualControlHelper(Control owningControl, Rectangle labelRect)
			{
				_control = owningControl;
				_labelRect = labelRect;
			}

			/// <summary>
			/// Shows and selects the control. A DistanceBox gets its own SetFocus, while other
			/// controls use the standard Focus call.
			/// </summary>
			public void Activate()
			{
				_control.Visible = true;
				_control.Select();
				if (_control is DistanceBox autoEdit)
                    autoEdit.SetFocus();
				else
					_control.Focus();
			}

			#endregion
			#region Fields: Private

			private Control _control;
			private Rectangle _labelRect;

			#endregion
		}

		#endregion
	}

	#endregion
}
