using System;
using System.Linq;

namespace LormeNix.Geometry
{
	#region Line

	/// <summary>
	/// A 2D line given by its coefficients A, B and C.
	/// </summary>
	[Serializable]
	public sealed class Line : ICloneable
	{
		#region Variablen Deklaration

		private float _a, _b, _c;

		#endregion

		#region Constructor

		public Line(float A, float B, float C)
		{
			_a = A;
			_b = B;
			_c = C;
		}

		/// <summary>
		/// Standard constructor
		/// </summary>
		public Line() 
		{
			this.Initialize();
		}

		/// <summary>
		/// The coefficients are divided by the distance between the points, so A and B form a unit
		/// normal. For (0,0) and (3,4): A = 0.8, B = -0.6, C = 0. Identical points divide by zero
		/// and give NaN.
		/// </summary>
		public Line(Point2D Point1, Point2D Point2)
		{
			double x1 = Point1.X, x2 = Point2.X, y1 = Point1.Y, y2 = Point2.Y;
			double dy = (y1 - y2), dx = (x1 - x2);
			double v = Math.Pow(dx, 2) + Math.Pow(dy, 2);
			double l = 1.0 / Math.Sqrt(v);
			_a = (float)(-dy * l);
			_b = (float)(dx * l);
			_c = (float)((x2 * y1 - x1 * y2) * l);
		}

		#endregion

		#region public Methods

		/// <summary>
		/// Reset to initial value
		/// </summary>
		public void Initialize()
		{
			_a = 0.0f;
			_b = 0.0f;
			_c = 0.0f;
		}

		/// <summary>
		/// Set the coefficients.
		/// </summary>
		/// <param name="A">float</param>
		/// <param name="B">float</param>
		/// <param name="C">float</param>
		public void  Initialize(float A, float B, float C)
		{
			_a = A;
			_b = B;
			_c = C;
		}

		#endregion

		#region Properties (3)

		public float A
		{
			get{ return _a; }
			set{ _a = value; }
		}
		public float B
		{
			get{ return _b; }
			set{ _b = value; }
		}
		public float C
		{
			get{ return _c; }
			set{ _c = value; }
		}

		#endregion Properties

		// Copy one Line to another
		public void Copy(Line from)
		{
			 if (from == null || this == from) return;

			_a = from.A;
			_b = from.B;
			_c = from.C;

		}
		/// <summary>
		/// Clone (deep copy) this object.
		/// </summary>
		/// <returns>
		/// A copy.
		/// </returns>
		public object Clone()
		{
			// The fields are floats only, so a memberwise copy is already a full copy.
			return this.MemberwiseClone();
		}
	
	}
	#endregion

}
