using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Information about a delivery address.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class DeliveryAddress : Observable, IEquatable<DeliveryAddress> 
    {
        private DeliveryAddressInfo _info;
        private Company _company;
        private string _attention;

        /// <summary>
        /// Information about the delivery address.
        /// </summary>
        [DataMember]
        public DeliveryAddressInfo Info
        {
            get => _info;
            // Info and Company have private setters and are never null, so they are changed in
            // place through CopyFrom.
            private set => SetObject(ref _info, value ?? new DeliveryAddressInfo());
        }

        /// <summary>
        /// The company information.
        /// </summary>
        [DataMember]
        public Company Company
        {
            get => _company;
            private set => SetObject(ref _company, value ?? new Company());
        }

        /// <summary>
        /// The attention line.
        /// </summary>
        /// <value>A zero length string is used if the value is null.</value>
        [DataMember]
        public string Attention
        {
            get => _attention;
            set => Set(ref _attention, value ?? string.Empty);
        }

        /// <summary>
        /// Initializes all public properties to their default value.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            // Goes through the setters, so each member starts as a fresh empty object, or an empty
            // string for Attention.
            Info = null;
            Company = null;
            Attention = null;
        }


        /// <summary>
        /// Copies the <paramref name="copy"/> to this instance.
        /// </summary>
        /// <param name="copy">Instance to copy.</param>
        /// <remarks>
        /// A copy is performed (i.e., the references are different after the call).
        /// </remarks>
        public void CopyFrom(DeliveryAddress copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException(nameof(copy));
            }

            // Copies into the existing nested objects, so no reference is shared with copy.
            Info.CopyFrom(copy.Info);
            Company.CopyFrom(copy.Company);
            Attention = copy.Attention;
        }

        /// <summary>
        /// Indicates if <paramref name="other"/> is equal to this instance.
        /// </summary>
        /// <param name="other">Object to compare to this instance.</param>
        /// <returns>
        /// True if members of <paramref name="other"/> are the same as the members of this instance;
        /// false otherwise.
        /// </returns>
        public bool Equals(DeliveryAddress other)
        {
            if (other == null)
            {
                return false;
            }

            // Nested values are compared by value through their own Equals.
            return Info.Equals(other.Info) && Company.Equals(other.Company) &&
                Attention == other.Attention;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // _info is never null after Init, so it can be dereferenced without a check.
            int hashCode = _info.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hashCode, _company);
            SharedUtilities.BuildHashCodePart(ref hashCode, _attention);
            return hashCode;
        }

        /// <summary>
        /// Indicates if <paramref name="obj"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">Object to compare to this instance.</param>
        /// <returns>
        /// True if <paramref name="obj"/> is convertible to <see cref="DeliveryAddress"/> and equal
        /// to this instance; false otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as DeliveryAddress);
        }
    }
}
