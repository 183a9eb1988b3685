/*
 * Holds an axis-aligned box as start and end coordinates on X, Y and Z, and copies all six values
 * through a copy constructor that Clone uses.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputBoundingBox : IBoundingBox
    {
        #region Constructor(s)

        public OutputBoundingBox()
        { }

        /// <summary>
        /// Copies all six coordinates; nothing here checks that a start value is below its end
        /// value.
        /// </summary>
        public OutputBoundingBox(OutputBoundingBox outputBoundingBox)
        {
            StartX = outputBoundingBox.StartX;
            StartY = outputBoundingBox.StartY;
            StartZ = outputBoundingBox.StartZ;
            EndX = outputBoundingBox.EndX;
            EndY = outputBoundingBox.EndY;
            EndZ = outputBoundingBox.EndZ;
        }

        #endregion

        #region IOutputTransferFeature Properties

        /// <summary>
        /// Each axis is stored as a start and end value rather than as an origin with sizes.
        /// </summary>
        public double StartX { get; set; }
        public double StartY { get; set; }
        public double StartZ { get; set; }
        public double EndX { get; set; }
        public double EndY { get; set; }
        public double EndZ { get; set; }

        #endregion

        #region IOutputTransferFeature Methods

        public IBoundingBox Clone()
        {
            return new OutputBoundingBox(this);
        }

        #endregion
    }
}
