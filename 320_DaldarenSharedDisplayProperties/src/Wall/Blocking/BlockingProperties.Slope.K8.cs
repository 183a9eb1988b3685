using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties.Wall.Blocking
{
    // The heights of a row's two ends (IBlockingProperties.IsSloped, EndHeight), which the panel
    // reports (part 186's production query) read.
    public partial class AccessoryBlockingProperties
    {
        // The height of the row's end when it was given one (a row rebuilt between two heights);
        // else the row is level.
        [OptionalField]
        private float? endHeight;

        /// <summary>The height of the row's end: the one it was given, else its start's.</summary>
        public float EndHeight => endHeight ?? Height;

        /// <summary>Whether the row's end stands at another height than its start.</summary>
        public bool IsSloped => Math.Abs(EndHeight - Height) > Units.ToleranceDistance;
    }

    public sealed partial class SeamBlockingProperties
    {
        /// <summary>A seam's blocking runs level along the seam: its end at its height.</summary>
        public bool IsSloped => false;

        public float EndHeight => Height;
    }
}
