using System;
using System.Linq;

namespace LormeNix.Geometry.Utilities
{
	public static class TransformationMatrixUtils
	{
		/// <summary>
		/// This is a shared instance, and the indexer is writable. Writing into it changes Identity
		/// for every caller, so multiply or copy it instead.
		/// </summary>
		public static readonly TransformationMatrix Identity = new TransformationMatrix();
		public static readonly TransformationMatrix FlattenToXYPlane = new TransformationMatrix(Point3DUtils.Origin, Vector3DUtils.XAxis, Vector3DUtils.YAxis, new Vector3D(0, 0, 0));
		public static readonly TransformationMatrix FlattenToXZPlane = new TransformationMatrix(Point3DUtils.Origin, Vector3DUtils.XAxis, new Vector3D(0, 0, 0), Vector3DUtils.ZAxis);
		public static readonly TransformationMatrix FlattenToYZPlane = new TransformationMatrix(Point3DUtils.Origin, new Vector3D(0, 0, 0), Vector3DUtils.YAxis, Vector3DUtils.ZAxis);

		/// <summary>
		/// The order is row-major: row 0 first, and index 3 of each row is the translation column.
		/// </summary>
		public static double[] ToArray(TransformationMatrix Matrix)
		{
			return new double[]
			{
				Matrix[0,0],
				Matrix[0,1],
				Matrix[0,2],
				Matrix[0, 3],

				Matrix[1, 0],
				Matrix[1, 1],
				Matrix[1, 2],
				Matrix[1, 3],

				Matrix[2, 0],
				Matrix[2, 1],
				Matrix[2, 2],
				Matrix[2, 3],

				Matrix[3, 0],
				Matrix[3, 1],
				Matrix[3, 2],
				Matrix[3, 3]
			};
		}

		/// <summary>
		/// Multiply two transformation matrixes to combining the transformations together.
		/// </summary>
		/// <param name="lhs">The first matrix to multiple.</param>
		/// <param name="rhs">The second matrix to multiple.</param>
		/// <remarks>You should apply <paramref name="lhs"/> first, so think of this like a stack where this instance gets put at the top.</remarks>
		/// <returns>The combined matrix.</returns>
		public static TransformationMatrix Multiply(TransformationMatrix lhs, TransformationMatrix rhs)
		{
			// A null in either argument throws with the parameter name rhs.
			if (lhs == null || rhs == null) throw new ArgumentNullException(nameof(rhs));
			TransformationMatrix result = new TransformationMatrix();
			for (int i = 0; i < 4; ++i)
			{
				for (int j = 0; j < 4; ++j)
				{
					result[i, j] = 0.0f;
					for (int k = 0; k < 4; ++k)
					{
						// This is a standard row-by-column product: result[i,j] is row i of lhs
						// dotted with column j of rhs.
						result[i, j] += lhs[i, k] * rhs[k, j];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Translation matrix.
		/// </summary>
		/// <param name="translateBy">Direction vector in which to move this <see cref="TransformationMatrix"/>.</param>
		/// <returns>New transformation translated in the direction by the distance in <paramref name="translateBy"/>.</returns>
		public static TransformationMatrix Translation(Vector3D translateBy)
		{
			// The translation sits in column 3, which fits the column-vector convention (M·p) used
			// throughout this class.
			return new TransformationMatrix
			{
				[0, 3] = translateBy.X,
				[1, 3] = translateBy.Y,
				[2, 3] = translateBy.Z
			};
		}

		/// <summary>
		/// Rotate a <see cref="TransformationMatrix"/> about the X axis by a given angle.
		/// </summary>
		/// <param name="angle">Angle in <see cref="Units.Radians"/> to rotate about the X Axis.</param>
		/// <returns>A new <see cref="TransformationMatrix"/> with the rotation angle applied.</returns>
		public static TransformationMatrix RotationAboutXAxis(double angle)
		{
			TransformationMatrix rotation= new TransformationMatrix();
			rotation[1,1] = (float)Math.Cos(angle);
			rotation[2,2] = rotation[1,1];
			// A positive angle turns +Y toward +Z.
			rotation[2,1] = (float)Math.Sin(angle);
			rotation[1,2] = -rotation[2,1];

			return rotation;
		}

		/// <summary>
		/// Rotate a <see cref="TransformationMatrix"/> about the Y axis by a given angle.
		/// </summary>
		/// <param name="angle">Angle in <see cref="Units.Radians"/> to rotate about the Y Axis.</param>
		/// <returns>A new <see cref="TransformationMatrix"/> with the rotation angle applied.</returns>
		public static TransformationMatrix RotationAboutYAxis(double angle)
		{
			TransformationMatrix rotation= new TransformationMatrix();
			rotation[0,0] = (float)Math.Cos(angle);
			rotation[2,2] = rotation[0,0];
			// The sine sits at [0,2] and the negative sine at [2,0], so a positive angle turns +Z
			// toward +X.
			rotation[0,2] = (float)Math.Sin(angle);
			rotation[2,0] = -rotation[0,2];

			return rotation;
		}

		/// <summary>
		/// Rotate a <see cref="TransformationMatrix"/> about the Z axis by a given angle.
		/// </summary>
		/// <param name="angle">Angle in <see cref="Units.Radians"/> to rotate about the Z Axis.</param>
		/// <returns>A new <see cref="TransformationMatrix"/> with the rotation angle applied.</returns>
		public static TransformationMatrix RotationAboutZAxis(double angle)
		{
			TransformationMatrix rotation= new TransformationMatrix();
			rotation[0,0] = (float)Math.Cos(angle);
			rotation[1,1] = rotation[0,0];
			// A positive angle turns +X toward +Y.
			rotation[1,0] = (float)Math.Sin(angle);
			rotation[0,1] = -rotation[1,0];

			return rotation;
		}

		/// <summary>
		/// Re-orientates the transformation matrix using the specified line, that must be horizontal,
		/// to provide a matrix that translates entities so it is at Z = 0, but translated from the world
		/// origin to the start of the line and rotated about the Z axis so the X-Axis is in the direction
		/// of the line, and then rotated about the new X-Axis so that Z-Axis is up.
		/// </summary>
		/// <remarks>The line must be in the positive Z half of the XY-Plane.</remarks>
		/// <param name="line">The horizontal line to re-orientate with, with the same direction as the projectUp vector.</param>
		/// <returns>The updated matrix.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="line"/> is null.</exception>
		/// <exception cref="System.ArgumentException">The line <paramref name="line"/> is not horizontal or has zero length.</exception>
		public static TransformationMatrix EntityToWorldForHorizontalLine(LineSeg3D line)
		{
			if (line == null)
				throw new ArgumentNullException(nameof(line));

			// We check to see if the line is level with the XY-Plane.
			if (!Tolerance.IsNearZero(line.End.Z - line.Start.Z))
				throw new ArgumentException(Resource.LineNotHorizontal, nameof(line));

			// We check to see if the length is less than tolerance because we don't want to divide by zero.
			if (Vector3DUtils.IsZeroLength(line.Direction()))
				throw new ArgumentException(Resource.LineZeroNotLength, nameof(line));

			// First matrix.
			// - Translates to bottom left corner of the face
			TransformationMatrix matrix1 = TransformationMatrixUtils.Translation(line.Start - Point3DUtils.Origin);

			// Second matrix.
			// - Z axis becomes normal while still aligned with face direction
			TransformationMatrix matrix2 = TransformationMatrixUtils.RotationAboutZAxis(Math.Atan2(line.Direction().Y, line.Direction().X));

			// Third matrix.
			// - Z axis is up
			TransformationMatrix matrix3 = TransformationMatrixUtils.RotationAboutXAxis(Tolerance.PI_2);

			// we are using pre-multiplication for matrix - this formula is omitting the Identity matrix.
			// - ((matrix1 * Identity) * matrix2) * matrix3 = (matrix1 * matrix2) * matrix3
			return Multiply(matrix1, Multiply(matrix2, matrix3));
		}

		/// <summary>
		/// Creates a <see cref="TransformationMatrix"/> that will rotate an entity about the provided axis, around the
		/// specified centre by the provided angle.
		/// </summary>
		/// <param name="angle">The angle to rotate about the axis in <see cref="Units.Radians"/>.</param>
		/// <param name="axis">The vector for the axis that we will rotate about.</param>
		/// <param name="centre">The centre.</param>
		/// <returns>The tramsformation matrix to apply the rotation.</returns>
		/// <exception cref="System.ArgumentException">Thrown when the rotation would create an undefined rotation, due to axis having a zero length.</exception>
		public static TransformationMatrix Rotation(double angle, Vector3D axis, Point3D centre)
		{
			if (Vector3DUtils.IsZeroLength(axis))
			{
				throw new ArgumentException(Resource.UndefinedRotation, nameof(axis));
			}

			//transformation matrices to rotate about center
			Vector3D pointToOrigin = Point3DUtils.Origin - centre;
			TransformationMatrix TranslateToOrigin = null;
			TransformationMatrix TranslateBack = null;

			if (!Vector3DUtils.IsZeroLength(pointToOrigin))
			{
				TranslateToOrigin = TransformationMatrixUtils.Translation(pointToOrigin);
				TranslateBack = TransformationMatrixUtils.Translation(-pointToOrigin);
			}

			//transformation matrices to rotate about "linear combination of X and Y axis" (xOy plane)
			TransformationMatrix RotationToXOZPlane = null;
			TransformationMatrix RotationBackFromXOZPlane = null;
			double nx = axis.X;
			double ny = axis.Y;
			// norm is the length of the axis projected onto XY. At 1e-6 or less the axis is
			// treated as lying along Z, and the XZ-plane step is skipped.
			float norm = (float)Math.Abs(Math.Sqrt(nx * nx + ny * ny));
			if (norm > 1e-06)
			{
				RotationToXOZPlane = new TransformationMatrix();
				RotationBackFromXOZPlane = new TransformationMatrix();
				// This rotates about Z by -atan2(y, x), which brings the axis into the XZ plane
				// along +X. The Back matrix is its transpose.
				RotationToXOZPlane[0, 0] = axis.X / norm;
				RotationToXOZPlane[0, 1] = axis.Y / norm;
				RotationToXOZPlane[1, 0] = -axis.Y / norm;
				RotationToXOZPlane[1, 1] = axis.X / norm;

				RotationBackFromXOZPlane[0, 0] = axis.X / norm;
				RotationBackFromXOZPlane[0, 1] = -axis.Y / norm;
				RotationBackFromXOZPlane[1, 0] = axis.Y / norm;
				RotationBackFromXOZPlane[1, 1] = axis.X / norm;
			}

			//transformation matrices to match rotation axis and Z axis
			TransformationMatrix RotationToZAxis = new TransformationMatrix();
			TransformationMatrix RotationBackFromZAxis = new TransformationMatrix();
			// length is nonzero because zero-length axes were rejected above.
			float length = axis.Length;
			// This rotates about Y so that an axis in the XZ plane lines up with +Z. It uses cos =
			// z/length and sin = norm/length.
			RotationToZAxis[0, 0] = axis.Z / length;
			RotationToZAxis[0, 2] = -norm / length;
			RotationToZAxis[2, 0] = norm / length;
			RotationToZAxis[2, 2] = axis.Z / length;

			RotationBackFromZAxis[0, 0] = axis.Z / length;
			RotationBackFromZAxis[0, 2] = norm / length;
			RotationBackFromZAxis[2, 0] = -norm / length;
			RotationBackFromZAxis[2, 2] = axis.Z / length;

			//composition of rotation with 3 angle : y, and he one from this toolkit
			TransformationMatrix ZRotation = TransformationMatrixUtils.RotationAboutZAxis(angle);

			//to compose rotations : we are doing pre multiplications : ((TranslateBack x RotationBackFromX x RotationBackFromY) x RotationAboutZ) x RotationToY x RotationXToOZPlane x MatrixTranslateToOrigin
			TransformationMatrix resultMatrix = new TransformationMatrix();

			// Each step is pre-multiplied, so the steps run in the order they are listed here:
			// translate to the origin, align with XZ, align with Z, rotate, undo both alignments,
			// translate back.
			if (TranslateToOrigin != null)
			{
				resultMatrix = Multiply(TranslateToOrigin, resultMatrix);
			}

			if (RotationToXOZPlane != null)
			{
				resultMatrix = Multiply(RotationToXOZPlane, resultMatrix);
			}

			// This matrix is never null, so the check always passes.
			if (RotationToZAxis != null)
			{
				resultMatrix = Multiply(RotationToZAxis, resultMatrix);
			}

			resultMatrix = Multiply(ZRotation, resultMatrix);

			if (RotationBackFromZAxis != null)
			{
				resultMatrix = Multiply(RotationBackFromZAxis, resultMatrix);
			}

			if (RotationBackFromXOZPlane != null)
			{
				resultMatrix = Multiply(RotationBackFromXOZPlane, resultMatrix);
			}

			if (TranslateBack != null)
			{
				resultMatrix = Multiply(TranslateBack, resultMatrix);
			}

			return resultMatrix;
		}

		public static bool AreNotEqual(TransformationMatrix lhs, TransformationMatrix rhs)
		{
			return (!AreEqual(lhs, rhs));
		}

		public static TransformationMatrix Mirroring(Plane mirror)
		{
			if (mirror == null)
				throw new ArgumentNullException(nameof(mirror));

			if (Vector3DUtils.IsZeroLength(mirror.Normal))
			{
				throw new ArgumentException(Resource.UndefinedMirrorPlane, nameof(mirror));
			}

			//we are using pre-multiplication for matrix -> the transpose of the following formulas must be used with a post-multiplication matrix

			TransformationMatrix mirroring = new TransformationMatrix();

			Vector3D normal = Vector3DUtils.Normal(mirror.Normal);
			// d is chosen so that n·p + d = 0 for points on the plane.
			float d = -Vector3DUtils.DotProduct(mirror.PointOnPlane - Point3DUtils.Origin, normal);

			float nx = normal.X;
			float ny = normal.Y;
			float nz = normal.Z;

			// The matrix is the reflection I - 2nnᵀ with translation -2nd. For example, the plane
			// z = 5 with normal (0,0,1) gives d = -5 and [2,3] = 10, so z maps to 10 - z.
			mirroring[0, 0] = 1 - 2 * nx * nx;
			mirroring[0, 1] = -2 * nx * ny;
			mirroring[0, 2] = -2 * nx * nz;
			mirroring[0, 3] = -2 * nx * d;

			mirroring[1, 0] = -2 * ny * nx;
			mirroring[1, 1] = 1 - 2 * ny * ny;
			mirroring[1, 2] = -2 * ny * nz;
			mirroring[1, 3] = -2 * ny * d;

			mirroring[2, 0] = -2 * nz * nx;
			mirroring[2, 1] = -2 * nz * ny;
			mirroring[2, 2] = 1 - 2 * nz * nz;
			mirroring[2, 3] = -2 * nz * d;

			return mirroring;
		}

		public static bool AreEqual(TransformationMatrix lhs, TransformationMatrix rhs)
		{
			// This is reference equality, which also covers the case where both are null.
			if (lhs == rhs)
			{
				return true;
			}

			// Return false, if one instance is equal to null.
			if (lhs == null || rhs == null)
			{
				return false;
			}

			// Direction vectors are held 1000 times tighter than the comparison tolerance; the
			// origin is left to Point3DUtils.AreEqual.
			double vectorTolerance = Tolerance.ComparisonTolerance / 1000;

			// Only the origin and the three axis vectors are compared.
			if (!Point3DUtils.AreEqual(lhs.Origin, rhs.Origin))
			{
				return false;
			}

			if (Math.Abs((lhs.Xdir - rhs.Xdir).Length) >= vectorTolerance)
			{
				return false;
			}

			if (Math.Abs((lhs.Ydir - rhs.Ydir).Length) >= vectorTolerance)
			{
				return false;
			}

			if (Math.Abs((lhs.Zdir - rhs.Zdir).Length) >= vectorTolerance)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Inverted matrix of a given matrix if exists.
		/// </summary>
		/// <param name="Matrix">The matrix to invert.</param>
		/// <returns>The inverted matrix.</returns>
		public static TransformationMatrix Inverse(TransformationMatrix Matrix)
		{
			float m_determinant = Determinant(Matrix);

			// For a near-singular matrix the method returns null rather than throwing, so callers
			// must check the result.
			if (Math.Abs(m_determinant) < 1e-07)
			{
				return null;
			}

			float a = Matrix[0, 0];
			float b = Matrix[0, 1];
			float c = Matrix[0, 2];
			float d = Matrix[0, 3];
			float e = Matrix[1, 0];
			float f = Matrix[1, 1];
			float g = Matrix[1, 2];
			float h = Matrix[1, 3];
			float i = Matrix[2, 0];
			float j = Matrix[2, 1];
			float k = Matrix[2, 2];
			float l = Matrix[2, 3];
			float m = Matrix[3, 0];
			float n = Matrix[3, 1];
			float p = Matrix[3, 2];
			float q = Matrix[3, 3];

			// This builds the cofactors divided by the determinant, and the transpose at the end
			// turns them into adjugate/det.
			TransformationMatrix result = new TransformationMatrix
			{
				[0, 0] = Determinant3x3(f, g, h, j, k, l, n, p, q) / m_determinant,
				[0, 1] = -Determinant3x3(e, g, h, i, k, l, m, p, q) / m_determinant,
				[0, 2] = Determinant3x3(e, f, h, i, j, l, m, n, q) / m_determinant,
				[0, 3] = -Determinant3x3(e, f, g, i, j, k, m, n, p) / m_determinant,

				[1, 0] = -Determinant3x3(b, c, d, j, k, l, n, p, q) / m_determinant,
				[1, 1] = Determinant3x3(a, c, d, i, k, l, m, p, q) / m_determinant,
				[1, 2] = -Determinant3x3(a, b, d, i, j, l, m, n, q) / m_determinant,
				[1, 3] = Determinant3x3(a, b, c, i, j, k, m, n, p) / m_determinant,

				[2, 0] = Determinant3x3(b, c, d, f, g, h, n, p, q) / m_determinant,
				[2, 1] = -Determinant3x3(a, c, d, e, g, h, m, p, q) / m_determinant,
				[2, 2] = Determinant3x3(a, b, d, e, f, h, m, n, q) / m_determinant,
				[2, 3] = -Determinant3x3(a, b, c, e, f, g, m, n, p) / m_determinant,

				[3, 0] = -Determinant3x3(b, c, d, f, g, h, j, k, l) / m_determinant,
				[3, 1] = Determinant3x3(a, c, d, e, g, h, i, k, l) / m_determinant,
				[3, 2] = -Determinant3x3(a, b, d, e, f, h, i, j, l) / m_determinant,
				[3, 3] = Determinant3x3(a, b, c, e, f, g, i, j, k) / m_determinant
			};

			return Transpose(result);
		}

		public static TransformationMatrix Transpose(TransformationMatrix Matrix)
		{
			TransformationMatrix newMatrix = new TransformationMatrix();
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					newMatrix[i, j] = Matrix[j, i];
				}
			}
			return newMatrix;
		}

		/// <summary>
		/// Check is given matrix is the identity matrix.
		/// </summary>
		/// <param name="Matrix">Matrix to check.</param>
		/// <returns>Returns true if identy matrix.</returns>
		public static bool IsIdentity(TransformationMatrix Matrix)
		{
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					if (i == j)
					{
						// The tolerance of 0.0001 is fixed and does not follow SetTolerance.
						if (Math.Abs(Matrix[i, j] - 1) > 0.0001d)
						{
							return false;
						}
					}
					else
					{
						if (Math.Abs(Matrix[i, j]) > 0.0001d)
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		public static float Determinant(TransformationMatrix Matrix)
		{
			float a = Matrix[0, 0];
			float b = Matrix[0, 1];
			float c = Matrix[0, 2];
			float d = Matrix[0, 3];
			float e = Matrix[1, 0];
			float f = Matrix[1, 1];
			float g = Matrix[1, 2];
			float h = Matrix[1, 3];
			float i = Matrix[2, 0];
			float j = Matrix[2, 1];
			float k = Matrix[2, 2];
			float l = Matrix[2, 3];
			float m = Matrix[3, 0];
			float n = Matrix[3, 1];
			float o = Matrix[3, 2];
			float p = Matrix[3, 3];

			// This is a Laplace expansion along row 0, with signs alternating +, -, +, -.
			return a * Determinant3x3(f, g, h, j, k, l, n, o, p) - b * Determinant3x3(e, g, h, i, k, l, m, o, p) + c * Determinant3x3(e, f, h, i, j, l, m, n, p) - d * Determinant3x3(e, f, g, i, j, k, m, n, o);
		}

		/// <summary>
		/// Because we have to calculate the Determinant so often, it has been 
		/// convienent to have some shortcut methods.  This will calculate
		/// the determinant of 
		/// (a1 a2)
		/// (b1 b2)
		/// </summary>
		/// <param name="a1">1 of 4 values used in the calculation.</param>
		/// <param name="a2">1 of 4 values used in the calculation</param>
		/// <param name="b1">1 of 4 values used in the calculation</param>
		/// <param name="b2">1 of 4 values used in the calculation</param>
		/// <returns>The internal representation of the calculation.</returns>
		public static float Determinant2x2(float a1, float a2, float b1, float b2)
		{
			return a1 * b2 - a2 * b1;
		}

		public static float Determinant3x3(float a1, float a2, float a3, float b1, float b2, float b3, float c1, float c2, float c3)
		{
			// This is a cofactor expansion along the first row (a1, a2, a3).
			return a1 * Determinant2x2(b2, b3, c2, c3) - a2 * Determinant2x2(b1, b3, c1, c3) + a3 * Determinant2x2(b1, b2, c1, c2);
		}
	}
}
