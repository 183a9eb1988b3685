using System;
using LormeNix.ModeledTruss.Details;
using Daldaren.Interfaces;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// This class contains properties for a northlight end overhang.  This is an end detail that
    /// has a vertical offset and plumb angle just like the plumb overhang does, however it doesn't
    /// have the additional user selectable offset points nor heel reduction distances.  This is done
    /// to simplify the interface for use during northlight construction.  The underlying engineering
    /// model is the same as the plumb cut, with offsets set internally.
    /// </summary>
    [Serializable]
    public class NorthlightOverhangEndDetailProperties : OverhangEndDetailProperties, IRoofTrussDetailProperty, IPersist, ISerializable
    {
        public NorthlightOverhangEndDetailProperties()
        {
            // Sets the default Plumb type, matching the plumb-cut model this detail shares.
            InitializeDefaultValues();
        }

        public NorthlightOverhangEndDetailProperties(NorthlightOverhangEndDetailProperties src)
            : base(src)
        {
        }

        /// <summary>
        /// Initializes this overhang from a model's northlight overhang end data.
        /// </summary>
        public NorthlightOverhangEndDetailProperties(IRoofOverhangEndData detailData)
            : base(detailData)
        {
        }

        #region ICustomDetailProperties members

        /// <summary>
        /// Copies the properties from one object over to another
        /// </summary>
        /// <returns>A copy of this object</returns>
        public override IRoofTrussDetailProperty Copy()
        {
            return new NorthlightOverhangEndDetailProperties(this);
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        protected NorthlightOverhangEndDetailProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// Compareable method for northlight overhangs.
        /// </summary>
        private protected override bool SameProperties(CustomizableDetailProperties other)
        {
            var rightSide = other as NorthlightOverhangEndDetailProperties;

            // Only another northlight overhang can match, so a plain overhang with equal values is
            // not the same.
            return rightSide != null && base.SameProperties(rightSide);
        }
    }
}
