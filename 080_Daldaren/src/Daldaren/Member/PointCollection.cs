using System;
using System.Collections;
using System.Runtime.Serialization;
using LormeNix.Persistence.Utilities;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Member
{
    /// <summary>
    /// PointCollection is the internal format for a list of vertices. This could
    /// be for a linear member(s), or the set of points representing a non-rectangular
    /// hip / valley, or eaveplate.
    /// </summary>
    [Serializable]
    public class PointCollection : IPersist, ISerializable, ISpecializedUndoRedoMemento
    {
        //Class data
        private float[,] points; //array of vertices (vertices x 3)
        private int      verticeCount; //size of the array used
        private const int incrementBy = 1; //amount that the point collection will be increased by when more space is needed

        #region Implementation of ISpecializedUndoRedoMemento

        /// <summary>
        /// The snapshot holds a copy of the array, so later edits to this collection leave the
        /// saved state unchanged. Only the first verticeCount rows are meaningful; spare capacity
        /// rows are copied as well.
        /// </summary>
        public UndoRedoMemento GetData()
        {
            // NOTE: the 'true' as the second param requests that this Memento be "cloned"
            // when the SetData is invoked.
            return new UndoRedoMemento(new object[] {points.Clone(), verticeCount}, true);
        }

        public void SetData(UndoRedoMemento memento)
        {
            // The array in the memento is used directly, not copied. The snapshot must hold
            // exactly two entries, the array first and the count second, or these casts throw.
            points = (float[,]) ((object[]) memento.StateData)[0];
            verticeCount = (int) ((object[]) memento.StateData)[1];
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Default constructor
        /// </summary>
        public PointCollection()
        {
            // Starts with room for 8 points but Count 0, so Count is what is filled, not what is
            // allocated.
            points = new float[8, 3];
        }

        /// <summary>
        /// Constructor accepting a preset array size
        /// </summary>
        /// <param name="size">size of array desired</param>
        public PointCollection(int size)
        {
            // A negative size throws OverflowException. A size of 0 is allowed, and the first Add
            // then grows the array to one row.
            points = new float[size, 3];
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">PointCollection to copy from</param>
        public PointCollection(PointCollection source)
        {
            // The capacity is trimmed to the source's Count, so the source's spare capacity is not
            // carried over.
            points = new float[source.Count, 3];

            for (int i = 0; i < source.Count; i++)
            {
                SetVertex(i,
                          source.GetX(i),
                          source.GetY(i),
                          source.GetZ(i));
            }
            // Count is set after the copy, because SetVertex never changes it.
            verticeCount = source.Count;
        }

        /// <summary>
        /// So we can add points in ArrayList
        /// </summary>
        /// <param name="point3DArray">ArrayList of Daldaren.Geometry.Point3D</param>
        public PointCollection(ArrayList point3DArray)
        {
            // The array is sized exactly for the list, and Add then fills it from Count 0 without
            // growing.
            points = new float[point3DArray.Count, 3];
            Add(point3DArray);
        }

        /// <summary>
        /// So we can add points in a Point3DArray
        /// </summary>
        /// <param name="point3DArray">Daldaren.Geometry.Point3DAray</param>
        public PointCollection(Point3DArray point3DArray)
        {
            points = new float[point3DArray.Count, 3];
            for (int i = 0; i < point3DArray.Count; i++)
                SetVertex(i, point3DArray[i].X, point3DArray[i].Y, point3DArray[i].Z);
            // Count is set last because SetVertex leaves it unchanged.
            verticeCount = point3DArray.Count;
        }

        /// <summary>
        /// PointCollectin constructor
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        private PointCollection(SerializationInfo info, StreamingContext context)
        {
            // All fields are filled by the shared helper, so the field initial state here depends
            // entirely on it.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// ISerializable implmentation for serializing to stream
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Add a vertex to the data storage
        /// </summary>
        /// <param name="x">the x coordinate to add</param>
        /// <param name="y">the y coordinate to add</param>
        /// <param name="z">the z coordinate to add</param>
        public void Add(float x, float y, float z)
        {
            // Capacity and Count are separate. Once the array is full it grows by one row per
            // call, so n appends past capacity do n copies. Example: capacity 8 with 8 points
            // becomes capacity 9.
            if (this.verticeCount >= this.points.GetLength(0))
            {
                float[,] tmpPoints = new float[this.Count + 1, 3];
                for (int i = 0; i < this.Count; i++)
                {
                    tmpPoints[i, 0] = this.points[i, 0];
                    tmpPoints[i, 1] = this.points[i, 1];
                    tmpPoints[i, 2] = this.points[i, 2];
                }
                this.points = tmpPoints;
            }

            // The post-increment writes at the old count and then makes the new point part of
            // Count.
            this.SetVertex(verticeCount++, x, y, z);
        }

        /// <summary>
        /// Begin adding vertices from a given ArrayList
        /// </summary>
        /// <param name="point3DArray">ArrayList of Daldaren.Geometry.Point3D</param>
        public void Add(ArrayList point3DArray)
        {
            // The array grows to exactly the needed total, not beyond, so the next single Add will
            // grow it again.
            int total = verticeCount + point3DArray.Count;

            // if not enough space then must repopulate
            if (total > points.GetLength(0))
            {
                float[,] tmpPoints = new float[total, 3];

                for (int i = 0; i < verticeCount; i++)
                {
                    tmpPoints[i, 0] = points[i, 0];
                    tmpPoints[i, 1] = points[i, 1];
                    tmpPoints[i, 2] = points[i, 2];
                }
                points = tmpPoints;
            }

            // add the points
            foreach (Point3D point in point3DArray)
            {
                points[verticeCount, 0] = point.X;
                points[verticeCount, 1] = point.Y;
                points[verticeCount, 2] = point.Z;
                verticeCount++;
            }
        }

        /// <summary>
        /// Reset the points collection
        /// </summary>
        public void Clear()
        {
            // Clearing also drops any grown capacity back to 8 rows rather than keeping the old
            // array.
            points = new float[8, 3];
            verticeCount = 0;
        }

        /// <summary>
        /// Set an (x,y,z) vertex combination from given values
        /// </summary>
        /// <param name="index">index of vertex(es) being modified</param>
        /// <param name="x">new x value</param>
        /// <param name="y">new y value</param>
        /// <param name="z">new z value </param>
        public void SetVertex(int index, float x, float y, float z)
        {
            // Only the indexed row is written and Count is never changed. An index at or beyond
            // Count but below capacity is accepted, but that point is not counted by Count,
            // extents or conversion. An index beyond capacity throws IndexOutOfRangeException.
            SetX(index, x);
            SetY(index, y);
            SetZ(index, z);
        }

        /// <summary>
        /// Sets the value of the x value at the given index
        /// </summary>
        /// <param name="index">index of x vertex to receive new value</param>
        /// <param name="newValue">new value for vertex</param>
        public void SetX(int index, float newValue)
        {
            this.points[index, 0] = newValue;
        }

        /// <summary>
        /// Returns the x vertex at the given index.
        /// </summary>
        /// <param name="index">index to retrieve</param>
        /// <returns></returns>
        public float GetX(int index)
        {
            return this.points[index, 0];
        }

        /// <summary>
        /// Sets the value of the y vertex at the given index.
        /// </summary>
        /// <param name="index">index to receive new vertex</param>
        /// <param name="newValue">new vertex</param>
        public void SetY(int index, float newValue)
        {
            this.points[index, 1] = newValue;
        }

        /// <summary>
        /// Gets the value of the y vertex at the given index.
        /// </summary>
        /// <param name="index">index of the vertex</param>
        /// <returns>y vertex at supplied index</returns>
        public float GetY(int index)
        {
            return this.points[index, 1];
        }

        /// <summary>
        /// Sets the value of the z vertex at the given index.
        /// </summary>
        /// <param name="index">index of the vertex to receive new vertex</param>
        /// <param name="newValue">new vertex</param>
        public void SetZ(int index, float newValue)
        {
            this.points[index, 2] = newValue;
        }

        /// <summary>
        /// Returns the z vertex at the given index.
        /// </summary>
        /// <param name="index">index of the vertex</param>
        /// <returns>z vertex at the supplied index</returns>
        public float GetZ(int index)
        {
            return this.points[index, 2];
        }

        /// <summary>
        /// Retrieves the point at the desired index
        /// </summary>
        /// <param name="index">desired point</param>
        /// <returns>Daldaren.Geometry.Point3D at given index</returns>
        public Point3D ExtractPoint(int index)
        {
            return new Point3D(this.points[index, 0],
                               this.points[index, 1],
                               this.points[index, 2]);
        }

        /// <summary>
        /// Retrieves the entirety of the point collection as a Point3DArray
        /// </summary>
        /// <returns>Daldaren.Geometry.Point3DArray containing all points from this collection</returns>
        public Point3DArray ConvertToPoint3DArray()
        {
            Point3DArray rtnArray = new Point3DArray();

            // Only the first Count rows are converted; spare capacity is left out.
            for (int i = 0; i < this.Count; i++)
                rtnArray.Add(new Point3D(this.points[i, 0], this.points[i, 1], this.points[i, 2]));

            return rtnArray;
        }

        /// <summary>
        /// Gets the total count in this collection.
        /// </summary>
        public int Count
        {
            get { return this.verticeCount; }
        }

        /// <summary>
        /// Rigid translation operation
        /// </summary>
        /// <param name="index">point to translate</param>
        /// <param name="u">X translation distance</param>
        /// <param name="v">Y translation distance</param>
        /// <param name="w">Z translation distance</param>
        /// <returns>true on complete</returns>
        public bool Translate(int index, float u, float v, float w)
        {
            // Works on any index within capacity, whether or not it is counted, and always returns
            // true.
            points[index, 0] += u;
            points[index, 1] += v;
            points[index, 2] += w;
            return true;
        }

        /// <summary>
        /// Rigid rotation about the X axis
        /// </summary>
        /// <param name="index">point to rotate</param>
        /// <param name="cos">cosine factor</param>
        /// <param name="sine">sine factor</param>
        public void RotateX(int index,
                            float cos,
                            float sine)
        {
            // The coordinates are copied first because each result row reads all three old values.
            // Writing into points during the loop would feed updated values into later rows.
            float[] pnt = new float[] {points[index, 0], points[index, 1], points[index, 2]};

            // build out a 3x3 rotation matrix
            float[,] rot = new float[,]
            {
                {1.0f, 0.0f, 0.0f},
                {0.0f, cos, -sine},
                {0.0f, sine, cos}
            };

            // multiply out the new coordinates
            float[] res = new float[3];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    // Result equals matrix times the column vector (x, y, z); res starts at zero
                    // because new float arrays are zero-filled.
                    res[r] += pnt[c] * rot[r, c];
                }
            }
            points[index, 0] = res[0];
            points[index, 1] = res[1];
            points[index, 2] = res[2];
        }

        /// <summary>
        /// Rigid rotation about the Y axis
        /// </summary>
        /// <param name="index">point to rotate</param>
        /// <param name="cos">cosine factor</param>
        /// <param name="sine">sine factor</param>
        public void RotateY(int index,
                            float cos,
                            float sine)
        {
            // Same copy-before-write rule as RotateX. Here cos 0 and sine 1 turn (0,0,1) into
            // (1,0,0).
            float[] pnt = new float[] {points[index, 0], points[index, 1], points[index, 2]};

            // build out a 3x3 rotation matrix
            float[,] rot = new float[,]
            {
                {cos, 0.0f, sine},
                {0.0f, 1.0f, 0.0f},
                {-sine, 0.0f, cos}
            };

            // multiply out the new coordinates
            float[] res = new float[3];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    res[r] += pnt[c] * rot[r, c];
                }
            }
            points[index, 0] = res[0];
            points[index, 1] = res[1];
            points[index, 2] = res[2];
        }

        /// <summary>
        /// Rigid rotation about the Z axis
        /// </summary>
        /// <param name="index">point to rotate</param>
        /// <param name="cos">cosine factor</param>
        /// <param name="sine">sine factor</param>
        public void RotateZ(int index,
                            float cos,
                            float sine)
        {
            // Same copy-before-write rule as RotateX. Here cos 0 and sine 1 turn (1,0,0) into
            // (0,1,0).
            float[] pnt = new float[] {points[index, 0], points[index, 1], points[index, 2]};

            // build out a 3x3 rotation matrix
            float[,] rot = new float[,]
            {
                {cos, -sine, 0.0f},
                {sine, cos, 0.0f},
                {0.0f, 0.0f, 1.0f}
            };

            // multiply out the new coordinates
            float[] res = new float[3];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    res[r] += pnt[c] * rot[r, c];
                }
            }
            points[index, 0] = res[0];
            points[index, 1] = res[1];
            points[index, 2] = res[2];
        }

        /// <summary>
        /// Determine if a point in this collection is equal to another point
        /// within the given tolerance
        /// </summary>
        /// <param name="index">target point of this collection</param>
        /// <param name="comparisonPoint">point to compare with</param>
        /// <param name="tolerance">comparison tolerance</param>
        /// <returns>
        /// true
        /// false : if difference between points x, y, or z exceeds tolerance
        /// </returns>
        public bool IsPointEqual(int index,
                                 Point3D comparisonPoint,
                                 float tolerance)
        {
            // Each axis is checked separately with a strict less-than, so a tolerance of zero or
            // below always gives false. The comparison point is narrowed to float before
            // subtracting.
            return ( Math.Abs(points[index, 0] - (float)comparisonPoint.X) < tolerance &&
                     Math.Abs(points[index, 1] - (float)comparisonPoint.Y) < tolerance &&
                     Math.Abs(points[index, 2] - (float)comparisonPoint.Z) < tolerance );
        }

        /// <summary>
        /// Moves the point fDist along the direction only, whatever the vector's length. Example:
        /// direction (3,0,4) and fDist 2 move the point by (1.2, 0, 1.6). A negative fDist moves it
        /// the opposite way.
        /// </summary>
        public void Move(int index, Vector3D vectDir, float fDist)
        {
            // Normalise is called on the vector that was passed in.
            vectDir.Normalise();

            points[index, 0] += vectDir.A * fDist;
            points[index, 1] += vectDir.B * fDist;
            points[index, 2] += vectDir.C * fDist;
        }

        #endregion

        #region Private member functions

        /// <summary>
        /// This function will find the max value of all points along the given axis
        /// </summary>
        /// <param name="axis">axis to check (0 == x; 1 == y; 2 == z)</param>
        /// <returns>maximum value</returns>
        private float Max(int axis)
        {
            // With an empty collection the loop never runs and this start value is returned, so
            // MaxX/MaxY/MaxZ give Single.MinValue when there are no points.
            float rtnVal = Single.MinValue; //arbitrary min

            // Only counted points are scanned, so leftover capacity rows never affect the extent.
            for (int i = 0; i < this.Count; i++)
            {
                if (this.points[i, axis] > rtnVal)
                    rtnVal = points[i, axis];
            }

            return rtnVal;
        }

        /// <summary>
        /// Private method intended to find the minimum value associated with a given axis.
        ///
        /// The function will find the min value of all points along the given axis.
        /// </summary>
        /// <param name="axis">valid axis values are (0 == x; 1 == y; 2 == z)</param>
        /// <returns>minimum value associated with a given axis</returns>
        private float Min(int axis)
        {
            // With an empty collection this start value is returned, so MinX/MinY/MinZ give
            // Single.MaxValue when there are no points.
            float rtnVal = Single.MaxValue; //arbitrary max

            for (int i = 0; i < this.Count; i++)
            {
                if (this.points[i, axis] < rtnVal)
                    rtnVal = this.points[i, axis];
            }

            return rtnVal;
        }
        #endregion

        #region Accessors
        public float MaxX
        {
            get { return Max(0); }
        }

        public float MaxY
        {
            get { return Max(1); }
        }

        public float MaxZ
        {
            get { return Max(2); }
        }

        public float MinX
        {
            get { return Min(0); }
        }

        public float MinY
        {
            get { return Min(1); }
        }

        public float MinZ
        {
            get { return Min(2); }
        }
        #endregion
    }
}
