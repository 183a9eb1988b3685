#region Using Directives

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.MathHelper;

#endregion Using Directives

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// The scale and offset data to be used in converting coordinates between world space and window space.
	/// </summary>
	internal class ScaleData : ILoggable
	{
		#region Fields

		/// <summary>
		/// Scale factors used in converting between window and world space.
		/// </summary>
		private double[] _scales;

		/// <summary>
		/// Shift of a frame around its horizontal center, used as an offset in converting draw coordinates.
		/// </summary>
		private double _horizontalCentreOffset;

		/// <summary>
		/// Gets the position of the origin in logically based screen space (as opposed to the client area's
		/// position).
		/// </summary>
		private Vector2 _logicalOrigin;

		/// <summary>
		/// World scale factor.  Used to convert world coordinates and distances into world space.
		/// </summary>
		private double _worldUnitsScale;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the scale and offset data used in converting coordinates between world and window space.
		/// </summary>
		public double[] Scales
		{
			// Returns the live array, so callers can change the stored scales in place.
			get
			{
				return _scales;
			}
		}

		/// <summary>
		/// Gets or sets the shift of a frame around its horizontal center, used as an offset in converting draw
		/// coordinates.
		/// </summary>
		public double HorizontalCentreOffset
		{
			get
			{
				return _horizontalCentreOffset;
			}
			set
			{
				_horizontalCentreOffset = value;
			}
		}

		/// <summary>
		/// Gets the position of the logical origin in client space (e.g.
		/// screen coordinates) relative to the client area's position.
		/// </summary>
		public Vector2 LogicalOrigin
		{
			get
			{
				return _logicalOrigin;
			}
			set
			{
				_logicalOrigin = value;
			}
		}

		/// <summary>
		/// Gets or sets the world scale factor.
		/// </summary>
		public double WorldUnitsScale
		{
			get
			{
				return _worldUnitsScale;
			}
			set
			{
				_worldUnitsScale = value;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Initializes a new instance of ScaleData.
		/// </summary>
		public ScaleData()
		{
			_scales = new double[2];
			// -1 marks both scales as not yet set.
			_scales[0] = _scales[1] = -1;

			_horizontalCentreOffset = 0;

			_logicalOrigin = new Vector2(0, 0);
		}

		/// <summary>
		/// Changes the current set of scale factors to reflect a new world scale.
		/// </summary>
		/// <param name="newWorldScale">New world scale factor.</param>
		internal void ResetWorldScale(double newWorldScale)
		{
			// When the current scale is near zero nothing changes, not even the stored scale, so a
			// zero scale can never be replaced through this method.
			if (!Tolerance.IsNearZero(_worldUnitsScale, 0.0001) == true)
			{
				// Keep all world dimensions relative to the old world scale by scaling them all the same amount.
				if (Tolerance.IsNearEqual(newWorldScale, _worldUnitsScale, 1e-05) == false)
				{
					// Update horizontal centre offset.
					double horizontalCentreOffset = _horizontalCentreOffset / _worldUnitsScale;
					// Rescales the offset in proportion: offset 40 at scale 2 becomes 60 at scale
					// 3.
					_horizontalCentreOffset = horizontalCentreOffset * newWorldScale;

					// Update window position origin.
					Vector2 dragOffset = _logicalOrigin / _worldUnitsScale;
					// The origin is rescaled the same way so the view stays anchored on the same
					// world point.
					_logicalOrigin = dragOffset * newWorldScale;
				}

				// Set even when nearly equal, so tiny drift is absorbed without rescaling offsets.
				_worldUnitsScale = newWorldScale;
			}
		}

		/// <summary>
		/// Gets an abbreviated textual description of this object.
		/// </summary>
		public string LogId
		{
			get
			{
				return "Drawing Scale";
			}
		}

		/// <summary>
		/// Gets the type of this object as a descriptive string.
		/// </summary>
		public string ObjectType
		{
			get
			{
				return "Scaling Properties";
			}
		}

		/// <summary>
		/// Dumps this object's contents to the log, with the level of detail that is indicated in the options.
		/// </summary>
		public void DumpState(Log output)
		{
			double[] scales = new double[_scales.Length];

			for (int i = 0; i < _scales.Length; i++)
			{
				// Rounded copies keep the log readable without altering the live scales.
				scales[i] = System.Math.Round(_scales[i], 6);
			}

			output.WriteCollection("Scales", string.Empty, scales);
			output.WriteRealField("World Scale", _worldUnitsScale);
			output.WriteDistanceField("Horizontal Centre Offset", _horizontalCentreOffset);
			output.WritePositionField("Window Origin", _logicalOrigin);
		}

		#endregion Methods
	}
}
