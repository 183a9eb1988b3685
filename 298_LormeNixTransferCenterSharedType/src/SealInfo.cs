/*
 * Holds site and engineering details for a seal job, plus the TrueSeals and NonSeals sequences,
 * with value equality and in-place copying. The string setters store null as empty, and a null
 * SiteAddress is replaced by a new PostalAddress, while StructuralEngineerInfo may stay null.
 * CopyFrom writes into the existing nested objects where it can. Equals compares the same values
 * that GetHashCode folds in.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed partial class SealInfo : Observable, IEquatable<SealInfo>
    {
        private string _customer;
        private string _siteName;
        private string _modelName;
        private string _lotNumber;
        private string _subdivision;
        private string _permitNumber;
        private PostalAddress _siteAddress;
        /// <summary>
        /// Unlike SiteAddress, this field is allowed to be null; CopyFrom, Equals and GetHashCode
        /// each handle that case.
        /// </summary>
        private StructuralEngineerInfo _structuralEngineerInfo;

        [DataMember]
        public string Customer
        {
            get { return _customer; }
            set { Set(ref _customer, value ?? string.Empty); }
        }

        [DataMember]
        public string SiteName
        {
            get { return _siteName; }
            set { Set(ref _siteName, value ?? string.Empty); }
        }

        [DataMember]
        public string ModelName
        {
            get { return _modelName; }
            set { Set(ref _modelName, value ?? string.Empty); }
        }

        [DataMember]
        public string LotNumber
        {
            get { return _lotNumber; }
            set { Set(ref _lotNumber, value ?? string.Empty); }
        }

        [DataMember]
        public string Subdivision
        {
            get { return _subdivision; }
            set { Set(ref _subdivision, value ?? string.Empty); }
        }

        /// <summary>The building permit number.</summary>
        [DataMember]
        public string PermitNumber
        {
            get { return _permitNumber; }
            set { Set(ref _permitNumber, value ?? string.Empty); }
        }

        /// <summary>The jobsite's postal address information.</summary>
        [DataMember]
        public PostalAddress SiteAddress
        {
            get { return _siteAddress; }
            set { SetObject(ref _siteAddress, value ?? new PostalAddress()); }
        }

        /// <summary>Structural engineer information.</summary>
        [DataMember]
        public StructuralEngineerInfo StructuralEngineerInfo
        {
            get { return _structuralEngineerInfo; }
            // Null is not replaced here, so assigning null clears the engineer information.
            set { SetObject(ref _structuralEngineerInfo, value); }
        }

        /// <summary>
        /// Throws on a null source. The strings go through their setters, the address is copied
        /// into the existing PostalAddress, and the seal sequences are copied last through
        /// SetTrueSeals and SetNonSeals.
        /// </summary>
        public void CopyFrom(SealInfo copy)
        {
            if (copy == null)
                throw new ArgumentNullException("copy");

            Customer = copy.Customer;
            SiteName = copy.SiteName;
            ModelName = copy.ModelName;
            LotNumber = copy.LotNumber;
            Subdivision = copy.Subdivision;
            PermitNumber = copy.PermitNumber;
            // Copies into the current address object instead of assigning a new one, so existing
            // references to SiteAddress stay valid.
            SiteAddress.CopyFrom(copy.SiteAddress);

            // Three cases. If the source has engineer info and this object has none, one is
            // created and filled. If both have one, this one is updated in place. If the source
            // has none, this object's is cleared to null.
            if (copy.StructuralEngineerInfo != null)
            {
                if (_structuralEngineerInfo == null)
                    StructuralEngineerInfo = new StructuralEngineerInfo();
                StructuralEngineerInfo.CopyFrom(copy.StructuralEngineerInfo);
            }
            else
                StructuralEngineerInfo = null;

            SetTrueSeals(copy.TrueSeals);
            SetNonSeals(copy.NonSeals);
        }

        /// <summary>
        /// object.Equals on the engineer info treats two nulls as equal and a single null as
        /// unequal. SequenceEqual makes seal order matter, so the same seals in a different order
        /// do not compare equal.
        /// </summary>
        public bool Equals(SealInfo other)
        {
            return other != null
                && _customer == other.Customer
                && _siteName == other.SiteName
                && _modelName == other.ModelName
                && _lotNumber == other.LotNumber
                && _permitNumber == other.PermitNumber
                && _subdivision == other.Subdivision
                && _siteAddress.Equals(other.SiteAddress)
                && Equals(_structuralEngineerInfo, other.StructuralEngineerInfo)
                && TrueSeals.SequenceEqual(other.TrueSeals)
                && NonSeals.SequenceEqual(other.NonSeals);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SealInfo);
        }

        /// <summary>
        /// The engineer info is folded in only when present, and the seals are hashed in
        /// TrueSeals-then-NonSeals order, matching the order-sensitive comparison in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = _customer.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _siteName);
            SharedUtilities.BuildHashCodePart(ref hash, _modelName);
            SharedUtilities.BuildHashCodePart(ref hash, _lotNumber);
            SharedUtilities.BuildHashCodePart(ref hash, _subdivision);
            SharedUtilities.BuildHashCodePart(ref hash, _permitNumber);
            SharedUtilities.BuildHashCodePart(ref hash, _siteAddress);
            if (_structuralEngineerInfo != null)
                SharedUtilities.BuildHashCodePart(ref hash, _structuralEngineerInfo);
            foreach (var seal in TrueSeals.Concat(NonSeals))
                SharedUtilities.BuildHashCodePart(ref hash, seal);
            return hash;
        }

        /// <summary>
        /// Assigning null to SiteAddress yields a new empty PostalAddress, while
        /// StructuralEngineerInfo stays null.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            Customer = null;
            SiteName = null;
            ModelName = null;
            LotNumber = null;
            Subdivision = null;
            PermitNumber = null;
            SiteAddress = null;
            StructuralEngineerInfo = null;
            TrueSeals = null;
            NonSeals = null;
        }
    }
}
