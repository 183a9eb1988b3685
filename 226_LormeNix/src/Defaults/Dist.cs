using System;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Holds a pair of distances measured from one end of the truss; FromLeft selects which end.
    /// </summary>
    [Serializable]
    public class Dist : ICloneable
    {
        public Dist() { Initialize(); }

        /// <summary>
        /// Sets every field directly, so Initialize is not called and nothing else needs a default.
        /// </summary>
        public Dist(bool from_Left, double dist_1, double dist_2)
        {
            FromLeft = from_Left;
            Dist1 = dist_1;
            Dist2 = dist_2;
        }

        public virtual void Initialize()
        {
            FromLeft = true;
            Dist1 = 0.0;
            Dist2 = 0.0;
        }

        public bool FromLeft
        {
            get { return fromLeft; }
            set { fromLeft = value; }
        }

        public double Dist1
        {
            get { return dist1; }
            set { dist1 = value; }
        }

        public double Dist2
        {
            get { return dist2; }
            set { dist2 = value; }
        }

        /// <summary>
        /// Value equality on all three fields, with exact double comparison, so values that differ
        /// by rounding are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Dist d = (Dist)obj;
            return ((fromLeft == d.fromLeft)&& (dist1 == d.dist1) && (dist2 == d.dist2));
        }

        /// <summary>
        /// Two null references are equal here; a single null operand is unequal to any instance.
        /// </summary>
        public static bool operator ==(Dist d1, Dist d2)
        {
            if (ReferenceEquals(d1, d2))
            {
                return true;
            }

            return !ReferenceEquals(d1, null) && d1.Equals(d2);
        }

        public static bool operator !=(Dist d1, Dist d2)
        {
            if (ReferenceEquals(d1, d2))
            {
                return false;
            }

            return ReferenceEquals(d1, null) || !d1.Equals(d2);
        }

        /// <summary>
        /// The hash is built from the same fields as Equals, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (fromLeft.GetHashCode() * 31 + dist1.GetHashCode()) * 31 + dist2.GetHashCode();
        }
        #region ICloneable Members

        public virtual object Clone()
        {
            // this is a simple copy which in turn will perform a swallow copy of an entire object
            // if these objects become more complicated you should evaluate the use of cloneable
            return this.MemberwiseClone();
        }
        #endregion

        /// <summary>
        /// Copies values into this instance and keeps its identity; a null source or the same
        /// instance leaves it unchanged.
        /// </summary>
        public virtual void Copy(Dist from)
        {
            if (from == null || this == from)
            {
                return;
            }

            this.FromLeft = from.FromLeft;
            this.Dist1 = from.Dist1;
            this.Dist2 = from.Dist2;
        }

        bool fromLeft;
        double dist1;
        double dist2;
    }
}
