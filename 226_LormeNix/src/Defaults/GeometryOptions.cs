/*
 * Stores geometry settings as float ridge, slope, length and eave-to-ridge values, a TrussProfEnum
 * profile and several flags. Length and Width are not stored but summed from their two parts on
 * every read. Equals, GetHashCode and the == and != operators all work from the same thirteen
 * fields, so equal instances hash alike. Initialize and reset bring the same defaults, and Copy
 * and Clone duplicate every field.
 */
using System;

namespace LormeNix.Defaults
{
    [Serializable]
    #region GeometryOptions Class
    public class GeometryOptions : ICloneable
    {
        public GeometryOptions() { Initialize(); }

        public virtual void Initialize()
        {
            UseGeometryInfo = false;
            TrussProfile = TrussProfEnum.TrussProfNotSet;
            RidgeL = 0.0f;
            RidgeR = 0.0f;
            SlopeL = 0.0f;
            SlopeR = 0.0f;
            Length1 = 0.0f;
            Length2 = 0.0f;
            EaveRidgeL = 0.0f;
            EaveRidgeR = 0.0f;
            // VGF is the only flag that defaults to true.
            VGF = true;
            ActivateTransversePitch = false;
            IsUniqueTrussSetting = false;
        }

        public bool UseGeometryInfo
        {
            get { return useGeometryInfo; }
            set { useGeometryInfo = value; }
        }

        public TrussProfEnum TrussProfile
        {
            get { return trussProfile; }
            set { trussProfile = value; }
        }

        public float RidgeL
        {
            get { return ridgeL; }
            set { ridgeL = value; }
        }

        public float RidgeR
        {
            get { return ridgeR; }
            set { ridgeR = value; }
        }

        public float SlopeL
        {
            get { return slopeL; }
            set { slopeL = value; }
        }

        public float SlopeR
        {
            get { return slopeR; }
            // The setter always stores a non-positive value: setting 0.5 or -0.5 both store -0.5;
            // Initialize and Copy go through this setter, reset does not.
            set { slopeR = -Math.Abs(value); }
        }

        public float Length
        {
            get
            {
                // Computed on each read, e.g. Length1 3.5 and Length2 2.0 give 5.5; there is no
                // setter, so change Length1 or Length2 instead.
                return length1 + length2;
            }
        }

        public float Width
        {
            get
            {
                // Same pattern as Length: EaveRidgeL 4 and EaveRidgeR 6 give a Width of 10.
                return eaveRidgeL + eaveRidgeR;
            }
        }

        public float Length1
        {
            get { return length1; }
            set { length1 = value; }
        }

        public float Length2
        {
            get { return length2; }
            set { length2 = value; }
        }

        public float EaveRidgeL
        {
            get { return eaveRidgeL; }
            set { eaveRidgeL = value; }
        }

        public float EaveRidgeR
        {
            get { return eaveRidgeR; }
            set { eaveRidgeR = value; }
        }

        public bool VGF
        {
            get { return vGF; }
            set { vGF = value; }
        }

        public bool ActivateTransversePitch
        {
            get { return activateTransversePitch; }
            set { activateTransversePitch = value; }
        }

        public bool IsUniqueTrussSetting
        {
            get { return isUniqueTrussSetting; }
            set { isUniqueTrussSetting = value; }
        }

        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            GeometryOptions go = (GeometryOptions)obj;

            // Floats are compared exactly, so values that differ only by rounding make the objects
            // unequal.
            if ((UseGeometryInfo == go.UseGeometryInfo) && (TrussProfile == go.TrussProfile) &&
                (RidgeL == go.RidgeL) && (RidgeR == go.RidgeR) && (SlopeL == go.SlopeL) && (SlopeR == go.SlopeR) &&
                (Length1 == go.Length1) && (Length2 == go.Length2) && (EaveRidgeL == go.EaveRidgeL) && (EaveRidgeR == go.EaveRidgeR) &&
                (VGF == go.VGF) && (ActivateTransversePitch == go.ActivateTransversePitch) && (IsUniqueTrussSetting == go.IsUniqueTrussSetting))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // unchecked lets the running multiply-by-31 wrap on overflow instead of throwing in a
            // checked build; it mixes the same thirteen fields Equals compares, so Equal objects
            // get the same hash.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + useGeometryInfo.GetHashCode();
                hash = hash * 31 + trussProfile.GetHashCode();
                hash = hash * 31 + ridgeL.GetHashCode();
                hash = hash * 31 + ridgeR.GetHashCode();
                hash = hash * 31 + slopeL.GetHashCode();
                hash = hash * 31 + slopeR.GetHashCode();
                hash = hash * 31 + length1.GetHashCode();
                hash = hash * 31 + length2.GetHashCode();
                hash = hash * 31 + eaveRidgeL.GetHashCode();
                hash = hash * 31 + eaveRidgeR.GetHashCode();
                hash = hash * 31 + vGF.GetHashCode();
                hash = hash * 31 + activateTransversePitch.GetHashCode();
                hash = hash * 31 + isUniqueTrussSetting.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(GeometryOptions l1, GeometryOptions l2)
        {
            if (ReferenceEquals(l1, l2))
            {
                return true;
            }
            // Both references being null was handled above; a null left side against a non-null
            // right side is unequal, and Equals returns false for a null right side.
            if (ReferenceEquals(l1, null))
            {
                return false;
            }
            return l1.Equals(l2);
        }

        public static bool operator !=(GeometryOptions l1, GeometryOptions l2)
        {
            if (ReferenceEquals(l1, l2))
            {
                return false;
            }
            // Same null handling as ==, with the results inverted.
            if (ReferenceEquals(l1, null))
            {
                return true;
            }

            return !l1.Equals(l2);
        }
        public void reset()
        {
            // Writes the same defaults as Initialize but into the fields directly, so it does not
            // pass through the SlopeR setter.
            useGeometryInfo = false;
            trussProfile = TrussProfEnum.TrussProfNotSet;
            ridgeL = 0.0f;
            ridgeR = 0.0f;
            slopeL = 0.0f;
            slopeR = 0.0f;
            length1 = 0.0f;
            length2 = 0.0f;
            eaveRidgeL = 0.0f;
            eaveRidgeR = 0.0f;
            vGF = true;
            activateTransversePitch = false;
            isUniqueTrussSetting = false;
        }

        public void resetVGF()
        {
            // Only turns VGF back on when geometry info is in use; with UseGeometryInfo false the
            // current VGF value is kept.
            if (useGeometryInfo == true)
            {
                vGF = true;
            }
        }
        #region ICloneable Members

        /// <summary>
        /// The fields hold only bools, floats and a TrussProfEnum value, so a member-wise copy
        /// duplicates the whole state.
        /// </summary>
        public virtual object Clone()
        {
            // this is a simple copy which in turn will perform a swallow copy of an entire object
            // if these objects become more complicated you should evaluate the use of cloneable
            return this.MemberwiseClone();
        }
        #endregion

        public virtual void Copy(GeometryOptions from)
        {
            // This == is the value comparison above; an early return for an equal source loses
            // nothing, because Equals checks the same thirteen fields this method copies.
            if (from == null || this == from)
            {
                return;
            }

            this.UseGeometryInfo = from.UseGeometryInfo;
            this.TrussProfile = from.TrussProfile;
            this.RidgeL = from.RidgeL;
            this.RidgeR = from.RidgeR;
            this.SlopeL = from.SlopeL;
            // Passing through the SlopeR setter keeps the copied value non-positive; a source
            // value set through that setter is unchanged by it.
            this.SlopeR = from.SlopeR;
            this.Length1 = from.Length1;
            this.Length2 = from.Length2;
            this.EaveRidgeL = from.EaveRidgeL;
            this.EaveRidgeR = from.EaveRidgeR;
            this.VGF = from.VGF;
            this.ActivateTransversePitch = from.ActivateTransversePitch;
            this.IsUniqueTrussSetting = from.IsUniqueTrussSetting;
        }

        private bool useGeometryInfo;
        private TrussProfEnum trussProfile;
        private float ridgeL;
        private float ridgeR;
        private float slopeL;
        private float slopeR;
        private float length1;
        private float length2;
        private float eaveRidgeL;
        private float eaveRidgeR;
        private bool vGF;
        private bool activateTransversePitch;
        private bool isUniqueTrussSetting;
    }
    #endregion
}
