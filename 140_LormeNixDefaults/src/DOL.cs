/*
 * A value object holding four double factors and a flag, all reset to 1.0 and false by Initialize.
 * Equality, the == and != operators and the hash all compare these five values, not references.
 * Copy assigns them from another instance, and Clone makes a memberwise copy.
 */
using System;

namespace LormeNix.Defaults
{
    [Serializable()]
    public class DOL : System.ICloneable
    {
        private double _wWet;
        private double _wDry;
        private double _nail;
        private double _plate;
        private bool _useLComb;

        public DOL()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            WoodWet = 1.0;
            WoodDry = 1.0;
            Nail = 1.0;
            Plate = 1.0;
            UseLComb = false;
        }

        public double WoodWet
        {
            get { return _wWet; }
            set { _wWet = value; }
        }

        public double WoodDry
        {
            get { return _wDry; }
            set { _wDry = value; }
        }

        public double Nail
        {
            get { return _nail; }
            set { _nail = value; }
        }

        public double Plate
        {
            get { return _plate; }
            set { _plate = value; }
        }

        public bool UseLComb
        {
            get { return _useLComb; }
            set { _useLComb = value; }
        }

        public override bool Equals(object obj)
        {
            // Comparing runtime types means an instance of a derived class never equals a plain
            // DOL, even with the same values.
            if (obj == null || GetType() != obj.GetType()) return false;
            DOL other = (DOL)obj;
            // Doubles are compared exactly, so a factor that is NaN makes the object unequal even
            // to itself.
            return
                this.WoodWet == other.WoodWet &&
                this.WoodDry == other.WoodDry &&
                this.Nail == other.Nail &&
                this.Plate == other.Plate &&
                this.UseLComb == other.UseLComb;
        }

        public static bool operator ==(DOL d1, DOL d2)
        {
            // This line also covers two nulls; the is null checks avoid calling this operator
            // again.
            if (ReferenceEquals(d1, d2)) return true;
            if (d1 is null && d2 is null) return true;
            if (d1 is null || d2 is null) return false;
            return d1.Equals(d2);
        }

        public static bool operator !=(DOL d1, DOL d2)
        {
            if (ReferenceEquals(d1, d2)) return false;
            return !(d1 == d2);
        }

        /// <summary>
        /// Hashes the same five values that Equals compares, so equal objects give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing.
            unchecked
            {
                int hash = 17;
                // Adding 0.0 turns -0.0 into +0.0, so factors that are equal under ==, such as 0.0
                // and -0.0, hash the same.
                hash = hash * 31 + (WoodWet + 0.0).GetHashCode();
                hash = hash * 31 + (WoodDry + 0.0).GetHashCode();
                hash = hash * 31 + (Nail + 0.0).GetHashCode();
                hash = hash * 31 + (Plate + 0.0).GetHashCode();
                hash = hash * 31 + UseLComb.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// These getters read the same fields as the matching properties.
        /// </summary>
        public double GetWoodDry()
        {
            return _wDry;
        }

        public double GetWoodWet()
        {
            return _wWet;
        }

        public double GetNail()
        {
            return _nail;
        }

        public double GetPlate()
        {
            return _plate;
        }

        public bool GetUseLComb()
        {
            return _useLComb;
        }

        public virtual void Copy(DOL from)
        {
            // Skips a null source and self-copy, then assigns all five values.
            if (from is null || ReferenceEquals(this, from)) return;
            WoodWet = from.WoodWet;
            WoodDry = from.WoodDry;
            Nail = from.Nail;
            Plate = from.Plate;
            UseLComb = from.UseLComb;
        }

        #region ICloneable Members
        public virtual object Clone()
        {
            // The shown fields are doubles and a bool, so the copy shares no objects with the
            // original.
            return MemberwiseClone();
        }
        #endregion ICloneable Members
    }
}
