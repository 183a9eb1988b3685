using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Daldaren.Geometry;

// A table as a drawing primitive: the elevation view finds the tables among its drawing's
// primitives and shows them in grids; drawn (when an image of the view is saved) it is a grid of
// cells from its top left corner down, its header row first.
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class Table
    {
        // A cell is as wide as its longest text at this share of the text height a character,
        // with half the text height of space each side; a row is this many text heights tall.
        private const float CharacterWidthRatio = 0.6f;
        private const float RowHeightRatio = 1.5f;

        /// <summary>
        /// The table's top left corner (world units).
        /// </summary>
        public PointF Location { get; set; }

        /// <summary>
        /// The height of the table's text (world units; 6 by default, half a foot in the internal
        /// inches).
        /// </summary>
        public float TextHeight { get; set; } = 6f;

        public override Primitive CreateCopy()
        {
            Table copy = new Table(Mask)
            {
                ColorMask = ColorMask,
                ColorLineStyle = ColorLineStyle,
                Name = Name,
                Location = Location,
                TextHeight = TextHeight,
                ShouldDrawTable = ShouldDrawTable,
                Selected = Selected,
                StatusIcon = StatusIcon,
                UseColumnHeaders = UseColumnHeaders
            };
            copy.Headers.AddRange(Headers);
            copy.Rows.AddRange(Rows);
            foreach (KeyValuePair<int, Type> column in ExceptionalColumns)
                copy.ExceptionalColumns.Add(column.Key, column.Value);
            return copy;
        }

        public override RectangleF WorldBounds()
        {
            float width = 0f;
            foreach (float columnWidth in ColumnWidths())
                width += columnWidth;
            float height = DrawnRowCount * TextHeight * RowHeightRatio;
            return new RectangleF(Location.X, Location.Y - height, width, height);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!ShouldDrawTable || !drawInfo.IsVisible(this) || TextHeight <= 0 || ColumnCount == 0)
                return;

            Graphics g = drawInfo.Grfx;
            ColorLineStyleInfo style = drawInfo.OverrideColorLineStyleWith ?? ColorLineStyle ?? drawInfo.DefaultColorLineStyle;
            Brush brush = drawInfo.Cache.GetBrush(style.LineColor);
            float[] widths = ColumnWidths();
            float rowHeight = TextHeight * RowHeightRatio;
            float padding = TextHeight / 2f;

            GraphicsState state = g.Save();
            // The rows run down from the top left corner; the world's Y runs up.
            g.TranslateTransform(Location.X, Location.Y);
            g.ScaleTransform(1, -1);
            using (Pen pen = new Pen(style.LineColor, 0f))
            using (Font font = new Font(FontFamily.GenericSansSerif, TextHeight, GraphicsUnit.World))
            {
                float y = 0f;
                foreach (object[] cells in DrawnRows())
                {
                    float x = 0f;
                    for (int column = 0; column < widths.Length; column++)
                    {
                        RectangleF cell = new RectangleF(x, y, widths[column], rowHeight);
                        g.DrawRectangle(pen, cell.X, cell.Y, cell.Width, cell.Height);
                        object value = column < cells.Length ? cells[column] : null;
                        Image image = value as Image;
                        if (image != null)
                            g.DrawImage(image, new RectangleF(x + padding, y + (rowHeight - TextHeight) / 2f, TextHeight, TextHeight));
                        else if (value != null)
                            g.DrawString(value.ToString(), font, brush, x + padding, y + (rowHeight - TextHeight) / 2f);
                        x += widths[column];
                    }
                    y += rowHeight;
                }
            }
            g.Restore(state);
        }

        public override void GeometricTransform(Transform xform)
        {
            Location = xform.TransformPoint(Location);
        }

        private int DrawnRowCount
        {
            get { return Rows.Count + (UseColumnHeaders ? 1 : 0); }
        }

        // The header row (when shown) and the rows' cells, in order.
        private IEnumerable<object[]> DrawnRows()
        {
            if (UseColumnHeaders)
            {
                object[] headerCells = new object[Headers.Count];
                for (int i = 0; i < Headers.Count; i++)
                    headerCells[i] = Headers[i] != null ? Headers[i].HeaderName : null;
                yield return headerCells;
            }
            foreach (TableRow row in Rows)
                yield return row.Values;
        }

        private float[] ColumnWidths()
        {
            float[] widths = new float[ColumnCount];
            foreach (object[] cells in DrawnRows())
            {
                for (int column = 0; column < widths.Length && column < cells.Length; column++)
                {
                    int characters = cells[column] is Image ? 2 : (cells[column]?.ToString().Length ?? 0);
                    widths[column] = Math.Max(widths[column], characters * CharacterWidthRatio * TextHeight + TextHeight);
                }
            }
            for (int column = 0; column < widths.Length; column++)
                widths[column] = Math.Max(widths[column], TextHeight);
            return widths;
        }
    }
}
