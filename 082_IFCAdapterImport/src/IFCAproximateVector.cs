/*
 * Snaps 3D vectors to integer keys so that nearly equal points compare and hash as equal, and
 * gives a tolerance-based comparison on raw coordinates. IFCAproximateVector computes its three
 * integer coordinates once, in the constructor, from IFCConstants.DecimalAccuracy, and Equals
 * ignores the stored Vector.
 */
using Daldaren.Shared;
using Daldaren.Utilities;
using System;

namespace IFCAdapter.Import
{
    public struct IFCAproximateVector
    {
        public Vector3DStruct Vector;
        public int AproxiamteX;
        public int AproxiamteY;
        public int AproxiamteZ;

        private static int GetAproximateCoordinate(float value)
        {
            // RoundToDecimalPlace is given DecimalAccuracy - 1 places, then the result is scaled
            // by 10^DecimalAccuracy and the int cast truncates toward zero; with accuracy 4 that
            // is 3 places and a factor of 10000.
            return (int)(ValidationFormat.RoundToDecimalPlace((float)value, IFCConstants.DecimalAccuracy - 1) * Math.Pow(10, IFCConstants.DecimalAccuracy));
        }

        public IFCAproximateVector(Vector3DStruct vector)
        {
            this.Vector = vector;
            this.AproxiamteX = GetAproximateCoordinate(this.Vector.X);
            this.AproxiamteY = GetAproximateCoordinate(this.Vector.Y);
            this.AproxiamteZ = GetAproximateCoordinate(this.Vector.Z);
        }

        public override bool Equals(object obj)
        {
            if (obj is IFCAproximateVector)
            {
                IFCAproximateVector Vect = (IFCAproximateVector)obj;
                return ((AproxiamteX == Vect.AproxiamteX) && (AproxiamteY == Vect.AproxiamteY) && (AproxiamteZ == Vect.AproxiamteZ));
            }
            else return false;
        }

        public override int GetHashCode()
        {
            // Uses the same three integers that Equals compares, so equal values always get equal
            // hashes.
            return (((31 + AproxiamteX) * 37 + AproxiamteY) * 41 + AproxiamteZ) * 43;
        }
    }

    public static class IFCConstants
    {
        public static readonly int DecimalAccuracy = 4;
        /// <summary>
        /// For accuracy 4 this is 0.0001.
        /// </summary>
        public static readonly float DetailThreshold = (float)(1d / Math.Pow(10, DecimalAccuracy));

        public static bool VectorsEquivalent(Vector3DStruct One, Vector3DStruct Two)
        {
            // Compares each axis within DetailThreshold directly, with no snapping.
            return One.X.IsEqual(Two.X, DetailThreshold) && One.Y.IsEqual(Two.Y, DetailThreshold) && One.Z.IsEqual(Two.Z, DetailThreshold);
        }
    }
}
