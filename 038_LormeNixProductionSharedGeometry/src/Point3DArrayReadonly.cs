using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// Collection of Point3D Objects
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("(Count={Count})")]
    public class Point3DArrayReadonly : ICollection, IEnumerable<Point3D>
    {
        /// <summary>
        /// Not serialized; once ordinates has packed it into fps it is set to null, so only fps
        /// needs to survive serialization.
        /// </summary>
        [NonSerialized] private Point3D[] oldPoints;

        /// <summary>
        /// Four floats per point: X, Y, Z and a fourth value, so point i starts at i * 4.
        /// </summary>
        private float[] fps;

        private float[] ordinates
        {
            get
            {
                // Packing happens only the first time ordinates is read while fps is still null;
                // after that oldPoints is dropped.
                if (fps == null && oldPoints != null)
                {
                    fps = new float[oldPoints.Length * 4];

                    for (int t = 0; t < oldPoints.Length; t++)
                        SetIndexFromPoint3D(t, oldPoints[t]);

                    this.oldPoints = null; // free up memory when done
                }

                return fps;
            }

            set { fps = value; }
        }


        /// <summary>
        /// Return the number of items in the collection
        /// </summary>
        public int Count
        {
            // Reads fps directly, so it throws if fps is still null and the lazy packing in
            // ordinates has not run yet.
            get { return fps.Length / 4; }
        }

        /// <summary>
        /// Create a collection of points containing a given number of points
        /// </summary>
        public Point3DArrayReadonly(int numPoints)
        {
            // Four slots per point, for example 10 points give 40 floats, all zero until set.
            this.ordinates = new float[numPoints * 4];
        }

        /// <summary>
        /// Create an array of Points from an exisiting array
        /// </summary>
        public Point3DArrayReadonly(Point3DArray array) : this(array.Count) 
        {
            for (int i = 0; i < array.Count; i++)
                SetIndexFromPoint3D(i, array[i]);
        }

        /// <summary>
        /// Create an array of points from a structure of points (point3dpoints)
        /// </summary>
        /// <param name="points">The points used to create the array</param>
        public Point3DArrayReadonly(IEnumerable<Point3D> points) : this(points.Count())
        {
            // The sequence is enumerated twice, once by Count() in the chained constructor and
            // once here, so it must yield the same points both times.
            int i = 0;
            foreach(var point in points)
            {
                SetIndexFromPoint3D(i, point);
                ++i;
            }
        }
        /// <summary>
        /// Create a Point3DArray as a deep copy of an existing collection
        /// </summary>
        public Point3DArrayReadonly(Point3DArrayReadonly array)
        {
            ordinates = new float[array.ordinates.Length];
            array.ordinates.CopyTo(ordinates, 0);
        }

        /// <summary>
        /// Index operator
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Point3D this[int index] 
        {
            get 
            {
                // Out-of-range indexes give null instead of throwing, and each read builds a new
                // Point3D, so changing the result does not change the array.
                if (index < 0 || index>=Count)
                    return null;

                int s = index * 4;
                return new Point3D(ordinates[s],
                                      ordinates[s + 1],
                                      ordinates[s + 2],
                                      ordinates[s + 3]);
            }

            set { SetIndexFromPoint3D(index, value); }
        }

        /// <summary>
        /// Set an index of the array from a point
        /// </summary>
        public void SetIndexFromPoint3D(int index, Point3D  pt)
        {
            // Writes fps directly, so it needs fps already allocated; the fourth slot always gets
            // Tolerance.Distance, not a value from pt.
            int s = index * 4;
            fps[s]     = pt.X;
            fps[s + 1] = pt.Y;
            fps[s + 2] = pt.Z;
            fps[s+3]    = Tolerance.Distance;
        }

        private class Point3DArrayReadonlyEnumerator : IEnumerator
        {
            private Point3DArrayReadonly collection;
            private int iC;

            public Point3DArrayReadonlyEnumerator(Point3DArrayReadonly col)
            {
                this.collection = col;
                Reset();
            }
            #region IEnumerator Members

            public void Reset()
            {
                iC = -1;
            }

            public object Current
            {
                get
                {
                    // Returns null before the first MoveNext and after the end, not an exception.
                    return (iC > -1 && iC < collection.Count) ? collection[iC]
                                                            : null;
                }
            }

            public bool MoveNext()
            {
                // Count is read on every step, so the enumerator follows whatever Count returns at
                // that moment.
                if (iC < (collection.Count - 1))
                {
                    ++iC;
                    return true;
                }
                return false;
            }
            #endregion
        }

        #region ICollection Members

        public bool IsSynchronized
        {
            get { return fps.IsSynchronized; }
        }

        public void CopyTo(Array array, int index)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Each element is a fresh Point3D from the indexer, and the target array has to
                // hold Count slots starting at index.
                array.SetValue(this[i], index + i);
            }
        }

        public object SyncRoot
        {
            get { return fps.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return new Point3DArrayReadonlyEnumerator(this);
        }

        /// <summary>
        /// Calculate the convex hull of the user shape
        /// </summary>
        /// <param name="tol">The tolerance to be used in the process</param>
        /// <returns>Array of points defining the convex hull</returns>
        public FPointArray ConvexHull(float tol, bool useInteger = false)
        {
            FPointArray hullPts = new FPointArray();
            // An empty array returns an empty hull without calling FPointArray.ConvexHull.
            if (this.Count > 0)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    // The hull is computed in 2D, so Z plays no part in it.
                    FPoint p = this[i].Point2D();
                    hullPts.Add(p);
                }
                return FPointArray.ConvexHull(hullPts, tol, useInteger);
            }
            return hullPts;
        }

        /// <summary>
        /// Calculate the centroid
        /// </summary>
        public Point3D Centroid()
        {
            int nc = this.Count;
            if (nc > 0)
            {
                // The sums use float, so large coordinates or many points lose precision; for
                // example (0,0,0) and (2,4,6) give (1,2,3).
                float sX = 0f, sY = 0f, sZ = 0f;

                foreach (Point3D pt in this)
                {
                    sX += pt.X;
                    sY += pt.Y;
                    sZ += pt.Z;
                }

                return new Point3D(sX / nc, sY / nc, sZ / nc);
            }
            // Null, not the origin, when there are no points.
            return (null);
        }

        /// <summary>
        /// Get the minimum z value of any point
        /// </summary>
        public float Zmin()
        {
            // An empty array gives float.MaxValue, so callers must check Count before using the
            // result.
            var z = float.MaxValue;

            foreach (var pt in this)
                z = Math.Min( ((Point3D)pt).Z, z);

            return z;
        }

        /// <summary>
        /// Get the maximum z value of any point
        /// </summary>
        public float Zmax()
        {
            // An empty array gives float.MinValue.
            var z = float.MinValue;

            foreach (var pt in this)
                z = Math.Max(((Point3D)pt).Z, z);

            return z;
        }


        #endregion

        #region IEnumerable<Point3D> Members

        System.Collections.Generic.IEnumerator<Point3D> System.Collections.Generic.IEnumerable<Point3D>.GetEnumerator()
        {
            // Goes through the non-generic enumerator, so the same null-at-end rules apply.
            var en = this.GetEnumerator();

            while (en.MoveNext())
            {
                yield return (Point3D)en.Current;
            }

        }

        #endregion
    }
}
