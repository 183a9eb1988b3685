/*
 * Describes a transfer beam that a girder carries, as an ID, an angle, a distance, chord and face
 * numbers, a span, a bearing side, and its own list of carried ManualT2TLoad entries. Initialize
 * sets the defaults and a new empty list. Equals compares these values exactly or within
 * Tolerance, and compares the list element by element. Clone and Copy both give the target a list
 * of its own rather than sharing the source's list.
 */
using LormeNix.Geometry.Utilities;
using System;
using System.Xml.Serialization;

namespace LormeNix.Loading
{
    [Serializable]
    public class ManualT2TTransferBeamLoad : ICloneable
    {
        private string carriedBeamID;
        private double skewAngle;
        private double distFromGirdLeftEnd;
        private int carryingChdOnGird;
        private int carryingFaceOnGird;
        private double carriedBeamSpan;
        private SideEnum carriedBearingLoc;
        /// <summary>
        /// Each instance owns this list. Initialize, Clone and Copy each give the instance a
        /// separate list object.
        /// </summary>
        private ManualT2TLoadList carriedLoadList;

        public ManualT2TTransferBeamLoad()
        {
            Initialize();
        }

        #region Methods

        /// <summary>
        /// Sets a 90-degree SkewAngle in radians, the left bearing side and an empty carried list.
        /// </summary>
        public virtual void Initialize()
        {
            CarriedBeamID = "";
            SkewAngle = (Math.PI / 2);
            DistFromGirdLeftEnd = 0;
            CarryingChdOnGird = 0;
            CarryingFaceOnGird = 0;
            CarriedBeamSpan = 0;
            CarriedBearingLoc = SideEnum._LEFT;
            CarriedLoadList = new ManualT2TLoadList();
        }

        #endregion Methods

        #region Properties

        public string CarriedBeamID
        {
            get
            {
                return carriedBeamID;
            }
            set
            {
                carriedBeamID = value;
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

        public double CarriedBeamSpan
        {
            get
            {
                return carriedBeamSpan;
            }
            set
            {
                carriedBeamSpan = value;
            }
        }

        public ManualT2TLoadList CarriedLoadList
        {
            get
            {
                return carriedLoadList;
            }
            set
            {
                carriedLoadList = value;
            }
        }

        public SideEnum CarriedBearingLoc
        {
            get
            {
                return carriedBearingLoc;
            }
            set
            {
                carriedBearingLoc = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Equals method for the ManualT2TTransferBeamLoad class.
        /// </summary>
        public static bool operator ==(ManualT2TTransferBeamLoad s1, ManualT2TTransferBeamLoad s2)
        {
            bool status = true;

            // ReferenceEquals covers two nulls and the same instance. The casts to object avoid
            // calling this operator again.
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

        public static bool operator !=(ManualT2TTransferBeamLoad s1, ManualT2TTransferBeamLoad s2)
        {
            return (!(s1 == s2));
        }

        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return (false);
            }

            ManualT2TTransferBeamLoad compare = (ManualT2TTransferBeamLoad)obj;

            // CarriedBearingLoc is not among the compared values. The doubles are cast to float
            // before the Tolerance check. The last test uses the ManualT2TLoadList == operator, so
            // the lists compare element by element and two null lists count as equal.
            return
                this.carriedBeamID == compare.CarriedBeamID &&
                this.carryingChdOnGird == compare.CarryingChdOnGird &&
                this.carryingFaceOnGird == compare.CarryingFaceOnGird &&
                Tolerance.IsNearEqual((float)skewAngle, (float)compare.SkewAngle) &&
                Tolerance.IsNearEqual((float)distFromGirdLeftEnd, (float)compare.DistFromGirdLeftEnd) &&
                Tolerance.IsNearEqual((float)carriedBeamSpan, (float)compare.CarriedBeamSpan) &&
                this.carriedLoadList == compare.CarriedLoadList;
        }
        public override int GetHashCode()
        {
            // Uses only values that Equals compares exactly, so equal beams hash alike.
            return this.CarriedBeamID.GetHashCode() + CarryingChdOnGird + CarryingFaceOnGird;
        }

        public virtual object Clone()
        {
            ManualT2TTransferBeamLoad clonedObject = (ManualT2TTransferBeamLoad)this.MemberwiseClone();
            // Replaces the list reference that MemberwiseClone copied, so the clone and the source
            // hold different list objects.
            clonedObject.CarriedLoadList = (ManualT2TLoadList)this.CarriedLoadList.Clone();
            return clonedObject;
        }

        public virtual void Copy(ManualT2TTransferBeamLoad from)
        {
            // A null source or the object itself leaves everything unchanged.
            if (from == null || (System.Object.ReferenceEquals(this, from)))
            {
                return;
            }
            this.CarriedBeamID = from.CarriedBeamID;
            this.SkewAngle = from.SkewAngle;
            this.DistFromGirdLeftEnd = from.DistFromGirdLeftEnd;
            this.CarryingChdOnGird = from.CarryingChdOnGird;
            this.CarryingFaceOnGird = from.CarryingFaceOnGird;
            this.CarriedBeamSpan = from.CarriedBeamSpan;
            this.CarriedBearingLoc = from.CarriedBearingLoc;
            // The list is cloned, so after Copy each object has its own CarriedLoadList.
            this.CarriedLoadList = from.CarriedLoadList == null ? null : (ManualT2TLoadList)from.CarriedLoadList.Clone();
        }
    }

}
