/*
 * A repair positioned by a StubLocation and a float distance on top of RepairBase's PdfPath.
 * Equality, hashing and copying each run the base step first and then handle these two values.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed class StubRepair : RepairBase<StubRepair>
    {
        private StubLocation _stubLocation;
        private float _distance;

        [DataMember]
        public StubLocation StubLocation
        {
            get { return _stubLocation; }
            set { Set(ref _stubLocation, value); }
        }

        [DataMember]
        public float Distance
        {
            get { return _distance; }
            set { Set(ref _distance, value); }
        }

        /// <summary>
        /// base.Equals first rejects null and a different PdfPath; the distance must then match
        /// exactly under float ==.
        /// </summary>
        public override bool Equals(StubRepair other)
        {
            return base.Equals(other)
                && StubLocation == other.StubLocation
                && Distance == other.Distance;
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _stubLocation);
            SharedUtilities.BuildHashCodePart(ref hash, _distance);
            return hash;
        }

        /// <summary>
        /// RepairBase's ICopyFrom calls this once the source is known to be a StubRepair. The base
        /// copies PdfPath before the own values are copied.
        /// </summary>
        protected override void CopyFrom(StubRepair other)
        {
            base.CopyFrom(other);
            StubLocation = other.StubLocation;
            Distance = other.Distance;
        }
    }
}
