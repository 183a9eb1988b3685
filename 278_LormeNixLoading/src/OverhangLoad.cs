using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Loading
{
	/// <summary>
	/// The attribute comes before the XML summary here, so the summary may not bind to the class as
	/// documentation.
	/// </summary>
	[Serializable]
    /// <summary>
    /// Overhang Load Description: Load applied to the Wall between a Girder and a Prefab Bottom Chord
    /// </summary>
	public class OverhangLoad : ICloneable, ISerializable
	{
		/// <summary>
		/// Length is the only field, and it drives equality, hashing and copying alike.
		/// </summary>
		private double _length;//overhang length


		public OverhangLoad()
		{
		}

		/// <summary>
		/// Length variable
		/// </summary>
		public double Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        /// Details: Equals(object obj)
        /// Inputs: Takes an object obj to compare equality against.
        /// Outputs: bool
        /// Assumptions: OverhangLoad class
        public override bool Equals(object obj)
		{
			// Exact type matching means a subclass instance never equals a base OverhangLoad, even
			// with the same length.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			OverhangLoad objAsOverhangLoad = (OverhangLoad)obj;


			// This is exact double comparison, so lengths that differ only by rounding compare
			// unequal, and NaN never equals itself.
			return this._length == objAsOverhangLoad._length;
			
		}

        /// <summary>
        /// Implements the operator == for a OverhangLoad object.
        /// </summary>
        /// <param name="s1">Member of OverhangLoad</param>
        /// <param name="s2">Member of OverhangLoad</param>
        /// <returns>
        /// Details: Implements the == for a OverhangLoad object.<br></br>
        /// Outputs: bool<br></br>
        /// Assumptions: OverhangLoad class<br></br>
        /// </returns>
        public static bool operator ==(OverhangLoad s1, OverhangLoad s2)
		{
			// This handles both arguments being null, and the same instance, before Equals is
			// called.
			if (ReferenceEquals(s1, s2))
			{
	
				return true;
			}

			// The cast to object avoids calling this operator again, and a null left side with a
			// non-null right gives false.
			if ((object)s1 == null || s1.Equals(s2) == false)
			{
				
				return false;
			}

			return true;
		}

        /// <summary>
        /// Implements the Operator !=
        /// </summary>
        /// <param name="s1">OverhangLoad Object</param>
        /// <param name="s2">OverhangLoad Object</param>
        /// <returns>
        /// Details: Implements the !=
        /// Outputs: bool
        /// Assumptions: OverhangLoad class
        /// </returns>
        public static bool operator !=(OverhangLoad s1, OverhangLoad s2)
		{
			// This mirrors operator ==, so the two operators always return opposite results.
			if (ReferenceEquals(s1, s2))
			{
				return false;
			}

			if ((object)s1 == null || s1.Equals(s2) == false)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from the same field Equals compares, so equal loads always hash
			// alike.
			return this._length.GetHashCode();
		}

		//
		// Summary:
		//     Private constructor for serialization.
		//
		// Parameters:
		//   info:
		//     The System.Runtime.Serialization.SerializationInfo instance that contains serialized
		//     data
		//
		//   context:
		//     The System.Runtime.Serialization.StreamingContext that contains contextual information
		//     about the source or destination
        //
        // Details: OverhangLoad constructor for serialization
        //          Makes a call to the static SetFields method which handles the base data.
        //
        // Inputs: info and context
        //
        // Assumptions: OverhangLoad class
        //
        /// <param name="info">Formatter that contains the serialized form of the class to be initialized.</param>
        /// <param name="context">The transmission context.</param>
        private OverhangLoad(SerializationInfo info, StreamingContext context)
		{
            // Both serialization directions go through SerializationHelper, so a new field needs
            // support there to survive a round trip.
            SerializationHelper.SetFields(this, info, context);
		}

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">Formatter that contains the serialized form of the class to be initialized.</param>
        /// <param name="context">The transmission context.</param>
        // Details: Makes a call to the static GetFieldData method which handles the base data.
        //
        // Input: SerializationInfo info and StreamingContext context
        //
        // Output: Data through SerializationInfo object
        //
        // Assumptions: OverhangLoad class
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
            SerializationHelper.GetFieldData(this, info, context);
		}

		/// <summary>
		/// Performs a member-wise copy of the OverhangLoad class
		/// </summary>
		/// <returns>
        /// cloned object of type OverhangLoad
        /// </returns>
        // Details: performs a member-wise copy of the OverhangLoad class
        //
        // Input: none
        //
        // Output: Object is a clone of this
        //
        // Assumptions: OverhangLoad class
        public virtual object Clone()
		{
			return MemberwiseClone();
        }

        /// <summary>
        /// A pseudo copy constructor to Copy data from a specified OverhangLoad class.
        /// </summary>
        /// <param name="from">OverhangLoad data to copy to this</param>
        // Details: copies the data from specified OverhangLoad to this object
        //
        // Input: specified OverhangLoad
        //
        // Output: none
        //
        // Assumptions: OverhangLoad class
        public virtual void Copy(OverhangLoad from)
		{
			// The null test goes through the overloaded operator ==, and the cast selects that
			// overload.
			if (from == (OverhangLoad)null || this == from) return;

			Length = from.Length;
		}

        /// <summary>
        /// Clears the Data
        /// </summary>
        /// <remarks>
        /// Details: Clears the data in the OverhangLoad class
        ///
        /// Input: none
        ///
        /// Output: none
        ///
        /// Assumptions: OverhangLoad class
        /// </remarks>
        private void Clear()
		{
			// Clear is private and is not called anywhere in this class.
			_length = 0;
		}


	}
}
