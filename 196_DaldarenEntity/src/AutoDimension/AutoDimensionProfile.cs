using System;
using System.Drawing;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.AutoDimension
{
    /// <summary>
    /// The outline an entity's automatic dimensions are laid out around, with the dimension
    /// properties they are drawn with and the offsets from each side of the outline.
    /// </summary>
    [Serializable]
    public class AutoDimensionProfile
    {
        private readonly IDimensionProperties dimensionProperties;
        private readonly float leftOffset;
        private readonly float rightOffset;
        private readonly float topOffset;
        private readonly float bottomOffset;

        public AutoDimensionProfile(IDimensionProperties dimensionProperties, float leftOffset, float rightOffset, float topOffset, float bottomOffset)
        {
            this.dimensionProperties = dimensionProperties;
            this.leftOffset = leftOffset;
            this.rightOffset = rightOffset;
            this.topOffset = topOffset;
            this.bottomOffset = bottomOffset;
        }

        /// <summary>
        /// The bounds of the dimensioned outline.
        /// </summary>
        public RectangleF ProfileBounds { get; set; }
    }
}
