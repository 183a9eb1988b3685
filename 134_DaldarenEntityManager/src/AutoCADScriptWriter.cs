using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Writes what the envelope generator sees at a slice (its input outline, the entities' slice
    /// polygons and the slice hulls) to a DXF drawing, one closed polyline a polygon, on a layer
    /// named after what it shows, for looking at while debugging.
    /// </summary>
    internal static class AutoCADScriptWriter
    {
        internal enum DebugTarget
        {
            General
        }

        internal static StringBuilder SetupDrawingParagraphDXF(DebugTarget target)
        {
            StringBuilder dxf = new StringBuilder();
            dxf.Append("999\n").Append(target).Append('\n');
            dxf.Append("0\nSECTION\n2\nENTITIES\n");
            return dxf;
        }

        internal static void DrawPolyDXF(StringBuilder dxf, string layer, PolygonN poly, int color)
        {
            if (poly == null || poly.NumPoints == 0)
                return;
            dxf.Append("0\nLWPOLYLINE\n8\n").Append(layer).Append("\n62\n").Append(color)
                .Append("\n90\n").Append(poly.NumPoints).Append("\n70\n1\n");
            foreach (FPoint point in poly.Points)
            {
                dxf.Append("10\n").Append(point.X.ToString(CultureInfo.InvariantCulture))
                    .Append("\n20\n").Append(point.Y.ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
        }

        /// <summary>
        /// Each polygon coloured by its kind (structural, buffer, overhang).
        /// </summary>
        internal static void DrawEntityPolygonListDXF(StringBuilder dxf, string layer, IEnumerable<EntityPolygon> entityPolys)
        {
            foreach (EntityPolygon entityPoly in entityPolys)
                DrawPolyDXF(dxf, layer, entityPoly.Poly, (int)entityPoly.Type);
        }

        internal static void DrawBuildingSliceHullsDXF(StringBuilder dxf, string layer, BuildingPolygon slice)
        {
            DrawPolyDXF(dxf, layer, slice.Poly, 7);
        }

        internal static void DXFEnd(StringBuilder dxf)
        {
            dxf.Append("0\nENDSEC\n0\nEOF\n");
        }

        /// <summary>
        /// Saves the drawing in the temporary folder, named after the job and the slice's height.
        /// </summary>
        internal static void WriteBuildingSliceFileDXF(StringBuilder dxf, IJob job, Plane3D slicingPlane)
        {
            float height = slicingPlane.C == 0 ? 0 : -slicingPlane.D / slicingPlane.C;
            string name = string.Format(CultureInfo.InvariantCulture, "BuildingSlice_{0}_{1:0.###}.dxf", job.Name, height);
            File.WriteAllText(Path.Combine(Path.GetTempPath(), name), dxf.ToString());
        }
    }
}
