/*
 * Stores a structural engineer's name, license and postal address as observable data-contract
 * members whose setters turn null into an empty string or a new PostalAddress. Init applies those
 * defaults on construction and before deserialization. That lets CopyFrom, Equals and GetHashCode
 * read the backing fields without null checks. CopyFrom copies into the existing address object
 * instead of replacing it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Holds basic information about a structural Engineer.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class StructuralEngineerInfo : Observable, IEquatable<StructuralEngineerInfo>
    {
        #region Private Fields

        private string _name;
        private string _license;
        private PostalAddress _address;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name
        {
            get => _name;
            set => Set(ref _name, value == null ? string.Empty : value);
        }

        /// <summary>
        /// Gets or sets the license.
        /// </summary>
        [DataMember]
        public string License
        {
            get => _license;
            set => Set(ref _license, value == null ? string.Empty : value);
        }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        [DataMember]
        public PostalAddress Address
        {
            [ExcludeFromCodeCoverage]
            get => _address;
            // Null becomes a new PostalAddress. SetObject compares references, so assigning an
            // equal but distinct address still replaces the field and raises PropertyChanged.
            set => SetObject(ref _address, value == null ? new PostalAddress() : value);
        }

        #endregion

        #region Public Methods

        public void CopyFrom(StructuralEngineerInfo copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException("copy");
            }

            Name = copy.Name;
            License = copy.License;
            // Copies into the current address instance rather than sharing the source's, so later
            // edits to either engineer stay separate.
            Address.CopyFrom(copy.Address);
        }

        /// <summary>
        /// Compares this instance's backing fields with the other's properties: strings by ordinal
        /// ==, the address through PostalAddress.Equals.
        /// </summary>
        public bool Equals(StructuralEngineerInfo other)
            => other != null
               && _name == other.Name
               && _license == other.License
               && _address.Equals(other.Address)
            ;

        public override bool Equals(object obj) => Equals(obj as StructuralEngineerInfo);

        public override int GetHashCode()
        {
            // Seeds from the name's hash; the name is never null after Init, so this call does not
            // throw on a default instance.
            int hash = _name.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _license);
            SharedUtilities.BuildHashCodePart(ref hash, _address);
            return hash;
        }

        #endregion

        #region Overrides of Observable

        protected override void Init()
        {
            base.Init();

            Name = null;
            License = null;
            Address = null;
        }

        #endregion
    }
}
