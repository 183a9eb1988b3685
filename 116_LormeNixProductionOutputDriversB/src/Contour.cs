/*
 * Models a contour milling operation as a header plus an ordered list of contour parameters, and
 * writes both as one Contour XML element. Contour.ToXml first writes its own attributes for the
 * chosen file version. It then walks Parameters in list order and asks each recognised parameter
 * type to write itself as a child element, passing the version on to the types whose output
 * differs by version. ContourParameter is an empty base type that lets one list hold the point,
 * line, arc and setting kinds.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class Contour : Operation
    {
        public Contour()
        {
            // Parameters starts empty so segments can be appended straight away, and the output
            // keeps the order in which they were added.
            Parameters = new List<ContourParameter>();
        }

        public int ReferenceSide { get; set; }

        public string LengthMeas { get; set; }

        public string CrossMeas1 { get; set; }

        public string CrossMeas2 { get; set; }

        public string Angle { get; set; }
        
        public string Bevel { get; set; }

        // Id for milling contour in host system.
        public string ToolId { get; set; }

        /// <summary>
        /// DisplayWorkingPlane is written only for versions other than "2.1", while Depth and Align
        /// are written only for "2.1".
        /// </summary>
        public bool DisplayWorkingPlane { get; set; }

        public string Depth { set; get; }

        public string Align { get; set; }

        //  Warning: In BVX documentation the contour parameters can appear in any way and orders. This can't be handled by the current data structure without further rework.
        public List<ContourParameter> Parameters { get; set; }

        public XElement ToXml(string fileVersion)
        {
            // version is a copy of fileVersion used by the parameter loop below; a null
            // fileVersion throws at the first Equals call.
            string version = fileVersion;
            XElement element = new XElement("Contour");

            if (!fileVersion.Equals("2.1"))
            {
                // ToolId must be set on this path, since calling ToString on a null string throws.
                // Every other string attribute must be non-null because XAttribute rejects null
                // values.
                element.Add(
                    new XAttribute("ReferenceSide", ReferenceSide.ToString()),
                    new XAttribute("Angle", Angle),
                    new XAttribute("Bevel", Bevel),
                    new XAttribute("LengthMeas", LengthMeas),
                    new XAttribute("CrossMeas1", CrossMeas1),
                    new XAttribute("CrossMeas2", CrossMeas2),
                    new XAttribute("ToolId", ToolId.ToString()),
                    new XAttribute("DisplayWorkingPlane", DisplayWorkingPlane.ToString())
                );
            }
            else
            {
                // In the "2.1" layout the reference side becomes FrameId, Angle is written as
                // RotationZ, Bevel as RotationY, and RotationX is fixed at zero. LengthMeas,
                // CrossMeas1 and CrossMeas2 become X, Y and Z.
                element.Add(
                    new XAttribute("FrameId", ReferenceSide.ToString()),
                    new XAttribute("RotationX", "0.000"),
                    new XAttribute("RotationZ", Angle),
                    new XAttribute("RotationY", Bevel),
                    new XAttribute("X", LengthMeas),
                    new XAttribute("Y", CrossMeas1),
                    new XAttribute("Z", CrossMeas2)
                );
                // The Tool attribute is left out when ToolId is null, empty or only whitespace, so
                // this branch works without a tool.
                if (!string.IsNullOrWhiteSpace(ToolId))
                {
                    element.Add(
                        new XAttribute("Tool", ToolId.ToString())
                    );
                }
                // Side tool usage and value-based depth are fixed here, so Depth and Align must
                // both be set for version "2.1".
                element.Add(
                    new XAttribute("ToolUsage", "Side"),
                    new XAttribute("Align", Align),
                    new XAttribute("DepthUsing", "Value"),
                    new XAttribute("Depth", Depth),
                    new XAttribute("Version", "2.1")
                );
            }

            // Each parameter is matched by its runtime type. A parameter whose type is not named
            // in the branch for the current version adds nothing and is skipped without error.
            foreach (ContourParameter parameter in Parameters)
            {
                // For versions other than "2.1" nine parameter types are written; the work plane,
                // speed, depth and radius correction settings appear only on this path.
                if (version != "2.1")
                {
                    if (parameter is ParameterWorkPlane)
                    {
                        element.Add(((ParameterWorkPlane)parameter).ToXml());
                    }
                    else
                    if (parameter is ContourPoint)
                    {
                        element.Add(((ContourPoint)parameter).ToXml(version));
                    }
                    else
                    if (parameter is ParameterSpeed)
                    {
                        element.Add(((ParameterSpeed)parameter).ToXml());
                    }
                    else
                    if (parameter is ContourArcEndPoint)
                    {
                        element.Add(((ContourArcEndPoint)parameter).ToXml());
                    }
                    else
                    if (parameter is ParameterDepth)
                    {
                        element.Add(((ParameterDepth)parameter).ToXml());
                    }
                    else
                    if (parameter is ContourLine)
                    {
                        element.Add(((ContourLine)parameter).ToXml(version));
                    }
                    else
                    if (parameter is ContourArcAngle)
                    {
                        element.Add(((ContourArcAngle)parameter).ToXml());
                    }
                    else
                    if (parameter is ParameterRadiusCorrection)
                    {
                        element.Add(((ParameterRadiusCorrection)parameter).ToXml());
                    }
                    else
                    if (parameter is ContourArcMidPoint)
                    {
                        element.Add(((ContourArcMidPoint)parameter).ToXml());
                    }
                }
                else
                {
                    // Version "2.1" writes only points, lines and end-point arcs. For example,
                    // Parameters holding a ContourPoint, a ParameterSpeed and a ContourLine yield
                    // just a ContourPoint child and a ContourLine child, in that order.
                    if (parameter is ContourPoint)
                    {
                        element.Add(((ContourPoint)parameter).ToXml(version));
                    }
                    else
                    if (parameter is ContourLine)
                    {
                        element.Add(((ContourLine)parameter).ToXml(version));
                    }
                    else
                    if (parameter is ContourArcEndPoint)
                    {
                        element.Add(((ContourArcEndPoint)parameter).ToXml(version));
                    }
                }
            }

            return element;
        }
    }

    /// <summary>
    /// An arc given by radius, start angle and sweep angle. It has one output form and is written
    /// only when the file version is not "2.1".
    /// </summary>
    public class ContourArcAngle : ContourParameter
    {
        public string Radius { get; set; }

        public string StartAngle { get; set; }

        public string ArcAngle { get; set; }
        
        // Orientation of arc to start angle, may only be "+" or "-".
        public string Direction { get; set; }

        public XElement ToXml()
        {
            XElement element = new XElement("ContourArcAngle");
            element.Add(
                new XAttribute("Radius", Radius),
                new XAttribute("StartAngle", StartAngle),
                new XAttribute("ArcAngle", ArcAngle),
                new XAttribute("Direction", Direction)
                );

            return element;
        }
    } 

    /// <summary>
    /// An arc kind with no members; Contour.ToXml has no branch for it, so instances produce no
    /// output.
    /// </summary>
    public class ContourArcEndCenterPoint : ContourParameter
    {
    }

    /// <summary>
    /// An arc given by its end point, written in one of two element forms chosen by file version.
    /// </summary>
    public class ContourArcEndPoint : ContourParameter
    {
        public string Radius { get; set; }

        public string XValue { get; set; }

        public string YValue { get; set; }

        public string ZValue { get; set; }

        public string LargeArc { get; set; }

        public string Direction { get; set; }

        public XElement ToXml(string fileVersion)
        {
            XElement element;

            if (fileVersion.Equals("2.1"))
            {
                element = ToXmlWithVersion();
            }
            else
            {
                element = ToXml();
            }

            return element;
        }

        /// <summary>
        /// The non-"2.1" form writes Radius, the three coordinates and Direction; LargeArc is not
        /// written here.
        /// </summary>
        public XElement ToXml()
        {
            XElement element = new XElement("ContourArcEndPoint");
            element.Add(
                new XAttribute("Radius", Radius),
                new XAttribute("XValue", XValue),
                new XAttribute("YValue", YValue),
                new XAttribute("ZValue", ZValue),
                new XAttribute("Direction", Direction)
            );

            return element;
        }

        /// <summary>
        /// The "2.1" form is named ContourArc, drops Radius and ZValue, fixes Bevel at zero and
        /// adds LargeArc, so LargeArc must be set when writing version "2.1".
        /// </summary>
        private XElement ToXmlWithVersion()
        {
            XElement element = new XElement("ContourArc");
            element.Add(
                new XAttribute("X", XValue),
                new XAttribute("Y", YValue),
                new XAttribute("Bevel", "0.000"),
                new XAttribute("LargeArc", LargeArc),
                new XAttribute("Direction", Direction)
            );

            return element;
        }
    }

    /// <summary>
    /// An arc given by its center and sweep angle, written only when the file version is not "2.1".
    /// </summary>
    public class ContourArcMidPoint : ContourParameter
    {
        public string CenterX { get; set; }

        public string CenterY { get; set; }

        public string ArcAngle { get; set; }

        public XElement ToXml()
        {
            XElement element = new XElement("ContourArcMidPoint");
            element.Add(
                new XAttribute("CenterX", CenterX),
                new XAttribute("CenterY", CenterY),
                new XAttribute("ArcAngle", ArcAngle)
            );

            return element;
        }
    }

    public class ContourLine : ContourParameter
    {
        public string EndPointX { get; set; }

        public string EndPointY { get; set; }

        public string EndPointZ { get; set; }

        public XElement ToXml(string fileVersion)
        {
            XElement element = new XElement("ContourLine");

            if (!fileVersion.Equals("2.1"))
            {
                element.Add(
                    new XAttribute("EndPointX", EndPointX),
                    new XAttribute("EndPointY", EndPointY),
                    new XAttribute("EndPointZ", EndPointZ)
                );
            }
            else
            {
                // In "2.1" output EndPointZ is not used: the end point goes into X and Y, and Z
                // and Bevel are both fixed at "0.000".
                element.Add(
                    new XAttribute("X", EndPointX),
                    new XAttribute("Y", EndPointY),
                    new XAttribute("Z", "0.000"),
                    new XAttribute("Bevel", "0.000")
                );
            }

            return element;
        }
    }

    /// <summary>
    /// Empty common base type that lets Contour.Parameters hold every point, line, arc and setting
    /// kind in one list.
    /// </summary>
    public class ContourParameter
    {
    }

    public class ContourPoint : ContourParameter
    {
        public string PointX { get; set; }

        public string PointY { get; set; }

        public string PointZ { get; set; }

        /// <summary>
        /// Version "2.1" selects the form with X, Y and a zero Bevel, which drops PointZ; any other
        /// version selects the PointX, PointY and PointZ form. Both keep the element name
        /// ContourPoint.
        /// </summary>
        public XElement ToXml(string fileVersion)
        {
            XElement element;

            if (fileVersion.Equals("2.1"))
            {
                element = ToXmlWithVersion();
            }
            else
            {
                element = ToXml();
            }

            return element;
        }

        private XElement ToXml()
        {
            XElement element = new XElement("ContourPoint");
            element.Add(
                new XAttribute("PointX", PointX),
                new XAttribute("PointY", PointY),
                new XAttribute("PointZ", PointZ)
            );

            return element;
        }

        private XElement ToXmlWithVersion()
        {
            XElement element = new XElement("ContourPoint");
            element.Add(
                new XAttribute("X", PointX),
                new XAttribute("Y", PointY),
                new XAttribute("Bevel", "0.000")
            );

            return element;
        }
    }
}
