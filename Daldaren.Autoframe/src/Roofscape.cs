using System;
using Daldaren.Geometry;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// A roofscape: the kind of roof area a recognizer finds and templates frame. The entities only hold
    /// and hand it on.
    /// </summary>
    [Serializable]
    public class Roofscape
    {
    }

    /// <summary>
    /// The recognizer that found a roofscape from the roof lines. The entities only hold and hand it on.
    /// </summary>
    [Serializable]
    public class RoofscapeRecognizer
    {
    }

    /// <summary>
    /// A point a variable names at the end of a roof line.
    /// </summary>
    [Serializable]
    public class LineEndPoint
    {
        public float X { get; set; }

        public float Y { get; set; }
    }

    /// <summary>
    /// A roof line of the roofscape, in 3D.
    /// </summary>
    [Serializable]
    public class RoofLine
    {
        public RoofLine(LineSeg3D segment)
        {
            Segment = segment;
        }

        public LineSeg3D Segment { get; private set; }

        /// <summary>
        /// The line seen in plan.
        /// </summary>
        public LineSeg ToLineSeg2D
        {
            get { return new LineSeg(Segment.StartPoint.Point2D(), Segment.EndPoint.Point2D()); }
        }
    }

    /// <summary>
    /// A line a variable names: a roof line of the roofscape.
    /// </summary>
    [Serializable]
    public class CommonLine
    {
        public CommonLine(RoofLine line)
        {
            Line = line;
        }

        public RoofLine Line { get; private set; }
    }
}
