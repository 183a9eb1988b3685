/*
 * Describes a repair by a member name, a joint name and a float distance, on top of RepairBase's
 * PdfPath. The string setters store null as an empty string. Equals and GetHashCode extend the
 * base PdfPath handling with the three own values. CopyFrom and Init let RepairBase handle PdfPath
 * first and then deal with the own fields.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed class DamageInMemberRepair : RepairBase<DamageInMemberRepair>
    {
        private string _member;
        private float _distanceToBreak;
        private string _joint;

        [DataMember]
        public string Member
        {
            get { return _member; }
            set { Set(ref _member, value ?? string.Empty); }
        }

        [DataMember]
        public float DistanceToBreak
        {
            get { return _distanceToBreak; }
            set { Set(ref _distanceToBreak, value); }
        }

        [DataMember]
        public string Joint
        {
            get { return _joint; }
            set { Set(ref _joint, value ?? string.Empty); }
        }

        /// <summary>
        /// Only reached after base.Equals has already rejected null and a different PdfPath; the
        /// float distance must then match exactly under ==.
        /// </summary>
        public override bool Equals(DamageInMemberRepair other)
        {
            return base.Equals(other)
                && Joint == other.Joint
                && DistanceToBreak == other.DistanceToBreak
                && Member == other.Member;
        }

        /// <summary>
        /// Folds the same three values that Equals compares into the PdfPath hash, so equal repairs
        /// get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _joint);
            SharedUtilities.BuildHashCodePart(ref hash, _distanceToBreak);
            SharedUtilities.BuildHashCodePart(ref hash, _member);
            return hash;
        }

        /// <summary>
        /// Assigns through the property setters, so a null coming from the source becomes an empty
        /// string here too.
        /// </summary>
        protected override void CopyFrom(DamageInMemberRepair other)
        {
            base.CopyFrom(other);
            Joint = other.Joint;
            Member = other.Member;
            DistanceToBreak = other.DistanceToBreak;
        }

        /// <summary>
        /// Member and Joint end up as empty strings because their setters replace null;
        /// DistanceToBreak is not touched here.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            Member = null;
            Joint = null;
        }
    }
}
