/*
 * Stores the five numeric measurements of one cut as a serializable record and copies them through
 * Clone.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputCutDetails : IOutputCutDetails
    {
        public OutputCutDetails()
        {
        }
        /// <summary>
        /// All five members are doubles, so plain assignment gives a copy that shares nothing with
        /// the source. The source must not be null, or the first member access throws.
        /// </summary>
        public OutputCutDetails(OutputCutDetails outputCutDetails)
        {
            Angle = outputCutDetails.Angle;
            CrossCut = outputCutDetails.CrossCut;
            CutOffset = outputCutDetails.CutOffset;
            CutLength = outputCutDetails.CutLength;
            CutLocation = outputCutDetails.CutLocation;
        }

        public double Angle { get; set; }

        public double CrossCut { get; set; }

        public double CutOffset { get; set; }

        public double CutLength { get; set; }

        public double CutLocation { get; set; }

        public IOutputCutDetails Clone()
        {
            return new OutputCutDetails(this);
        }
    }
}
