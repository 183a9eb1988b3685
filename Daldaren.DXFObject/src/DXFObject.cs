using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

// The DXF writer of the program's views (part 020: a view or a layout sheet saved as a drawing,
// the 3D view's lines): an ASCII DXF file of LINE and TEXT entities, in the program's world units
// times the output's scale factor (written from part 020's callers; no part declares it).
namespace Daldaren.DXFObject
{
    /// <summary>
    /// What a view's save as a drawing takes: the primitives shown, or the layout sheet with the
    /// views placed on it (the 2003 layout form).
    /// </summary>
    public enum ExportSelectionType
    {
        Visible,
        AsLayout2003
    }

    /// <summary>
    /// The layer and color (an AutoCAD color index; 256 for by layer) an entity is written with.
    /// </summary>
    public class EntityProps
    {
        public string layerName = "0";

        public int color = 256;
    }

    /// <summary>
    /// A view placed on a layout sheet, with the checker of what it shows.
    /// </summary>
    public class EmbeddedViewInfo
    {
        public EmbeddedViewInfo(EmbeddedView embeddedView, VisibilityChecker visibilityChecker)
        {
            EmbeddedView = embeddedView;
            VisibilityChecker = visibilityChecker;
        }

        public EmbeddedView EmbeddedView { get; }

        public VisibilityChecker VisibilityChecker { get; }
    }

    /// <summary>
    /// A DXF drawing being written: entities are added as records and written when the file is
    /// closed.
    /// </summary>
    public class DXFObject
    {
        private string fileName;

        /// <summary>
        /// The entities added so far, each as its DXF group codes.
        /// </summary>
        public List<string> DXFRecords { get; } = new List<string>();

        /// <summary>
        /// The drawing units per world unit the output's settings ask for (1 without any).
        /// </summary>
        public static float GetScaleFactor(LormeNix.DisplayProperties.PropertiesBase outputProperties)
        {
            DisplayDXFOutputProperties properties = outputProperties as DisplayDXFOutputProperties;
            return properties == null || properties.ScaleFactor <= 0 ? 1f : properties.ScaleFactor;
        }

        /// <summary>
        /// Starts a drawing to be written to the file; with overwrite false an existing file is
        /// refused.
        /// </summary>
        public void OpenFile(string path, bool overwrite)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("A file name is needed.", "path");
            if (!overwrite && File.Exists(path))
                throw new IOException("The file " + path + " exists.");
            fileName = path;
            DXFRecords.Clear();
        }

        /// <summary>
        /// Adds a line entity.
        /// </summary>
        public void AddLine(EntityProps props, LineSeg line)
        {
            AddLine(props, line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y);
        }

        /// <summary>
        /// Adds a single-line text entity at the point, of the height and angle (degrees).
        /// </summary>
        public void AddText(EntityProps props, float x, float y, float height, float angle, string text)
        {
            StringBuilder record = new StringBuilder();
            Group(record, 0, "TEXT");
            Common(record, props);
            Group(record, 10, x);
            Group(record, 20, y);
            Group(record, 30, 0f);
            Group(record, 40, height);
            Group(record, 1, (text ?? string.Empty).Replace("\r", string.Empty).Replace("\n", " "));
            Group(record, 50, angle);
            DXFRecords.Add(record.ToString());
        }

        /// <summary>
        /// Writes the drawing (when write is true) and ends it; the progress is stepped twice a
        /// record.
        /// </summary>
        public void CloseFile(bool write, ProgressBarIncrementor progress)
        {
            if (write && fileName != null)
            {
                StringBuilder text = new StringBuilder();
                Group(text, 0, "SECTION");
                Group(text, 2, "ENTITIES");
                int step = 0;
                foreach (string record in DXFRecords)
                {
                    text.Append(record);
                    step += 2;
                    if (progress != null)
                        progress.Increment(step, null);
                }
                Group(text, 0, "ENDSEC");
                Group(text, 0, "EOF");
                File.WriteAllText(fileName, text.ToString(), Encoding.ASCII);
            }
            fileName = null;
        }

        /// <summary>
        /// Writes the view's drawing to the file: the primitives the checker shows as lines and
        /// texts (with the views placed on a layout sheet, fitted to their places, for
        /// AsLayout2003), each on the layer named after its entity group, or the job's.
        /// </summary>
        public void SaveViewAs(string path, DrawingBuffer buffer, IViewRouter viewRouter, ExportSelectionType selection, VisibilityChecker visibilityChecker, ArrayList embeddedViews = null)
        {
            OpenFile(path, true);
            EntityProps props = new EntityProps();
            if (viewRouter != null && !string.IsNullOrEmpty(viewRouter.EntityName))
                props.layerName = LayerName(viewRouter.EntityName);
            if (buffer != null)
                AddPrimitives(buffer.Primitives, visibilityChecker, props, null);
            if (selection == ExportSelectionType.AsLayout2003 && embeddedViews != null)
            {
                foreach (object item in embeddedViews)
                {
                    EmbeddedViewInfo info = item as EmbeddedViewInfo;
                    if (info == null || info.EmbeddedView == null)
                        continue;
                    PrimitiveBuffer viewPrimitives = info.EmbeddedView.ViewPrimitives;
                    RectangleF source = viewPrimitives.WorldBounds;
                    RectangleF target = info.EmbeddedView.Bounds;
                    Func<PointF, PointF> place = FitTransform(source, target);
                    AddPrimitives(viewPrimitives, info.VisibilityChecker, props, place);
                }
            }
            CloseFile(true, null);
        }

        private void AddPrimitives(PrimitiveBuffer primitives, VisibilityChecker visibilityChecker, EntityProps props, Func<PointF, PointF> place)
        {
            foreach (Primitive primitive in primitives)
            {
                if (visibilityChecker != null && !visibilityChecker.IsVisible(primitive))
                    continue;
                GroupPrimitive group = primitive as GroupPrimitive;
                if (group != null)
                {
                    EntityProps groupProps = props;
                    if (!string.IsNullOrEmpty(group.Text))
                        groupProps = new EntityProps { layerName = LayerName(group.Text), color = props.color };
                    AddPrimitives(group.Primitives, visibilityChecker, groupProps, place);
                    continue;
                }
                TextString text = primitive as TextString;
                if (text != null)
                {
                    PointF location = place == null ? text.Location : place(text.Location);
                    AddText(props, location.X, location.Y, text.Height, text.Angle, text.Text);
                    continue;
                }
                bool closed;
                foreach (Line line in primitive.ConvertToLines(out closed))
                {
                    PointF start = place == null ? line.Start : place(line.Start);
                    PointF end = place == null ? line.End : place(line.End);
                    AddLine(props, start.X, start.Y, end.X, end.Y);
                }
            }
        }

        private void AddLine(EntityProps props, float x1, float y1, float x2, float y2)
        {
            StringBuilder record = new StringBuilder();
            Group(record, 0, "LINE");
            Common(record, props);
            Group(record, 10, x1);
            Group(record, 20, y1);
            Group(record, 30, 0f);
            Group(record, 11, x2);
            Group(record, 21, y2);
            Group(record, 31, 0f);
            DXFRecords.Add(record.ToString());
        }

        // The view's bounds mapped onto its place on the sheet, proportions kept, centred.
        private static Func<PointF, PointF> FitTransform(RectangleF source, RectangleF target)
        {
            if (source.Width <= 0 || source.Height <= 0)
                return p => new PointF(p.X - source.X + target.X, p.Y - source.Y + target.Y);
            float scale = Math.Min(Math.Abs(target.Width) / source.Width, Math.Abs(target.Height) / source.Height);
            float offsetX = target.X + (Math.Abs(target.Width) - source.Width * scale) / 2;
            float offsetY = target.Y + (Math.Abs(target.Height) - source.Height * scale) / 2;
            return p => new PointF((p.X - source.X) * scale + offsetX, (p.Y - source.Y) * scale + offsetY);
        }

        private static void Common(StringBuilder record, EntityProps props)
        {
            Group(record, 8, string.IsNullOrEmpty(props.layerName) ? "0" : props.layerName);
            if (props.color != 256)
                Group(record, 62, props.color.ToString(CultureInfo.InvariantCulture));
        }

        // A layer name holds no characters AutoCAD refuses in one.
        private static string LayerName(string name)
        {
            StringBuilder cleaned = new StringBuilder();
            foreach (char c in name)
                cleaned.Append("<>/\\\":;?*|,=`".IndexOf(c) >= 0 || char.IsControl(c) ? '_' : c);
            return cleaned.Length == 0 ? "0" : cleaned.ToString();
        }

        private static void Group(StringBuilder text, int code, string value)
        {
            text.Append(code.ToString(CultureInfo.InvariantCulture)).Append("\r\n").Append(value).Append("\r\n");
        }

        private static void Group(StringBuilder text, int code, float value)
        {
            Group(text, code, value.ToString("0.0#####", CultureInfo.InvariantCulture));
        }
    }
}
