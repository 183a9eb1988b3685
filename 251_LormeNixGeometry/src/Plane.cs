/*
 * A plane held as the coefficients of A x + B y + C z + D = 0, plus a stored point. Setting
 * PointOnPlane recomputes D from the current A, B and C, so those must be set first.
 */
using System;

namespace LormeNix.Geometry
{
	/// <summary>
	/// The implementation of a Plane object.
	/// </summary>
	[Serializable]
	public sealed class Plane
	{
		#region Variablen Deklaration

		private float _a;		
		private Point3D _pointOnPlane;
		private float _b;
		private float _c;
		private float _d;

		#endregion Deklaration

		#region Constructor

		/// <summary>
		/// The stored point stays at the origin here and is not derived from the coefficients.
		/// </summary>
		public Plane(float a,float b,float c,float d)
		{
			_a=a;
			_b=b;
			_c=c;
			_d=d;
		}

		public Plane()
		{
			_pointOnPlane = new Point3D(0,0,0);
		}

		public Plane(Plane other)
		{
			if(other == null)
			{
				throw new ArgumentNullException("other");
			}
			_a = other._a;
			_b = other._b;
			_c = other._c;
			_d = other._d;
			_pointOnPlane = other._pointOnPlane;
		}

		#endregion

		#region Properties
		public float A
		{
			get{return _a;}
			set{_a = value;}
		}
		public float B
		{
			get{return _b;}
			set{_b = value;}
		}
		public float C
		{
			get{return _c;}
			set{_c = value;}
		}
		public float D
		{
			get{return _d;}
			set{_d = value;}
		}

		public Vector3D Normal
		{
			// Built fresh from A, B and C on each read; it is not normalized.
			get{return new Vector3D(_a,_b,_c);}
		}


		public Point3D PointOnPlane
		{
			get
			{
				return _pointOnPlane;
			}

			set
			{
				_pointOnPlane=value;
				// With normal (0, 0, 1) and point (0, 0, 2), D is -2, which gives z - 2 = 0.
				_d=-(_pointOnPlane.X*_a+_pointOnPlane.Y*_b+_pointOnPlane.Z*_c);
			}
		}

		public override string ToString()
		{
			return string.Format("{0} {1}",_pointOnPlane.ToString(), Normal.ToString());
		}
		#endregion Properties
	}
}
