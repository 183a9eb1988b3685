/*
 * Holds one random-length entry converted from a RandomLengthMember suite record: length into
 * internal distance units, percentage into a 0–1 fraction, and the wastage value scaled by its
 * type. Instances are read-only after construction; SameContents compares them, and
 * SerializeHelper moves their state in and out of serialization streams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System.Runtime.Serialization;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using RoundingWastage = LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.Persistence.Utilities;

namespace Daldaren.Materials
{
    /// <summary>
    /// Minimal info needed to support random lengths accumulation rules.
    /// </summary>
    [Serializable]
    public class RandomLengthAccumulationRuleMember : IPersist, ISerializable, ISpecializedUndoRedoMementoSkip
    {
        private readonly float _length;
        private readonly float _percentage;
        private readonly bool _isDefault;
        private readonly float _wastageValue;
        /// <summary>
        /// The initializer runs before every constructor body; the public constructor then replaces
        /// it with the suite member's type.
        /// </summary>
        private readonly RoundingWastage.WastageTypeEnum _wastageType = RoundingWastage.WastageTypeEnum.RoundUpToNext;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RandomLengthAccumulationRuleMember(RandomLengthMember suiteMember)
        {
            _length     = UnitsFactory.DefaultInstance.DistanceFromSuite((float)suiteMember.Length);
            // Stored as a fraction, e.g. 25 becomes 0.25.
            _percentage = suiteMember.Percentage / 100.0f;
            _isDefault  = suiteMember.IsDefault;
            _wastageType = suiteMember.WastageType;
            // Percent wastage is kept as given; any other type is divided by 100, e.g. 50 becomes
            // 0.5.
            _wastageValue = _wastageType == RoundingWastage.WastageTypeEnum.Percent 
                                                   ? (float) suiteMember.WastageValue 
                                                   : (float)(suiteMember.WastageValue / 100.0);
        }

        /// <summary>
        /// Returns the length (internal units).
        /// </summary>
        public float Length
        {
            get { return _length; }
        }
        /// <summary>
        /// The percentage of overall heels that this length represents.
        /// </summary>
        public float Percentage
        {
            get { return _percentage; }
        }
        /// <summary>
        /// True if this length is the 'default' selection.
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
        }
        public RoundingWastage.WastageTypeEnum WastageType
        {
            get { return _wastageType; }
        }
        public float WastageValue
        {
            get { return _wastageValue; }
        }


        /// <summary>
        /// Converts a collection of RandomLengthMember's to this.
        /// </summary>
        public static IEnumerable<RandomLengthAccumulationRuleMember> ConvertSuiteMembers(IEnumerable<RandomLengthMember> suiteMembers)
        {
            // Select is deferred, so members are converted only when the result is enumerated, and
            // each enumeration builds new instances.
            return suiteMembers.Select(member => new RandomLengthAccumulationRuleMember(member));
        }

        /// <summary>
        /// Percentage takes no part in the comparison, so members differing only in their share
        /// compare as equal. Length must match exactly, while the wastage value allows a rounding
        /// tolerance.
        /// </summary>
        public bool SameContents(RandomLengthAccumulationRuleMember other)
        {
            if (other == null)
                return false;

            if (Length != other.Length)
                return false;

            // XOR is true when exactly one of the two is the default.
            if (IsDefault ^ other.IsDefault)
                return false;

            if (WastageType != other.WastageType)
                return false;

            if (Units.RoughlyEqual(WastageValue, other.WastageValue) == false)
                return false;

            return true;
        }

        #region ISerializable Members

        /// <summary>
        /// Serialization constructor
        /// </summary>
        private RandomLengthAccumulationRuleMember(SerializationInfo info, StreamingContext context)
        {
            // Field values come from info through SerializeHelper rather than from a suite member,
            // so the unit and percentage conversions of the public constructor are not applied
            // again.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Serializes this object
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
