/*
 * Paints a grid cell either as a progress bar or as coloured status text, choosing the mode from
 * the cell value at paint time. A value that parses as an integer is read as a percentage:
 * base.Paint draws the background without its text, then come a grey track, a green fill of that
 * share of the width, a localized caption, a black outline and tick marks. Null or empty values
 * become -1, which parses but draws no bar. Any other text is drawn left-aligned and vertically
 * centred, coloured when it matches one of three localized status strings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Daldaren.LocalizedStrings;

namespace FloorSystems.FEMFloorSystems
{
    /// <summary>
    /// FloorPerformance Reframing Progress Cell
    /// </summary>
    class FloorPerformanceReframingProgressCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// RGB 73, 169, 66, used for the filled part of the bar.
        /// </summary>
        System.Drawing.Color dordatixGreen = System.Drawing.Color.FromArgb(73, 169, 66);

        public FloorPerformanceReframingProgressCell()
        {
            // Initialize other cell parameters
            this.ValueType = typeof(string);
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            int validatedValue = 0;
            // Mapping null or empty to -1 sends the value down the integer path, where the
            // negative percentage then skips the bar.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                value = -1;
            }
            if (Int32.TryParse(value.ToString(), out validatedValue))
            {
                int i = Convert.ToInt32(validatedValue);

                // Calculate the percentage of completion
                Font font = cellStyle.Font;
                // For example 40 gives 0.4; the 100.0 forces floating division, since i / 100 on
                // ints would give 0 for anything below 100.
                float percentage = (float)(i / 100.0);
                Brush background = new SolidBrush(cellStyle.BackColor);
                Brush foreground = new SolidBrush(cellStyle.ForeColor);

                // Paint the base cell
                base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value,
                                            formattedValue, errorText, cellStyle,
                                            advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

                // Calculate the width and the height of the drawing space for the progress bar
                float right = cellBounds.Width + cellBounds.X;
                // Integer division on the int height: a cell 22 pixels high gives 7, so the
                // outline runs from Y+8 to Y+17 and the caption starts at Y+17.
                float endHeight = cellBounds.Height / 3;
                float fromLeft = cellBounds.X + 1;
                float fromTop = endHeight + cellBounds.Y + 10;
                float toLeft = right - 2;
                float toTop = endHeight + cellBounds.Y + 1;

                // Only zero and above draw the bar; negative integers leave just the background.
                // For example 50 in a cell 103 wide fills 0.5 × 100 = 50 pixels of the 100-pixel
                // track.
                if (percentage >= 0)
                {
                    // Draw the progress bar background
                    using (Brush track = new SolidBrush(Color.LightGray))
                        g.FillRectangle(track, cellBounds.X + 1, endHeight + cellBounds.Y + 2, cellBounds.Width - 3, 8);
                    
                    // Draw the progress bar percentage 
                    using (Brush fill = new SolidBrush(this.dordatixGreen))
                        g.FillRectangle(fill, cellBounds.X + 1, endHeight + cellBounds.Y + 2, 
                            Convert.ToInt32((percentage * (cellBounds.Width - 3))), 8);

                    // Draw the progress bar caption 
                    g.DrawString(Strings.Text(Strings.ID.FEMFLOOR_WARNING_PROGRESS_BAR_ELEMENTS_CAPTION), font, foreground, fromLeft, fromTop);
                    // The pen outlines the 8-pixel track with two horizontal and two vertical
                    // lines at its edges.
                    Pen p = new Pen(Color.Black);
                    p.Width = 1;

                    //Draw Horizontal Lines
                    fromLeft = cellBounds.X + 1;
                    fromTop = endHeight + cellBounds.Y + 1;
                    toLeft = right - 3;
                    toTop = endHeight + cellBounds.Y + 1;
                    g.DrawLine(p, fromLeft, fromTop, toLeft, toTop);

                    fromLeft = cellBounds.X + 1;
                    fromTop = endHeight + cellBounds.Y + 10;
                    toLeft = right - 3;
                    toTop = endHeight + cellBounds.Y + 10;
                    g.DrawLine(p, fromLeft, fromTop, toLeft, toTop);

                    //Draw Left Vertical Line 
                    fromLeft = cellBounds.X + 1;
                    fromTop = endHeight + cellBounds.Y + 1;
                    toLeft = cellBounds.X + 1;
                    toTop = endHeight + cellBounds.Y + 10;
                    g.DrawLine(p, fromLeft, fromTop, toLeft, toTop);

                    //Draw Right Vertical Line 
                    fromLeft = right - 3;
                    fromTop = endHeight + cellBounds.Y + 1;
                    toLeft = right - 3;
                    toTop = endHeight + cellBounds.Y + 10;
                    g.DrawLine(p, fromLeft, fromTop, toLeft, toTop);

                    //Draw the scale marks 
                    for (int j = 1; j < 10; j++)
                    {
                        // Nine ticks sit at tenths of the track width; those at 30% and 70% are
                        // drawn 2 pixels wide, the other seven 1 pixel.
                        if (j == 3 || j == 7)
                        {
                            p.Width = 2;
                        }
                        else
                        {
                            p.Width = 1;
                        }
                        // With a track 100 wide, j = 3 puts the tick at X + 30.
                        fromLeft = (cellBounds.Width - 3) * (j / (float)10.0) + cellBounds.X;
                        fromTop = endHeight + cellBounds.Y + 1;
                        toLeft = (cellBounds.Width - 3) * (j / (float)10.0) + cellBounds.X;
                        toTop = endHeight + cellBounds.Y + 10;
                        g.DrawLine(p, fromLeft, fromTop, toLeft, toTop);
                    }
                    p.Dispose();
                }
                background.Dispose();
                foreground.Dispose();
            }
            else // custom progress value
            {
                // Paint the Base (DataGridView) Cell 
                Font font = cellStyle.Font;
                Brush background = new SolidBrush(cellStyle.BackColor);
                Brush foreground = new SolidBrush(cellStyle.ForeColor);

                base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value,
                                            formattedValue, errorText, cellStyle,
                                            advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

                 float endHeight = cellBounds.Height/3;
                 float fromLeft = cellBounds.X + 1;
                 float fromTop = endHeight + cellBounds.Y;
                // Draw the progress bar caption 
                RectangleF cell = new RectangleF(cellBounds.X + 5, cellBounds.Y + 2, cellBounds.Width - 5, cellBounds.Height - 2);

                // The comparison is against the localized texts; the matching colour is written
                // into cellStyle before a new brush is made from it, and unmatched text keeps the
                // style's own foreground colour.
                if (value.ToString() == Strings.Text(Strings.ID.FEMFLOOR_COMPONENT_PROGRESS_NOT_STARTED))
                {
                    cellStyle.ForeColor = System.Drawing.Color.Blue;
                    foreground.Dispose();
                    foreground = new SolidBrush(cellStyle.ForeColor);
                }
                else if (value.ToString() == Strings.Text(Strings.ID.FEMFLOOR_COMPONENT_REFRAMING)) 
                {
                    cellStyle.ForeColor = System.Drawing.Color.Magenta;
                    foreground.Dispose();
                    foreground = new SolidBrush(cellStyle.ForeColor);
                }
                else if (value.ToString() == Strings.Text(Strings.ID.FEMFLOOR_COMPONENT_REFRAMING_DONE))
                {
                    cellStyle.ForeColor = System.Drawing.Color.Green;
                    foreground.Dispose();
                    foreground = new SolidBrush(cellStyle.ForeColor);
                }

                // Near and Center place the text left-aligned and vertically centred in a
                // rectangle inset 5 pixels from the left and 2 from the top.
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(value.ToString(),
                          font, foreground, cell, format);
                format.Dispose();
                foreground.Dispose();
                background.Dispose();
  
            }
        }
    }
}
