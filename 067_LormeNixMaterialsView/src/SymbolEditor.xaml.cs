/*
 * Implements a WPF dialog for drawing a symbol from ellipses, rectangles, lines, polylines and
 * polygons on a canvas, and for selecting, dragging, reordering, copying, mirroring or deleting
 * those shapes. The mouse handlers run in one of two modes set by _inputCommand. With Input.None,
 * a left press hit-tests the canvas children and dragging moves the shape that was hit. With any
 * other command, a press creates a shape, mouse moves resize it through UpdateShape, and a release
 * or right-click finishes it through ValidateInputSelection and then ClearInputSelection.
 * _startPosition, _currentPosition and the _inputInProgress and _editInProgress flags carry state
 * between these handlers, while auto-snapping can move the system cursor to grid points, shape
 * points or shape centres, and Shift constrains the shape only when auto-snapping is off.
 */
using LormeNix.Foundation.Utilities.SymbolsLibrary;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Interaction logic for SymbolEditor.xaml
	/// </summary>
	public partial class SymbolEditor : Window
	{
		#region Enumeration

		// Defines the input items we can use
		public enum Input
		{
			/// <summary>
			/// None is the selection mode, where clicks hit-test and drag existing shapes instead
			/// of drawing.
			/// </summary>
			None,
			Ellipse,
			Rectangle,
			Line,
			Polyline,
			/// <summary>
			/// A polygon is drawn as a Polyline and is replaced by a Polygon only when the right
			/// button finishes it in EditorCanvas_MouseUp.
			/// </summary>
			Polygon
		}

		#endregion

		#region Member Data

		public Color StrokeColor
		{
			get { return _strokeColor; }
			set { _strokeColor = value; }
		}
		public Color FillColor
		{
			get { return _fillColor; }
			set { _fillColor = value; }
		}
		public int LineWeight
		{
			get { return _lineWeight; }
			set { _lineWeight = value; }
		}
		/// <summary>
		/// Set once in the constructor as the larger of the two canvas-to-Symbol size ratios, and
		/// every stroke thickness is multiplied by it.
		/// </summary>
		public double Scale {
			get { return _scale; }
		}
		/// <summary>
		/// The setter keeps the toolbar buttons in step with the selection. Null disables all seven
		/// buttons, and a shape set in selection mode enables them, with both mirror buttons
		/// enabled only for a Line, Polyline or Polygon. A shape set while a drawing command is
		/// active leaves the buttons as they were. It always refreshes the prompt, because the
		/// Input.None prompt depends on whether something is selected.
		/// </summary>
		public Shape SelectedShape
		{
            get { return _selectedShape;  }
            set
            {
				_selectedShape = value;
				if (_selectedShape == null)
				{
					_centerShapeButton.IsEnabled = false;
					_mirrorShapeVerticallyButton.IsEnabled = false;
					_mirrorShapeHorizontallyButton.IsEnabled = false;
					_sendShapeToBackButton.IsEnabled = false;
					_sendShapeToFrontButton.IsEnabled = false;
					_copyShapeButton.IsEnabled = false;
					_deleteShapeButton.IsEnabled = false;
				}
				else if (_inputCommand == Input.None)
				{
					_centerShapeButton.IsEnabled = true;
					_sendShapeToBackButton.IsEnabled = true;
					_sendShapeToFrontButton.IsEnabled = true;
					_copyShapeButton.IsEnabled = true;
					_deleteShapeButton.IsEnabled = true;
					_mirrorShapeVerticallyButton.IsEnabled =
						SelectedShape is Line || SelectedShape is Polyline || SelectedShape is Polygon;
					_mirrorShapeHorizontallyButton.IsEnabled = _mirrorShapeVerticallyButton.IsEnabled;
				}

				SetPrompt();
			}
		}
		/// <summary>
		/// Each typed accessor casts SelectedShape, so reading it returns null when nothing is
		/// selected and throws InvalidCastException when another shape type is selected. Setting it
		/// goes through the SelectedShape setter.
		/// </summary>
		public Ellipse SelectedEllipse {
			get { return (Ellipse)SelectedShape; }
            set
			{
				SelectedShape = value;
			}
        }
		public Rectangle SelectedRectangle {
			get { return (Rectangle)SelectedShape; }
		    set
			{
				SelectedShape = value;
			}
        }
		public Line SelectedLine {
			get { return (Line)SelectedShape; }
		    set
			{
				SelectedShape = value;
			}
        }
		public Polyline SelectedPolyline {
			get { return (Polyline)SelectedShape; }
		    set
			{
				SelectedShape = value;
			}
        }
		public Polygon SelectedPolygon {
			get { return (Polygon)SelectedShape; }
		    set
			{
				SelectedShape = value;
			}
        }

		public bool ShowGrid 
        { 
             get { return _showGrid;  } 
             set { _showGrid = value;  }
        }
		public int GridSize 
        { 
             get { return _gridSize;  }
             // Changing the grid size also resets the snap tolerance to a tenth of it; for
             // example, a grid of 10 gives a radius of 1.
             set { _gridSize = value;
				SnappingRadius = _gridSize / 10f;
			}
        }

		public bool IsAutoSnappingOn {
			// MasterSnap alone turns snapping on, while SnapToGrid counts only when the grid is
			// shown. When this is true, the Shift constraints are disabled and their hint is left
			// out of the prompt.
			get { return MasterSnap || (ShowGrid && SnapToGrid) || SnapToPoint || SnapToCenter; }
        }

		public bool MasterSnap 
        { 
             get { return _masterSnap;  }
             set { _masterSnap = value;  }
        }
		public bool SnapToGrid 
        { 
             get { return _snapToGrid;  }
             set { _snapToGrid = value;  }
        }
		public bool SnapToPoint 
        { 
             get { return _snapToPoint;  }
             set { _snapToPoint = value;  }
        }
		public bool SnapToCenter 
        { 
             get { return _snapToCenter;  }
             set { _snapToCenter = value;  }
        }
		public float SnappingRadius 
        { 
            get 
            { 
                // With the grid hidden, including after an image is imported, the tolerance is a
                // fixed 3 units; otherwise it is the value derived from GridSize.
                if (!ShowGrid)
                {
                    return 3;
                }
                return _snappingRadius;
            }
            set { _snappingRadius = value;  }
        }
        #endregion

        #region Constructors
		public SymbolEditor(Color strokeColor, Color fillColor, int lineWeight)
		{
			InitializeComponent();
			// The stopwatch throttles auto-snapping in EditorCanvas_MouseMove, so it must be
			// running before the first mouse move.
			_stopwatch.Start();

			// Initialize the memebers
			_showGridCheckBox.IsChecked = _showGrid = true;

			// The field is assigned directly, so this line does not go through the GridSize setter
			// and does not update _snappingRadius.
			_gridSizeComboBox.SelectedValue = _gridSize = 10;
			_gridSizeComboBox.Text = _gridSize.ToString();

			_masterSnapCheckBox.IsChecked = _masterSnap = true;
			_snapToGridCheckBox.IsChecked = _snapToGrid = true;
			_snapToPointCheckBox.IsChecked = _snapToPoint = true;
			_snapToCenterCheckBox.IsChecked = _snapToCenter = true;

			// Opacity 1 shows the grid brush and 0 hides it; ShowGridCheckBox_Click uses the same
			// switch.
			_editorCanvas.Background.Opacity = _showGrid ? 1 : 0;

			this._strokeColor = strokeColor;
			this._fillColor = fillColor;
			this._lineWeight = lineWeight;
			// Example: a canvas twice the Symbol dimensions in both directions gives Scale 2, so a
			// LineWeight of 3 becomes a stroke of 1.5 × 2 = 3.
			double w = _editorCanvas.Width / Symbol.Width;
			double h = _editorCanvas.Height / Symbol.Height;
			_scale = Math.Max(w, h);

			// Stroke and Fill Colors.
			_strokeColorComboBox.ItemsSource = typeof(Colors).GetProperties();
			// Both colour lists hold the PropertyInfo objects of the static Colors properties, and
			// the selection handlers read the colour back by invoking the selected property.
			_fillColorComboBox.ItemsSource = typeof(Colors).GetProperties();

			// GetColorInfo returns null for a colour that matches no named property, which leaves
			// the combo box without a selection.
			_strokeColorComboBox.SelectedItem = GetColorInfo(strokeColor);
			_fillColorComboBox.SelectedItem = GetColorInfo(fillColor);

			// Line Weight
			_lineWeightComboBox.SelectedValue = lineWeight;
			_lineWeightComboBox.Text = lineWeight.ToString();
		}

		#endregion

		#region Creation Methods

		void SetCoordinates()
		{
			// Rounds to whole units for the label only; _currentPosition keeps its fractional
			// value.
			this._coordinatesLabel.Content = string.Format("({0}, {1})", Math.Round(_currentPosition.X), Math.Round(_currentPosition.Y));
		}

		/// <summary>
		/// Builds the instruction text for the current command. The Shift hint is added only when
		/// auto-snapping is off, because DoManualSnap does nothing otherwise.
		/// </summary>
		void SetPrompt()
		{
			string prompt = string.Empty;

			switch (_inputCommand)
			{
				case Input.None:
					if (SelectedShape != null)
					{
						prompt = string.Format("Click, hold and drag to move shape.");
					}
					break;
				case Input.Ellipse:
					string shiftKeyText1 = IsAutoSnappingOn ? string.Empty : "\nHold Shift to create circle.";
					prompt = string.Format("Click, hold and drag to draw ellipse.{0}", shiftKeyText1);
					break;
				case Input.Rectangle:
					string shiftKeyText2 = IsAutoSnappingOn ? string.Empty : "\nHold Shift to create square.";
					prompt = string.Format("Click, hold and drag to draw rectangle.{0}", shiftKeyText2);
					break;
				case Input.Line:
					string shiftKeyText3 = IsAutoSnappingOn ? string.Empty : "\nHold Shift to snap.";
					prompt = string.Format("Click, hold and drag to draw line.{0}", shiftKeyText3);
					break;
				case Input.Polyline:
					string shiftKeyText4 = IsAutoSnappingOn ? string.Empty : "\nHold Shift to snap.";
					prompt = string.Format("Click to draw polyline points.{0}\nPress Backspace to delete line.\nRight-click to finish.", shiftKeyText4);
					break;
				case Input.Polygon:
					string shiftKeyText5 = IsAutoSnappingOn ? string.Empty : "\nHold Shift to snap.";
					prompt = string.Format("Click to draw polygon points.{0}\nPress Backspace to delete line.\nRight-click to finish.", shiftKeyText5);
					break;
			}
			this._promptLabel.Content = prompt;
		}

		/// <summary>
		/// Euclidean distance between the two points, used to compare snap candidates with
		/// SnappingRadius.
		/// </summary>
		double FindDistanceBetweenPoints(Point pt1, Point pt2)
		{
			Vector vec = Point.Subtract(pt1, pt2);

			return vec.Length;
		}

		/// <summary>
		/// Treats the ellipse's top-left Margin plus its Width and Height as its bounds, and
		/// translates both points so the ellipse centre becomes the origin. Each accepted root is
		/// later mapped back to canvas coordinates by adding the same shift.
		/// </summary>
		PointCollection FindEllipseSegmentIntersections(Ellipse ellipse, Point pt1, Point pt2)
		{
			// Translate the line.
			double shift_x = ellipse.Margin.Left + ellipse.Width / 2;
			double shift_y = ellipse.Margin.Top + ellipse.Height / 2;
			pt1.X -= shift_x;
			pt1.Y -= shift_y;
			pt2.X -= shift_x;
			pt2.Y -= shift_y;

			// Substituting the line pt1 + t·(pt2 − pt1) into x²/a² + y²/b² = 1 gives the quadratic
			// A·t² + B·t + C = 0, whose coefficients are built here.
			double a = ellipse.Width / 2;
			double b = ellipse.Height / 2;
			double A = ((pt2.X - pt1.X) * (pt2.X - pt1.X) / a / a) + ((pt2.Y - pt1.Y) * (pt2.Y - pt1.Y) / b / b);
			double B = (2 * pt1.X * (pt2.X - pt1.X) / a / a) + (2 * pt1.Y * (pt2.Y - pt1.Y) / b / b);
			double C = (pt1.X * pt1.X / a / a) + (pt1.Y * pt1.Y / b / b) - 1;

			// Make a list of the solutions.
			List<double> ts = new List<double>();

			// See if there are any solutions.
			double discriminant = (B*B) - 4*A*C;
			// A zero discriminant means the line touches the ellipse at one point, and a negative
			// one yields an empty collection. With two roots, the + root is added first and so
			// becomes the first point returned.
			if (discriminant == 0)
			{
				// One solution.
				ts.Add(-B / 2 / A);
			}
			else if (discriminant > 0)
			{
				// Two solutions.
				ts.Add((float)((-B + Math.Sqrt((double)discriminant)) / 2 / A));
				ts.Add((float)((-B - Math.Sqrt((double)discriminant)) / 2 / A));
			}

			// See if the solutions are on the segment.
			PointCollection collection = new PointCollection();
			foreach (double tDouble in ts)
			{
				// Roots are narrowed to float before the range test.
				float t = (float)tDouble;
				if ((t >= -1f) && (t <= 1f))
				{
					// Convert back to original coordinates.
					double x = pt1.X + (pt2.X - pt1.X) * t + (double)shift_x;
					double y = pt1.Y + (pt2.Y - pt1.Y) * t + (double)shift_y;
					collection.Add(new Point(x, y));
				}
			}

			return collection;
		}

		/// <summary>
		/// Returns the squared distance from pt to the closest point of segment pt1–pt2. t is the
		/// projection of pt onto the line as a fraction of the segment, and values below 0 or above
		/// 1 are clamped to the nearer endpoint. Example: pt (5,5) against (0,0)–(10,0) gives t =
		/// 50 / 100 = 0.5, closest point (5,0) and result 25.
		/// </summary>
		double FindDistanceToSegmentSquared(Point pt, Point pt1, Point pt2)
		{
			double dx = pt2.X - pt1.X;
			double dy = pt2.Y - pt1.Y;
			double t = ((pt.X - pt1.X) * dx + (pt.Y - pt1.Y) * dy) / (dx * dx + dy * dy);
			if (t < 0)
			{
				dx = (pt.X - pt1.X);
				dy = (pt.Y - pt1.Y);
			}
			else if (t > 1)
			{
				dx = (pt.X - pt2.X);
				dy = (pt.Y - pt2.Y);
			}
			else
			{
				Point closest = new Point(pt1.X + t * dx, pt1.Y + t * dy);
				dx = (pt.X - closest.X);
				dy = (pt.Y - closest.Y);
			}

			return dx * dx + dy * dy;
		}

		/// <summary>
		/// Hit-tests the children in collection order, back to front, and returns the first match,
		/// so a shape sent to the back wins over an overlapping one. A shape counts as hit when WPF
		/// reports the mouse over it, or when the cursor lies within 4 units of its outline. For
		/// ellipses that distance is measured along the line to the centre, and for the other types
		/// to any edge. Returns false with a null shape when nothing is close.
		/// </summary>
		bool MouseIsOverShape(Point mousePt, out Shape closestShape)
		{
			foreach (Shape currentShape in _editorCanvas.Children)
			{
				// Determine if the cursor is over the shape and return it if it is.
				if (currentShape.IsMouseOver)
				{
					closestShape = currentShape;
					return true;
				}

				// Determine if the cursor is in the body of an ellipse.
				if (currentShape is Ellipse)
				{
					Ellipse ellipse = (Ellipse)currentShape;
					Point centerPt = currentShape.GetCenterPoint();
					// The segment from the cursor to the centre crosses the outline in the
					// cursor's direction. For example, a cursor 3 units outside the outline gives
					// a squared distance of 9, which is under 16 and counts as a hit.
					PointCollection col = FindEllipseSegmentIntersections(ellipse, mousePt, centerPt);
					if (col.Any())
					{
						Point closestPt = col[0];
						if (Point.Subtract(mousePt, closestPt).LengthSquared < _shapeRadiusSquared)
						{
							closestShape = ellipse;
							return true;
						}
					}
				}
				else if ((currentShape is Rectangle) || (currentShape is Line) || 
					(currentShape is Polyline) || (currentShape is Polygon))
				{
					PointCollection col = currentShape.GetPoints();
					// Rectangles and polygons get their first point appended, so the closing edge
					// back to the start is also tested.
					if ((currentShape is Rectangle) || (currentShape is Polygon))
					{
						// If this is a rectangle or a polygon, add the first point as the last point to close the shape.
						col.Add(col[0]);
					}

					// Consecutive point pairs form the edges, so a Line contributes a single edge.
					for (int i = 0; i < col.Count - 1; i++)
					{
						Point pt1 = col[i];
						Point pt2 = col[i + 1];
						if (FindDistanceToSegmentSquared(mousePt, pt1, pt2) < _shapeRadiusSquared)
						{
							closestShape = currentShape;
							return true;
						}
					}
				}
			}

			// Return null if the mouse is not over any shape.
			closestShape = null;
			return false;
		}

		/// <summary>
		/// Starts a new zero-sized shape at the press point and adds it to the canvas with a red
		/// stroke, marking it as under construction until ClearInputSelection restores StrokeColor.
		/// Polylines and polygons start with two identical points: the fixed anchor and a floating
		/// last point that UpdateShape moves with the cursor.
		/// </summary>
		void CreateShape(Point startPt)
		{
			switch (_inputCommand)
			{
				case Input.Ellipse:
					SelectedEllipse = new Ellipse();
					SelectedEllipse.Width = 0;
					SelectedEllipse.Height = 0;
					SelectedEllipse.Margin = new Thickness(startPt.X, startPt.Y, 0, 0);
					break;
				case Input.Rectangle:
					SelectedRectangle = new Rectangle();
					SelectedRectangle.Width = 0;
					SelectedRectangle.Height = 0;
					SelectedRectangle.Margin = new Thickness(startPt.X, startPt.Y, 0, 0);
					break;
				case Input.Line:
					SelectedLine = new Line();
					SelectedLine.X1 = startPt.X;
					SelectedLine.Y1 = startPt.Y;
					SelectedLine.X2 = startPt.X;
					SelectedLine.Y2 = startPt.Y;
					break;
				case Input.Polyline:
				case Input.Polygon:
					SelectedPolyline = new Polyline();
					SelectedPolyline.Points.Add(new Point(startPt.X, startPt.Y));
					SelectedPolyline.Points.Add(new Point(startPt.X, startPt.Y));
					break;
			}

			SelectedShape.Stroke = Brushes.Red;
			SelectedShape.Fill = new SolidColorBrush(FillColor);
			// A LineWeight of 0 maps to 0.25, and any other weight is halved; for example, 3 gives
			// 1.5 before scaling.
			SelectedShape.StrokeThickness = LineWeight == 0 ? .25 : (float)LineWeight / 2.0;
			SelectedShape.StrokeThickness *= Scale; //Because the element may be scaled in the symbol host, scale down the element lint weight to match
			_editorCanvas.Children.Add(SelectedShape);
		}

		/// <summary>
		/// Drags the selected shape by the cursor movement since the previous call, then moves
		/// _startPosition to the cursor so that each call applies only the new increment. Does
		/// nothing unless a drag began in EditorCanvas_MouseDown.
		/// </summary>
		void MoveShape()
		{
			if (_editInProgress)
			{
				double offsetX = _currentPosition.X - _startPosition.X;
				double offsetY = _currentPosition.Y - _startPosition.Y;

				if (SelectedShape is Ellipse || SelectedShape is Rectangle)
				{
					double x = SelectedShape.Margin.Left + offsetX;
					double y = SelectedShape.Margin.Top + offsetY;

					// Ellipses and rectangles are clamped so their bounds stay on the canvas; for
					// example, on a canvas 200 wide, a 50-wide shape pushed to x = 170 is held at
					// 150.
					if (x < 0)
					{
						x = 0;
					}
					else if (x + SelectedShape.Width > _editorCanvas.Width)
					{
						x = _editorCanvas.Width - SelectedShape.Width;
					}

					if (y < 0)
					{
						y = 0;
					}
					else if (y + SelectedShape.Height > _editorCanvas.Height)
					{
						y = _editorCanvas.Height - SelectedShape.Height;
					}

					SelectedShape.Margin = new Thickness(x, y, SelectedShape.Margin.Right, SelectedShape.Margin.Bottom);
				}
				else if (SelectedShape is Line)
				{
					// Make sure the line isn't going outside the limits.
					double x1 = SelectedLine.X1 + offsetX;
					double y1 = SelectedLine.Y1 + offsetY;
					double x2 = SelectedLine.X2 + offsetX;
					double y2 = SelectedLine.Y2 + offsetY;

					// Each axis is applied only if both endpoints stay within the canvas on that
					// axis, so a line at an edge can still slide along it.
					if ((x1 >= 0) && (x1 <= _editorCanvas.Width) && (x2 >= 0) && (x2 <= _editorCanvas.Width))
					{
						SelectedLine.X1 = x1;
						SelectedLine.X2 = x2;
					}

					if ((y1 >= 0) && (y1 <= _editorCanvas.Height) && (y2 >= 0) && (y2 <= _editorCanvas.Height))
					{
						SelectedLine.Y1 = y1;
						SelectedLine.Y2 = y2;
					}
				}
				else if (SelectedShape is Polyline || SelectedShape is Polygon)
				{
						// Make sure the line isn't going outside the limits.
					PointCollection col = SelectedShape.GetPoints();
					// An axis offset is zeroed if any point would reach or cross a canvas edge, so
					// the shape keeps its form and stops as a whole on that axis.
					foreach (Point pt in col)
					{
						if ((pt.X + offsetX <= 0) || (pt.X + offsetX >= _editorCanvas.Width))
						{
							offsetX = 0;
						}
						if ((pt.Y + offsetY <= 0) || (pt.Y + offsetY >= _editorCanvas.Height))
						{
							offsetY = 0;
						}
					}
					SelectedShape.OffsetPoints(offsetX, offsetY);
				}

				_startPosition = _currentPosition;
			}
		}

		/// <summary>
		/// While drawing, resizes the new shape from _startPosition to _currentPosition, then lets
		/// DoManualSnap apply the Shift constraints.
		/// </summary>
		void UpdateShape()
		{
			if (_inputInProgress)
			{
				switch (_inputCommand)
				{
					case Input.Ellipse:
					case Input.Rectangle:
						// Width and height use absolute differences and the corner is the minimum
						// of both points, so dragging in any direction works. For example, start
						// (50,50) and cursor (30,80) give width 20, height 30 and margin (30,50).
						SelectedShape.Width = Math.Abs(_startPosition.X - _currentPosition.X);
						SelectedShape.Height = Math.Abs(_startPosition.Y - _currentPosition.Y);
						double left = Math.Min(_startPosition.X, _currentPosition.X);
						double top = Math.Min(_startPosition.Y, _currentPosition.Y);
						SelectedShape.Margin = new Thickness(left, top, 0, 0);
						break;
					case Input.Line:
						SelectedLine.X2 = _currentPosition.X;
						SelectedLine.Y2 = _currentPosition.Y;
						break;
					case Input.Polyline:
					case Input.Polygon:
						// Only the floating last point follows the cursor; earlier points stay
						// where mouse releases fixed them.
						SelectedPolyline.Points[SelectedPolyline.Points.Count - 1] = _currentPosition;
						break;
				}

				DoManualSnap(); //Call snapping functionality for simple geometry
			}
		}

		/// <summary>
		/// Removing the shape and clearing SelectedShape through its setter also disables the shape
		/// buttons.
		/// </summary>
		void DeleteShape()
		{
			if (SelectedShape != null)
			{
				_editorCanvas.Children.Remove(SelectedShape);
				SelectedShape = null;
			}
		}

		/// <summary>
		/// Removes a just-finished shape that has no area or length. It leaves SelectedShape set,
		/// so ClearInputSelection is called after it.
		/// </summary>
		void ValidateInputSelection()
		{
			if (_inputInProgress)
			{
				switch (_inputCommand)
				{
					case Input.Ellipse:
					case Input.Rectangle:
						if ((SelectedShape.Width == 0) || (SelectedShape.Height == 0))
						{
							_editorCanvas.Children.Remove(SelectedShape);
						}
						break;
					case Input.Line:
						if ((SelectedLine.X1 == SelectedLine.X2) && (SelectedLine.Y1 == SelectedLine.Y2))
						{
							_editorCanvas.Children.Remove(SelectedLine);
						}
						break;
					case Input.Polyline:
					case Input.Polygon:
						PointCollection col = SelectedShape.GetPoints();
						// Walks backwards so that RemoveAt does not shift the indices still to be
						// checked; for example, points A, B, B, C become A, B, C.
						for (int i = col.Count - 1; i > 0; i--)
						{
							if (col[i] == col[i-1])
							{
								col.RemoveAt(i);
							}
						}
						// One point or none cannot form an edge, so such a shape is removed;
						// otherwise the cleaned points are written back to the shape.
						if (col.Count < 2)
						{
							_editorCanvas.Children.Remove(SelectedShape);
						}
						else
						{
							SelectedShape.SetPoints(col);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Ends drawing and deselects, giving the shape its normal stroke colour in place of the
		/// red highlight.
		/// </summary>
		void ClearInputSelection()
		{
			if (_inputInProgress)
			{
				_inputInProgress = false;
			}

			if (SelectedShape != null)
			{
				SelectedShape.Stroke = new SolidColorBrush(StrokeColor);
				SelectedShape = null;
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Switches the drawing command, first discarding any shape still being drawn. All input
		/// checkboxes are then cleared, and only the chosen one is re-checked when isCommandActive
		/// is true; otherwise the editor returns to selection mode. Escape passes a null checkbox
		/// with false, so the checkbox is never touched on that path.
		/// </summary>
		void PrepareForInput(Input input, CheckBox inputCheckBox, bool isCommandActive)
		{
			if (_inputInProgress)
			{
				_editorCanvas.Children.Remove(SelectedShape);
			}
			ClearInputSelection();

			// Uncheck all checkboxes.
			_ellipseInputCheckBox.IsChecked = false;
			_rectangleInputCheckBox.IsChecked = false;
			_lineInputCheckBox.IsChecked = false;
			_polylineInputCheckBox.IsChecked = false;
			_polygonInputCheckBox.IsChecked = false;

			if (isCommandActive)
			{
				inputCheckBox.IsChecked = true;
				_inputCommand = input;
				this._editorCanvas.Cursor = Cursors.Cross;
			}
			else
			{
				_inputCommand = Input.None;
				this._editorCanvas.Cursor = Cursors.Arrow;
			}
			SetPrompt();
		}

		void EllipseInputCheckBox_Click(object sender, RoutedEventArgs e)
		{
			// The checkbox has already toggled when Click is raised, so unchecking an active tool
			// passes false and returns to selection mode.
			PrepareForInput(Input.Ellipse, _ellipseInputCheckBox, _ellipseInputCheckBox.IsChecked == true);
		}

		void RectangleInputCheckBox_Click(object sender, RoutedEventArgs e)
		{
			PrepareForInput(Input.Rectangle, _rectangleInputCheckBox, _rectangleInputCheckBox.IsChecked == true);
		}

		void LineInputCheckBox_Click(object sender, RoutedEventArgs e)
		{
			PrepareForInput(Input.Line, _lineInputCheckBox, _lineInputCheckBox.IsChecked == true);
		}

		void PolylineInputCheckBox_Click(object sender, RoutedEventArgs e)
		{
			PrepareForInput(Input.Polyline, _polylineInputCheckBox, _polylineInputCheckBox.IsChecked == true);
		}

		void PolygonInputCheckBox_Click(object sender, RoutedEventArgs e)
		{
			PrepareForInput(Input.Polygon, _polygonInputCheckBox, _polygonInputCheckBox.IsChecked == true);
		}

		void CenterShapeButton_Click(object sender, RoutedEventArgs e)
		{
			Point centerPt = new Point(_editorCanvas.Width / 2.0, _editorCanvas.Height / 2.0);
			// Passes the canvas centre point to CenterShape.
			SelectedShape.CenterShape(centerPt);
		}

		void MirrorShapeVerticallyButton_Click(object sender, RoutedEventArgs e)
		{
			SelectedShape.MirrorShape(MirrorDirection.Horizontal);
		}

		void MirrorShapeHorizontallyButton_Click(object sender, RoutedEventArgs e)
		{
			SelectedShape.MirrorShape(MirrorDirection.Vertical);
		}

		void SendShapeToBackButton_Click(object sender, RoutedEventArgs e)
		{
			// We assume that the SelectedShape is not null
			_editorCanvas.Children.Remove(SelectedShape);
			// Children later in the collection are drawn on top, so index 0 puts the shape behind
			// all others. It also makes MouseIsOverShape test this shape first.
			_editorCanvas.Children.Insert(0, SelectedShape);
		}

		void SendShapeToFrontButton_Click(object sender, RoutedEventArgs e)
		{
			// We assume that the SelectedShape is not null
			_editorCanvas.Children.Remove(SelectedShape);
			_editorCanvas.Children.Add(SelectedShape);
		}

		/// <summary>
		/// The copy gets the normal stroke, is moved so its bounding box starts at the canvas
		/// origin, and is not selected. Example: a line from (30,40) to (10,60) has minimum x 10
		/// and minimum y 40, so it becomes (20,0) to (0,20).
		/// </summary>
		void CopyShapeButton_Click(object sender, RoutedEventArgs e)
		{
			if (SelectedShape != null)
			{
				Shape copyShape = SelectedShape.CopyShape();
				copyShape.Stroke = new SolidColorBrush(StrokeColor);
				if (copyShape is Ellipse || copyShape is Rectangle)
				{
					copyShape.Margin = new Thickness(0, 0, 0, 0);
				}
				else if (copyShape is Line)
				{
					Line copyLine = (Line)copyShape;
					double leftX = Math.Min(copyLine.X1, copyLine.X2);
					double topY = Math.Min(copyLine.Y1, copyLine.Y2);
					copyLine.X1 -= leftX;
					copyLine.Y1 -= topY;
					copyLine.X2 -= leftX;
					copyLine.Y2 -= topY;
				}
				else if (copyShape is Polyline || copyShape is Polygon)
				{
					PointCollection col = copyShape.GetPoints();

					double minX = col.Min(pt => pt.X);
					double minY = col.Min(pt => pt.Y);

					copyShape.OffsetPoints(-minX, -minY);
				}

				_editorCanvas.Children.Add(copyShape);
			}
		}

		void DeleteShapeButton_Click(object sender, RoutedEventArgs e)
		{
			DeleteShape();
		}

		/// <summary>
		/// Toggles the stored flag instead of reading IsChecked. The flag and checkbox match
		/// because the constructor sets both true and the image import sets both false.
		/// </summary>
		void ShowGridCheckBox_Click(object sender, RoutedEventArgs e)
		{
			ShowGrid = !ShowGrid;
			_editorCanvas.Background.Opacity = ShowGrid ? 1 : 0;
		}

		void GridSizeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBox comboBox = (ComboBox)sender;
			// Setting GridSize also updates the snap radius.
			GridSize = Convert.ToInt16(comboBox.SelectedItem);

			// The null check skips resizing when the grid brush reference is not set; otherwise
			// each tile of the brush becomes a GridSize by GridSize square.
			if (_editorCanvasGrid != null)
			{
				_editorCanvasGrid.Viewport = new Rect(0, 0, GridSize, GridSize);
			}
		}

		void MasterSnapCheckBox_Click(object sender, RoutedEventArgs e)
		{
			// MasterSnap is flipped, then all three sub-options follow the master checkbox state.
			// SetPrompt runs because the Shift hint depends on IsAutoSnappingOn.
			MasterSnap = !MasterSnap;

			if (_masterSnapCheckBox.IsChecked == true)
			{
				_snapToGridCheckBox.IsChecked = true;
				_snapToPointCheckBox.IsChecked = true;
				_snapToCenterCheckBox.IsChecked = true;
				SnapToGrid = true;
				SnapToPoint = true;
				SnapToCenter = true;
			}
			else
			{
				_snapToGridCheckBox.IsChecked = false;
				_snapToPointCheckBox.IsChecked = false;
				_snapToCenterCheckBox.IsChecked = false;
				SnapToGrid = false;
				SnapToPoint = false;
				SnapToCenter = false;
			}

			SetPrompt();
		}

		void SnapToGridCheckBox_Click(object sender, RoutedEventArgs e)
		{
			SnapToGrid = !SnapToGrid;
			SetPrompt();
		}

		void SnapToPointCheckBox_Click(object sender, RoutedEventArgs e)
		{
			SnapToPoint = !SnapToPoint;
			SetPrompt();
		}

		void SnapToCenterCheckBox_Click(object sender, RoutedEventArgs e)
		{
			SnapToCenter = !SnapToCenter;
			SetPrompt();
		}
		#endregion

		#region AutoSnapping
		/// <summary>
		/// Lists grid intersections row by row from (0,0) in steps of GridSize, stopping short of
		/// the right and bottom edges. For example, a 200 by 200 canvas with GridSize 10 yields 20
		/// × 20 = 400 points, excluding the far edges themselves.
		/// </summary>
		PointCollection CalculateGridSnappingPoints()
		{
			PointCollection col = new PointCollection();

			double x = 0;
			double y = 0;
			do
			{
				col.Add(new Point(x, y));
				x += GridSize;
				if (x >= _editorCanvas.Width)
				{
					x = 0;
					y += GridSize;
				}
			} while (y < _editorCanvas.Height);

			return col;
		}

		/// <summary>
		/// Collects candidates in a fixed order: grid points, then the points of every other shape,
		/// then their centres. It picks the first candidate within SnappingRadius of the cursor,
		/// not the nearest one. The selected shape is left out, so the shape being drawn never
		/// snaps to itself. Returns true only when the chosen point differs from the cursor; snapPt
		/// stays the cursor when nothing is in range.
		/// </summary>
		bool DoAutoSnap(out Point snapPt)
		{
			snapPt = _currentPosition;

			if (IsAutoSnappingOn)
			{
				PointCollection ptCol = new PointCollection();

				if (ShowGrid)
				{
					// Iterate through the grid to find the snapping points.
					if (MasterSnap || this.SnapToGrid)
					{
						foreach (Point pt in CalculateGridSnappingPoints())
						{
							ptCol.Add(pt);
						}
					}
				}

				// Iterate points of the symbol shapes to find the snapping points.
				if (MasterSnap || this.SnapToPoint)
				{
					PointCollection ptCol2 = new PointCollection();
					foreach (Shape currentShape in _editorCanvas.Children)
					{
						if (currentShape != SelectedShape)
						{
							foreach (Point pt in currentShape.GetPoints())
							{
								ptCol2.Add(pt);
							}
						}
					}

					foreach (Point currentPt in ptCol2)
					{
						ptCol.Add(currentPt);
					}
				}

				if (MasterSnap || this.SnapToCenter)
				{
					PointCollection ptCol3 = new PointCollection();

					// Iterate symbol shapes to find the center point of each one.
					foreach (Shape currentShape in _editorCanvas.Children)
					{
						if (currentShape != SelectedShape)
						{
							ptCol3.Add(currentShape.GetCenterPoint());
						}
					}

					foreach (Point pt in ptCol3)
					{
						ptCol.Add(pt);
					}
				}

				double radius = this.SnappingRadius;
				foreach (Point pt in ptCol)
				{
					if (FindDistanceBetweenPoints(pt, _currentPosition) < radius)
					{
						snapPt = pt;
						break;
					}
				}
			}

			// Return true if we need to snap.
			return (_currentPosition != snapPt);
		}
		#endregion


		#region SimpleGeometry
		/// <summary>
		/// Forces pt2 onto a 45° diagonal from pt1 when the two offsets are within a factor of two
		/// of each other, and otherwise onto the nearer horizontal or vertical axis. Example from
		/// pt1 (0,0): pt2 (10,8) has 8 &gt; 5 and 10 &gt; 4, so it becomes (10,10), while pt2
		/// (10,3) fails 3 &gt; 5 and becomes (10,0).
		/// </summary>
		void CalculatePointForSnapping(Point pt1, ref Point pt2)
		{
			// Snap to a 45 degree angle, to the closest axis, or do nothing.
			double dx = Math.Abs(pt2.X - pt1.X);
			double dy = Math.Abs(pt2.Y - pt1.Y);
			if ((dx > (dy / 2)) && (dy > (dx / 2)))
			{
				// Snap to 45 anlges.
				bool onRight = (pt2.X > pt1.X);
				bool onBottom = (pt2.Y > pt1.Y);

				if (dx > dy)
				{
					pt2.Y = onBottom ? pt1.Y + dx : pt1.Y - dx;
					// If the diagonal leaves the canvas vertically, pt2 is pulled back along it to
					// the edge by moving x the same distance toward pt1, which keeps the 45°
					// angle.
					if (pt2.Y < 0)
					{
						double shiftX = Math.Abs(pt2.Y);
						pt2.Y = 0;
						pt2.X = onRight ? pt2.X - shiftX : pt2.X + shiftX;
					}
					else if (pt2.Y > this._editorCanvas.Height)
					{
						double shiftX = pt2.Y - this._editorCanvas.Height;
						pt2.Y = this._editorCanvas.Height;
						pt2.X = onRight ? pt2.X - shiftX : pt2.X + shiftX;
					}
				}
				else
				{
					pt2.X = onRight ? pt1.X + dy : pt1.X - dy;
					if (pt2.X < 0)
					{
						double shiftY = Math.Abs(pt2.X);
						pt2.X = 0;
						pt2.Y = onBottom ? pt2.Y - shiftY : pt2.Y + shiftY;
					}
					else if (pt2.X > this._editorCanvas.Width)
					{
						double shiftY = pt2.X - this._editorCanvas.Width;
						pt2.X = this._editorCanvas.Width;
						pt2.Y = onBottom ? pt2.Y - shiftY : pt2.Y + shiftY;
					}
				}
			}
			else
			{
				if (Math.Abs(pt2.Y - pt1.Y) > Math.Abs(pt2.X - pt1.X))
				{
					pt2.X = pt1.X;
				}
				else
				{
					pt2.Y = pt1.Y;
				}
			}
		}

		/// <summary>
		/// Applies the Shift constraints only while drawing with Shift held and auto-snapping off.
		/// Ellipses and rectangles become squares, and lines or the last polyline edge snap to 45°
		/// or an axis.
		/// </summary>
		void DoManualSnap()
		{
			if (_inputInProgress && _shiftKeyDown && !IsAutoSnappingOn)
			{
				switch (_inputCommand)
				{
					case Input.Ellipse:
					case Input.Rectangle:
						// The flags are true when the cursor is left of or above the start, and
						// the square then extends from the start in that direction. Example: start
						// (50,50) and cursor (30,80), with width 20 and height 30, give side 30,
						// left 50 − 30 = 20 and top 50.
						bool onRight = (_currentPosition.X < _startPosition.X);
						bool onBottom = (_currentPosition.Y < _startPosition.Y);

						double maxSize = Math.Max(SelectedShape.Width, SelectedShape.Height);
						double snapPtShiftX = onRight ? maxSize : 0;
						double snapPtShiftY = onBottom ? maxSize : 0;
						double left = _startPosition.X - snapPtShiftX;
						double top = _startPosition.Y - snapPtShiftY;
						double right = left + maxSize;
						double bottom = top + maxSize;

						// Only the first overflowing edge, checked in the order left, top, right,
						// bottom, is corrected. The side shrinks and the opposite coordinate
						// shifts, so the square stays anchored at the start.
						if (left < 0)
						{
							// Snapped too much on the left.
							if (onBottom)
							{
								top -= left;
							}
							maxSize += left;
							left = 0;
						}
						else if (top < 0)
						{
							// Snapped too much on the top.
							if (onRight)
							{
								left -= top;
							}
							maxSize += top;
							top = 0;
						}
						else if (right > _editorCanvas.Width)
						{
							// Snapped too much on the right.
							if (onBottom)
							{
								top += right - _editorCanvas.Width;
							}
							maxSize = _editorCanvas.Width - left;
						}
						else if (bottom > _editorCanvas.Height)
						{
							// Snapped too much on the bottom.
							if (onRight)
							{
								left += bottom - _editorCanvas.Height;
							}
							maxSize = _editorCanvas.Height - top;
						}

						SelectedShape.Width = SelectedShape.Height = maxSize;
						SelectedShape.Margin = new Thickness(left, top, 0, 0);
						break;
					case Input.Line:
						Point pt1 = new Point(SelectedLine.X1, SelectedLine.Y1);
						Point pt2 = new Point(SelectedLine.X2, SelectedLine.Y2);
						CalculatePointForSnapping(pt1, ref pt2);
						this.SelectedLine.X2 = pt2.X;
						this.SelectedLine.Y2 = pt2.Y;
						break;
					case Input.Polyline:
					case Input.Polygon:
						// The last two points are the fixed previous vertex and the floating one,
						// so at least two must exist, and CreateShape provides them.
						Point pt1bis = SelectedPolyline.Points[SelectedPolyline.Points.Count - 2];
						Point pt2bis = SelectedPolyline.Points[SelectedPolyline.Points.Count - 1];
						CalculatePointForSnapping(pt1bis, ref pt2bis);
						this.SelectedPolyline.Points[SelectedPolyline.Points.Count - 1] = pt2bis;
						break;
				}
			}
		}
		#endregion SimpleGeometry

		#region SymbolCustomization
		/// <summary>
		/// The press position is stored for every button. In selection mode, the previous selection
		/// loses its highlight, and a hit shape becomes selected in red and starts a drag. With a
		/// drawing command, the first left press creates the shape. Later presses while a polyline
		/// is in progress do nothing, since its points are added on release.
		/// </summary>
		void EditorCanvas_MouseDown(object sender, MouseButtonEventArgs e)
		{
			_startPosition = e.MouseDevice.GetPosition(_editorCanvas);
			if (e.ChangedButton == MouseButton.Left)
			{
				if (_inputCommand == Input.None)
				{
					if (SelectedShape != null)
					{
						SelectedShape.Stroke = new SolidColorBrush(StrokeColor);
						SelectedShape = null;
					}

					// If the mouse button is down over a shape, start editing it and make it highlighted.
					Shape closestShape;
					if (MouseIsOverShape(_startPosition, out closestShape))
					{
						_editInProgress = true;
						SelectedShape = closestShape;
						SelectedShape.Stroke = Brushes.Red;
					}
				}
				else if (!_inputInProgress)
				{
					// If no input in progress, click starts the creation of a shape.
					_inputInProgress = true;
					CreateShape(_startPosition);
				}
			}
		}

		void EditorCanvas_MouseMove(object sender, MouseEventArgs e)
		{
			_currentPosition = e.MouseDevice.GetPosition(_editorCanvas);
			this.SetCoordinates();

			// In selection mode, the cursor becomes a hand over a hittable shape, and MoveShape
			// drags only while a drag is in progress.
			if (_inputCommand == Input.None)
			{
				Shape closestShape;
				if (MouseIsOverShape(_currentPosition, out closestShape))
				{
					_editorCanvas.Cursor = Cursors.Hand;
                }
                else
                {
                    _editorCanvas.Cursor = Cursors.Arrow;
                }

                MoveShape();
			}
			else
			{
				// Auto-snapping is throttled by the stopwatch to avoid lags at higher resolutions.
				if (!ShowGrid || _stopwatch.ElapsedMilliseconds > this.GridSize)
				{
					// With the grid shown, a snap check runs only once more than GridSize
					// milliseconds have passed since the last restart, and the stopwatch restarts
					// only after a successful snap. With the grid hidden, every move is checked.
					Point snapPt;
					if (DoAutoSnap(out snapPt))
					{
						// Set the cursor position over the snap point.
						Point editorCanvasPoint = _editorCanvas.TransformToAncestor(this).Transform(new Point(snapPt.X, snapPt.Y));
						// The snap point, already converted from canvas to window coordinates,
						// becomes screen coordinates for the system cursor. _currentPosition is
						// not changed here, so UpdateShape below uses the unsnapped position.
						Point screenPoint = this.PointToScreen(editorCanvasPoint);
						NativeMethods.SetCursorPos((int)screenPoint.X, (int)screenPoint.Y);
						_stopwatch.Restart();
					}
				}

				UpdateShape();
			}
		}

		void EditorCanvas_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// On release, an in-progress drawing is handled before any drag.
			if (_inputInProgress)
			{
				if (e.ChangedButton == MouseButton.Left)
				{
					switch (_inputCommand)
					{
						case Input.Ellipse:
						case Input.Rectangle:
						case Input.Line:
							// Ellipses, rectangles and lines are finished by the left release that
							// ends their drag.
							ValidateInputSelection();
							ClearInputSelection();
							break;
						// A left release fixes the floating point where it is and appends a new
						// floating point at the cursor, so each click adds a vertex.
						case Input.Polyline:
						case Input.Polygon:
							// _currentPosition is the last point.
							this.SelectedPolyline.Points.Add(_currentPosition);
							break;
					}
				}
				else if (e.ChangedButton == MouseButton.Right)
				{
					// Right-click drops the floating point before validating, so the finished
					// shape ends at the last clicked vertex.
					switch (_inputCommand)
					{
						case Input.Polyline:
							// The last point was already added.
							SelectedPolyline.Points.RemoveAt(SelectedPolyline.Points.Count - 1);
							ValidateInputSelection();
							ClearInputSelection();
							break;
						case Input.Polygon:
							// The last point was already added.
							SelectedPolyline.Points.RemoveAt(SelectedPolyline.Points.Count - 1);

							// Replace the Polyline with a Polygon.
							PointCollection col = SelectedPolyline.Points;
							// The points collection moves into a new Polygon that gets the normal
							// stroke, fill and thickness directly and becomes the selection, so
							// ValidateInputSelection and ClearInputSelection then work on the
							// polygon.
							_editorCanvas.Children.Remove(SelectedPolyline);
							SelectedPolygon = new Polygon();
							SelectedPolygon.Points = col;
							SelectedPolygon.Stroke = new SolidColorBrush(StrokeColor);
							SelectedPolygon.Fill = new SolidColorBrush(FillColor);
							SelectedPolygon.StrokeThickness = LineWeight == 0 ? .25 : (float)LineWeight / 2.0;
							SelectedPolygon.StrokeThickness *= Scale; //Because the element may be scaled in the symbol host, scale down the element lint weight to match
							_editorCanvas.Children.Add(SelectedPolygon);
							ValidateInputSelection();
							ClearInputSelection();
							break;
						}
				}
			}
			else if (_editInProgress)
			{
				// Only the left release ends a drag.
				if (e.ChangedButton == MouseButton.Left)
				{
					_editInProgress = false;
				}
			}
		}
		#endregion

		#region Keyboard Shortcuts
		void SymbolEditor_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LeftShift || (e.Key == Key.RightShift))
			{
				// The constraint is applied at once, so the shape changes without waiting for a
				// mouse move.
				this._shiftKeyDown = true;
				this.DoManualSnap();
			}
			else if (e.Key == Key.Delete && !_inputInProgress)
			{
				// Delete is ignored while drawing, so the shape under construction is not removed
				// mid-input.
				DeleteShape();
			}
			else if (e.Key == Key.Escape)
			{
				// If an input is in progress, or a shape is selected, pressing Esc cancels the command and deselect everything.
				this.PrepareForInput(Input.None, null, false);
			}
		}

		void SymbolEditor_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LeftShift || (e.Key == Key.RightShift))
			{
				this._shiftKeyDown = false;
				// UpdateShape rebuilds the shape from the cursor, which undoes the constraint once
				// Shift is released.
				this.UpdateShape();
			}
			else if (e.Key == Key.Back)
			{
				// Remove the last point added to the Polyline or Polygon.
				if ((_inputCommand == Input.Polyline) || (_inputCommand == Input.Polygon))
				{
					// Removing the floating point makes the previous vertex the last one, and
					// UpdateShape moves it with the cursor on the next mouse move. Backspace
					// therefore takes back the last clicked vertex. With only two points, just the
					// anchor and the floating point remain, so nothing is removed.
					if (SelectedPolyline.Points.Count > 2)
					{
						// First point is the starting point, second point floats over the cursor.
						// Whenever there are three or more points, delete at least the point float over the cursor.
						this.SelectedPolyline.Points.RemoveAt(SelectedPolyline.Points.Count - 1);
					}

				}
			}
		}

		private void StrokeColorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
            // A null selection maps to black; otherwise the colour comes from invoking the static
            // Colors property held by the item.
            StrokeColor = (_strokeColorComboBox.SelectedItem == null) ? Colors.Black :
				(Color)(_strokeColorComboBox.SelectedItem as PropertyInfo).GetValue(null, null);

			// Apply to all the shapes except the selected shape, if any.
			foreach (var sh in _editorCanvas.Children)
			{
				Shape currentShape = (Shape)sh;
				// The selected shape keeps its red highlight, and it gets the stroke colour later
				// from ClearInputSelection or a new selection.
				if (currentShape != SelectedShape)
				{
					currentShape.Stroke = new SolidColorBrush(StrokeColor);
				}
			}
		}

		private void FillColorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			FillColor = (_fillColorComboBox.SelectedItem == null) ? Colors.Black : 
				(Color)(_fillColorComboBox.SelectedItem as PropertyInfo).GetValue(null, null);

			// Apply to all the shapes.
			foreach (Shape currentShape in _editorCanvas.Children)
			{
				currentShape.Fill = new SolidColorBrush(FillColor);
			}
		}

		private void LineWeightComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A null selection falls back to weight 1, and the thickness rule below matches the
			// one in CreateShape.
			LineWeight = (_lineWeightComboBox.SelectedItem != null) ?
				Convert.ToInt16(_lineWeightComboBox.SelectedItem) : 1;

			// Apply to all the shapes.
			foreach (Shape currentShape in _editorCanvas.Children)
			{
				currentShape.StrokeThickness = LineWeight == 0 ? .25 : (float)LineWeight / 2.0;
				currentShape.StrokeThickness *= Scale; //Because the element may be scaled in the symbol host, scale down the element lint weight to match
			}
		}
		#endregion

		/// <summary>
		/// Loads the chosen file as a uniformly stretched canvas background, which replaces the
		/// grid, hides it and locks the grid controls. With ShowGrid false, the snapping radius
		/// falls back to 3 and grid points stop being snap candidates.
		/// </summary>
		private void ImportImageButton_OnClick(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			// Set filter for file extension and default file extension
			dlg.DefaultExt = ".png"; // Required file extension
			dlg.Filter = "JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg|GIF Files (*.gif)|*.gif";

			// Display OpenFileDialog by calling ShowDialog method
			bool? result = dlg.ShowDialog();

			// Use the selected image as the canvas background.
			if (result == true)
			{
				ImageBrush ib = new ImageBrush();
				ib.ImageSource = new BitmapImage(new System.Uri(dlg.FileName, UriKind.Absolute));
				ib.Stretch = Stretch.Uniform;
				_editorCanvas.Background = ib;
				ShowGrid = false;
				_showGridCheckBox.IsChecked = false;
				_showGridCheckBox.IsEnabled = false;
				_gridSizeComboBox.IsEnabled = false;
				_editorCanvas.Background.Opacity = 1;
			}
		}

		/// <summary>
		/// Restores the grid brush at opacity 0 and re-enables the grid controls. ShowGrid stays
		/// false, so the grid remains hidden until its checkbox is clicked.
		/// </summary>
		private void DeleteImageButton_OnClick(object sender, RoutedEventArgs e)
		{
			_editorCanvas.Background = _editorCanvasGrid;
			_showGridCheckBox.IsEnabled = true;
			_gridSizeComboBox.IsEnabled = true;
			_editorCanvas.Background.Opacity = 0;
		}

		private void CancelButton_OnClick(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
			this.Close();
		}

		private void OKButton_OnClick(object sender, RoutedEventArgs e)
		{
			// A shape still being drawn is removed, rather than kept half finished, before the
			// dialog closes with a true result.
			if (_inputInProgress)
			{
				switch (_inputCommand)
				{
					case Input.Ellipse:
						_editorCanvas.Children.Remove(SelectedEllipse);
						break;
					case Input.Rectangle:
						_editorCanvas.Children.Remove(SelectedRectangle);
						break;
					case Input.Line:
						_editorCanvas.Children.Remove(SelectedLine);
						break;
					case Input.Polyline:
					case Input.Polygon:
						_editorCanvas.Children.Remove(SelectedPolyline);
						break;
				}
			}

			this.DialogResult = true;
			this.Close();
		}

		/// <summary>
		/// Returns the first Colors property whose value equals the colour, or null when none does.
		/// </summary>
		PropertyInfo GetColorInfo(Color color)
		{
			foreach (PropertyInfo colorInfo in typeof(Colors).GetProperties())
			{
				if (color == (Color)colorInfo.GetValue(null, null))
				{
					return colorInfo;
				}
			}
			return (null);
		}

		/// <summary>
		/// Restarted after each successful auto-snap, so the next snap check waits on it.
		/// </summary>
		private readonly System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();

		// Data members.
		Point _startPosition;
		/// <summary>
		/// The last cursor position on the canvas, set by MouseMove. _startPosition holds the press
		/// point, and MoveShape advances it during a drag.
		/// </summary>
		Point _currentPosition;
		Input _inputCommand = Input.None;
		/// <summary>
		/// _editInProgress is true from a left press on a shape until its release. _inputInProgress
		/// is true from the press that creates a shape until that shape is finished or discarded.
		/// </summary>
		bool _editInProgress = false;
		bool _inputInProgress = false;
		bool _shiftKeyDown = false;
		const int _shapeRadius = 4;
		/// <summary>
		/// Square of the 4-unit hit tolerance, compared with squared distances so that no square
		/// root is needed.
		/// </summary>
		const int _shapeRadiusSquared = 16;
		Color _strokeColor;
		Color _fillColor;
		int _lineWeight;
		double _scale;
		Shape _selectedShape = null;
		bool _showGrid;
		int _gridSize;
		bool _masterSnap;
		bool _snapToGrid;
		bool _snapToPoint;
		bool _snapToCenter;
		float _snappingRadius;
	}
}
