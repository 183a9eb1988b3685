using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The properties of a fill-gap run, which no part declares (written from the fill-gap entity of
    /// part 004): the side the run starts from and whether it is set back one full spacing. A copy
    /// has its own values.
    /// </summary>
    [Serializable]
    public partial class FillGapsProperties
    {
        /// <summary>
        /// The side of the gap the run starts from.
        /// </summary>
        public enum Direction
        {
            AboveRight,
            BelowLeft
        }

        public FillGapsProperties()
        {
        }

        public FillGapsProperties(FillGapsProperties source)
        {
            RunDirection = source.RunDirection;
            SetbackOneFullSpacing = source.SetbackOneFullSpacing;
        }

        public Direction RunDirection { get; set; }

        public bool SetbackOneFullSpacing { get; set; }
    }
}
