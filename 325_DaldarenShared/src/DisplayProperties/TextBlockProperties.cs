using System;
using System.Drawing;

// The settings of a text block (a table of text cells) and of its cells, as part 323's chart
// factory (Daldaren.Entity.ChartFactory) sets them up. Written from that caller; no part holds them.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>What a text block cell holds (a chart's list columns each give their cells one).</summary>
    public enum TextBlockCellType
    {
        Text
    }

    /// <summary>
    /// A text block's rows and columns, and the share of the block's height and width each row and
    /// column takes (equal shares until set).
    /// </summary>
    [Serializable]
    public class TextBlockProperties
    {
        private int _rowCount;
        private int _columnCount;

        public TextBlockProperties()
        {
            RowHeightPercentages = new float[0];
            ColumnWidthPercentages = new float[0];
        }

        public int RowCount
        {
            get { return _rowCount; }
            set
            {
                _rowCount = value;
                RowHeightPercentages = EqualShares(value);
            }
        }

        public int ColumnCount
        {
            get { return _columnCount; }
            set
            {
                _columnCount = value;
                ColumnWidthPercentages = EqualShares(value);
            }
        }

        /// <summary>Each row's share of the block's height (0 to 1).</summary>
        public float[] RowHeightPercentages { get; private set; }

        /// <summary>Each column's share of the block's width (0 to 1).</summary>
        public float[] ColumnWidthPercentages { get; private set; }

        private static float[] EqualShares(int count)
        {
            float[] shares = new float[Math.Max(count, 0)];
            for (int i = 0; i < shares.Length; i++)
                shares[i] = 1f / shares.Length;
            return shares;
        }
    }

    /// <summary>
    /// A text block cell's text and how it is shown: font, colour, justification, and what it holds.
    /// </summary>
    [Serializable]
    public class TextBlockCellProperties
    {
        public TextBlockCellProperties()
        {
            Text = string.Empty;
            CellFont = OptiFont.DefaultFont;
            CellFontColor = Color.Black;
        }

        public string Text { get; set; }

        public OptiFont CellFont { get; set; }

        public Color CellFontColor { get; set; }

        public TextJustificationStyles TextJustification { get; set; }

        /// <summary>Whether the text is placed against the cell's side its justification names (else about its middle).</summary>
        public bool AlignTextToBoxBasedOnJustification { get; set; }

        public TextBlockCellType CellType { get; set; }
    }
}
