/*
 * Holds a 3×3 matrix for two-dimensional affine maps of column vectors. A point maps to (m11·x +
 * m12·y + m13, m21·x + m22·y + m23), and the third row plays no part in mapping points. Translate,
 * Rotate, Scale and Mirror each build a fresh matrix and post-multiply it through Multiply, so the
 * step added last acts on points first. A separate mirror flag is toggled by Mirror, combined by
 * ApplyTransform and cleared by LoadIdentity, while Multiply and Set leave it alone.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Geometry
{
   [Serializable]
   public class Transform : ITransform, IMatrix, IPersist, ISerializable
   {
      // These are variables to hold all of the information for the transform.

      float m11;
      float m12;
      float m13;
      float m21;
      float m22;
      float m23;
      float m31;
      float m32;
      float m33;

      // Mirror flag.
      bool bMirrored;

      public Transform()
      {
         LoadIdentity();
      }

      public Transform (Transform srcTransform)
      {
         m11 = srcTransform.m11;
         m12 = srcTransform.m12;
         m13 = srcTransform.m13;

         m21 = srcTransform.m21;
         m22 = srcTransform.m22;
         m23 = srcTransform.m23;

         m31 = srcTransform.m31;
         m32 = srcTransform.m32;
         m33 = srcTransform.m33;

         bMirrored = srcTransform.bMirrored;
      }

      public Single M11 {get {return m11;}}
      public Single M12 {get {return m12;}}
      public Single M13 {get {return m13;}}

      public Single M21 {get {return m21;}}
      public Single M22 {get {return m22;}}
      public Single M23 {get {return m23;}}

      public Single M31 {get {return m31;}}
      public Single M32 {get {return m32;}}
      public Single M33 {get {return m33;}}

      // Serialization constructor.
      private Transform (SerializationInfo info, StreamingContext context)
      {
         SerializeHelper.DataIn (obj: this, info: info, context: context);
      }

      public void GetObjectData (SerializationInfo info, StreamingContext context)
      {
         SerializeHelper.DataOut (obj: this, info: info, context: context);
      }

      public System.Drawing.Drawing2D.Matrix DrawingMatrix
      {get {return (System.Drawing.Drawing2D.Matrix)this;}}

      /// <summary>
      /// System.Drawing's Matrix multiplies row vectors, so its m12 and m21 take this matrix's m21
      /// and m12, and its offsets take m13 and m23; mapped points then agree. The third row is not
      /// carried over.
      /// </summary>
      public static implicit operator System.Drawing.Drawing2D.Matrix (Transform transform)
      {
         System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix
         (
            m11: transform.m11,
            m12: transform.m21,
            m21: transform.m12,
            m22: transform.m22,
            dx: transform.m13,
            dy: transform.m23
         );

         return m;
      }

      public void LoadIdentity()
      {
         // Load one in to the diagonals and zero into all the other cells.
         m12 = m13 = m21 = m23 = m31 = m32 = 0.0f;
         m11 = m22 = m33 = 1.0f;
         bMirrored = false;
      }

      /// <summary>
      /// Compares the cells exactly and also requires the mirror flag to be clear.
      /// </summary>
      public bool IsIdentity()
      {
         // Check if all cells have the "identity" values.
         return m12 == 0.0f && m13 == 0.0f && m21 == 0.0f && m23 == 0.0f && m31 == 0.0f && m32 == 0.0f &&
            m11 == 1.0f && m22 == 1.0f && m33 == 1.0f && !bMirrored;
      }

      // This function transforms by postmatrix.
      public void Multiply (Transform postMatrix)
      {
         // Save the original cells.
         float saved11 = m11;
         float saved12 = m12;
         float saved13 = m13;
         float saved21 = m21;
         float saved22 = m22;
         float saved23 = m23;
         float saved31 = m31;
         float saved32 = m32;
         float saved33 = m33;

         // Computes this × postMatrix from the saved values, because each new cell reads old cells
         // that earlier lines overwrite. Mapped points then pass through postMatrix before the old
         // transform.
         m11 = saved11 * postMatrix.m11 + saved12 * postMatrix.m21 + saved13 * postMatrix.m31;
         m12 = saved11 * postMatrix.m12 + saved12 * postMatrix.m22 + saved13 * postMatrix.m32;
         m13 = saved11 * postMatrix.m13 + saved12 * postMatrix.m23 + saved13 * postMatrix.m33;

         m21 = saved21 * postMatrix.m11 + saved22 * postMatrix.m21 + saved23 * postMatrix.m31;
         m22 = saved21 * postMatrix.m12 + saved22 * postMatrix.m22 + saved23 * postMatrix.m32;
         m23 = saved21 * postMatrix.m13 + saved22 * postMatrix.m23 + saved23 * postMatrix.m33;

         m31 = saved31 * postMatrix.m11 + saved32 * postMatrix.m21 + saved33 * postMatrix.m31;
         m32 = saved31 * postMatrix.m12 + saved32 * postMatrix.m22 + saved33 * postMatrix.m32;
         m33 = saved31 * postMatrix.m13 + saved32 * postMatrix.m23 + saved33 * postMatrix.m33;
      }

      public void Translate (FPoint translation)
      {
         Transform t = new Transform ();
         t.m13 = translation.X;
         t.m23 = translation.Y;
         Multiply (postMatrix: t);
      }

      public void Rotate (float angle)
      {
         Transform t = new Transform ();

         // The angle is in radians. The block [c −s; s c] turns points anticlockwise when y points
         // up.
         float s = (float)Math.Sin ((double)angle);
         float c = (float)Math.Cos ((double)angle);

         t.m11 = c;
         t.m12 = -s;
         t.m21 = s;
         t.m22 = c;

         Multiply (postMatrix: t);
      }

      public void Rotate (FPoint origin, float angle)
      {
         // Because each step is post-multiplied, a point is first moved by −origin, then rotated,
         // then moved back, so the turn is about origin.
         Translate (translation: origin);
         Rotate (angle: angle);
         Translate (translation: -origin);
      }

      public void Scale (FPoint scale)
      {
         Transform t = new Transform ();
         t.m11 = scale.X;
         t.m22 = scale.Y;
         Multiply (postMatrix: t);
      }

      public float TransformScalar (float value, bool horizontal)
      {
         // Both ends of the segment move by the same translation, so only rotation and scale
         // change the length. After Scale((2, 3)) on the identity, a value of 5 gives 10
         // horizontally and 15 vertically.
         LineSeg seg = horizontal
            ? new LineSeg (new FPoint (0, 0), new FPoint (value, 0))
            : new LineSeg (new FPoint (0, 0), new FPoint (0, value));

         seg = TransformLineSeg (lineSeg: seg);
         return seg.Length ();
      }

      public void Mirror (LineEq eqMirror)
      {
         // Build a transform matrix to do the mirror.
         Transform t = new Transform ();

         // Check if its a slant line.
         if (Math.Abs (eqMirror.A) > 0.001) {
            // For Ax + By + C = 0 with A not near zero, the line meets y = 0 at x = −C/A. Points
            // meet the steps in reverse order: they are moved by −intercept, rotated by −angle,
            // flipped in y, rotated back and moved back.
            float angle = eqMirror.FindAngleToHorizontal ();
            float intercept = -eqMirror.C / eqMirror.A;
            t.Translate (translation: new FPoint (ax: intercept, ay: 0));
            t.Rotate (angle: angle);
            t.Scale (scale: new FPoint (ax: 1, ay: -1));
            t.Rotate (angle: -angle);
            t.Translate (translation: new FPoint (ax: -intercept, ay: 0));
         }
         // It must be horizontal line.
         else if (Math.Abs (eqMirror.B) > 0.001) {
            // Find the intercept for the horizontal line.
            float intercept = -eqMirror.C / eqMirror.B;
            // With A near zero the line is y = −C/B. If both A and B are within 0.001 of zero, t
            // stays the identity, but the flag is still toggled below.
            t.Translate (translation: new FPoint (0, ay: intercept));
            t.Scale (scale: new FPoint (1, ay: -1));
            t.Translate (translation: new FPoint (0, ay: -intercept));
         }

         Multiply (postMatrix: t);
         // Toggled rather than set, so mirroring twice clears the flag.
         bMirrored = !bMirrored;
      }

      public void Set (float v11, float v12, float v13, float v21, float v22, float v23, float v31, float v32,
         float v33)
      {
         m11 = v11;
         m12 = v12;
         m13 = v13;

         m21 = v21;
         m22 = v22;
         m23 = v23;

         m31 = v31;
         m32 = v32;
         m33 = v33;
      }

      public float[,] GetElements()
      {
         return new float[,]
         {
            {m11, m12, m13},
            {m21, m22, m23},
            {m31, m32, m33}
         };
      }

      public bool IsMirrored()
      {
         return bMirrored;
      }

      /// <summary>
      /// Looks only at m11 and m22, each compared with 1 using a 1e-4 margin.
      /// </summary>
      public bool IsScaled()
      {
         double eps = 1e-4;
         return Math.Abs (m11 - 1.0f) > eps || Math.Abs (m22 - 1.0f) > eps;
      }

      public float Determinant()
      {
         // Uses only the upper-left 2×2 block; the translation cells do not affect it.
         return (m11 * m22) - (m12 * m21);
      }

      public bool IsInherentlyMirrored()
      {
         // Negative when that block reverses orientation, for example −1 after Scale((1, −1)) on
         // the identity. It reads the cells only and is independent of the mirror flag.
         return Determinant() < 0;
      }

      /// <summary>
      /// To invert this matrix, we need the determinant - calculated with cofactors.
      /// </summary>
      public static Transform Inverse (Transform t)
      {
         Transform newTransform = new Transform ();

         float det = CalcDeterminant (t: t);

         // Each cell is a 2×2 cofactor divided by the full determinant, placed in transposed
         // position. The argument order folds in the sign, as in second = (m13·m32 − m12·m33)/det.
         // A zero determinant gives infinite or NaN cells, because float division does not throw.
         // The result's mirror flag is clear.
         float first = (CalcDeterminant (m11: t.m22, m12: t.m23, m21: t.m32, m22: t.m33) / det);
         float second = (CalcDeterminant (m11: t.m13, m12: t.m12, m21: t.m33, m22: t.m32) / det);
         float third = (CalcDeterminant (m11: t.m12, m12: t.m13, m21: t.m22, m22: t.m23) / det);

         float fourth = (CalcDeterminant (m11: t.m23, m12: t.m21, m21: t.m33, m22: t.m31) / det);
         float fifth = (CalcDeterminant (m11: t.m11, m12: t.m13, m21: t.m31, m22: t.m33) / det);
         float sixth = (CalcDeterminant (m11: t.m13, m12: t.m11, m21: t.m23, m22: t.m21) / det);

         float seventh = (CalcDeterminant (m11: t.m21, m12: t.m22, m21: t.m31, m22: t.m32) / det);
         float eighth = (CalcDeterminant (m11: t.m12, m12: t.m11, m21: t.m32, m22: t.m31) / det);
         float nineth = (CalcDeterminant (m11: t.m11, m12: t.m12, m21: t.m21, m22: t.m22) / det);

         newTransform.Set (v11: first, v12: second, v13: third,
                           v21: fourth, v22: fifth, v23: sixth,
                           v31: seventh, v32: eighth, v33: nineth);

         return newTransform;
      }

      /// <summary>
      /// Each 2 X 2 matrix cofactor needs to be calculated to find the determinant.
      /// </summary>
      static float CalcDeterminant (float m11,
                                    float m12,
                                    float m21,
                                    float m22)
      {
         return (m11 * m22) - (m12 * m21);
      }

      /// <summary>
      /// Need to calculate 1X1 cofactors to figure out the determinant.
      /// </summary>
      static float CalcDeterminant (Transform t)
      {
         // Expands along the first row, with alternating signs, using the 2×2 block left after
         // removing each cell's row and column.
         return (t.m11 * CalcDeterminant (m11: t.m22, m12: t.m23, m21: t.m32, m22: t.m33)) -
            (t.m12 * CalcDeterminant (m11: t.m21, m12: t.m23, m21: t.m31, m22: t.m33)) +
            (t.m13 * CalcDeterminant (m11: t.m21, m12: t.m22, m21: t.m31, m22: t.m32));
      }

      /// <summary>
      /// This function returns the result of applying a transform to this transform.  Use it to extract a
      /// localized transform.
      /// </summary>
      public Transform ApplyTransform (Transform t)
      {
         // The result is t × this, so points go through this transform first and then through t.
         // The mirror flags combine by exclusive or.
         Transform newTransform = new Transform (srcTransform: t);

         // Extract the localized transform.
         newTransform.Multiply (postMatrix: this);
         newTransform.bMirrored = newTransform.bMirrored ^ bMirrored;

         return newTransform;
      }

      /// <summary>
      /// Transforms one point by the transform.
      /// </summary>
      public FPoint TransformPoint (FPoint pt)
      {
         float x = m11 * pt.X + m12 * pt.Y + m13;
         float y = m21 * pt.X + m22 * pt.Y + m23;

         return new FPoint (ax: x, ay: y);
      }

      /// <summary>
      /// Transforms the X and Y of a 3D point by the transform, keeping its Z.
      /// </summary>
      public Point3D TransformPoint (Point3D pt)
      {
         float x = m11 * pt.X + m12 * pt.Y + m13;
         float y = m21 * pt.X + m22 * pt.Y + m23;

         return new Point3D (fXdata: x, fYdata: y, fZdata: pt.Z);
      }

      /// <summary>
      /// Transforms a vector using the top 2 X 2 matrix.
      /// </summary>
      public FPoint TransformVector (FPoint vector)
      {
         // Leaves out m13 and m23, so a vector is turned and scaled but not moved.
         float x = m11 * vector.X + m12 * vector.Y;
         float y = m21 * vector.X + m22 * vector.Y;

         return new FPoint (ax: x, ay: y);
      }

      /// <summary>
      /// Transform a plane by a transform.
      /// </summary>
      public Plane3D TransformPlane (Plane3D plane)
      {
         Vector3D n = new Vector3D (a: plane.A, b: plane.B, c: plane.C);

         // The point −D·(A, B, C) lies on the plane when (A, B, C) has unit length. Its X and Y
         // are mapped as a point, the normal's A and B are mapped as a vector, and Z and C are
         // kept.
         Point3D pt = new Point3D (fXdata: n.A * -plane.D,
            fYdata: n.B * -plane.D,
            fZdata: n.C * -plane.D);

         FPoint newPt = TransformPoint (pt: new FPoint (ax: pt.X, ay: pt.Y));
         FPoint newN = TransformVector (vector: new FPoint (ax: n.A, ay: n.B));

         return new Plane3D (vectNormPlane: new Vector3D (a: newN.X, b: newN.Y, c: n.C),
            pntOnPlane: new Point3D (fXdata: newPt.X, newPt.Y, pt.Z));
      }

      /// <summary>
      /// Transforms a polygon, vertex by vertex, and returns the newly transformed polygon.
      /// </summary>
      public Polygon4 TransformPolygon (Polygon4 polygon)
      {
         Polygon4 newPolygon = new Polygon4 ();

         for (int i = 0; i < 4; ++i)
            newPolygon[i] = TransformPoint (pt: polygon[i]);

         return newPolygon;
      }

      public PolygonN TransformPolygon (PolygonN polygon)
      {
         PolygonN newPolygon = new PolygonN ();

         for (int i = 0; i < polygon.NumPoints; ++i)
            newPolygon.AddPoint (fp: TransformPoint (pt: polygon[i]));

         return newPolygon;
      }

      /// <summary>
      /// Creates a new line segment by transforming the 2 end points of this line segment instance.
      /// </summary>
      public LineSeg TransformLineSeg (LineSeg lineSeg)
      {
         // The new segment keeps the source segment's tolerance.
         return new LineSeg (point1: TransformPoint (pt: lineSeg[0]),
            point2: TransformPoint (pt: lineSeg[1]),
            aTol: lineSeg.Tolerance);
      }

      public LineSeg3D TransformLineSeg3D (LineSeg3D lineSeg)
      {
         return new LineSeg3D (pnt1: TransformPoint (pt: lineSeg[0]),
            pnt2: TransformPoint (pt: lineSeg[1]),
            fTolSet: lineSeg.Tolerance);
      }

      /// <summary>
      /// Makes a new line by extending a segment drawn from the give line and make a new line out of it.
      /// </summary>
      public LineEq TransformLine (LineEq line)
      {
         LineSeg line2 = line.GetASegment ();

         return new LineEq (lineSeg: TransformLineSeg (lineSeg: line2));
      }

      /// <summary>
      /// Transforms a rectangle by using transforming its 2 diagonal points.
      /// </summary>
      public FRect TransformRect (FRect rect)
      {
         // Only these two corners are mapped. Under a rotation, the result does not follow the
         // other two corners.
         FPoint topLeft = TransformPoint (pt: rect.TopLeft);
         FPoint bottomRight = TransformPoint (pt: rect.BottomRight);

         return new FRect (leftTop: topLeft, rightBot: bottomRight);
      }

      public float TransformAngle (float angle)
      {
         return Angle () + angle;
      }

      public float Angle()
      {
         // Maps the unit segment from (0,0) to (1,0) and returns its angle to the horizontal;
         // translation has no effect on it.
         LineSeg seg = new LineSeg (new FPoint (0, 0), new FPoint (1, 0));
         seg = TransformLineSeg (lineSeg: seg);
         return seg.FindAngleToHorizontal ();
      }

      /// <summary>
      /// Creates a transform that represents a transformation from one 2D landmark to another.
      /// </summary>
      public static Transform RotationMatrix (FPoint pointOrigin, FPoint pointOld,
                                                  FPoint pointNew)
      {
         // Builds a rotation about pointOrigin. A point whose squared distance from the origin is
         // below 0.0001 counts as at the origin. If both points are there, the result is the
         // identity. If only pointNew is, the turn is pointOld's angle; if only pointOld is, it is
         // minus pointNew's angle.
         Transform trans = new Transform ();

         // Get the relative position of the 2 points relative to the origin.
         double vxOld = pointOld.X - pointOrigin.X;
         double vyOld = pointOld.Y - pointOrigin.Y;
         double vxNew = pointNew.X - pointOrigin.X;
         double vyNew = pointNew.Y - pointOrigin.Y;

         // Parameters for dividing cases.
         double distOld = (vxOld * vxOld) + (vyOld * vyOld);
         double distNew = (vxNew * vxNew) + (vyNew * vyNew);

         // First if
         if (distNew < 0.0001) {
            if (distOld < 0.0001) {
               trans.LoadIdentity ();
            }
            else {
               double angle = Math.Atan2 (vyOld, vxOld);
               trans.Rotate (origin: pointOrigin, angle: (float)angle);
            }
         }
         // Second if
         else if (distOld < 0.0001) {
            double angle = Math.Atan2 (vyNew, vxNew);
            trans.Rotate (origin: pointOrigin, angle: (float)-angle);
         }
         else {
            // Compute the angle so we can rotate.
            double angleOld = Math.Atan2 (vyOld, vxOld);
            double angleNew = Math.Atan2 (vyNew, vxNew);

            // When the Atan2 angles differ in sign, angleNew is shifted by 2π to angleOld's side.
            // Old at −170° and new at 170° gives a turn of −20°. Old at 10° and new at −10° gives
            // a turn of 340°.
            if (angleOld < 0.0f) {
               if (angleNew >= 0.0) angleNew -= (2.0 * Math.PI);
            }
            else {
               if (angleNew < 0.0f) angleNew += (2.0 * Math.PI);
            }

            double angle = angleNew - angleOld;

            trans.Rotate (origin: pointOrigin, angle: (float)angle);
         }

         return trans;
      }

      /// <summary>
      /// Compares 2 transforms to see if they have exactly the same elements.
      /// </summary>
      public bool SameElements (Transform otherTrans)
      {
         // Cells must match within 0.0001. The mirror flag is not compared, and a null argument
         // gives false.
         bool equal = false;

         // Check all elements.
         if (otherTrans != null && Math.Abs (m11 - otherTrans.m11) < 0.0001f &&
            Math.Abs (m12 - otherTrans.m12) < 0.0001f && Math.Abs (m13 - otherTrans.m13) < 0.0001f &&
            Math.Abs (m21 - otherTrans.m21) < 0.0001f && Math.Abs (m22 - otherTrans.m22) < 0.0001f &&
            Math.Abs (m23 - otherTrans.m23) < 0.0001f && Math.Abs (m31 - otherTrans.m31) < 0.0001f &&
            Math.Abs (m32 - otherTrans.m32) < 0.0001f && Math.Abs (m33 - otherTrans.m33) < 0.0001f) {
            equal = true;
         }

         return equal;
      }
   }
}
