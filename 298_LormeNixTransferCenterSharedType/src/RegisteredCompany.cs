using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Class for holding information that is unique to registered companies.
    /// </summary>
    [DataContract]
    public sealed class RegisteredCompany : Observable, IEquatable<RegisteredCompany>
    {
        private string _id;
        private string _billingNumber;
        private string _miNumber;
        private Company _company;

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>A zero length string is used if the value is null.</value>
        [DataMember]
        public string Id
        {
            get => _id;
            // Null is stored as empty, so GetHashCode can use _id directly.
            set => Set(ref _id, value ?? string.Empty);
        }

        /// <summary>
        /// Gets or sets the billing number.
        /// </summary>
        /// <value>A zero length string is used if the value is null.</value>
        [DataMember]
        public string BillingNumber
        {
            get => _billingNumber;
            set => Set(ref _billingNumber, value ?? string.Empty);
        }

        /// <summary>
        /// Gets or sets the MI number.
        /// </summary>
        /// <value>A zero length string is used if the value is null.</value>
        [DataMember]
        public string MiNumber
        {
            get => _miNumber;
            set => Set(ref _miNumber, value ?? string.Empty);
        }

        /// <summary>
        /// Gets the company.
        /// </summary>
        /// <value>A non-null value.</value>
        [DataMember]
        public Company Company
        {
            get => _company;
            // Private and never null; the company's details are changed in place through CopyFrom.
            private set => SetObject(ref _company, value ?? new Company());
        }

        /// <summary>
        /// Initializes all public properties to their default value.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            Id = null;
            BillingNumber = null;
            MiNumber = null;
            Company = null;
        }

        /// <summary>
        /// Copies the members of <paramref name="copy"/> to this instance.
        /// </summary>
        /// <param name="copy">The object to copy.</param>
        public void CopyFrom(RegisteredCompany copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException(nameof(copy));
            }

            Id = copy.Id;
            BillingNumber = copy.BillingNumber;
            MiNumber = copy.MiNumber;
            // Copies into the existing Company rather than sharing copy's instance.
            Company.CopyFrom(copy.Company);
        }

        /// <summary>
        /// Creates a clone of <b>this</b> instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public RegisteredCompany Clone()
        {
            // A new instance already has non-null defaults from Init, so CopyFrom can fill in its
            // nested Company.
            RegisteredCompany retValue = new RegisteredCompany();
            retValue.CopyFrom(this);
            return retValue;
        }

        /// <summary>
        /// Indicates if <paramref name="other"/> is equal to this instance.
        /// </summary>
        /// <param name="other">Object to compare to this instance.</param>
        /// <returns>
        /// True if members of <paramref name="other"/> are the same as the members of this instance;
        /// false otherwise.
        /// </returns>
        public bool Equals(RegisteredCompany other)
        {
            if (other == null)
            {
                return false;
            }

            // Two registered companies are equal only when their IDs and numbers match and their
            // companies are equal.
            return Id == other.Id && BillingNumber == other.BillingNumber && MiNumber == other.MiNumber &&
                Company.Equals(other.Company);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the same fields as Equals, starting from a non-null Id.
            int hash = _id.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _billingNumber);
            SharedUtilities.BuildHashCodePart(ref hash, _miNumber);
            SharedUtilities.BuildHashCodePart(ref hash, _company);
            return hash;
        }

        /// <summary>
        /// Indicates if <paramref name="obj"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">Object to compare to this instance.</param>
        /// <returns>
        /// True if <paramref name="obj"/> is convertible to <see cref="RegisteredCompany"/> and equal
        /// to this instance; false otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as RegisteredCompany);
        }
    }
}
