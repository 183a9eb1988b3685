/*
 * Describes one load that a girder carries from a truss, as IDs, chord and face numbers,
 * distances, an angle, a count and spacing of carried trusses, and a ManualLoadType. Initialize
 * sets the defaults when the object is built. Equals compares the IDs and numbers exactly and the
 * doubles within Tolerance after casting to float, and == and != route through it. Clone copies
 * memberwise, while Copy copies property by property and makes a fresh ManualLoadType.
 */
using LormeNix.Geometry.Utilities;
using System;
using System.Xml.Serialization;

namespace LormeNix.Loading
{
    [Serializable]
    public class ManualT2TLoad : ICloneable
    {
        private string carriedTrussID;
        private int carriedBearingID;
        /// <summary>
        /// Initialize sets this to Math.PI / 2, which is 90 degrees in radians.
        /// </summary>
        private double skewAngle;
        private double distFromGirdLeftEnd;
        private double verticalDistanceFromLeftBearing;
        private int carryingChdOnGird;
        private int carryingFaceOnGird;
        private int carriedChdOnTruss;
        private double distFromCarriedTrussLeftEnd;
        /// <summary>
        /// Defaults to 1. While this is 1, Equals skips the spacing comparison.
        /// </summary>
        private int numCarriedTrusses;
        private double carriedTrussSpacing;
        /// <summary>
        /// Starts as a UserManualLoadType. Copy replaces it with the source's own Copy, so the two
        /// objects never share it after Copy.
        /// </summary>
        private ManualLoadType manualLoadType;

        public ManualT2TLoad()
        {
            Initialize();
        }

        #region Methods

        /// <summary>
        /// It is virtual and called from the constructor, so an override runs before a derived
        /// constructor's own body.
        /// </summary>
        public virtual void Initialize()
        {
            CarriedTrussID = "";
            CarriedBearingID = 0;
            SkewAngle = (Math.PI / 2);
            DistFromGirdLeftEnd = 0;
            VerticalDistanceFromLeftBearing = 0;
            CarryingChdOnGird = 0;
            CarryingFaceOnGird = 0;
            CarriedChdOnTruss = 0;
            DistFromCarriedTrussLeftEnd = 0;
            NumCarriedTrusses = 1;
            CarriedTrussSpacing = 0;
            this.manualLoadType = new UserManualLoadType();
        }

        #endregion Methods

        #region Properties

        public string CarriedTrussID
        {
            get
            {
                return carriedTrussID;
            }
            set
            {
                carriedTrussID = value;
            }
        }

        public int CarriedBearingID
        {
            get
            {
                return carriedBearingID;
            }
            set
            {
                carriedBearingID = value;
            }
        }

        public double SkewAngle
        {
            get
            {
                return skewAngle;
            }
            set
            {
                skewAngle = value;
            }
        }

        public double DistFromGirdLeftEnd
        {
            get
            {
                return distFromGirdLeftEnd;
            }
            set
            {
                distFromGirdLeftEnd = value;
            }
        }

        public double VerticalDistanceFromLeftBearing
        {
            get
            {
                return verticalDistanceFromLeftBearing;
            }
            set
            {
                verticalDistanceFromLeftBearing = value;
            }
        }


        public int CarryingChdOnGird
        {
            get
            {
                return carryingChdOnGird;
            }
            set
            {
                carryingChdOnGird = value;
            }
        }

        public int CarriedChdOnTruss
        {
            get
            {
                return carriedChdOnTruss;
            }
            set
            {
                carriedChdOnTruss = value;
            }
        }

        public double DistFromCarriedTrussLeftEnd
        {
            get
            {
                return distFromCarriedTrussLeftEnd;
            }
            set
            {
                distFromCarriedTrussLeftEnd = value;
            }
        }

        /// <summary>
        /// Implemented for array dropping.  Typically 0 to make
        /// support face the girder's left face.
        /// </summary>
        public int CarryingFaceOnGird
        {
            get
            {
                return carryingFaceOnGird;
            }
            set
            {
                carryingFaceOnGird = value;
            }
        }

        public int NumCarriedTrusses
        {
            get
            {
                return numCarriedTrusses;
            }
            set
            {
                numCarriedTrusses = value;
            }
        }

        public double CarriedTrussSpacing
        {
            get
            {
                return carriedTrussSpacing;
            }
            set
            {
                carriedTrussSpacing = value;
            }
        }

        public ManualLoadType ManualLoadType
        {
            get
            {
                return this.manualLoadType;
            }
            set
            {
                this.manualLoadType = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Equals method for the ManualT2TLoad class.
        /// </summary>
        public static bool operator ==(ManualT2TLoad s1, ManualT2TLoad s2)
        {
            // ReferenceEquals handles two nulls and the same instance. The casts to object keep
            // the null tests from calling this operator again.
            bool status = true;

            if (System.Object.ReferenceEquals(s1, s2))
            {
                status = true;
            }
            else if (((object)s1 == null) || ((object)s2 == null))
            {
                status = false;
            }
            else if (s1.Equals((object)s2) == false)
            {
                status = false;
            }
            return status;
        }

        public static bool operator !=(ManualT2TLoad s1, ManualT2TLoad s2)
        {
            return (!(s1 == s2));
        }

        public override bool Equals(object obj)
        {
            // Needs the exact same runtime type, so a derived instance never equals a base
            // instance.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return (false);
            }

            ManualT2TLoad compare = (ManualT2TLoad)obj;

            // CarriedChdOnTruss and DistFromCarriedTrussLeftEnd take no part here. Spacing only
            // counts when this load carries more than one truss, judged by this object's own
            // count. ManualLoadType equality compares the type names.
            return carriedTrussID == compare.CarriedTrussID &&
                    carriedBearingID == compare.CarriedBearingID &&
                    carryingChdOnGird == compare.CarryingChdOnGird &&
                    carryingFaceOnGird == compare.CarryingFaceOnGird &&
                    numCarriedTrusses == compare.NumCarriedTrusses &&
                    this.manualLoadType.Equals(compare.ManualLoadType) &&
                    Tolerance.IsNearEqual((float)skewAngle, (float)compare.SkewAngle) &&
                    Tolerance.IsNearEqual((float)distFromGirdLeftEnd, (float)compare.DistFromGirdLeftEnd) &&
                    Tolerance.IsNearEqual((float)verticalDistanceFromLeftBearing, (float)compare.VerticalDistanceFromLeftBearing) &&
                    (numCarriedTrusses == 1 || Tolerance.IsNearEqual((float)carriedTrussSpacing, (float)compare.CarriedTrussSpacing));
        }
        /// <summary>
        /// Sums four of the integer fields that Equals compares exactly, so equal loads hash alike.
        /// For example, bearing 2, chord 1, face 0 and 3 trusses give 6.
        /// </summary>
        public override int GetHashCode()
        {
            return CarriedBearingID + CarryingChdOnGird + CarryingFaceOnGird + NumCarriedTrusses;
        }

        /// <summary>
        /// MemberwiseClone gives the clone the same ManualLoadType reference as the source, unlike
        /// Copy.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        public virtual void Copy(ManualT2TLoad from)
        {
            // A null source or the object itself leaves everything unchanged.
            if (from == null || (System.Object.ReferenceEquals(this, from)))
            {
                return;
            }
            this.CarriedTrussID = from.CarriedTrussID;
            this.CarriedBearingID = from.CarriedBearingID;
            this.SkewAngle = from.SkewAngle;
            this.DistFromGirdLeftEnd = from.DistFromGirdLeftEnd;
            this.VerticalDistanceFromLeftBearing = from.VerticalDistanceFromLeftBearing;
            this.CarryingChdOnGird = from.CarryingChdOnGird;
            this.CarryingFaceOnGird = from.CarryingFaceOnGird;
            this.CarriedChdOnTruss = from.CarriedChdOnTruss;
            this.DistFromCarriedTrussLeftEnd = from.DistFromCarriedTrussLeftEnd;
            this.NumCarriedTrusses = from.NumCarriedTrusses;
            this.CarriedTrussSpacing = from.CarriedTrussSpacing;
            this.ManualLoadType = from.ManualLoadType.Copy();
        }
    }

}
