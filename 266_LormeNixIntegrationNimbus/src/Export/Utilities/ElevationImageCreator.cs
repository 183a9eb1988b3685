/*
 * Renders an elevation of a truss or a wall as an SVG string. Both public overloads reduce their
 * input to 2D polygons and hand them to one private builder. Trusses supply member and plate
 * polygons, while walls supply only the polygons of entity pieces that have a material. The
 * builder appends one polygon element per shape, sizes the viewBox from the member points alone,
 * sets the root attributes and serializes the document.
 */
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.Integration.Nimbus.Export.Utilities;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace LormeNix.Integration.Nimbus.Export.Utilities
{
    class ElevationImageCreator
    {
        private static readonly string _memberColor = "#FFFFB3";
        private static readonly string _plateColor = "#D5D5D5";

        public string GenerateSvg(ITruss truss)
        {
            return GenerateSvg(truss.Pieces.Members.AllPieces().Select(x => 
                x.Polygon), 
                truss.Pieces.Plates.AllPieces().Select(x => 
                x.Polygon));
        }

        public string GenerateSvg(IWall wall)
        {
            // Only entity pieces with a material and a non-null polygon are drawn; walls have no
            // plate layer, hence the null second argument below.
            var members = wall.GetAllPieces().Where(p => p.Material != null && p is IEntityPiece && ((IEntityPiece)p).Polygon != null).
                Select(p => ((IEntityPiece)p).Polygon);

            return GenerateSvg(members, null);
        }

        string GenerateSvg(IEnumerable<Polygon2D> memberPolygons, IEnumerable<Polygon2D> platePolygons)
        {
            var svgDocument = new XmlDocument();
            var svgRoot = svgDocument.CreateElement("svg");

            foreach (var polygon in memberPolygons)
            {
                AddMemberSVG(polygon, _memberColor, svgDocument, svgRoot, 1.0);
            }
            // Plates come after members in the document, so they paint over them, and at half
            // opacity the members stay visible beneath.
            if (platePolygons != null)
            {
                foreach (var polygon in platePolygons)
                {
                    AddMemberSVG(polygon, _plateColor, svgDocument, svgRoot, 0.5);
                }
            }
            // Plate points do not widen the bounds; the viewBox covers member geometry only.
            var bounds = GetBounds(memberPolygons.SelectMany(x => x));

            void AddMemberSVG(Polygon2D polygon, string fill, XmlDocument document, XmlElement rootElement, double opacity)
            {
                // Shapes with zero or one point cannot form an outline and are left out.
                if (polygon.Count <= 1)
                    return;

                // Invariant culture keeps the decimal point a period so the points list parses in
                // any locale, e.g. "1.5,2 3,4".
                var points = string.Join(" ", polygon.Select(x => string.Format(CultureInfo.InvariantCulture, "{0},{1}", x.X, x.Y)));
                var polyLine = document.CreateElement("polygon");
                polyLine.SetAttribute("points", points);
                polyLine.SetAttribute("style", string.Format(CultureInfo.InvariantCulture, "fill:{0};opacity:{1};", fill, opacity));
                rootElement.AppendChild(polyLine);
            }

            string GetBounds(IEnumerable<Point2D> points)
            {
                float minX = float.MaxValue, minY = float.MaxValue;
                float maxX = float.MinValue, maxY = float.MinValue;

                foreach (var point in points)
                {
                    minX = minX > point.X ? point.X : minX;
                    minY = minY > point.Y ? point.Y : minY;
                    maxX = maxX < point.X ? point.X : maxX;
                    maxY = maxY < point.Y ? point.Y : maxY;
                }

                // Produces the viewBox as the min corner followed by width and height, e.g. points
                // (2,1) and (12,5) give "2,1, 10, 4".
                return string.Format(CultureInfo.InvariantCulture, "{0},{1}, {2}, {3}", minX, minY, maxX - minX, maxY - minY);
            }

            svgRoot.SetAttribute("xmlns", "http://www.w3.org/2000/svg");
            svgRoot.SetAttribute("xmlns:xlink", "http://www.w3.org/1999/xlink");
            svgRoot.SetAttribute("xmlns:xml", "http://www.w3.org/XML/1998/namespace");
            svgRoot.SetAttribute("x", "0");
            svgRoot.SetAttribute("y", "0");
            svgRoot.SetAttribute("stroke", "#000000");
            svgRoot.SetAttribute("stroke-width", "0.5%");
            svgRoot.SetAttribute("overflow", "inherit");
            svgRoot.SetAttribute("viewBox", bounds);
            svgRoot.SetAttribute("preserveAspectRatio", "xMidYMid");
            svgRoot.SetAttribute("version", "1.1");

            svgDocument.AppendChild(svgRoot);

            return svgDocument.OuterXml;
        }
    }
}
