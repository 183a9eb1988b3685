/*
 * Holds four float values, A to D, and a Point3D.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class Plane
	{
		public System.Nullable<float> A
		{
			get;
			set;
		}

		public System.Nullable<float> B
		{
			get;
			set;
		}

		public System.Nullable<float> C
		{
			get;
			set;
		}

		public System.Nullable<float> D
		{
			get;
			set;
		}

		public Point3D Point
		{
			get;
			set;
		}

		public Plane()
		{
		}

		/// <summary>
		/// Takes non-nullable floats and wraps each in Nullable, so this constructor always sets A
		/// to D. The parameterless constructor leaves all four null.
		/// </summary>
		public Plane(float a, float b, float c, float d, Point3D point)
		{
			this.A = new System.Nullable<float>(a);
			this.B = new System.Nullable<float>(b);
			this.C = new System.Nullable<float>(c);
			this.D = new System.Nullable<float>(d);
			this.Point = point;
		}
	}
}
