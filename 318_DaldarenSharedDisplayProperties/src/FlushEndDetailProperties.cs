using System;
using System.Runtime.Serialization;
using static Daldaren.Shared.Units;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Flush end properties
    /// </summary>
    [Serializable]
    public class FlushEndDetailProperties : EndDetailPropertiesBase
    {
        /// <summary>
        /// Stored in internal distance units; conversion to and from suite units happens only at
        /// the model boundary.
        /// </summary>
        float offsetDistance;
        public float OffsetDistance
        {
            get { return offsetDistance; }
            set { offsetDistance = value; }
        }

        /// <summary>
        /// A flush end is never a leg-down end, so every leg-down value it reports to the model is
        /// zero.
        /// </summary>
        public override bool IsLegDown
        {
            get { return false; }
        }

        public override bool IsCustomDetail
        {
            get { return false; }
        }

        public override CustomDetailCondition DetailConditionType
        {
            get { return CustomDetailCondition.Flush; }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public FlushEndDetailProperties()
        {
            offsetDistance = 0;
        }

        /// <summary>
        /// Copy Contructor
        /// </summary>
        public FlushEndDetailProperties(FlushEndDetailProperties src)
            : base(src)
        {
            offsetDistance = src.offsetDistance;
        }

        /// <summary>
        /// constructor from model
        /// </summary>
        public FlushEndDetailProperties(IRoofFlushEndData detailData)
            : base(detailData)
        {
            // The model supplies suite units, which are converted to internal units for storage.
            this.offsetDistance = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.EndOffsetDistance);
        }

        /// <summary>
        /// Copy yourself
        /// </summary>
        /// <returns></returns>
        public override IRoofTrussDetailProperty Copy()
        {
            return new FlushEndDetailProperties(this);
        }

        #region Serializable
        /// <summary>
        /// offsetDistance is neither read here nor written in GetObjectData, so a deserialized
        /// instance keeps the default of zero.
        /// </summary>
        private FlushEndDetailProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion

        /// <summary>
        /// Internal method that can be used to compare two objects of the smae type and
        /// determine if they share the same data (i.e. two instances of the same type)
        /// </summary>
        /// <param name="other">The object to compare against</param>
        /// <returns></returns>
        private protected override bool SameProperties(CustomizableDetailProperties other)
        {
            // Different detail types never compare as equal, even when their shared base data
            // match.
            FlushEndDetailProperties rhs = other as FlushEndDetailProperties;
            if (rhs == null)
            {
                return false;
            }

            if (!base.SameProperties(rhs))
            {
                return false;
            }

            // Compared within inch tolerance, so rounding from unit conversion does not make equal
            // offsets look different.
            return Units.EqualWithinTolerance(this.offsetDistance,
                rhs.offsetDistance, Units.Type.Distance);
        }
    }
}
