using LormeNix.ConnectionDesign.Interfaces;
using System;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// This is the base class that encapsulates the anti split plate information used on HangerCondition or intended to support HangerAntiSplitPlateCondition.
    /// </summary>
    public class AntiSplitPlateConditionInfo : HangerCondition, IAntiSplitPlateInformation, ICloneable
    {
        // Fields
        private float _minCriticalDepth;
        /// <summary>
        /// All limits start at zero, so a condition built without parameters compares equal to any
        /// other one that is also unset.
        /// </summary>
        private float _minPerpPlateDimRatio;
        private float _maxPlateMemberEdgeDist;
        private float _minParallelPlateDimRatio;
        private float _minParallelPlateDim;
        private float _plateOffset;

        /// <summary>
        /// Gets or sets the minimum critical depth.
        /// </summary>
        /// <value>
        /// The minimum critical depth.
        /// </value>
        public float MinCriticalDepth
        {
            get { return _minCriticalDepth; }
            set { _minCriticalDepth = value; }
        }

        /// <summary>
        /// Gets or sets the minimum perpendicular plate dim ratio.
        /// </summary>
        /// <value>
        /// The minimum perpendicular plate dim ratio.
        /// </value>
        public float MinPerpPlateDimRatio
        {
            get { return _minPerpPlateDimRatio; }
            set { _minPerpPlateDimRatio = value; }
        }

        /// <summary>
        /// Gets or sets the maximum plate member edge distance.
        /// </summary>
        /// <value>
        /// The maximum plate member edge distance.
        /// </value>
        public float MaxPlateMemberEdgeDist
        {
            get { return _maxPlateMemberEdgeDist; }
            set { _maxPlateMemberEdgeDist = value; }
        }

        /// <summary>
        /// Gets or sets the minimum parallel plate dim ratio.
        /// </summary>
        /// <value>
        /// The minimum parallel plate dim ratio.
        /// </value>
        public float MinParallelPlateDimRatio
        {
            get { return _minParallelPlateDimRatio; }
            set { _minParallelPlateDimRatio = value; }
        }

        /// <summary>
        /// Gets or sets the minimum parallel plate dim.
        /// </summary>
        /// <value>
        /// The minimum parallel plate dim.
        /// </value>
        public float MinParallelPlateDim
        {
            get { return _minParallelPlateDim; }
            set { _minParallelPlateDim = value; }
        }

        /// <summary>
        /// Gets or sets the offset of the plate.
        /// </summary>
        public float PlateOffset
        {
            get { return _plateOffset; }
            set { _plateOffset = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntiSplitPlateConditionInfo"/> class.
        /// </summary>
        public AntiSplitPlateConditionInfo()
        {
            _minCriticalDepth = 0.0f;
            _minPerpPlateDimRatio = 0.0f;
            _maxPlateMemberEdgeDist = 0.0f;
            _minParallelPlateDimRatio = 0.0f;
            _minParallelPlateDim = 0.0f;
            _plateOffset = 0.0f;
        }

        /// <summary>
        /// Determines whether the two objects are the same, field-by-field.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool DataEquals(object obj)
        {
            // "this" can never be null inside an instance method, so only obj being null matters
            // here.
            if (this == null || obj == null)
            {
                return false;
            }

            // An exact type match is needed, so a subclass instance never equals a base instance
            // even when the fields agree.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            AntiSplitPlateConditionInfo condition = (AntiSplitPlateConditionInfo)obj;
            // The floats are compared exactly with no tolerance. A NaN in any field makes the
            // object unequal even to a copy of itself. Name, ConditionType and ConditionUsageType
            // are not compared.
            if (this.MinCriticalDepth == condition.MinCriticalDepth &&
                this.MinPerpPlateDimRatio == condition.MinPerpPlateDimRatio &&
                this.MaxPlateMemberEdgeDist == condition.MaxPlateMemberEdgeDist &&
                this.MinParallelPlateDimRatio == condition.MinParallelPlateDimRatio &&
                this.MinParallelPlateDim == condition.MinParallelPlateDim &&
                this.PlateOffset == condition.PlateOffset)
            {
                return true;
            }
            return false;
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public virtual object Clone()
        {
            // MemberwiseClone is a shallow copy, which is enough here because every field is a
            // float or a value held by reference in the base class.
            return this.MemberwiseClone() as AntiSplitPlateConditionInfo;
        }

        #endregion ICloneable Members
    }
}
