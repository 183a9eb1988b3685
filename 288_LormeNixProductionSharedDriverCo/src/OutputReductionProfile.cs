/*
 * Holds a reduction profile: a list of 3D points, plus a length, width, depth and remaining depth.
 * The copy constructor copies the four numbers and the point list, and Clone returns the copy as
 * IOutputReductionProfile.
 */
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputReductionProfile : IOutputReductionProfile
    {
        public OutputReductionProfile(){}

        public OutputReductionProfile(OutputReductionProfile outputReductionProfile)
        {
            // The new List holds the same Point3 objects as the source, so a change to one of
            // those point objects shows in both records. A null list stays null.
            this.Points = outputReductionProfile.Points == null ? null : new List<Point3>(outputReductionProfile.Points);
            this.Length = outputReductionProfile.Length;
            this.Depth = outputReductionProfile.Depth;
            this.Width = outputReductionProfile.Width;
            this.DepthRemaining = outputReductionProfile.DepthRemaining;
        }

        public List<Point3> Points { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Depth { get; set; }
        public double DepthRemaining { get; set; }
        public IOutputReductionProfile Clone()
        {
            return new OutputReductionProfile(this);
        }
    }
}
