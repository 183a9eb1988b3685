using System;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

// What the chart factory (src/Daldaren/Entity/ChartFactory.cs) asks of a text block and its cells,
// and the rows of data it lays out. Written from that caller; the cells are the text block cells of
// the drawing notes (TextBlockCell).
namespace Daldaren.Entity
{
    public partial interface ITextBlock
    {
        /// <summary>Makes the block's rows and columns of cells at the arguments' place.</summary>
        void Create(TextBlockCreationArgs args);

        /// <summary>The cell at a row and column.</summary>
        ITextBlockCell this[int row, int column] { get; }

        TextBlockProperties Properties { get; }

        /// <summary>The block's width and height in world units.</summary>
        SizeF Size { get; set; }

        /// <summary>The angle of the block's text, in degrees.</summary>
        float TextAngle { get; set; }
    }

    /// <summary>A cell of a text block: its text settings and the space kept about its text.</summary>
    public interface ITextBlockCell
    {
        TextBlockCellProperties Properties { get; }

        float HorizontalMargin { get; set; }

        float VerticalMargin { get; set; }

        /// <summary>The size the cell needs for its longest line of text, with its margins on each side.</summary>
        SizeF CalculateLargestTextSizeInCell();
    }

    /// <summary>Where a text block is made, the share of its width and height each column and row
    /// starts with, and its rows and columns.</summary>
    public class TextBlockCreationArgs
    {
        public TextBlockCreationArgs(FPoint location, float columnWidthPercent, float rowHeightPercent, TextBlockProperties properties)
        {
            Location = location;
            ColumnWidthPercent = columnWidthPercent;
            RowHeightPercent = rowHeightPercent;
            Properties = properties;
        }

        public FPoint Location { get; }

        public float ColumnWidthPercent { get; }

        public float RowHeightPercent { get; }

        public TextBlockProperties Properties { get; }
    }

    /// <summary>One cell of a chart's list: its text.</summary>
    public class ChartListCell
    {
        public ChartListCell(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    /// <summary>One row of a chart's list: its cells and the colour of their text (Color.Empty: the font's own).</summary>
    public class ChartListRow
    {
        public ChartListRow(Color color, ChartListCell[] cells)
        {
            Color = color;
            Cells = cells;
        }

        public Color Color { get; }

        public ChartListCell[] Cells { get; }

        public ChartListCell this[int index]
        {
            get { return Cells[index]; }
        }
    }

    public partial class TextBlockCell : ITextBlockCell
    {
        private TextBlockCellProperties _properties = new TextBlockCellProperties();

        public TextBlockCellProperties Properties
        {
            get { return _properties; }
        }

        public float HorizontalMargin { get; set; }

        public float VerticalMargin { get; set; }

        /// <summary>
        /// The longest of the cell's lines as a text of the cell's font size gives it (TextString's
        /// size), and one line's height, with the margins on both sides.
        /// </summary>
        public SizeF CalculateLargestTextSizeInCell()
        {
            float height = Properties.CellFont.Size;
            string[] lines = (Properties.Text ?? string.Empty).Split('\n');
            float width = lines.Max(line => new TextString(default(Daldaren.Shared.Mask), height, PointF.Empty, line.TrimEnd('\r'), 0f, FontStyle.Regular,
                Properties.TextJustification, false, Properties.CellFont.Name).TextSize.Width);
            return new SizeF(width + 2 * HorizontalMargin, height + 2 * VerticalMargin);
        }
    }
}
