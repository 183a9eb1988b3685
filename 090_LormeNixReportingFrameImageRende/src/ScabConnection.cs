#region Using Directives

#region .NET

using System;
using System.Globalization;

#endregion .NET

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

#endregion Using Directives
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Represents a nail or bolt in a scab connection.
	/// </summary>
	internal class ScabConnection : PassiveInteractive, ILoggable
	{
		#region Fields

		private int _jointId;
		private bool _isCentroid;
		private Vector2 _centre;
		private ConnectorType _connectorType;
		private double _diameter;
		private bool _isOnHeadside;
		private int _row;
		private int _column;

		// Colours used by the connection.
		private ScabConnectionColours _sharedConnectionColours;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the unique ID for this joint.  Requires that all joints use unique IDs.
		/// </summary>
		public int JointId
		{
			get
			{
				return _jointId;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this nail represents a centroid.
		/// </summary>
		public bool IsCentroid
		{
			get
			{
				return _isCentroid;
			}
			set
			{
				if (_isCentroid != value)
				{
					_isCentroid = value;
					// The centroid flag picks the ID format, so the ID is rebuilt here too.
					RecalculateId();
				}
			}
		}

		/// <summary>
		/// Gets or sets the position of this nail.
		/// </summary>
		public Vector2 Position
		{
			get
			{
				return _centre;
			}
			set
			{
				_centre = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this nail is located on the head side.
		/// </summary>
		public bool IsOnHeadside
		{
			get
			{
				return _isOnHeadside;
			}
			set
			{
				_isOnHeadside = value;
			}
		}

		/// <summary>
		/// Gets or sets the row which this particular nail describes.  Nails are numbered starting at 1 from the top.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
			set
			{
				if (_row != value)
				{
					_row = value;
					// The interactive ID embeds row and column, so it must be rebuilt whenever
					// either changes or lookups by ID go stale.
					RecalculateId();
				}
			}
		}

		/// <summary>
		/// Gets or sets the column which this particular nail describes.  Nails are numbered starting at 1 from the
		/// left.
		/// </summary>
		public int Column
		{
			get
			{
				return _column;
			}
			set
			{
				if (_column != value)
				{
					_column = value;
					// Same rule as Row: the ID tracks the column value.
					RecalculateId();
				}
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Creates and initializes a new connection for a scab joint using a sought nail or bolt.
		/// </summary>
		public ScabConnection(ScabConnectionColours sharedConnectionColours, int jointId,
			ConnectorType connectorType, Vector2 centre, bool isCentroid, double diameter, bool isOnHeadside,
			int row, int column)
			: base(ArtefactType.ScabJointConnection)
		{
			_sharedConnectionColours = sharedConnectionColours;
			_jointId = jointId;
			_isCentroid = isCentroid;
			_centre = centre;
			_connectorType = connectorType;
			_diameter = diameter;
			_isOnHeadside = isOnHeadside;
			_row = row;
			_column = column;
			// Runs last so the ID sees every field set above, including the centroid flag that
			// picks its format.
			RecalculateId();
		}

		/// <summary>
		/// Copies a connection for a scab joint.
		/// </summary>
		protected ScabConnection(ScabConnection rhs)
			: base(rhs)
		{
			_sharedConnectionColours = rhs._sharedConnectionColours;
			_jointId = rhs._jointId;
			_isCentroid = rhs._isCentroid;
			_centre = rhs._centre;
			_connectorType = rhs._connectorType;
			_diameter = rhs._diameter;
			_isOnHeadside = rhs._isOnHeadside;
			_row = rhs._row;
			// The ID is not recalculated here; it is assumed to come across with the base copy.
			_column = rhs._column;
		}

		/// <summary>
		/// Displays this connection to a graphical output context.
		/// </summary>
		public override void Draw(OutputContext output)
		{
			// Z order is refreshed before any drawing so this connection layers correctly on each
			// draw.
			UpdateZOrder(output);

			if (!IsCentroid)
			{
				switch (_connectorType)
				{
					case ConnectorType.Nail:
						DrawNail(output, _sharedConnectionColours.NailColour);
						break;

					case ConnectorType.Bolt:
						// Washer first, then nut, then bolt: each later, smaller shape is painted
						// over the earlier one so all three stay visible.
						DrawWasher(output, _sharedConnectionColours.WasherColour);
						DrawNut(output, _sharedConnectionColours.NutColour, false);
						DrawBolt(output, _sharedConnectionColours.BoltColour);
						break;

					case ConnectorType.Screw:
						// Screws reuse the hexagon shape, and only they request the point-side
						// cross marking.
						DrawNut(output, _sharedConnectionColours.ScrewColour, true);
						break;

					case ConnectorType.ToothPlate:
						DrawToothPlate(output, _sharedConnectionColours.ToothPlateColour);
						break;

					case ConnectorType.Finger:
						DrawBolt(output, _sharedConnectionColours.BoltColour);
						break;

					default:
						// Unknown connector types fall back to the nail symbol so nothing goes
						// undrawn.
						DrawNail(output, _sharedConnectionColours.NailColour);
						break;
				}
			}
			else
			{
				// A centroid is marked by a fixed cross 100 world units wide, independent of the
				// connector diameter.
				output.SelectPen(PenList.Main, _sharedConnectionColours.CentroidColour);
				output.MoveToWorldPosition(_centre.X - 50, _centre.Y);
				output.DrawWorldLineTo(_centre.X + 50, _centre.Y);
				output.MoveToWorldPosition(_centre.X, _centre.Y - 50);
				output.DrawWorldLineTo(_centre.X, _centre.Y + 50);
				// Deselecting the pen stops the centroid colour leaking into the next artefact
				// drawn.
				output.SelectStockObject(StockObject.NullPen);
			}
		}

		/// <summary>
		/// Finds the proper position for a coordinate label which locates the specified extremity of this nail.
		/// </summary>
		public Vector2 FindExtremity(ExtremityType extremityType)
		{
			Vector2 point = Position;
			double radius;

			// Each radius matches the drawn size: nail head radius is the diameter, washer is 1.5
			// times, nut flat is 0.775 times, bolt or plate is half.
			switch (_connectorType)
			{
				case ConnectorType.Nail:
					radius = _diameter;
					break;
				case ConnectorType.Bolt:
					radius = _diameter * 1.5;
					break;
				case ConnectorType.Screw:
					// For a 10 mm screw this gives 7.75, the hexagon's half height, not its wider
					// corner distance.
					radius = _diameter * .775;
					break;
				default:
					radius = _diameter * .5;
					break;
			}

			switch (extremityType)
			{
				case ExtremityType.Leftmost:
					point.X -= radius;
					break;

				case ExtremityType.Rightmost:
					point.X += radius;
					break;

				case ExtremityType.Topmost:
					// Topmost subtracts from Y, so world Y is taken to grow downward for label
					// placement.
					point.Y -= radius;
					break;

				case ExtremityType.Bottommost:
					point.Y += radius;
					break;
			}

			return point;
		}

		/// <summary>
		/// Keeps the ID for the ScabConnection up to date with the control's column and row values.
		/// </summary>
		private void RecalculateId()
		{
			// Centroids have no row or column, so their ID is just the joint number, e.g. "12"; a
			// fastener reads like "12-3x2" with column before row.
			if (_isCentroid == true)
			{
				InteractiveId = _jointId.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				InteractiveId = string.Format(CultureInfo.InvariantCulture, "{0}-{1}x{2}", _jointId, _column, _row);
			}
		}

		/// <summary>
		/// Draws a nail at the specified position.
		/// </summary>
		private void DrawNail(OutputContext output, Colour colour)
		{
			// Head-side nails are a filled disc of radius equal to the diameter; point-side nails
			// are a cross twice as wide.
			if (IsOnHeadside == true)
			{
				Graphics.Brush brush = new Graphics.SolidBrush(colour);
				output.CurrentBrush = brush;
				// Corners are passed as left, top, right, bottom with top at centre plus radius.
				output.DrawWorldEllipse(_centre.X - _diameter, _centre.Y + _diameter,
					_centre.X + _diameter, _centre.Y - _diameter);
				output.SelectStockObject(StockObject.NullBrush);
			}
			else
			{
				output.SelectPen(PenList.Main, colour);
				output.MoveToWorldPosition(_centre.X - _diameter * 2, _centre.Y);
				output.DrawWorldLineTo(_centre.X + _diameter * 2, _centre.Y);
				output.MoveToWorldPosition(_centre.X, _centre.Y - _diameter * 2);
				output.DrawWorldLineTo(_centre.X, _centre.Y + _diameter * 2);
				output.SelectStockObject(StockObject.NullPen);
			}
		}

		/// <summary>
		/// Draws a bolt at the specified position.
		/// </summary>
		private void DrawBolt(OutputContext output, Colour colour)
		{
			Graphics.Brush brush = new Graphics.SolidBrush(colour);
			output.CurrentBrush = brush;
			double radius = _diameter * 0.5;
			output.DrawWorldEllipse(_centre.X - radius, _centre.Y + radius, _centre.X + radius, _centre.Y - radius);
			output.SelectStockObject(StockObject.NullBrush);
		}

		/// <summary>
		/// Draws a nut at the specified position.
		/// </summary>
		private void DrawNut(OutputContext output, Colour colour, bool allowPointsideMarking)
		{
			Graphics.Brush brush = new Graphics.SolidBrush(colour);
			output.CurrentBrush = brush;

			// Calculate hexagon
			double a1 = 0.775 * _diameter;
			// Dividing by 0.866 (cos 30 degrees) turns the flat distance into the corner distance;
			// for diameter 10, a1 is 7.75 and a2 about 8.95.
			double a2 = a1 / 0.866;

			Vector2Collection points = new Vector2Collection(7);
			points.Add(new Vector2(_centre.X - a2, _centre.Y));
			points.Add(new Vector2(_centre.X - a2 * 0.5, _centre.Y - a1));
			points.Add(new Vector2(_centre.X + a2 * 0.5, _centre.Y - a1));
			points.Add(new Vector2(_centre.X + a2, _centre.Y));
			points.Add(new Vector2(_centre.X + a2 * 0.5, _centre.Y + a1));
			points.Add(new Vector2(_centre.X - a2 * 0.5, _centre.Y + a1));
			// The first vertex is repeated so the polygon closes.
			points.Add(new Vector2(_centre.X - a2, _centre.Y));

			output.DrawWorldPolygon(points);
			output.SelectStockObject(StockObject.NullBrush);

			// The red cross marks the point side only; bolts pass false so their nut is never
			// crossed.
			if (!IsOnHeadside && allowPointsideMarking)
			{
				output.SelectPen(PenList.Main, new Colour(255, 0, 0));
				output.MoveToWorldPosition(_centre.X - a2, _centre.Y);
				output.DrawWorldLineTo(_centre.X + a2, _centre.Y);
				output.MoveToWorldPosition(_centre.X, _centre.Y - a1);
				output.DrawWorldLineTo(_centre.X, _centre.Y + a1);
				output.SelectStockObject(StockObject.NullPen);
			}
		}

		/// <summary>
		/// Draws a washer at the specified position.
		/// </summary>
		private void DrawWasher(OutputContext output, Colour colour)
		{
			Graphics.Brush brush = new Graphics.SolidBrush(colour);
			output.CurrentBrush = brush;
			double radius = _diameter * 1.5;
			output.DrawWorldEllipse(_centre.X - radius, _centre.Y + radius, _centre.X + radius, _centre.Y - radius);
			output.SelectStockObject(StockObject.NullBrush);
		}

		/// <summary>
		/// Draws a tooth plate at the specified position.
		/// </summary>
		private void DrawToothPlate(OutputContext output, Colour colour)
		{
			Graphics.Brush brush = new Graphics.SolidBrush(colour);
			output.CurrentBrush = brush;
			double radius = _diameter * 0.5;
			output.DrawWorldEllipse(_centre.X - radius, _centre.Y + radius, _centre.X + radius, _centre.Y - radius);
			output.SelectStockObject(StockObject.NullBrush);

			// Tooth plates always get the red point-side cross when not on the head side, with no
			// caller opt-out.
			if (!IsOnHeadside)
			{
				output.SelectPen(PenList.Main, new Colour(255, 0, 0));
				output.MoveToWorldPosition(_centre.X - radius, _centre.Y);
				output.DrawWorldLineTo(_centre.X + radius, _centre.Y);
				output.MoveToWorldPosition(_centre.X, _centre.Y - radius);
				output.DrawWorldLineTo(_centre.X, _centre.Y + radius);
				output.SelectStockObject(StockObject.NullPen);
			}
		}

		public object Clone()
		{
			return new ScabConnection(this);
		}

		/// <summary>
		/// Gets an abbreviated textual description of this object.
		/// </summary>
		public string LogId
		{
			get
			{
				if (IsCentroid == true)
				{
					// D2 pads joint numbers to two digits, so joint 5 logs as "#05".
					return string.Format(CultureInfo.InvariantCulture, "#{0:D2}", _jointId);
				}
				else
				{
					// Column comes before row, matching the interactive ID order.
					return string.Format(CultureInfo.InvariantCulture, "#{0:D2}[{1:D2}, {2:D2}]",
						_jointId, _column, _row);
				}
			}
		}

		/// <summary>
		/// Gets the type of this object as a descriptive string.
		/// </summary>
		public string ObjectType
		{
			get
			{
				return "Scab Connection";
			}
		}

		/// <summary>
		/// Dumps this object's contents to the log, with the level of detail that is indicated in the options.
		/// </summary>
		public void DumpState(Log output)
		{
			output.WritePositionField("Position", _centre);

			// Position is always logged; connector details only in verbose mode.
			if (output.Options.IsVerbose)
			{
				output.WriteEnumField("Connector Type", _connectorType);
				output.WriteDistanceField("Diameter", _diameter);
				output.WriteBoolField("Is on Head Side", _isOnHeadside);
			}
		}

		#endregion Methods
	}
}
