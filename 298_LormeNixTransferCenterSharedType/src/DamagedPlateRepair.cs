/*
 * A repair described by one joint-damage string on top of RepairBase's PdfPath. Null is stored as
 * an empty string, and equality, hashing, copying and resetting each call the base first and then
 * handle that one string.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed class DamagedPlateRepair : RepairBase<DamagedPlateRepair>
    {
        private string _damageAtJoint;

        [DataMember]
        public string DamageAtJoint
        {
            get { return _damageAtJoint; }
            set { Set(ref _damageAtJoint, value ?? string.Empty); }
        }

        /// <summary>
        /// base.Equals handles null and PdfPath, so this only adds the string comparison, which is
        /// ordinal and case-sensitive.
        /// </summary>
        public override bool Equals(DamagedPlateRepair other)
        {
            return base.Equals(other)
                && DamageAtJoint == other.DamageAtJoint;
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _damageAtJoint);
            return hash;
        }

        /// <summary>
        /// RepairBase's ICopyFrom calls this once the source is known to be a DamagedPlateRepair.
        /// </summary>
        protected override void CopyFrom(DamagedPlateRepair other)
        {
            base.CopyFrom(other);
            DamageAtJoint = other.DamageAtJoint;
        }

        protected override void Init()
        {
            base.Init();
            DamageAtJoint = null;
        }
    }
}
