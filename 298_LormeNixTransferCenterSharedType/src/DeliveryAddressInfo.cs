using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Information about the delivery address component. 
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class DeliveryAddressInfo : Observable, IEquatable<DeliveryAddressInfo>
    {
        private string _id;
        private int _sealCopies;
        private int _coverLetterCopies;

        /// <summary>
        /// The ID.
        /// </summary>
        [DataMember]
        public string Id
        {
            get => _id;
            // Null is stored as empty, so Equals and GetHashCode always see a non-null Id.
            set => Set(ref _id, value ?? string.Empty);
        }

        /// <summary>
        /// The number of seal copies to print.
        /// </summary>
        [DataMember]
        public int SealCopies
        {
            get => _sealCopies;
            set => Set(ref _sealCopies, value);
        }

        /// <summary>
        /// The number of cover letter copies to print.
        /// </summary>
        [DataMember]
        public int CoverLetterCopies
        {
            get => _coverLetterCopies;
            set => Set(ref _coverLetterCopies, value);
        }

        /// <summary>
        /// Initializes all public properties to their default value.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            // Only Id needs resetting; the two copy counts keep the CLR default of 0.
            Id = null;
        }

        /// <summary>
        /// Copies the members of <paramref name="copy"/> to this instance.
        /// </summary>
        /// <param name="copy">The object to copy.</param>
        public void CopyFrom(DeliveryAddressInfo copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException(nameof(copy));
            }

            Id = copy.Id;
            SealCopies = copy.SealCopies;
            CoverLetterCopies = copy.CoverLetterCopies;
        }

        /// <summary>
        /// Indicates if <paramref name="other"/> is equal to this instance.
        /// </summary>
        /// <param name="other">Object to compare to this instance.</param>
        /// <returns>
        /// True if members of <paramref name="other"/> are the same as the members of this instance;
        /// false otherwise.
        /// </returns>
        public bool Equals(DeliveryAddressInfo other)
        {
            if (other == null)
            {
                return false;
            }

            // All three fields must match; for example, two infos with Id "A" but SealCopies 1 and
            // 2 are not equal.
            return Id == other.Id && SealCopies == other.SealCopies && CoverLetterCopies == other.CoverLetterCopies;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Builds the hash from the same fields Equals uses, starting from a non-null Id.
            int hashCode = _id.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hashCode, _sealCopies);
            SharedUtilities.BuildHashCodePart(ref hashCode, _coverLetterCopies);
            return hashCode;
        }

        /// <summary>
        /// Indicates if <paramref name="obj"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">Object to compare to this instance.</param>
        /// <returns>
        /// True if <paramref name="obj"/> is convertible to <see cref="DeliveryAddressInfo"/> and equal
        /// to this instance; false otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as DeliveryAddressInfo);
        }
    }
}
