using System;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.BuildingCode.NorthAmerica.Loading
{
    /// <summary>
    /// Duration of Factors.
    /// </summary>
    [Serializable()]
    public class DOL : ICloneable, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Load-duration factors. Initialize sets every factor to 1.0 and UseLComb to false.
        /// </summary>
        double _wWet;
        double _wDry;
        double _nail;
        double _plate;
        bool _useLComb;

        /// <summary>
        /// Constructor
        /// </summary>
        public DOL()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">The SerializationInfo.</param>
        /// <param name="context">The streaming context.</param>
        public DOL(
            SerializationInfo info,
            StreamingContext context
            )
        {
            // This path does not call Initialize, so OnDeserialization applies the Plate cap to
            // the restored field.
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Initializes the data.
        /// </summary>
        public virtual void Initialize()
        {
            WoodWet = 1.0f;
            WoodDry = 1.0f;
            Nail = 1.0f;
            Plate = 1.0f;
            UseLComb = false;
        }

        /// <summary>
        /// Gets or sets the wood wet value.
        /// </summary>
        public double WoodWet
        {
            get { return _wWet; }
            set { _wWet = value; }
        }

        /// <summary>
        /// Gets or sets the wood dry value.
        /// </summary>
        public double WoodDry
        {
            get { return _wDry; }
            set { _wDry = value; }
        }

        /// <summary>
        /// Gets or sets the nail value.
        /// </summary>
        public double Nail
        {
            get { return _nail; }
            set { _nail = value; }
        }

        /// <summary>
        /// Gets or sets the plate value.
        /// </summary>
        public double Plate
        {
            get { return _plate; }
            // Plate is capped at one, so setting 1.25 stores 1.0. Values below one, including zero
            // or negatives, are kept as given.
            set { if (value > 1) value = 1; _plate = value; }
        }

        /// <summary>
        /// Gets or sets the UseLComb switch.
        /// </summary>
        public bool UseLComb
        {
            get { return _useLComb; }
            set { _useLComb = value; }
        }

        /// <summary>
        /// Overridden method of equals checks all the member variables of both class objects for equality and returns true if they are same.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so a derived instance never equals a plain DOL
            // with the same values. Doubles are compared exactly.
            if ( obj == null || GetType() != obj.GetType())
                return false;
            DOL dolObj = (DOL)obj;

            if (_wWet == dolObj.WoodWet && _wDry == dolObj.WoodDry && _nail == dolObj.Nail &&
                _plate == dolObj.Plate && _useLComb == dolObj.UseLComb)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Overload of equality operator
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static bool operator == (DOL d1, DOL d2)
        {
            // This also covers both operands being null.
            if (ReferenceEquals(d1, d2))
                return true;

            if ((object)d1 == null && (object)d2 == null)
				return true;

	        // Exactly one operand is null here, so the two are unequal.
	        if ((object)d1 == null || (object)d2 == null)
				return false;

            return d1.Equals(d2);
        }

        /// <summary>
        /// Overload of In-equality operator.
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static bool operator != (DOL d1, DOL d2)
        {
            if (ReferenceEquals(d1, d2))
                return false;

            return !(d1 == d2);
        }

        public override int GetHashCode()
        {
            // Adding zero maps negative zero to positive zero, which Equals treats as equal.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (_wWet + 0.0).GetHashCode();
                hash = hash * 31 + (_wDry + 0.0).GetHashCode();
                hash = hash * 31 + (_nail + 0.0).GetHashCode();
                hash = hash * 31 + (_plate + 0.0).GetHashCode();
                hash = hash * 31 + _useLComb.GetHashCode();
                return hash;
            }
        }
        /// <summary>
        /// Gets the wood dry value.
        /// </summary>
        /// <returns></returns>
        public double GetWoodDry()
        {
            return _wDry;
        }

        /// <summary>
        /// Gets wood wet value.
        /// </summary>
        /// <returns></returns>
        public double GetWoodWet()
        {
            return _wWet;
        }

        /// <summary>
        /// Gets nail value.
        /// </summary>
        /// <returns></returns>
        public double GetNail()
        {
            return _nail;
        }

        /// <summary>
        /// Gets plate value.
        /// </summary>
        /// <returns></returns>
        public double GetPlate()
        {
            return _plate;
        }

        /// <summary>
        /// Gets the switch that signifies whether to use L or note.
        /// </summary>
        /// <returns></returns>
        public bool GetUseLComb()
        {
            return _useLComb;
        }

        /// <summary>
        /// Copies <i>material</i>.
        /// </summary>
        /// <param name="from">Material to copy from</param>
        public virtual void Copy(DOL from)
        {
            // Copying from null or from itself does nothing. Plate passes through its setter, so
            // the cap still holds.
            if (from == null || ReferenceEquals(this, from))
                return;

            WoodWet = from.WoodWet;
            WoodDry = from.WoodDry;
            Nail = from.Nail;
            Plate = from.Plate;
            UseLComb = from.UseLComb;
        }

        /// <summary>
        /// Clones the object
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // Every field is a value type, so the shallow copy is fully independent of the source.
            return this.MemberwiseClone();
        }

        #region ISerializable Members

        /// <summary>
        /// Gets the serializa data.
        /// </summary>
        /// <param name="info">The SerializationInfo.</param>
        /// <param name="context">The streaming context.</param>
        public void GetObjectData(
            SerializationInfo info,
            StreamingContext context
            )
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        public void OnDeserialization(object sender)
        {
            // Stored data may hold a plate factor above one. It is capped here, the same way the
            // setter caps it.
            if (_plate > 1)
            {
                _plate = 1;
            }
        }
        #endregion

    }
}
