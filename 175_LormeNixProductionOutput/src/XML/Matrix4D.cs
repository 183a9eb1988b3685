using System;

using LormeNix.Production.Output;

namespace LormeNix.Production.Output.XML
{
  /// <summary>
  /// This class is used to build 4*4 transformation matrices.
  /// The 4th column of the 4*4 Matrix takes care of the translation.
  /// </summary>
  public class Matrix4D
  {
    /// <summary>
    /// Used to perfrom matrix multiplication.
    /// </summary>
    public void matmult(double[,] a, double[,] b)
    {
      // Length counts every element, so this checks only the total count of 16, not the 4x4 shape.
      // On a mismatch, a is left unchanged and nothing is reported.
      if ((a.Length != 16) || (b.Length != 16))
        return;

      // The product goes into a scratch matrix first because a is also an input. Writing into a
      // directly would feed already-updated entries into later terms.
      double[,] c = new double[4, 4];
      // This computes a = a * b, so each new transform is post-multiplied. For column vectors, the
      // newest transform acts on the point first. After TranslateMat then RotateZ, a point is
      // rotated, then translated.
      for (int i = 0; i < 4; i++)
        for (int j = 0; j < 4; j++)
          c[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
      for (int i = 0; i < 4; i++)
        for (int j = 0; j < 4; j++)
          a[i, j] = c[i, j];
    }

    /// <summary>
    /// RotateX Along X-Axis.
    /// </summary>
    /// <param name="mTotal">Input/Output Matrix multiplied in row/major order</param>
    /// <param name="dblAngleInRadians">Angle in Radians.</param>
    /// <param name="x">X Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    /// <param name="y">Y Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    /// <param name="z">Z Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    public void RotateX(double[,] mTotal, double dblAngleInRadians, double x, double y, double z)
    {
      if (mTotal.Length != 16)
        return;

      // The rotation block and the offset in column 3 make up a single matrix. Applied to a point
      // p, it gives R·p + (x, y, z), so the rotation happens before the offset.
      double[,] mTemp = new double[4, 4];
      mTemp[0, 0] = 1.0;
      mTemp[0, 1] = 0.0;
      mTemp[0, 2] = 0.0;
      mTemp[0, 3] = x;
      mTemp[1, 0] = 0.0;
      // At an angle of π/2, this block maps (0,1,0) to (0,0,1).
      mTemp[1, 1] = Math.Cos(dblAngleInRadians);
      mTemp[1, 2] = -(Math.Sin(dblAngleInRadians));
      mTemp[1, 3] = y;
      mTemp[2, 0] = 0.0;
      mTemp[2, 1] = Math.Sin(dblAngleInRadians);
      mTemp[2, 2] = Math.Cos(dblAngleInRadians);
      mTemp[2, 3] = z;
      mTemp[3, 0] = 0.0;
      mTemp[3, 1] = 0.0;
      mTemp[3, 2] = 0.0;
      mTemp[3, 3] = 1.0;

      matmult(mTotal, mTemp);
    }

    /// <summary>
    /// RotateY Along Y-Axis.
    /// </summary>
    /// <param name="mTotal">Input/Output Matrix multiplied in row/major order.</param>
    /// <param name="dblAngleInRadians">Angle in Radians.</param>
    /// <param name="x">X Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    /// <param name="y">Y Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    /// <param name="z">Z Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    public void RotateY(double[,] mTotal, double dblAngleInRadians, double x, double y, double z)
    {
      if (mTotal.Length != 16)
        return;

      double[,] mTemp = new double[4, 4];
      mTemp[0, 0] = Math.Cos(dblAngleInRadians);
      mTemp[0, 1] = 0.0;
      // The sign layout here differs from RotateX and RotateZ. At π/2, (0,0,1) maps to (1,0,0).
      mTemp[0, 2] = Math.Sin(dblAngleInRadians);
      mTemp[0, 3] = x;
      mTemp[1, 0] = 0.0;
      mTemp[1, 1] = 1.0;
      mTemp[1, 2] = 0.0;
      mTemp[1, 3] = y;
      mTemp[2, 0] = -(Math.Sin(dblAngleInRadians));
      mTemp[2, 1] = 0.0;
      mTemp[2, 2] = Math.Cos(dblAngleInRadians);
      mTemp[2, 3] = z;
      mTemp[3, 0] = 0.0;
      mTemp[3, 1] = 0.0;
      mTemp[3, 2] = 0.0;
      mTemp[3, 3] = 1.0;

      matmult(mTotal, mTemp);
    }

    /// <summary>
    /// RotateZ Along Z-Axis.
    /// </summary>
    /// <param name="mTotal">Input/Output Matrix multiplied in row/major order</param>
    /// <param name="dblAngleInRadians">Angle in Radians.</param>
    /// <param name="x">X Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    /// <param name="y">Y Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    /// <param name="z">Z Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    public void RotateZ(double[,] mTotal, double dblAngleInRadians, double x, double y, double z)
    {
      if (mTotal.Length != 16)
        return;

      double[,] mTemp = new double[4, 4];
      // At π/2, (1,0,0) maps to (0,1,0).
      mTemp[0, 0] = Math.Cos(dblAngleInRadians);
      mTemp[0, 1] = -(Math.Sin(dblAngleInRadians));
      mTemp[0, 2] = 0.0;
      mTemp[0, 3] = x;
      mTemp[1, 0] = Math.Sin(dblAngleInRadians);
      mTemp[1, 1] = Math.Cos(dblAngleInRadians);
      mTemp[1, 2] = 0.0;
      mTemp[1, 3] = y;
      mTemp[2, 0] = 0.0;
      mTemp[2, 1] = 0.0;
      mTemp[2, 2] = 1.0;
      mTemp[2, 3] = z;
      mTemp[3, 0] = 0.0;
      mTemp[3, 1] = 0.0;
      mTemp[3, 2] = 0.0;
      mTemp[3, 3] = 1.0;

      matmult(mTotal, mTemp);
    }

    /// <summary>
    /// RotatePlateZ Along Z-Axis.
    /// </summary>
    /// <param name="mTotal">Input/Output Matrix multiplied in row/major order</param>
    /// <param name="dblAngleInRadians">Angle in Radians.</param>
    /// <param name="x">X Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    /// <param name="y">Y Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    /// <param name="z">Z Offset of Matrix.The 4th column of the matrix takes care of the translation.</param>
    public void RotatePlateZ(double[,] mTotal, double dblAngleInRadians, double x, double y, double z)
    {
      if (mTotal.Length != 16)
        return;

      double[,] mTemp = new double[4, 4];
      // This is the RotateZ matrix for the angle minus π/2, because cos(a−π/2) = sin a and
      // sin(a−π/2) = −cos a. With a = π/2, the rotation block is the identity.
      mTemp[0, 0] = Math.Sin(dblAngleInRadians);
      mTemp[0, 1] = Math.Cos(dblAngleInRadians);
      mTemp[0, 2] = 0.0;
      mTemp[0, 3] = x;
      mTemp[1, 0] = -(Math.Cos(dblAngleInRadians));
      mTemp[1, 1] = Math.Sin(dblAngleInRadians);
      mTemp[1, 2] = 0.0;
      mTemp[1, 3] = y;
      mTemp[2, 0] = 0.0;
      mTemp[2, 1] = 0.0;
      mTemp[2, 2] = 1.0;
      mTemp[2, 3] = z;
      mTemp[3, 0] = 0.0;
      mTemp[3, 1] = 0.0;
      mTemp[3, 2] = 0.0;
      mTemp[3, 3] = 1.0;

      matmult(mTotal, mTemp);
    }

    /// <summary>
    /// Mirror about the X Axis.
    /// </summary>
    /// <param name="mTotal">Input/Output Matrix multiplied in row/major order</param>
    public void MirrorX(double[,] mTotal)
    {
      if (mTotal.Length != 16)
        return;

      // Only the z component is negated: (x, y, z) becomes (x, y, −z).
      double[,] mTemp = new double[4, 4];
      mTemp[0, 0] = 1.0;
      mTemp[0, 1] = 0.0;
      mTemp[0, 2] = 0.0;
      mTemp[0, 3] = 0.0;
      mTemp[1, 0] = 0.0;
      mTemp[1, 1] = 1.0;
      mTemp[1, 2] = 0.0;
      mTemp[1, 3] = 0.0;
      mTemp[2, 0] = 0.0;
      mTemp[2, 1] = 0.0;
      mTemp[2, 2] = -1.0;
      mTemp[2, 3] = 0.0;
      mTemp[3, 0] = 0.0;
      mTemp[3, 1] = 0.0;
      mTemp[3, 2] = 0.0;
      mTemp[3, 3] = 1.0;

      matmult(mTotal, mTemp);
    }

    /// <summary>
    /// Mirror about the Y Axis.
    /// </summary>
    /// <param name="mTotal">Input/Output Matrix multiplied in row/major order</param>
    public void MirrorY(double[,] mTotal)
    {
      if (mTotal.Length != 16)
        return;

      // Only the y component is negated: (x, y, z) becomes (x, −y, z).
      double[,] mTemp = new double[4, 4];
      mTemp[0, 0] = 1.0;
      mTemp[0, 1] = 0.0;
      mTemp[0, 2] = 0.0;
      mTemp[0, 3] = 0.0;
      mTemp[1, 0] = 0.0;
      mTemp[1, 1] = -1.0;
      mTemp[1, 2] = 0.0;
      mTemp[1, 3] = 0.0;
      mTemp[2, 0] = 0.0;
      mTemp[2, 1] = 0.0;
      mTemp[2, 2] = 1.0;
      mTemp[2, 3] = 0.0;
      mTemp[3, 0] = 0.0;
      mTemp[3, 1] = 0.0;
      mTemp[3, 2] = 0.0;
      mTemp[3, 3] = 1.0;

      matmult(mTotal, mTemp);
    }

    /// <summary>
    /// Translation.
    /// </summary>
    /// <param name="mTotal">Input/Output Matrix multiplied in row/major order</param>
    /// <param name="x">X Offset.</param>
    /// <param name="y">Y Offset.</param>
    /// <param name="z">Z Offset.</param>

    public void TranslateMat(double[,] mTotal, double x, double y, double z)
    {
      if (mTotal.Length != 16)
        return;

      // This is an identity rotation block with the offset in column 3, so a point p becomes p +
      // (x, y, z).
      double[,] mTemp = new double[4, 4];
      mTemp[0, 0] = 1.0;
      mTemp[0, 1] = 0.0;
      mTemp[0, 2] = 0.0;
      mTemp[0, 3] = x;
      mTemp[1, 0] = 0.0;
      mTemp[1, 1] = 1.0;
      mTemp[1, 2] = 0.0;
      mTemp[1, 3] = y;
      mTemp[2, 0] = 0.0;
      mTemp[2, 1] = 0.0;
      mTemp[2, 2] = 1.0;
      mTemp[2, 3] = z;
      mTemp[3, 0] = 0.0;
      mTemp[3, 1] = 0.0;
      mTemp[3, 2] = 0.0;
      mTemp[3, 3] = 1.0;

      matmult(mTotal, mTemp);
    }

    /// <summary>
    /// Initializes the Matrix 4D [Initializes as the Identity Matrix.].
    /// </summary>
    /// <param name="mTotal">Input/Output Matrix multiplied in row/major order</param>
    public void InitializeMat(double[,] mTotal)
    {
      // The matrix is overwritten in place. Call this before composing transforms, because every
      // other method multiplies into whatever mTotal already holds.
      if (mTotal.Length != 16)
        return;

      mTotal[0, 0] = 1.0;
      mTotal[0, 1] = 0.0;
      mTotal[0, 2] = 0.0;
      mTotal[0, 3] = 0.0;
      mTotal[1, 0] = 0.0;
      mTotal[1, 1] = 1.0;
      mTotal[1, 2] = 0.0;
      mTotal[1, 3] = 0.0;
      mTotal[2, 0] = 0.0;
      mTotal[2, 1] = 0.0;
      mTotal[2, 2] = 1.0;
      mTotal[2, 3] = 0.0;
      mTotal[3, 0] = 0.0;
      mTotal[3, 1] = 0.0;
      mTotal[3, 2] = 0.0;
      mTotal[3, 3] = 1.0;
    }
  }
}
