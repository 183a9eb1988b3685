using System;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Represents the value of a 4x4 matrix.
    /// </summary>
    public struct Matrix
    {
        /// <summary>
        /// Represents an empty matrix with all values set to 0.  This is a fixed-value.
        /// </summary>
        public static readonly Matrix Empty = new Matrix();

        /// <summary>
        /// Represents an identity matrix with diagonal (0, 5, 10, 15) set at 1.0f.  This is a fixed-value.
        /// </summary>
        public static readonly Matrix Identity = CreateIdentity();

        /// <summary>
        /// The value of the first row and first column.
        /// </summary>
        public float M11;
        /// <summary>
        /// The value of the second row and first column.
        /// </summary>
        public float M21;
        /// <summary>
        /// The value of the third row and first column.
        /// </summary>
        public float M31;
        /// <summary>
        /// The value of the fourth row and first column.
        /// </summary>
        public float M41;

        /// <summary>
        /// The value of the first row and second column.
        /// </summary>
        public float M12;
        /// <summary>
        /// The value of the second row and second column.
        /// </summary>
        public float M22;
        /// <summary>
        /// The value of the third row and second column.
        /// </summary>
        public float M32;
        /// <summary>
        /// The value of the fourth row and second column.
        /// </summary>
        public float M42;

        /// <summary>
        /// The value of the first row and third column.
        /// </summary>
        public float M13;
        /// <summary>
        /// The value of the second row and third column.
        /// </summary>
        public float M23;
        /// <summary>
        /// The value of the third row and third column.
        /// </summary>
        public float M33;
        /// <summary>
        /// The value of the fourth row and third column.
        /// </summary>
        public float M43;

        /// <summary>
        /// The value of the first row and fourth column.
        /// </summary>
        public float M14;
        /// <summary>
        /// The value of the second row and fourth column.
        /// </summary>
        public float M24;
        /// <summary>
        /// The value of the third row and fourth column.
        /// </summary>
        public float M34;
        /// <summary>
        /// The value of the fourth row and fourth column.
        /// </summary>
        public float M44;

        /// <summary>
        /// Creates a new instance of the Matrix structure.
        /// </summary>
        /// <param name="m11">Value for Row1, Column1 (0)</param>
        /// <param name="m21">Value for Row2, Column1 (1)</param>
        /// <param name="m31">Value for Row3, Column1 (2)</param>
        /// <param name="m41">Value for Row4, Column1 (3)</param>
        /// <param name="m12">Value for Row1, Column2 (4)</param>
        /// <param name="m22">Value for Row2, Column2 (5)</param>
        /// <param name="m32">Value for Row3, Column2 (6)</param>
        /// <param name="m42">Value for Row4, Column2 (7)</param>
        /// <param name="m13">Value for Row1, Column3 (8)</param>
        /// <param name="m23">Value for Row2, Column3 (9)</param>
        /// <param name="m33">Value for Row3, Column3 (10)</param>
        /// <param name="m43">Value for Row4, Column3 (11)</param>
        /// <param name="m14">Value for Row1, Column4 (12)</param>
        /// <param name="m24">Value for Row2, Column4 (13)</param>
        /// <param name="m34">Value for Row3, Column4 (14)</param>
        /// <param name="m44">Value for Row4, Column4 (15)</param>
        public Matrix(float m11, float m21, float m31, float m41, float m12, float m22, float m32, float m42, float m13, float m23, float m33, float m43, float m14, float m24, float m34, float m44)
        {
            // The parameters arrive with the first digit varying fastest (M11, M21, M31, M41, then
            // M12, ...), the same index order CreateRowMajor uses.
            this.M11 = m11;
            this.M21 = m21;
            this.M31 = m31;
            this.M41 = m41;
            this.M12 = m12;
            this.M22 = m22;
            this.M32 = m32;
            this.M42 = m42;
            this.M13 = m13;
            this.M23 = m23;
            this.M33 = m33;
            this.M43 = m43;
            this.M14 = m14;
            this.M24 = m24;
            this.M34 = m34;
            this.M44 = m44;
        }

        /// <summary>
        /// Creates a new instance of the Matrix structure.
        /// </summary>
        /// <param name="source">The Matrix instance from which to copy the values.</param>
        public Matrix(Matrix source)
        {
            this.M11 = source.M11;
            this.M21 = source.M21;
            this.M31 = source.M31;
            this.M41 = source.M41;
            this.M12 = source.M12;
            this.M22 = source.M22;
            this.M32 = source.M32;
            this.M42 = source.M42;
            this.M13 = source.M13;
            this.M23 = source.M23;
            this.M33 = source.M33;
            this.M43 = source.M43;
            this.M14 = source.M14;
            this.M24 = source.M24;
            this.M34 = source.M34;
            this.M44 = source.M44;
        }

        /// <summary>
        /// Tests whether this Matrix equals another Matrix value.
        /// </summary>
        /// <param name="source">The Matrix value to test this matrix against.</param>
        /// <returns><c>True</c> if this matrix equals <paramref name="source"/>; Otherwise, <c>false</c>.</returns>
        public bool Equals(Matrix source)
        {
            // This is an exact float comparison. A matrix that differs from another only by
            // rounding is unequal, and any NaN entry makes a matrix unequal even to itself.
            return this.M11 == source.M11 && this.M21 == source.M21 && this.M31 == source.M31 && this.M41 == source.M41
                && this.M12 == source.M12 && this.M22 == source.M22 && this.M32 == source.M32 && this.M42 == source.M42
                && this.M13 == source.M13 && this.M23 == source.M23 && this.M33 == source.M33 && this.M43 == source.M43
                && this.M14 == source.M14 && this.M24 == source.M24 && this.M34 == source.M34 && this.M44 == source.M44;
        }

        /// <summary>
        /// Initializes the values of this matrix to that of the default Identity of a 4x4 matrix.
        /// </summary>
        public void SetIdentity()
        {
            // Every entry is overwritten, so nothing from the previous contents survives.
            this.M11 = 1f;
            this.M21 = 0f;
            this.M31 = 0f;
            this.M41 = 0f;
            this.M12 = 0f;
            this.M22 = 1f;
            this.M32 = 0f;
            this.M42 = 0f;
            this.M13 = 0f;
            this.M23 = 0f;
            this.M33 = 1f;
            this.M43 = 0f;
            this.M14 = 0f;
            this.M24 = 0f;
            this.M34 = 0f;
            this.M44 = 1f;
        }

        /// <summary>
        /// Gets a value indicating whether this value equals an identity matrix.
        /// </summary>
        public bool IsIdentity
        {
            // This requires an exact match. A product that should be identity but carries rounding
            // error reports false.
            get { return this.Equals(Matrix.Identity); }
        }
        
        /// <summary>
        /// Gets a value indicating whether this value is an empty matrix.
        /// </summary>
        public bool IsEmpty
        {
            // This is true only when all sixteen entries are zero, as in default(Matrix).
            get { return this.Equals(Empty); }
        }

        /// <summary>
        /// Retrieves the raw matrix values in "column-major" layout - used for DirectX devices/applications.
        /// </summary>
        /// <param name="elements">An array to receive the element values.</param>
        /// <remarks>The passed array must be of at least size 16.</remarks>
        public void GetElements_D3D(ref float[] elements)
        {
            // This writes the fields in first-digit-major order (M11, M12, M13, M14, M21, ...),
            // the transpose of the constructor's parameter order. CreateColumnMajor reads this
            // order back unchanged. The array must hold at least 16 entries, or indexing throws.
            elements[0] = M11;
            elements[1] = M12;
            elements[2] = M13;
            elements[3] = M14;
            elements[4] = M21;
            elements[5] = M22;
            elements[6] = M23;
            elements[7] = M24;
            elements[8] = M31;
            elements[9] = M32;
            elements[10] = M33;
            elements[11] = M34;
            elements[12] = M41;
            elements[13] = M42;
            elements[14] = M43;
            elements[15] = M44;
        }

        /// <summary>
        /// Retrieves the raw matrix values in "column-major" layout - used for DirectX devices/applications.
        /// </summary>
        /// <returns>An array containing the matrix elements.</returns>
        public float[] GetElements_D3D()
        {
            // This uses the same order as the ref overload, so
            // CreateColumnMajor(GetElements_D3D()) equals this matrix.
            return new float[]
            {
                M11, M12, M13, M14,
                M21, M22, M23, M24,
                M31, M32, M33, M34,
                M41, M42, M43, M44
            };
        }

        /// <summary>
        /// Multiplies this matrix with another instance and stores the result in this matrix.
        /// </summary>
        /// <param name="source">The matrix to multiply with.</param>
        public void Multiply(Matrix source)
        {
            // Assigning to this replaces all sixteen fields at once, and Multiply works on copies
            // of both inputs. When this is called on a readonly field such as Identity, C# runs it
            // on a copy and the field keeps its value.
            this = Matrix.Multiply(this, source);
        }

        /// <summary>
        /// Appends a translation by the given amount to this matrix.
        /// </summary>
        /// <param name="x">The amount to translate on the x-axis.</param>
        /// <param name="y">The amount to translate on the y-axis.</param>
        /// <param name="z">The amount to translate on the z-axis.</param>
        public void Translate(float x, float y, float z)
        {
            // The new factor is passed as b to Multiply, so the order of calls matters. Scaling(2,
            // 2, 2) followed by Translate(1, 0, 0) leaves M41 at 2, not 1.
            this.Multiply(Matrix.Translation(x, y, z));
        }

        /// <summary>
        /// Appends a translation by the given amount to this matrix.
        /// </summary>
        /// <param name="vector">A Vector3 describing the amount to translate.</param>
        public void Translate(Vector3 vector)
        {
            this.Multiply(Matrix.Translation(vector));
        }

        /// <summary>
        /// Appends a scale by the given amount to this matrix.
        /// </summary>
        /// <param name="x">The amount to scale on the x-axis.</param>
        /// <param name="y">The amount to scale on the y-axis.</param>
        /// <param name="z">The amount to scale on the z-axis.</param>
        public void Scale(float x, float y, float z)
        {
            this.Multiply(Matrix.Scaling(x, y, z));
        }

        /// <summary>
        /// Appends a scale by the given amount to this matrix.
        /// </summary>
        /// <param name="vector">Vector3 representing the per-axis scale amounts.</param>
        public void Scale(Vector3 vector)
        {
            this.Multiply(Matrix.Scaling(vector));
        }

        /// <summary>
        /// Appends a rotation around the x-axis to this matrix.
        /// </summary>
        /// <param name="angle">The angle (in radians) to rotate around the axis.</param>
        public void RotateX(float angle)
        {
            this.Multiply(Matrix.RotationX(angle));
        }

        /// <summary>
        /// Appends a rotation around the y-axis to this matrix.
        /// </summary>
        /// <param name="angle">The angle (in radians) to rotate around the axis.</param>
        public void RotateY(float angle)
        {
            this.Multiply(Matrix.RotationY(angle));
        }

        /// <summary>
        /// Appends a rotation around the z-axis to this matrix.
        /// </summary>
        /// <param name="angle">The angle (in radians) to rotate around the axis.</param>
        public void RotateZ(float angle)
        {
            this.Multiply(Matrix.RotationZ(angle));
        }

        /// <summary>
        /// Appends a rotation around a vector to this matrix.
        /// </summary>
        /// <param name="x">The x component of the vector.</param>
        /// <param name="y">The y component of the vector.</param>
        /// <param name="z">The z component of the vector.</param>
        /// <param name="angle">The angle to rotate around the vector.</param>
        public void Rotate(float x, float y, float z, float angle)
        {
            this.Multiply(Matrix.Rotation(x, y, z, angle));
        }

        /// <summary>
        /// Appends a rotation around a vector to this matrix.
        /// </summary>
        /// <param name="vector">The vector to rotate around.</param>
        /// <param name="angle">The angle to rotate around the vector.</param>
        public void Rotate(Vector3 vector, float angle)
        {
            this.Multiply(Matrix.Rotation(vector, angle));
        }

        /// <summary>
        /// Multiplies one matrix by another.
        /// </summary>
        /// <param name="a">The first matrix.</param>
        /// <param name="b">The second matrix.</param>
        /// <returns>A matrix formed from the multiplication of <paramref name="a"/> by <paramref name="b"/>.</returns>
        public static Matrix Multiply(Matrix a, Matrix b)
        {
            // With field names read as row then column, the sums give b times a: result.Mij = Σk
            // b.Mik · a.Mkj. The order matters. Multiply(Translation(1, 0, 0), Scaling(2, 2,
            // 2)).M41 is 1, while swapping the arguments gives 2.
            return new Matrix
            {
                M11 = a.M11 * b.M11 + a.M21 * b.M12 + a.M31 * b.M13 + a.M41 * b.M14,
                M21 = a.M11 * b.M21 + a.M21 * b.M22 + a.M31 * b.M23 + a.M41 * b.M24,
                M31 = a.M11 * b.M31 + a.M21 * b.M32 + a.M31 * b.M33 + a.M41 * b.M34,
                M41 = a.M11 * b.M41 + a.M21 * b.M42 + a.M31 * b.M43 + a.M41 * b.M44,

                M12 = a.M12 * b.M11 + a.M22 * b.M12 + a.M32 * b.M13 + a.M42 * b.M14,
                M22 = a.M12 * b.M21 + a.M22 * b.M22 + a.M32 * b.M23 + a.M42 * b.M24,
                M32 = a.M12 * b.M31 + a.M22 * b.M32 + a.M32 * b.M33 + a.M42 * b.M34,
                M42 = a.M12 * b.M41 + a.M22 * b.M42 + a.M32 * b.M43 + a.M42 * b.M44,

                M13 = a.M13 * b.M11 + a.M23 * b.M12 + a.M33 * b.M13 + a.M43 * b.M14,
                M23 = a.M13 * b.M21 + a.M23 * b.M22 + a.M33 * b.M23 + a.M43 * b.M24,
                M33 = a.M13 * b.M31 + a.M23 * b.M32 + a.M33 * b.M33 + a.M43 * b.M34,
                M43 = a.M13 * b.M41 + a.M23 * b.M42 + a.M33 * b.M43 + a.M43 * b.M44,

                M14 = a.M14 * b.M11 + a.M24 * b.M12 + a.M34 * b.M13 + a.M44 * b.M14,
                M24 = a.M14 * b.M21 + a.M24 * b.M22 + a.M34 * b.M23 + a.M44 * b.M24,
                M34 = a.M14 * b.M31 + a.M24 * b.M32 + a.M34 * b.M33 + a.M44 * b.M34,
                M44 = a.M14 * b.M41 + a.M24 * b.M42 + a.M34 * b.M43 + a.M44 * b.M44
            };
        }

        /// <summary>
        /// Calculates the multiplication of two matrices.
        /// </summary>
        /// <param name="left">The first matrix.</param>
        /// <param name="right">The second matrix.</param>
        /// <returns>The product of the two matrices.</returns>
        public static Matrix operator *(Matrix left, Matrix right)
        {
            return Matrix.Multiply(left, right);
        }

        /// <summary>
        /// Calculates the Determinant of the given matrix.
        /// </summary>
        /// <param name="source">The matrix to use to calculate its determinant.</param>
        /// <returns>The determinant of <paramref name="source"/>.</returns>
        public static float Determinant(Matrix source)
        {
            // This is a Laplace expansion by complementary 2x2 minors. tmp0..tmp5 pair the fields
            // whose second digit is 1 or 2, and tmp6..tmp11 the fields whose second digit is 3 or
            // 4. For Identity only tmp0 and tmp11 are 1, giving 1. Scaling(2, 3, 4) gives tmp0 = 6
            // and tmp11 = 4, so 24.
            float tmp0 = source.M11 * source.M22 - source.M21 * source.M12;
            float tmp1 = source.M11 * source.M32 - source.M31 * source.M12;
            float tmp2 = source.M11 * source.M42 - source.M41 * source.M12;
            float tmp3 = source.M21 * source.M32 - source.M31 * source.M22;
            float tmp4 = source.M21 * source.M42 - source.M41 * source.M22;
            float tmp5 = source.M31 * source.M42 - source.M41 * source.M32;
            float tmp6 = source.M13 * source.M24 - source.M23 * source.M14;
            float tmp7 = source.M13 * source.M34 - source.M33 * source.M14;
            float tmp8 = source.M13 * source.M44 - source.M43 * source.M14;
            float tmp9 = source.M23 * source.M34 - source.M33 * source.M24;
            float tmp10 = source.M23 * source.M44 - source.M43 * source.M24;
            float tmp11 = source.M33 * source.M44 - source.M43 * source.M34;

            return ((tmp0 * tmp11 - tmp1 * tmp10 + tmp2 * tmp9 + tmp3 * tmp8 - tmp4 * tmp7 + tmp5 * tmp6));
        }

        /// <summary>
        /// Retrieves the inverse of the given matrix.
        /// </summary>
        /// <param name="source">The source matrix.</param>
        /// <returns>A new matrix that is the inverse of the <paramref name="source"/>.</returns>
        public static Matrix Inverse(Matrix source)
        {
            // These are the same twelve minors as in Determinant. They feed both the adjugate
            // below and det, so det here matches Determinant(source).
            float tmp0 = source.M11 * source.M22 - source.M21 * source.M12;
            float tmp1 = source.M11 * source.M32 - source.M31 * source.M12;
            float tmp2 = source.M11 * source.M42 - source.M41 * source.M12;
            float tmp3 = source.M21 * source.M32 - source.M31 * source.M22;
            float tmp4 = source.M21 * source.M42 - source.M41 * source.M22;
            float tmp5 = source.M31 * source.M42 - source.M41 * source.M32;
            float tmp6 = source.M13 * source.M24 - source.M23 * source.M14;
            float tmp7 = source.M13 * source.M34 - source.M33 * source.M14;
            float tmp8 = source.M13 * source.M44 - source.M43 * source.M14;
            float tmp9 = source.M23 * source.M34 - source.M33 * source.M24;
            float tmp10 = source.M23 * source.M44 - source.M43 * source.M24;
            float tmp11 = source.M33 * source.M44 - source.M43 * source.M34;

            Matrix tmp = new Matrix();
            // These are adjugate entries built from the minors, and each still needs dividing by
            // det. For Scaling(2, 2, 2), M11 here is 2 · 2 = 4 before scaling.
            tmp.M11 = source.M22 * tmp11 - source.M32 * tmp10 + source.M42 * tmp9;
            tmp.M12 = -source.M12 * tmp11 + source.M32 * tmp8 - source.M42 * tmp7;
            tmp.M13 = source.M12 * tmp10 - source.M22 * tmp8 + source.M42 * tmp6;
            tmp.M14 = -source.M12 * tmp9 + source.M22 * tmp7 - source.M32 * tmp6;
            tmp.M21 = -source.M21 * tmp11 + source.M31 * tmp10 - source.M41 * tmp9;
            tmp.M22 = source.M11 * tmp11 - source.M31 * tmp8 + source.M41 * tmp7;
            tmp.M23 = -source.M11 * tmp10 + source.M21 * tmp8 - source.M41 * tmp6;
            tmp.M24 = source.M11 * tmp9 - source.M21 * tmp7 + source.M31 * tmp6;
            tmp.M31 = source.M24 * tmp5 - source.M34 * tmp4 + source.M44 * tmp3;
            tmp.M32 = -source.M14 * tmp5 + source.M34 * tmp2 - source.M44 * tmp1;
            tmp.M33 = source.M14 * tmp4 - source.M24 * tmp2 + source.M44 * tmp0;
            tmp.M34 = -source.M14 * tmp3 + source.M24 * tmp1 - source.M34 * tmp0;
            tmp.M41 = -source.M23 * tmp5 + source.M33 * tmp4 - source.M43 * tmp3;
            tmp.M42 = source.M13 * tmp5 - source.M33 * tmp2 + source.M43 * tmp1;
            tmp.M43 = -source.M13 * tmp4 + source.M23 * tmp2 - source.M43 * tmp0;
            tmp.M44 = source.M13 * tmp3 - source.M23 * tmp1 + source.M33 * tmp0;

            float det = tmp0 * tmp11 - tmp1 * tmp10 + tmp2 * tmp9 + tmp3 * tmp8 - tmp4 * tmp7 + tmp5 * tmp6;

            // Float division never throws. When det is 0, invDet is infinite and the result holds
            // infinities and NaN (0 times infinity). For Scaling(2, 2, 2), det is 8, so M11 ends
            // as 4 / 8 = 0.5.
            float invDet = 1f / det;

            tmp.M11 *= invDet;
            tmp.M21 *= invDet;
            tmp.M31 *= invDet;
            tmp.M41 *= invDet;
            tmp.M12 *= invDet;
            tmp.M22 *= invDet;
            tmp.M32 *= invDet;
            tmp.M42 *= invDet;
            tmp.M13 *= invDet;
            tmp.M23 *= invDet;
            tmp.M33 *= invDet;
            tmp.M43 *= invDet;
            tmp.M14 *= invDet;
            tmp.M24 *= invDet;
            tmp.M34 *= invDet;
            tmp.M44 *= invDet;

            return tmp;
        }
        #region C-Tors
        private static Matrix CreateIdentity()
        {
            // new Matrix() starts all zero, and SetIdentity then sets the diagonal. Translation,
            // Scaling and the rotations all build on this.
            Matrix result = new Matrix();
            result.SetIdentity();
            return result;
        }
        #endregion
        #region Static Functions
        /// <summary>
        /// Creates a matrix for translating values by the given amounts.
        /// </summary>
        /// <param name="x">The x-axis translation.</param>
        /// <param name="y">The y-axis translation.</param>
        /// <param name="z">The z-axis translation.</param>
        /// <returns>A translation matrix.</returns>
        public static Matrix Translation(float x, float y, float z)
        {
            Matrix tmp = CreateIdentity();
            // The translation sits in M41..M43 and the upper 3x3 stays identity. Whether other
            // factors scale it depends on the order of Multiply; see Translate.
            tmp.M41 = x;
            tmp.M42 = y;
            tmp.M43 = z;

            return tmp;
        }

        /// <summary>
        /// Creates a matrix for translating values by the given amounts.
        /// </summary>
        /// <param name="vector">A Vector3 representing the translation amounts.</param>
        /// <returns>A translation matrix.</returns>
        public static Matrix Translation(Vector3 vector)
        {
            return Matrix.Translation(vector.X, vector.Y, vector.Z);
        }

        /// <summary>
        /// Creates a matrix for scaling values by the given amount.
        /// </summary>
        /// <param name="x">The x-axis scaling.</param>
        /// <param name="y">The y-axis scaling.</param>
        /// <param name="z">The z-axis scaling.</param>
        /// <returns>A scaling matrix.</returns>
        public static Matrix Scaling(float x, float y, float z)
        {
            // The scale factors go on the diagonal. A zero factor makes the matrix singular, so
            // Inverse of it holds infinities and NaN.
            Matrix tmp = CreateIdentity();
            tmp.M11 = x;
            tmp.M22 = y;
            tmp.M33 = z;

            return tmp;
        }

        /// <summary>
        /// Creates a matrix for scaling values by the given amount.
        /// </summary>
        /// <param name="vector">A Vector3 representing the per-axis scalings.</param>
        /// <returns>A scaling matrix.</returns>
        public static Matrix Scaling(Vector3 vector)
        {
            return Matrix.Scaling(vector.X, vector.Y, vector.Z);
        }

        /// <summary>
        /// Creates a matrix for rotating around the x-axis by the given amount.
        /// </summary>
        /// <param name="angle">The amount (in radians) to rotate around the axis.</param>
        /// <returns>A 4x4 transform matrix.</returns>
        public static Matrix RotationX(float angle)
        {
            // The angle is in radians, as Math.Cos and Math.Sin expect. The sign layout is the
            // same as Rotation(1, 0, 0, angle), so the two agree.
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);

            Matrix tmp = CreateIdentity();
            tmp.M22 = cos;
            tmp.M32 = -sin;
            tmp.M23 = sin;
            tmp.M33 = cos;

            return tmp;
        }

        /// <summary>
        /// Creates a matrix for rotating around the y-axis by the given amount.
        /// </summary>
        /// <param name="angle">The amount (in radians) to rotate around the axis.</param>
        /// <returns>A 4x4 transform matrix.</returns>
        public static Matrix RotationY(float angle)
        {
            // The signs sit the other way round from RotationX and RotationZ: sin is in M31 and
            // -sin in M13. This matches Rotation(0, 1, 0, angle).
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);

            Matrix tmp = CreateIdentity();
            tmp.M11 = cos;
            tmp.M31 = sin;
            tmp.M13 = -sin;
            tmp.M33 = cos;

            return tmp;
        }

        /// <summary>
        /// Creates a matrix for rotating around the z-axis by the given amount.
        /// </summary>
        /// <param name="angle">The amount (in radians) to rotate around the axis.</param>
        /// <returns>A 4x4 transform matrix.</returns>
        public static Matrix RotationZ(float angle)
        {
            // This matches Rotation(0, 0, 1, angle). For an angle of π/2, M21 is -1 and M12 is 1,
            // while M11 and M22 are only near 0, since π/2 is rounded first.
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);

            Matrix tmp = CreateIdentity();
            tmp.M11 = cos;
            tmp.M21 = -sin;
            tmp.M12 = sin;
            tmp.M22 = cos;

            return tmp;
        }

        /// <summary>
        /// Creates a matrix for rotating around an arbitrary axis by the given amount.
        /// </summary>
        /// <param name="x">The x component of the vector.</param>
        /// <param name="y">The y component of the vector.</param>
        /// <param name="z">The z component of the vector.</param>
        /// <param name="angle">The amount (in radians) to rotate around the axis.</param>
        /// <returns>A 4x4 transform matrix.</returns>
        public static Matrix Rotation(float x, float y, float z, float angle)
        {
            // This is the axis-angle form, and the axis is used as given. Only a unit-length axis
            // yields a pure rotation. Rotation(0, 0, 1, a) reproduces RotationZ(a): M21 = -sin,
            // M12 = sin, M33 = 1.
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);

            Matrix tmp = CreateIdentity();
            tmp.M11 = cos + ((1 - cos) * x * x);
            tmp.M21 = ((1 - cos) * y * x) - (sin * z);
            tmp.M31 = ((1 - cos) * z * x) + (sin * y);
            tmp.M12 = ((1 - cos) * x * y) + (sin * z);
            tmp.M22 = cos + ((1 - cos) * y * y);
            tmp.M32 = ((1 - cos) * z * y) - (sin * x);
            tmp.M13 = ((1 - cos) * x * z) - (sin * y);
            tmp.M23 = ((1 - cos) * y * z) + (sin * x);
            tmp.M33 = cos + ((1 - cos) * z * z);

            return tmp;
        }

        /// <summary>
        /// Creates a matrix for rotating around an arbitrary axis by the given amount.
        /// </summary>
        /// <param name="vector">Vector representing the axis to rotate around.</param>
        /// <param name="angle">The amount (in radians) to rotate around the axis.</param>
        /// <returns>A 4x4 transform matrix.</returns>
        public static Matrix Rotation(Vector3 vector, float angle)
        {
            return Rotation(vector.X, vector.Y, vector.Z, angle);
        }
        #endregion
        #region View Functions
        /// <summary>
        /// Creates a viewing matrix.
        /// </summary>
        /// <param name="position">Position of the camera in world coordinates.</param>
        /// <param name="target">The target to look at.</param>
        /// <param name="up">Normalized vector that represents the vertical (up) orientation.</param>
        /// <returns>A new 4x4 View matrix.</returns>
        public static Matrix View(Vector3 position, Vector3 target, Vector3 up)
        {
            Matrix m1 = new Matrix();
            // The forward axis runs from the camera to the target. A position equal to the target
            // gives a zero direction.
            Vector3 zAxis = Vector3.Normalize(target - position);
            // If up is parallel to the view direction, the cross product is zero and no x axis is
            // defined.
            Vector3 xAxis = Vector3.Normalize(up.Cross(zAxis));
            // This needs no normalizing, because zAxis and xAxis are unit length and
            // perpendicular.
            Vector3 yAxis = zAxis.Cross(xAxis);

            m1.M11 = xAxis.X;
            m1.M21 = xAxis.Y;
            m1.M31 = xAxis.Z;
            // The negated dot products carry the camera to the origin. Position itself maps to (0,
            // 0, 0), since each axis gives axis·position - axis·position.
            m1.M41 = -xAxis.Dot(position);

            m1.M12 = yAxis.X;
            m1.M22 = yAxis.Y;
            m1.M32 = yAxis.Z;
            m1.M42 = -yAxis.Dot(position);

            m1.M13 = zAxis.X;
            m1.M23 = zAxis.Y;
            m1.M33 = zAxis.Z;
            m1.M43 = -zAxis.Dot(position);

            m1.M14 = 0;
            m1.M24 = 0;
            m1.M34 = 0;
            m1.M44 = 1;

            return m1;
        }

        /// <summary>
        /// Creates a matrix for projecting to the 2-dimensional plane with an applied perspective.
        /// </summary>
        /// <param name="fov">The field-of-view respective to the y-axis.</param>
        /// <param name="aspect">The aspect ratio.</param>
        /// <param name="near">The near edge of the 3-dimensional bounds to project (the front).</param>
        /// <param name="far">The far edge of the 3-dimensional bounds to project (the back).</param>
        /// <returns>A 4x4 transform matrix.</returns>
        public static Matrix Projection_Perspective(float fov, float aspect, float near, float far)
        {
            Matrix tmp = new Matrix();

            // h is the cotangent of half the field of view, with fov in radians. An fov of π/2
            // gives h = 1, and a smaller fov makes h larger.
            float h = (float)(1 / Math.Tan(fov / 2));
            // The horizontal scale is h divided by aspect, so aspect 2 with h = 1 gives w = 0.5.
            float w = h / aspect;
            float depth = far - near;

            tmp.M11 = w;
            tmp.M21 = 0;
            tmp.M31 = 0;
            tmp.M41 = 0;

            tmp.M12 = 0;
            tmp.M22 = h;
            tmp.M32 = 0;
            tmp.M42 = 0;

            tmp.M13 = 0;
            tmp.M23 = 0;
            // This maps view depth to 0 at near and 1 at far after the divide by w. With near 1
            // and far 11, M33 = 1.1 and M43 = -1.1, so z = 1 gives 0 and z = 11 gives 11 / 11 = 1.
            // If near equals far, depth is 0 and these entries become infinite or NaN.
            tmp.M33 = far / depth;
            tmp.M43 = -near * far / depth;

            tmp.M14 = 0;
            tmp.M24 = 0;
            // With M34 = 1 and M44 = 0, view z is copied into w, which the perspective divide then
            // uses.
            tmp.M34 = 1;
            tmp.M44 = 0;

            return tmp;
        }

        /// <summary>
        /// Creates a matrix for projecting to the 2-dimensional plane with an orthonormal perspective.
        /// </summary>
        /// <param name="width">The overall width of the world to project.</param>
        /// <param name="height">The overall height of the world to project.</param>
        /// <param name="near">The near edge of the 3-dimensional bounds to project (the front).</param>
        /// <param name="far">The far edge of the 3-dimensional bounds to project (the back).</param>
        /// <returns>A 4x4 transform matrix.</returns>
        public static Matrix Projection_Orthographic(float width, float height, float near, float far)
        {
            Matrix tmp = new Matrix();
            float depth = far - near;

            // This maps x from -width/2..width/2 to -1..1. A width of 200 gives 0.01, so x = 100
            // becomes 1. A zero width gives an infinite entry.
            tmp.M11 = (float)(2f / width);
            tmp.M21 = 0;
            tmp.M31 = 0;
            tmp.M41 = 0;

            tmp.M12 = 0;
            tmp.M22 = (float)(2f / height);
            tmp.M32 = 0;
            tmp.M42 = 0;

            tmp.M13 = 0;
            tmp.M23 = 0;
            // Depth maps linearly as z' = (z - near) / (far - near). With near 1 and far 11, z = 6
            // gives 0.5.
            tmp.M33 = 1f / (depth);
            tmp.M43 = -near / (depth);

            tmp.M14 = 0;
            tmp.M24 = 0;
            tmp.M34 = 0;
            // w stays 1, so dividing by it changes nothing.
            tmp.M44 = 1;

            return tmp;
        }
        #endregion

        /// <summary>
        /// Retrieves a matrix from an array of element values.
        /// </summary>
        /// <param name="elements">The elements to initialize the matrix with in the following order:
        /// <ul>
        /// <li>0,Row1Col1; 1,Row2Col1; 2,Row3,Col1; 3,Row4,Col1; 4,Row1,Col2;</li>
        /// <li>5,Row2,Col2; 6,Row3,Col2; 7,Row4,Col2;</li>
        /// <li>8,Row1,Col3; 9,Row2,Col3; 10,Row3,Col3; 11,Row4,Col3;</li>
        /// <li>12,Row1,Col4; 13,Row2,Col4; 14,Row3,Col4; 15,Row4,Col4;</li>
        /// </ul>
        /// </param>
        /// <returns>A new matrix.</returns>
        public static Matrix CreateRowMajor(float[] elements)
        {
            // Element i goes to constructor parameter i, so elements[1] becomes M21 and
            // elements[4] becomes M12. An array with fewer than 16 entries throws
            // IndexOutOfRangeException.
            return new Matrix(elements[0], elements[1], elements[2], elements[3],
                elements[4], elements[5], elements[6], elements[7],
                elements[8], elements[9], elements[10], elements[11],
                elements[12], elements[13], elements[14], elements[15]);
        }

        /// <summary>
        /// Retrieves a matrix from an array of element values.
        /// </summary>
        /// <param name="elements">The elements to initialize the matrix with in the following order:
        /// <ul>
        /// <li>0,Row1Col1; 1,Row1,Col2; 2,Row1,Col3; 3,Row1,Col4;</li> 
        /// <li>4,Row2,Col1; 5,Row2,Col2; 6,Row2,Col3; 7,Row2,Col4;</li>
        /// <li>8,Row3,Col1; 9,Row3,Col2; 10,Row3,Col3; 11,Row3,Col4;</li>
        /// <li>12,Row4,Col1; 13,Row4,Col2; 14,Row4,Col3; 15,Row4,Col4;</li>
        /// </ul>
        /// </param>
        /// <returns>A new matrix.</returns>
        public static Matrix CreateColumnMajor(float[] elements)
        {
            // This reads the layout GetElements_D3D writes: elements[1] becomes M12 and
            // elements[4] becomes M21.
            return new Matrix(elements[0], elements[4], elements[8], elements[12],
                elements[1], elements[5], elements[9], elements[13],
                elements[2], elements[6], elements[10], elements[14],
                elements[3], elements[7], elements[11], elements[15]);
        }
    }
}
