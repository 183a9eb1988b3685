/*
 * A five-line mailing address with value semantics. Each setter stores null as an empty string.
 * Equals and GetHashCode cover the same five fields, so equal addresses hash alike. CopyFrom
 * overwrites the fields in place, and ToString joins the non-blank parts into one comma-separated
 * line.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed class PostalAddress : Observable, IEquatable<PostalAddress>
    {
        private string _address1;
        private string _address2;
        private string _city;
        private string _state;
        private string _postalCode;

        /// <summary>The first line in the postal mailing address.</summary>
        [DataMember]
        public string Address1
        {
            get { return _address1; }
            set { Set(ref _address1, value ?? string.Empty); }
        }

        /// <summary>The second line in the postal mailing address.</summary>
        [DataMember]
        public string Address2
        {
            get { return _address2; }
            set { Set(ref _address2, value ?? string.Empty); }
        }

        /// <summary>The city in the postal mailing address.</summary>
        [DataMember]
        public string City
        {
            get { return _city; }
            set { Set(ref _city, value ?? string.Empty); }
        }

        /// <summary>The state in the postal mailing address.</summary>
        [DataMember]
        public string State
        {
            get { return _state; }
            set { Set(ref _state, value ?? string.Empty); }
        }

        /// <summary>The ZIP code, or postal code, in the postal mailing address.</summary>
        [DataMember]
        public string PostalCode
        {
            get { return _postalCode; }
            set { Set(ref _postalCode, value ?? string.Empty); }
        }

        /// <summary>
        /// Each null goes through a setter that stores an empty string, so all five fields are
        /// non-null afterwards.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            Address1 = null;
            Address2 = null;
            City = null;
            State = null;
            PostalCode = null;
        }

        /// <summary>
        /// Copies field by field into this object rather than replacing it, so anyone holding this
        /// reference sees the new values. A null source throws.
        /// </summary>
        public void CopyFrom(PostalAddress copy)
        {
            if (copy == null)
                throw new ArgumentNullException("copy");

            Address1 = copy.Address1;
            Address2 = copy.Address2;
            City = copy.City;
            State = copy.State;
            PostalCode = copy.PostalCode;
        }

        /// <summary>
        /// String == is ordinal and case-sensitive here, so values that differ only in case or in
        /// surrounding spaces are not equal.
        /// </summary>
        public bool Equals(PostalAddress other)
        {
            return other != null
                && Address1 == other.Address1
                && Address2 == other.Address2
                && City == other.City
                && State == other.State
                && PostalCode == other.PostalCode;
        }

        /// <summary>
        /// Starts from the first line's hash and folds in the other four lines with the shared
        /// helper, matching the fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = _address1.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _address2);
            SharedUtilities.BuildHashCodePart(ref hash, _city);
            SharedUtilities.BuildHashCodePart(ref hash, _state);
            SharedUtilities.BuildHashCodePart(ref hash, _postalCode);
            return hash;
        }

        /// <summary>
        /// Example: the parts "A", "", "B", " " and "C" give "A, B, C", because blank and
        /// whitespace-only parts are skipped together with their separator.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Append(sb, _address1);
            Append(sb, _address2);
            Append(sb, _city);
            Append(sb, _state);
            Append(sb, _postalCode);
            return sb.ToString();
        }

        /// <summary>
        /// An object that is not a PostalAddress becomes null through the as cast, and the typed
        /// Equals reports null as unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as PostalAddress);
        }

        /// <summary>
        /// The separator is written only when the builder already has text, so no leading or
        /// doubled commas appear.
        /// </summary>
        private void Append(StringBuilder sb, string value)
        {
            if (string.IsNullOrWhiteSpace(value) == false)
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(value);
            }
        }
    }
}
