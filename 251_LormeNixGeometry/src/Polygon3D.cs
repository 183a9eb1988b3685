using System.Collections.Generic;
using System;
 
namespace LormeNix.Geometry
{
    /// <summary>
    /// Class inherits List(Point3D) to create a Polygon3D
    /// </summary>
    [Serializable()]
    public sealed class Polygon3D : List<Point3D>
    {
        public Polygon3D() { }
		public Polygon3D(IEnumerable<Point3D> enumerable) : base(enumerable) { }
		public Polygon3D(int capacity) : base(capacity) { }
 
		/// <summary>
		/// Add points to this polygon.
		/// </summary>
		/// <param name="points">Array of Point3D values to be added to this polygon.</param>
		/// <remarks>
		/// This will add the 3D points to the end of the underlying List&lt;Point3D&gt;. No angular ordering is implied.
		/// </remarks>
		public void AddPoints(params Point3D[] points)
		{
			foreach (Point3D point in points)
			{
                this.Add(point);
			}
		}
 
		/// <summary>
		/// Transforms this polygon by the specified 3D transformation matrix.
		/// </summary>
		/// <param name="transform">A transformation matrix that defines the transformation to apply.</param>
		public void TransformBy(TransformationMatrix transform)
        {
            if (transform == null) throw new ArgumentNullException("transform");
 
			for (int Index = 0; Index < this.Count; ++Index)
            {
                // The point is written back so that the change lands in the list even when Point3D
                // is a value type.
                Point3D point = this[Index];
                point.TransformBy(transform);
                this[Index] = point;
            }
        }
 
		/// <summary>
		/// Translates the polygon by the specified 3D vector.
		/// </summary>
		/// <param name="translate">The translation vector.</param>
		public void TranslateBy(Vector3D translate)
        {
			for (int Index = 0; Index < this.Count; ++Index)
            {
                Point3D point = this[Index];
                point += translate;
                this[Index] = point;
            }
        }
 
		///<summary>Copy polygon.</summary>
		///<param name="copyPoint3DCollection">Polygon3D to copy.</param>
		///<remarks>
		///   This method is a deep copy. Meaning the polygon is cleared and a new copy
		///   of the specified polygon's data is pushed into it.
		///</remarks>
		public void Copy(Polygon3D copyPoint3DCollection)
        {
            // A null source leaves this polygon unchanged rather than clearing it.
            if (copyPoint3DCollection == null) return;
			this.Clear();
            // Iterate through Point3D's and add a copy of
            // each to the polygon.
            foreach (Point3D point in copyPoint3DCollection)
            {
				// Each point is rebuilt through the Point3D copy constructor rather than added by
				// reference.
				Add(new Point3D(point));
			}
		}
    }
}
