using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// Transform
    /// </summary>
    public class Transform : ITransform, IMatrix
    {
        private float m11 = 0;
        private float m12 = 0;
        private float m13 = 0;
        private float m21 = 0;
        private float m22 = 0;
        private float m23 = 0;
        private float m31 = 0;
        private float m32 = 0;
        private float m33 = 0;
        /// <summary>
        /// Tracks mirroring separately from the matrix; Mirror toggles it, so mirroring twice
        /// clears it.
        /// </summary>
        private bool bMirrored;

        /// <summary>
        /// Transforms this instance.
        /// </summary>
        public Transform()
        {
            this.LoadIdentity();
        }

        /// <summary>
        /// Transforms the specified src transform.
        /// </summary>
        /// <param name="srcTransform">The src transform.</param>
        public Transform(Transform srcTransform)
        {
            this.m11 = srcTransform.m11;
            this.m12 = srcTransform.m12;
            this.m13 = srcTransform.m13;
            this.m21 = srcTransform.m21;
            this.m22 = srcTransform.m22;
            this.m23 = srcTransform.m23;
            this.m31 = srcTransform.m31;
            this.m32 = srcTransform.m32;
            this.m33 = srcTransform.m33;
            this.bMirrored = srcTransform.bMirrored;
        }

        /// <summary>
        /// m1_1.
        /// </summary>
        /// <value>The m1_1.</value>
        public float M11
        {
            get { return this.m11; }
        }

        /// <summary>
        /// m1_2.
        /// </summary>
        /// <value>The m1_2.</value>
        public float M12
        {
            get { return this.m12; }
        }

        /// <summary>
        /// m1_3.
        /// </summary>
        /// <value>The m1_3.</value>
        public float M13
        {
            get { return this.m13; }
        }

        /// <summary>
        /// m2_1.
        /// </summary>
        /// <value>The m2_1.</value>
        public float M21
        {
            get { return this.m21; }
        }

        /// <summary>
        /// m2_2.
        /// </summary>
        /// <value>The m2_2.</value>
        public float M22
        {
            get { return this.m22; }
        }

        /// <summary>
        /// m2_3.
        /// </summary>
        /// <value>The m2_3.</value>
        public float M23
        {
            get { return this.m23; }
        }

        /// <summary>
        /// m3_1.
        /// </summary>
        /// <value>The m3_1.</value>
        public float M31
        {
            get { return this.m31; }
        }

        /// <summary>
        /// m3_2.
        /// </summary>
        /// <value>The m3_2.</value>
        public float M32
        {
            get { return this.m32; }
        }

        /// <summary>
        /// m3_3.
        /// </summary>
        /// <value>The m3_3.</value>
        public float M33
        {
            get { return this.m33; }
        }

        /// <summary>
        /// Loads the identity.
        /// </summary>
        public void LoadIdentity()
        {
            this.m12 = 0;
            this.m13 = 0;
            this.m21 = 0;
            this.m23 = 0;
            this.m31 = 0;
            this.m32 = 0;
            this.m11 = 1;
            this.m22 = 1;
            this.m33 = 1;
            this.bMirrored = false;
        }

        /// <summary>
        /// Determines whether this instance is identity.
        /// </summary>
        public bool IsIdentity()
        {
            return this.m12 == 0 && this.m13 == 0 && this.m21 == 0 && this.m23 == 0
                && this.m31 == 0 && this.m32 == 0 && this.m11 == 1 && this.m22 == 1
                && this.m33 == 1 && !this.bMirrored;
        }

        /// <summary>
        /// Multiplies the specified post matrix.
        /// </summary>
        /// <param name="postMatrix">The post matrix.</param>
        public void Multiply(Transform postMatrix)
        {
            float _11 = this.m11;
            float _12 = this.m12;
            float _13 = this.m13;

            float _21 = this.m21;
            float _22 = this.m22;
            float _23 = this.m23;

            float _31 = this.m31;
            float _32 = this.m32;
            float _33 = this.m33;

            this.m11 = _11 * postMatrix.m11 + _12 * postMatrix.m21 + _13 * postMatrix.m31;
            this.m12 = _11 * postMatrix.m12 + _12 * postMatrix.m22 + _13 * postMatrix.m32;
            this.m13 = _11 * postMatrix.m13 + _12 * postMatrix.m23 + _13 * postMatrix.m33;

            this.m21 = _21 * postMatrix.m11 + _22 * postMatrix.m21 + _23 * postMatrix.m31;
            this.m22 = _21 * postMatrix.m12 + _22 * postMatrix.m22 + _23 * postMatrix.m32;
            this.m23 = _21 * postMatrix.m13 + _22 * postMatrix.m23 + _23 * postMatrix.m33;

            this.m31 = _31 * postMatrix.m11 + _32 * postMatrix.m21 + _33 * postMatrix.m31;
            this.m32 = _31 * postMatrix.m12 + _32 * postMatrix.m22 + _33 * postMatrix.m32;
            this.m33 = _31 * postMatrix.m13 + _32 * postMatrix.m23 + _33 * postMatrix.m33;
        }

        /// <summary>
        /// Translates the specified translation.
        /// </summary>
        /// <param name="translation">The translation.</param>
        public void Translate(FPoint translation)
        {
            Transform transMat = new Transform();

            // Translation sits in m13 and m23, matching TransformPoint, which adds them to x and
            // y.
            transMat.m13 = translation.X;
            transMat.m23 = translation.Y;

            this.Multiply(transMat);
        }

        /// <summary>
        /// Rotates the specified angle.
        /// </summary>
        /// <param name="angle">The angle.</param>
        public void Rotate(float angle)
        {
            Transform transMat = new Transform();

            float sin_t = (float)Math.Sin(angle);
            float cos_t = (float)Math.Cos(angle);
            // Counter-clockwise rotation by angle in radians for the column-vector form used by
            // TransformPoint.
            transMat.m11 = transMat.m22 = cos_t;
            transMat.m12 = -sin_t;
            transMat.m21 = sin_t;

            this.Multiply(transMat);
        }

        /// <summary>
        /// Rotates the specified origin.
        /// </summary>
        /// <param name="origin">The origin.</param>
        /// <param name="angle">The angle.</param>
        public void Rotate(FPoint origin, float angle)
        {
            // Points are mapped by the rightmost matrix first, so this moves the origin to 0,
            // rotates, then moves back.
            this.Translate(origin);
            this.Rotate(angle);
            this.Translate(-origin);
        }

        /// <summary>
        /// Scales the specified scale.
        /// </summary>
        /// <param name="scale">The scale.</param>
        public void Scale(FPoint scale)
        {
            Transform transMat = new Transform();

            transMat.m11 = scale.X;
            transMat.m22 = scale.Y;

            this.Multiply(transMat);
        }

        /// <summary>
        /// Transforms the scalar.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="horizontal">if set to <c>true</c> [horizontal].</param>
        public float TransformScalar(float value, bool horizontal)
        {
            // Returns the length of the transformed unit-direction segment, so sign and direction
            // are dropped; the result is never negative.
            LineSeg lineValue;
            if (horizontal)
            {
                lineValue = new LineSeg(new FPoint(0, 0), new FPoint(value, 0));
            }
            else
            {
                lineValue = new LineSeg(new FPoint(0, 0), new FPoint(0, value));
            }

            lineValue = this.TransformLineSeg(lineValue);

            return lineValue.Length();
        }

        /// <summary>
        /// Mirrors the specified eq mirror.
        /// </summary>
        /// <param name="eqMirror">The eq mirror.</param>
        public void Mirror(LineEq eqMirror)
        {
            Transform transMat = new Transform();

            // Lines with a usable A are mirrored about the point where they cross y = 0; nearly
            // horizontal lines use the B branch instead.
            if (Math.Abs(eqMirror.A) > 0.001)
            {
                float angle = eqMirror.FindAngleToHorizontal();
                float xMirror = -eqMirror.C / eqMirror.A; // location of mirror point
                transMat.Translate(new FPoint(xMirror, 0));
                transMat.Rotate(angle);
                transMat.Scale(new FPoint(1, -1));
                transMat.Rotate(-angle);
                transMat.Translate(new FPoint(-xMirror, 0));
            }
            else if (Math.Abs(eqMirror.B) > 0.001)
            {
                float yMirror = -eqMirror.C / eqMirror.B; // location of mirror point
                transMat.Translate(new FPoint(0, yMirror));
                transMat.Scale(new FPoint(1, -1));
                transMat.Translate(new FPoint(0, -yMirror));
            }
            this.Multiply(transMat);

            // The flag is toggled even when both A and B are below 0.001 and the matrix is left
            // unchanged.
            this.bMirrored = !this.bMirrored;
        }

        /// <summary>
        /// Sets the specified v11.
        /// </summary>
        /// <param name="v11">The v11.</param>
        /// <param name="v12">The v12.</param>
        /// <param name="v13">The v13.</param>
        /// <param name="v21">The v21.</param>
        /// <param name="v22">The v22.</param>
        /// <param name="v23">The v23.</param>
        /// <param name="v31">The v31.</param>
        /// <param name="v32">The v32.</param>
        /// <param name="v33">The v33.</param>
        public void Set(float v11, float v12, float v13, float v21, float v22, float v23, float v31, float v32, float v33)
        {
            this.m11 = v11;
            this.m12 = v12;
            this.m13 = v13;
            this.m21 = v21;
            this.m22 = v22;
            this.m23 = v23;
            this.m31 = v31;
            this.m32 = v32;
            this.m33 = v33;
        }

        /// <summary>
        /// Gets the elements.
        /// </summary>
        public float[,] GetElements()
        {
            float[,] elements = new float[3, 3] { { this.M11, this.M12, this.M13 }, { this.M21, this.M22, this.M23 }, { this.M31, this.M32, this.M33 } };
            return elements;
        }

        /// <summary>
        /// Determines whether this instance is mirrored.
        /// </summary>
        public bool IsMirrored()
        {
            return this.bMirrored;
        }

        /// <summary>
        /// Determines whether this instance is scaled.
        /// </summary>
        /// <returns></returns>
        public bool IsScaled()
        {
            // Checks only the diagonal; a pure rotation also changes m11 and m22, so it reports as
            // scaled.
            return (Math.Abs(this.m11 - 1) > 0.0001 || Math.Abs(this.m22 - 1) > 0.0001);
        }

        /// <summary>
        /// Determinants this instance.
        /// </summary>
        public float Determinant()
        {
            // Uses only the upper-left 2×2 part, which holds rotation, scale and mirroring; a
            // negative value means orientation is reversed.
            return this.m11 * this.m22 - this.m12 * this.m21;
        }

        /// <summary>
        /// Determines whether this instance is inherently mirrored.
        /// </summary>
        public bool IsInherentlyMirrored()
        {
            return (this.Determinant() < 0);
        }

        /// <summary>
        /// Inverses the specified transform.
        /// </summary>
        /// <param name="t">The transform.</param>
        public static Transform Inverse(Transform t)
        {
            // Cofactor (adjugate) inverse; a singular matrix divides by zero and gives infinities
            // or NaN instead of throwing.
            Transform m = new Transform();
            float dDeterminant = Transform.CalcDeterminant(t);

            float _11 = Transform.CalcDeterminant(t.m22, t.m23, t.m32, t.m33) / dDeterminant;
            float _12 = Transform.CalcDeterminant(t.m13, t.m12, t.m33, t.m32) / dDeterminant;
            float _13 = Transform.CalcDeterminant(t.m12, t.m13, t.m22, t.m23) / dDeterminant;

            float _21 = Transform.CalcDeterminant(t.m23, t.m21, t.m33, t.m31) / dDeterminant;
            float _22 = Transform.CalcDeterminant(t.m11, t.m13, t.m31, t.m33) / dDeterminant;
            float _23 = Transform.CalcDeterminant(t.m13, t.m11, t.m23, t.m21) / dDeterminant;

            float _31 = Transform.CalcDeterminant(t.m21, t.m22, t.m31, t.m32) / dDeterminant;
            float _32 = Transform.CalcDeterminant(t.m12, t.m11, t.m32, t.m31) / dDeterminant;
            float _33 = Transform.CalcDeterminant(t.m11, t.m12, t.m21, t.m22) / dDeterminant;

            // The new transform starts unmirrored; Set does not copy t's mirror flag.
            m.Set(_11, _12, _13, _21, _22, _23, _31, _32, _33);
            return m;
        }

        private static float CalcDeterminant(float m11, float m12, float m21, float m22)
        {
            return (m11 * m22 - m12 * m21);
        }

        private static float CalcDeterminant(Transform t)
        {
            float dDeterminant = t.m11 * Transform.CalcDeterminant(t.m22, t.m23, t.m32, t.m33)
                - t.m12 * Transform.CalcDeterminant(t.m21, t.m23, t.m31, t.m33)
                + t.m13 * Transform.CalcDeterminant(t.m21, t.m22, t.m31, t.m32);
            return dDeterminant;
        }

        /// <summary>
        /// Applies the transform.
        /// Multiplies this with another matrix the other matrix being the input parameter.
        /// It combines and includes the effects of "bMirrored".
        /// i.e the mirrored flag is like a negative scale factor
        /// mirrored * mirrored = false
        /// !mirrored * mirrored = true ..etc 
        /// XOR logic.
        /// 
        /// This Method appends an input transform matrix(t) to the "end" of this transform, 
        ///  forming a new matrix that represents the combined transform. 
        /// The methods return a new Transform. The original transform (this) is not altered.  
        /// Always use a unit transform!! 
        /// NOTE: for some reason AppendTransform(rMatrix>) is more reliable than an explicit multiply.
        /// </summary>
        /// <param name="t">The t.</param>
        public Transform ApplyTransform(Transform t)
        {
            // Result is t × this, so this acts on points first and t after, without changing this.
            Transform newTransform = new Transform(t);

            newTransform.Multiply(this);

            // there are no avaible constructors that take in bool so just copy the flag manually
            newTransform.bMirrored = newTransform.bMirrored ^ this.bMirrored;
            return newTransform;
        }

        /// <summary>
        /// Transforms the specified point values.
        /// </summary>
        /// <param name="pt">The point.</param>
        public FPoint TransformPoint(FPoint pt)
        {
            // Despite the names, y holds the new X and x the new Y; they are passed to the
            // constructor in that order.
            float y = (this.m11 * pt.X) + (this.m12 * pt.Y) + this.m13;
            float x = (this.m21 * pt.X) + (this.m22 * pt.Y) + this.m23;
            return new FPoint(y, x);
        }

        /// <summary>
        /// Transforms the point.
        /// </summary>
        /// <param name="pt">The point.</param>
        public Point3D TransformPoint(Point3D pt)
        {
            float y = (this.m11 * pt.X) + (this.m12 * pt.Y) + this.m13;
            float x = (this.m21 * pt.X) + (this.m22 * pt.Y) + this.m23;
            return new Point3D(y, x, pt.Z);
        }

        /// <summary>
        /// TransformVectors the specified point values.
        /// </summary>
        /// <param name="vector">vector</param>
        public FPoint TransformVector(FPoint vector)
        {
            float y = (this.m11 * vector.X) + (this.m12 * vector.Y);
            float x = (this.m21 * vector.X) + (this.m22 * vector.Y);
            return new FPoint(y, x);
        }

        /// <summary>
        /// Transforms the plane considering a drawing scaling factor.
        /// </summary>
        /// <param name="plane">The plane.</param>
        /// <returns></returns>
        public Plane3D TransformPlane(Plane3D plane)
        {
            var pt = new Vector3D(plane.A, plane.B, plane.C);
            // The point -D × (A, B, C) lies on the plane when (A, B, C) is unit length.
            var newOrigin = new Point3D(pt.A * -plane.D, pt.B * -plane.D, pt.C * -plane.D);
            var newPoint = this.TransformPoint(new FPoint(newOrigin.X, newOrigin.Y));
            // The normal's XY part is mapped as a vector without translation; its Z part is kept
            // as is.
            var newVector = this.TransformVector(new FPoint(pt.A, pt.B));
            return new Plane3D(new Vector3D(newVector.X, newVector.Y, pt.C), new Point3D(newPoint.X, newPoint.Y, newOrigin.Z));
        }

        /// <summary>
        /// Transforms the polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        public Polygon4 TransformPolygon(Polygon4 polygon)
        {
            Polygon4 p = new Polygon4();
            for (int i = 0; i < 4; i++)
            {
                p[i] = this.TransformPoint(polygon[i]);
            }
            return p;
        }

        /// <summary>
        /// Transforms the polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        public PolygonN TransformPolygon(PolygonN polygon)
        {
            PolygonN p = new PolygonN();
            for (int i = 0; i < polygon.NumPoints; i++)
            {
                p.AddPoint(this.TransformPoint(polygon[i]));
            }
            return p;
        }

        /// <summary>
        /// Transforms the line seg.
        /// </summary>
        /// <param name="lineSeg">The line seg.</param>
        public LineSeg TransformLineSeg(LineSeg lineSeg)
        {
            return new LineSeg(this.TransformPoint(lineSeg[0]), this.TransformPoint(lineSeg[1]), lineSeg.InternalTolerance);
        }

        /// <summary>
        /// Transforms the line seg.
        /// </summary>
        /// <param name="lineSeg">The line seg.</param>
        public LineSeg3D TransformLineSeg3D(LineSeg3D lineSeg)
        {
            return new LineSeg3D(this.TransformPoint(lineSeg[0]), this.TransformPoint(lineSeg[1]), lineSeg.InternalTolerance);
        }

        /// <summary>
        /// Transforms the line.
        /// </summary>
        /// <param name="line">The line.</param>
        public LineEq TransformLine(LineEq line)
        {
            LineSeg l = line.GetASegment();
            return new LineEq(this.TransformLineSeg(l));
        }

        /// <summary>
        /// Transforms the rect.
        /// </summary>
        /// <param name="rect">The rect.</param>
        public FRect TransformRect(FRect rect)
        {
            FPoint tl = this.TransformPoint(rect.TopLeft);
            // Only two corners are mapped, so under rotation the result is not the bounding box of
            // the rotated rectangle.
            FPoint br = this.TransformPoint(rect.BottomRight);
            return new FRect(tl, br);
        }

        /// <summary>
        /// Transforms the angle.
        /// </summary>
        /// <param name="angle">The angle.</param>
        public float TransformAngle(float angle)
        {
            // Adds the transform's own rotation, read from how it maps the +X unit segment.
            return this.Angle() + angle;
        }

        /// <summary>
        /// Find 1d, in connections the angle to transform a component prior to creation
        /// </summary>
        public float Angle()
        {
            LineSeg l = new LineSeg(new FPoint(0, 0), new FPoint(1, 0));
            l = this.TransformLineSeg(l);
            return l.FindAngleToHorizontal();
        }

        /// <summary>
        /// Finds the rotation transform to transform pointOld to pointNew.
        /// </summary>
        /// <param name="pointOrigin"></param>
        /// <param name="pointOld"></param>
        /// <param name="pointNew"></param>
        public static Transform RotationMatrix(FPoint pointOrigin, FPoint pointOld, FPoint pointNew)
        {
            Transform trans = new Transform();

            double a1 = pointOld.X - pointOrigin.X;
            double b1 = pointOld.Y - pointOrigin.Y;
            double a2 = pointNew.X - pointOrigin.X;
            double b2 = pointNew.Y - pointOrigin.Y;

            double dlen1 = a1 * a1 + b1 * b1; //squared length of 1st vector
            double dlen2 = a2 * a2 + b2 * b2; //squared length of 2nd vector
            // Squared lengths under 0.0001 (lengths under 0.01) count as zero vectors, which have
            // no direction.
            if (dlen2 < 0.0001) //if 2nd vector is zero
            {
                if (dlen1 < 0.0001)
                {
                    trans.LoadIdentity();
                }
                else
                {
                    double dAngle = Math.Atan2(b1, a1);
                    trans.Rotate(pointOrigin, (float)dAngle);
                }
            }
            else if (dlen1 < 0.0001)
            {
                double dAngle = Math.Atan2(b2, a2);
                trans.Rotate(pointOrigin, (float)-dAngle);
            }
            else
            {
                double theta1 = Math.Atan2(b1, a1);
                double theta2 = Math.Atan2(b2, a2);

                // Puts both angles on one side of the ±pi seam before subtracting; e.g. theta1 =
                // -0.5, theta2 = 3 gives 3 - 2*pi - (-0.5) ≈ -2.78.
                if (theta1 < 0) //if an angle is between 180 and 360 degrees, add 360 degrees to it
                {
                    if (theta2 >= 0)
                        theta2 = theta2 - 6.283185307179586;
                }
                else if (theta2 < 0)
                    theta2 = theta2 + 6.283185307179586;

                double dAngle = theta2 - theta1;
                trans.Rotate(pointOrigin, (float)dAngle); //mat = matT * matA * matB * matC  the rotation matrix
            }
            return trans;
        }

        /// <summary>
        /// Compares all nine elements with 0.0001 tolerance; the mirror flag is ignored and a null
        /// argument gives false.
        /// </summary>
        public bool SameElements(Transform otherTrans)
        {
            bool bSames = false;

            if (otherTrans != null &&
            Math.Abs(this.m11 - otherTrans.m11) < 0.0001f &&
           Math.Abs(this.m12 - otherTrans.m12) < 0.0001f &&
            Math.Abs(this.m13 - otherTrans.m13) < 0.0001f &&
            Math.Abs(this.m21 - otherTrans.m21) < 0.0001f &&
            Math.Abs(this.m22 - otherTrans.m22) < 0.0001f &&
            Math.Abs(this.m23 - otherTrans.m23) < 0.0001f &&
            Math.Abs(this.m31 - otherTrans.m31) < 0.0001f &&
            Math.Abs(this.m32 - otherTrans.m32) < 0.0001f &&
            Math.Abs(this.m33 - otherTrans.m33) < 0.0001f)
            {
                bSames = true;
            }

            return bSames;
        }
    }
}
