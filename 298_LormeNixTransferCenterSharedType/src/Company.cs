using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Information about a company.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class Company : Observable, IEquatable<Company> 
    {
        private string _name;
        private string _phone;
        private string _fax;
        private PostalAddress _address;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>A zero length string is used if the value is null.</value>
        [DataMember]
        public string Name
        {
            get => _name;
            // Null is stored as empty, so GetHashCode can call _name.GetHashCode without a null
            // check.
            set => Set(ref _name, value ?? string.Empty);
        }

        /// <summary>
        /// Gets or sets the phone.
        /// </summary>
        /// <value>A zero length string is used if the value is null.</value>
        [DataMember]
        public string Phone
        {
            get => _phone;
            set => Set(ref _phone, value ?? string.Empty);
        }

        /// <summary>
        /// Gets or sets the fax.
        /// </summary>
        /// <value>A zero length string is used if the value is null.</value>
        [DataMember]
        public string Fax
        {
            get => _fax;
            set => Set(ref _fax, value ?? string.Empty);
        }

        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>A non-null value.</value>
        [DataMember]
        public PostalAddress Address
        {
            get => _address;
            // The setter is private and null becomes a new PostalAddress, so Address is never
            // null; callers change it in place through CopyFrom.
            private set => SetObject(ref _address, value ?? new PostalAddress());
        }

        /// <summary>
        /// Initializes all public properties to their default value.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            Name = null;
            Phone = null;
            Fax = null;
            // Goes through the setter, so Address is a fresh empty PostalAddress and not null.
            Address = null;
        }

        /// <summary>
        /// Copies the properties from <paramref name="copy"/> to <b>this</b> object.
        /// </summary>
        /// <param name="copy">Object to copy.</param>
        public void CopyFrom(Company copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException(nameof(copy));
            }

            Name = copy.Name;
            Phone = copy.Phone;
            Fax = copy.Fax;
            // Copies into the existing Address object rather than replacing it, since the setter
            // is private; the two companies do not share the address.
            Address.CopyFrom(copy.Address);
        }

        /// <summary>
        /// Indicates if <paramref name="other"/> is equal to this instance.
        /// </summary>
        /// <param name="other">Object to compare to this instance.</param>
        /// <returns>
        /// True if members of <paramref name="other"/> are the same as the members of this instance;
        /// False otherwise.
        /// </returns>
        public bool Equals(Company other)
        {
            if (other == null)
            {
                return false;
            }

            // Address can be dereferenced here because it is never null after Init.
            return Name == other.Name && 
                Phone == other.Phone &&
                Fax == other.Fax &&
                Address.Equals(other.Address);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The same fields as Equals feed the hash, so objects that are equal produce equal
            // hashes.
            int hashCode = _name.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hashCode, _phone);
            SharedUtilities.BuildHashCodePart(ref hashCode, _fax);
            SharedUtilities.BuildHashCodePart(ref hashCode, _address);
            return hashCode;
        }

        /// <summary>
        /// Indicates if <paramref name="obj"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">Object to compare to this instance.</param>
        /// <returns>
        /// True if <paramref name="obj"/> is convertible to <see cref="Company"/> and equal
        /// to this instance; false otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The as cast yields null for other types, and the typed Equals returns false for
            // null.
            return Equals(obj as Company);
        }
    }
}
