using System.Collections.Generic;
using LormeNix.Geometry;

namespace LormeNix.MemberDesignInterfaces.DesignInterface
{
    /// <summary>
    /// What a member design plug-in designs: single linear members, or framing walls.
    /// </summary>
    public enum APDesignType
    {
        Linear,
        FramingWall
    }

    /// <summary>
    /// A member design plug-in's reporting helper (the report queries load it from the plug-ins
    /// beside the program and take the one of their design type): it fills a report row from a
    /// design's results, and gives the design's analysis joints.
    /// </summary>
    public interface IExposeReportingHelper
    {
        APDesignType DesignType { get; }

        /// <summary>
        /// Fills the row of the report's table from the design results that the tag holds.
        /// </summary>
        void FillAPDesignTable(object table, object row, object designTag);

        /// <summary>
        /// The start and end analysis joints of the design that the tag holds, by joint number.
        /// </summary>
        IDictionary<int, Point2D> StartAndEndAnalysisJoints(object designTag);
    }
}
