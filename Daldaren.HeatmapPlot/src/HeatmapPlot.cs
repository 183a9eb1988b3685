using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Daldaren.Geometry;

// The suite's deflection heat map plotter, which no part holds: written from part 066's calls.
namespace Daldaren.HeatmapPlot
{
    /// <summary>
    /// A colour of the plot's palette (a colour name or #RRGGBB) at a position from 0 (the low end of
    /// the colour range) to 1 (the high end).
    /// </summary>
    public class ColorPoint
    {
        public ColorPoint(string color, float position)
        {
            this.Color = ColorTranslator.FromHtml(color);
            this.Position = position;
        }

        public Color Color { get; }

        public float Position { get; }
    }

    /// <summary>
    /// What a deflection plot is drawn from: its name, the floor outline points, the deflection points
    /// (X, Y and the deflection as Z), the palette, whether the outline and the deflection points are
    /// marked, and the range of deflections the palette spans.
    /// </summary>
    public class HeatMapDeflectionPlotArguments
    {
        public HeatMapDeflectionPlotArguments(string name, List<Point3D> boundaryPoints, List<Point3D> deflectionPoints,
            List<ColorPoint> colorPoints, bool drawBoundary, bool drawDeflectionPoints, float[] colorRange)
        {
            this.Name = name;
            this.BoundaryPoints = boundaryPoints;
            this.DeflectionPoints = deflectionPoints;
            this.ColorPoints = colorPoints;
            this.DrawBoundary = drawBoundary;
            this.DrawDeflectionPoints = drawDeflectionPoints;
            this.ColorRange = colorRange;
        }

        /// <summary>
        /// A plot in the default palette, from red (low end) to green (high end).
        /// </summary>
        public HeatMapDeflectionPlotArguments(string name, List<Point3D> boundaryPoints, List<Point3D> deflectionPoints,
            bool drawBoundary, bool drawDeflectionPoints, float[] colorRange)
            : this(name, boundaryPoints, deflectionPoints,
                new List<ColorPoint> { new ColorPoint("red", 0f), new ColorPoint("yellow", 0.5f), new ColorPoint("green", 1f) },
                drawBoundary, drawDeflectionPoints, colorRange)
        {
        }

        public string Name { get; }
        public List<Point3D> BoundaryPoints { get; }
        public List<Point3D> DeflectionPoints { get; }
        public List<ColorPoint> ColorPoints { get; }
        public bool DrawBoundary { get; }
        public bool DrawDeflectionPoints { get; }
        public float[] ColorRange { get; }
    }

    /// <summary>
    /// Draws deflection heat maps as PNG images.
    /// </summary>
    public static class HeatmapPlotHelper
    {
        private const int ImageWidth = 400;

        /// <summary>
        /// Draws the plot over the bounds of the outline and deflection points: each pixel takes the
        /// deflection of the nearest point, coloured through the palette over the colour range. The PNG
        /// is written to contents; with no points contents is left as it is.
        /// </summary>
        public static void CreateDeflectionPlotFromPointList(HeatMapDeflectionPlotArguments args, ref byte[] contents)
        {
            List<Point3D> all = new List<Point3D>(args.BoundaryPoints);
            all.AddRange(args.DeflectionPoints);
            if (all.Count == 0)
                return;

            float xMin = float.MaxValue, xMax = float.MinValue, yMin = float.MaxValue, yMax = float.MinValue;
            foreach (Point3D point in all)
            {
                xMin = Math.Min(xMin, point.X);
                xMax = Math.Max(xMax, point.X);
                yMin = Math.Min(yMin, point.Y);
                yMax = Math.Max(yMax, point.Y);
            }
            float spanX = Math.Max(xMax - xMin, 1e-6f);
            float spanY = Math.Max(yMax - yMin, 1e-6f);
            int width = ImageWidth;
            int height = Math.Max(1, (int)Math.Round(ImageWidth * spanY / spanX));
            float scale = (width - 1) / spanX;

            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        float x = xMin + col / scale;
                        float y = yMax - row / scale;
                        bitmap.SetPixel(col, row, ColorAt(args, NearestDeflection(all, x, y)));
                    }
                }

                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    if (args.DrawBoundary && args.BoundaryPoints.Count > 1)
                    {
                        PointF[] outline = new PointF[args.BoundaryPoints.Count];
                        for (int i = 0; i < outline.Length; i++)
                            outline[i] = new PointF((args.BoundaryPoints[i].X - xMin) * scale, (yMax - args.BoundaryPoints[i].Y) * scale);
                        graphics.DrawPolygon(Pens.Black, outline);
                    }
                    if (args.DrawDeflectionPoints)
                    {
                        foreach (Point3D point in args.DeflectionPoints)
                            graphics.FillRectangle(Brushes.Black, (point.X - xMin) * scale - 1, (yMax - point.Y) * scale - 1, 2, 2);
                    }
                }

                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    contents = stream.ToArray();
                }
            }
        }

        private static float NearestDeflection(List<Point3D> points, float x, float y)
        {
            float best = float.MaxValue;
            float z = 0f;
            foreach (Point3D point in points)
            {
                float dx = point.X - x, dy = point.Y - y;
                float distSq = dx * dx + dy * dy;
                if (distSq < best)
                {
                    best = distSq;
                    z = point.Z;
                }
            }
            return z;
        }

        private static Color ColorAt(HeatMapDeflectionPlotArguments args, float value)
        {
            float low = args.ColorRange[0], high = args.ColorRange[args.ColorRange.Length - 1];
            float t = high > low ? (value - low) / (high - low) : 0f;
            t = Math.Max(0f, Math.Min(1f, t));
            List<ColorPoint> palette = args.ColorPoints;
            if (t <= palette[0].Position)
                return palette[0].Color;
            for (int i = 1; i < palette.Count; i++)
            {
                if (t <= palette[i].Position)
                {
                    ColorPoint a = palette[i - 1], b = palette[i];
                    float f = (t - a.Position) / Math.Max(b.Position - a.Position, 1e-6f);
                    return Color.FromArgb(
                        (int)(a.Color.R + (b.Color.R - a.Color.R) * f),
                        (int)(a.Color.G + (b.Color.G - a.Color.G) * f),
                        (int)(a.Color.B + (b.Color.B - a.Color.B) * f));
                }
            }
            return palette[palette.Count - 1].Color;
        }
    }
}
