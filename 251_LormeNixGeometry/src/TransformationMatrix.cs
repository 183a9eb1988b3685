using System;
 
namespace LormeNix.Geometry
{
    ///<summary>Represents a transformation defined by a four by four matrix.</summary>
    ///<remarks>
    /// <para>
    ///  The transformation matrix is used as argument to the <see cref="LormeNix.Geometry.Point2D.TransformBy" /> and 
    ///  <see cref="LormeNix.Geometry.Point3D.TransformBy" /> methods.
    ///  The matrix is used to transfer points, lines, and geometry data structures defined in one coordinate
    ///  system into a new coordinate system.
    ///</para>
    ///<para>
    ///  Matrix multiplication assumes that points are <c>4 x 1</c> and the first three elements are the cartesian
    ///  components of the point.  The fourth element is a scale factor and normally has a value of one.
    ///</para>
    ///<para>
    /// There are, however, two uses for the fourth element.  A translational transformation occurs when the 
    /// first three elements are zero and the fourth element identifies the amount of the translation.
    /// Conversely, a rotational transformation is assumed when elements number four and sixteen are both
    /// zero.  This implies that the translational elements of the transformation matrix are elements zero 
    /// through two in numbers four through twelve.
    ///</para>
    ///<para>
    /// This constructor creates a four by four transformation matrix and initializes if to the unitary transformation
    /// (i.e. A[i,j] = 1.0 when i==j, otherwise 0.0 ).
    ///</para>
    ///</remarks>
    [Serializable()]
    public sealed class TransformationMatrix
    {
        /// <summary>
        /// Stored as [row, column]. Columns 0 to 2 hold the axis directions and column 3 holds the
        /// origin.
        /// </summary>
        private float[,] Matrix;
 
        /// <summary>Constructor to initialize this matrix as a unity transform matrix.</summary>
        /// <remarks>
        /// <para>This constructor creates a new matrix and initializes it to unitary form (1 along diagonal; 0 otherwise).</para>
        /// </remarks>
        public TransformationMatrix()
        {
            // Instantiate new 4x4 floating-point matrix.
            Matrix = new float[4, 4];
 
            // Initialize matrix to unity matrix (1's) along diagonal.
            for (int index = 0; index < 4; index++)
            {
                // The identity matrix: the diagonal is 1 and every other element keeps its default
                // 0.
                this.Matrix[index, index] = 1.0F;
            }
        }
 
        ///<summary>Constructor that copies a transformation matrix.</summary>
        ///<param name="copyMatrix">TransformationMatrix to be copied into this one.</param>
        ///<remarks>This constructor copies a matrix and copies all members in <c>O(n<sup>2</sup>)</c> time.</remarks>
        public TransformationMatrix(TransformationMatrix copyMatrix)
        {
            if (copyMatrix == null) throw new ArgumentNullException("copyMatrix");
 
            // Instantiate new 4x4 floating-point matrix.
            Matrix = new float[4, 4];
 
            // Copy contents of matrix to our instantiation.
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    // Reading goes through the public indexer, which checks bounds on every
                    // access.
                    this.Matrix[row, column] = copyMatrix[row, column];
                }
            }
        }
 
        ///<overloads>This constructor creates a new transformation matrix and allows direct initialization.</overloads>
        ///<summary>Constructor that fills transformation matrix by specifying all sixteen elements of a four by four matrix.</summary>
        ///<param name="data">
        ///<para>A one dimensional array of length 16 of type <c style="float"> float </c> which contains the matrix data</para>
        ///<para>See the remarks in the above document to understand
        ///the meaning of the components in the matrix</para>
        ///</param>
        ///<exception cref="ArgumentNullException">The data array may not be null.</exception>
        ///<exception cref="ArgumentOutOfRangeException">The data array must have exactly sixteen members.</exception>
        ///<remarks>This constructor initializes a new transformation matrix by copying the contents of the parameter.</remarks>
        public TransformationMatrix(float[] data)
        {
            // The data is row-major: element [row, column] comes from data[4 * row + column], so
            // data[3], data[7] and data[11] are the origin.
            if (data == null) throw new ArgumentNullException("data");
 
            // One dimensional arrays must have sixteen values to initialize a matrix. Therefore exception.
            if (data.Length != 16) throw new ArgumentOutOfRangeException("data", Resource.DataLength);
 
            // Instantiate matrix with respective data.
            Matrix = new float[,]
			{
				{data[ 0],  data[ 1],  data[ 2],  data[ 3]},
				{data[ 4],  data[ 5],  data[ 6],  data[ 7]},
				{data[ 8],  data[ 9],  data[10],  data[11]},
				{data[12],  data[13],  data[14],  data[15]}
			};
        }
 
        ///<summary>Constructor that creates a transformation matrix using specific values for the origin and directions.</summary>
        ///<param name="origin">Set the origin point of the source co-ordinate system in the destination co-ordinate system.</param>
        ///<param name="xDir">Set the direction of the x axis of the source co-ordinate system into the destination co-ordinate system.</param>
        ///<param name="yDir">Set the direction of the y axis of the source co-ordinate system into the destination co-ordinate system.</param>
        ///<param name="zDir">Set the direction of the z axis of the source co-ordinate system into the destination co-ordinate system.</param>
        ///<remarks>This constructor initializes a new transformation matrix by using the four parameters.</remarks>
        public TransformationMatrix(Point3D origin, Vector3D xDir, Vector3D yDir, Vector3D zDir)
            : this()
        {
            // Copy parameter values into this matrix.
            this.Origin = origin;
            // The setters write disjoint cells, so their order does not matter. Row 3 stays 0, 0,
            // 0, 1 from the default constructor.
            this.Xdir = xDir;
            this.Ydir = yDir;
            this.Zdir = zDir;
        }
 
        ///<summary>The definition of direction of the x axis of the source co-ordinate system into the destination co-ordinate system.</summary>
        ///<remarks>Values are denoted of the format ( Matrix[0,0], Matrix[1,0], Matrix[2,0] ).</remarks>
        ///<value>A value of type <see cref="LormeNix.Geometry.Vector3D"/>.</value>
        public Vector3D Xdir
        {
            // The axis is read down a column, not along a row.
            get { return new Vector3D(this.Matrix[0, 0], this.Matrix[1, 0], this.Matrix[2, 0]); }
            set
            {
                Matrix[0, 0] = value.X;
                Matrix[1, 0] = value.Y;
                Matrix[2, 0] = value.Z;
            }
        }
 
        ///<summary>The definition of direction of the y axis of the source co-ordinate system into the destination co-ordinate system.</summary>
        ///<remarks>Values are denoted of the format ( Matrix[0,1], Matrix[1,1], Matrix[2,1] ).</remarks>
        ///<value>A value of type <see cref="LormeNix.Geometry.Vector3D"/>.</value>
        public Vector3D Ydir
        {
            get { return new Vector3D(this.Matrix[0, 1], this.Matrix[1, 1], this.Matrix[2, 1]); }
            set
            {
                Matrix[0, 1] = value.X;
                Matrix[1, 1] = value.Y;
                Matrix[2, 1] = value.Z;
            }
        }
 
        ///<summary>The definition of direction of the z axis of the source co-ordinate system into the destination co-ordinate system.</summary>
        ///<remarks>Values are denoted of the format ( Matrix[0,2], Matrix[1,2], Matrix[2,2] ).</remarks>
        ///<value>A value of type <see cref="LormeNix.Geometry.Vector3D"/>.</value>
        public Vector3D Zdir
        {
            get { return new Vector3D(this.Matrix[0, 2], this.Matrix[1, 2], this.Matrix[2, 2]); }
            set
            {
                Matrix[0, 2] = value.X;
                Matrix[1, 2] = value.Y;
                Matrix[2, 2] = value.Z;
            }
        }
 
        ///<summary>The definition of the origin of the source co-ordinate system into the destination co-ordinate system.</summary>
        ///<remarks>Values are denoted of the format ( Matrix[0,3], Matrix[1,3], Matrix[2,3] ).</remarks>
        ///<value>A value of type <see cref="LormeNix.Geometry.Point3D"/>.</value>
        public Point3D Origin
        {
            get { return new Point3D(this.Matrix[0, 3], this.Matrix[1, 3], this.Matrix[2, 3]); }
            set
            {
                Matrix[0, 3] = value.X;
                Matrix[1, 3] = value.Y;
                Matrix[2, 3] = value.Z;
            }
        }
 
        /// <summary>Returns the formatted string.</summary>
        public override string ToString()
        {
            // Prints the 12 values of rows 0 to 2 column by column (X axis, Y axis, Z axis,
            // origin). Row 3 is left out, and the output depends on the current culture.
            return string.Format("{{{0},{1},{2}}},{{{3},{4},{5}}},{{{6},{7},{8}}},{{{9},{10},{11}}}", 
				this.Matrix[0,0].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[1,0].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[2,0].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[0,1].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[1,1].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[2,1].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[0,2].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[1,2].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[2,2].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[0,3].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[1,3].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat), 
				this.Matrix[2,3].ToString(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat)); 
		}
 
        ///<summary>Gets a unique integer representing the value of this TransformationMatrix object.</summary>
        /// <returns>A signed integer representing the hash code of a TransformationMatrix.</returns>
        public override int GetHashCode()
        {
            // Only rows 0 to 2 feed the hash, so matrices that differ only in row 3 hash equal.
            // The sum is converted to float before hashing.
            System.Single hashTotal = this.Origin.GetHashCode() + this.Xdir.GetHashCode() + this.Ydir.GetHashCode() + this.Zdir.GetHashCode();
            return hashTotal.GetHashCode();
        }
 
        ///<summary>The indexer of the items in this matrix.</summary>
        ///<param name="row">The zero-based row of the requested item.</param>
        ///<param name="column">The zero-based column of the requested item.</param>
        ///<exception cref="ArgumentOutOfRangeException">TransformationMatrix row and column indexers must be in the range [0,3].</exception>
        public float this[int row, int column]
        {
            get
            {
                // Both indices must lie in [0, 3]; anything else throws
                // ArgumentOutOfRangeException.
                if (row < 0 || row > 3) throw new ArgumentOutOfRangeException("row", Resource.RowOutOfRange);
                if (column < 0 || column > 3) throw new ArgumentOutOfRangeException("column", Resource.ColumnOutOfRange);
                return Matrix[row, column];
            }
            set
            {
                if (row < 0 || row > 3) throw new ArgumentOutOfRangeException("row", Resource.RowOutOfRange);
                if (column < 0 || column > 3) throw new ArgumentOutOfRangeException("column", Resource.ColumnOutOfRange);
                Matrix[row, column] = value;
            }
        }
    }
}
