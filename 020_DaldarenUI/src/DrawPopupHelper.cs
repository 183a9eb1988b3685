/*
 * Draws a text popup as a rounded frame with an optional drop shadow. The three PopUpDraw
 * overloads form a chain: the mask overload resolves a pen and brush, the pen/brush overload
 * derives a text brush, and the full overload lays out and paints. Layout comes from
 * PopUpRectangle, which measures the text, wraps it when it is too wide, and positions it around
 * the anchor point. Measuring and painting both read the shared static PopUpFont and
 * PopUpBorderRadius, so changing either affects size and appearance together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static Daldaren.Interfaces.EntityInfo;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.UI
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
    /// <summary>
    /// Помощник по выводу операций с битовыми картами для вывода различных всплывающих окон
    /// </summary>
    public static class DrawPopupHelper
    {
        /// <summary>
        /// Радиус скругления границы всплывающего окна
        /// </summary>
        public static int PopUpBorderRadius = 5;

        /// <summary>
        /// Шрифт текста всплывающего окна
        /// </summary>
        public static Font PopUpFont = new Font(FontFamily.GenericSansSerif,
                                                8,
                                                FontStyle.Regular);

        /// <summary>
        /// Вывод всплывающего окна
        /// </summary>
        /// <param name="grfx">Графическое устройство, для вывода данных</param>
        /// <param name="popUpInfo">Параметры всплывающего окна</param>
        /// <param name="screenLoc">Координаты центра мыши</param>
        /// <param name="drawShadow">Задает или отображается ли тень под всплывающим окном</param>
        /// <param name="mask">Задает маску всплывающего окна</param>
        /// <param name="viewWidth">Ширина вывода всплывающего окна</param>
        public static void PopUpDraw(Graphics grfx,
                                     EntityInfoPopUp popUpInfo,
                                     PointF screenLoc,
                                     bool drawShadow,
                                     Mask mask,
                                     float viewWidth)
        {
            // Only the Graphics is set on this DrawingInfo before it is handed to both resource
            // lookups.
            DrawingInfo drawingInfo = new DrawingInfo();
            drawingInfo.Grfx = grfx;

            // The brush and pen come from the mask and are owned by this method, which disposes
            // them after the nested draw returns.
            Brush brush = RuntimeDrawingDataManager.GetBrush(mask, drawingInfo);
            Pen pen = RuntimeDrawingDataManager.GetPen(mask, drawingInfo);

            PopUpDraw(grfx,
                popUpInfo,
                screenLoc,
                drawShadow,
                pen,
                brush,
                viewWidth);

            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Вывод всплывающего окна
        /// </summary>
        /// <param name="grfx">Графическое устройство, для вывода всплывающего окна</param>
        /// <param name="popUpInfo">Параметры всплывающего окна</param>
        /// <param name="screenLoc">Координаты центра всплывающего окна</param>
        /// <param name="drawShadow">Задает или отображается ли тень под всплывающим окном</param>
        /// <param name="penOutline">Стиль отображения выделенного всплывающего окна</param>
        /// <param name="brushBackground">Заливка для отображения всплывающего окна</param>
        /// <param name="viewWidth">Ширина вывода всплывающего окна</param>
        public static void PopUpDraw(Graphics grfx,
                                     EntityInfoPopUp popUpInfo,
                                     PointF screenLoc,
                                     bool drawShadow,
                                     Pen penOutline,
                                     Brush brushBackground,
                                     float viewWidth)
        {
            // Text is painted in the outline pen's colour; this method created the brush, so it
            // disposes it afterwards.
            Brush brushForeground = new SolidBrush(penOutline.Color);

            // The background brush fills both the frame border and the text area.
            PopUpDraw(grfx,
                popUpInfo,
                screenLoc,
                drawShadow,
                penOutline,
                brushBackground,
                brushForeground,
                brushBackground,
                viewWidth);

            brushForeground.Dispose();
        }

        public static void PopUpDraw(Graphics grfx,
                                     EntityInfoPopUp popUpInfo,
                                     PointF screenLoc,
                                     bool drawShadow,
                                     Pen penOutline,
                                     Brush brushBackground,
                                     Brush brushTextForeground,
                                     Brush brushTextBackground,
                                     float viewWidth)
        {
            String popupText = popUpInfo.Text;
            Font popupTextFont = PopUpFont;
            // rect is only the text area; the frame adds a band of width radius on every side, so
            // the painted shape is rect inflated by radius.
            Rectangle rect = PopUpRectangle(grfx, popUpInfo, screenLoc, viewWidth);
            int radius = PopUpBorderRadius;

            // Если требуется вывод тени
            if (drawShadow)
            {
                // РИСОВАНИЕ ТЕНИ
                Brush brush = new SolidBrush(Color.FromArgb(0x60, Color.Black));
                // Shadow bands are radius thick and shifted by radius right and down; with radius
                // 5 and rect (100,50,40,20), this strip covers x 105..145, y 75..80, just under
                // the frame's outer bottom edge at y 75.
                grfx.FillRectangle(brush, rect.X + radius, rect.Bottom + radius, rect.Width, radius);
                grfx.FillRectangle(brush, rect.Right + radius, rect.Y + radius, radius, rect.Height);
                // Quarter pies round the shadow's outer corners, and the square fills the area
                // behind the frame's bottom-right corner; the shadow is drawn first so the frame
                // covers it.
                grfx.FillPie(brush, rect.Right, rect.Top, radius * 2, radius * 2, 270, 90);
                grfx.FillPie(brush, rect.Left, rect.Bottom, radius * 2, radius * 2, 90, 90);
                grfx.FillPie(brush, rect.Right, rect.Bottom, radius * 2, radius * 2, 0, 90);
                grfx.FillRectangle(brush, rect.Right, rect.Bottom, radius, radius);
                brush.Dispose();
            }

            // ЗАЛИВКА
            grfx.FillRectangle(brushTextBackground, rect);
            // These four bands of width radius surround the text area; the quarter pies below are
            // centred on rect's corners and close the gaps, giving rounded outer corners.
            grfx.FillRectangle(brushBackground, rect.X, rect.Y - radius, rect.Width, radius);
            grfx.FillRectangle(brushBackground, rect.X, rect.Bottom, rect.Width, radius);
            grfx.FillRectangle(brushBackground, rect.X - radius, rect.Y, radius, rect.Height);
            grfx.FillRectangle(brushBackground, rect.Right, rect.Y, radius, rect.Height);

            grfx.FillPie(brushBackground, rect.Left - radius, rect.Top - radius, radius * 2, radius * 2, 180, 90);
            grfx.FillPie(brushBackground, rect.Right - radius, rect.Top - radius, radius * 2, radius * 2, 270, 90);
            grfx.FillPie(brushBackground, rect.Left - radius, rect.Bottom - radius, radius * 2, radius * 2, 90, 90);
            grfx.FillPie(brushBackground, rect.Right - radius, rect.Bottom - radius, radius * 2, radius * 2, 0, 90);

            // Straight edges lie radius outside rect and span only rect's width or height; the
            // arcs below join them at the corners, using the same boxes as the fill pies.
            grfx.DrawLine(penOutline, rect.X, rect.Y - radius, rect.X + rect.Width, rect.Y - radius);
            grfx.DrawLine(penOutline, rect.X, rect.Bottom + radius, rect.X + rect.Width, rect.Bottom + radius);
            grfx.DrawLine(penOutline, rect.X - radius, rect.Y, rect.X - radius, rect.Y + rect.Height);
            grfx.DrawLine(penOutline, rect.Right + radius, rect.Y, rect.Right + radius, rect.Y + rect.Height);

            Primitive.DrawArc(grfx, penOutline, rect.Left - radius, rect.Top - radius, radius * 2, radius * 2, 180, 90);
            Primitive.DrawArc(grfx, penOutline, rect.Right - radius, rect.Top - radius, radius * 2, radius * 2, 270,90);
            Primitive.DrawArc(grfx, penOutline, rect.Left - radius, rect.Bottom - radius, radius * 2, radius*2, 90,90);
            Primitive.DrawArc(grfx, penOutline, rect.Right - radius, rect.Bottom - radius, radius*2, radius*2, 0,90);

            // The layout rectangle has the measured size plus one pixel, so the text stays within
            // the width PopUpRectangle chose when wrapping.
            grfx.DrawString(popupText,
                            popupTextFont,
                            brushTextForeground,
                            new RectangleF(rect.X, rect.Y, rect.Width, rect.Height));
        }

        /// <summary>
        /// Returns the text area only, excluding the border band; PopUpDraw adds that band around
        /// it.
        /// </summary>
        public static Rectangle PopUpRectangle(Graphics grfx,
                                               EntityInfoPopUp popUp,
                                               PointF screenLoc,
                                               float viewWidth)
        {
            string text = popUp.Text;
            PopUpAlignment alignment = popUp.Alignment;
            SizeF popUpSize = new SizeF(0, 0);
            Font popUpFont = PopUpFont;
            // Unwrapped size first; it decides whether wrapping is needed.
            popUpSize = grfx.MeasureString(text, popUpFont);
            if (popUp.LayoutFlags.HasFlag(PopUpLayoutFlags.WrapText))
            {
                // Wrap when the text is more than 10 times wider than tall, or wider than 65% of
                // the view; for example, 400×13 text in a 1000-wide view gives aspect 30.8, so it
                // is remeasured with width min(130, 650) = 130.
                float aspect = popUpSize.Width / popUpSize.Height;
                float popUpAspect = popUpSize.Width / viewWidth;
                if (aspect > 10 || popUpAspect > 0.65f)
                {
                    int w = (int) Math.Min(popUpSize.Height*10.0f, 0.65f*viewWidth);
                    popUpSize = grfx.MeasureString(text, popUpFont, w);
                }
            }
            // The +1 makes up for the truncation of the float size.
            int width = (int) popUpSize.Width + 1;
            int height = (int) popUpSize.Height + 1;
            int radius = PopUpBorderRadius;

            // The polar offset applies only with a positive LocationRadius and all bits of
            // PopUpAlignment.Any set; the distance scales with the text diagonal, so radius 0.5 on
            // 40×30 text moves the anchor 25 pixels. The angle is in radians, counter-clockwise,
            // since dy is subtracted in the downward screen Y.
            if (popUp.LocationRadius > 0.0f && (alignment & PopUpAlignment.Any) == PopUpAlignment.Any)
            {
                double theta = popUp.LocationAngle;
                double r = popUp.LocationRadius*Math.Sqrt(width*width + height*height);
                int dx = (int) (r*Math.Cos(theta));
                int dy = (int) (r*Math.Sin(theta));
                screenLoc = new PointF(screenLoc.X + dx, screenLoc.Y - dy);
            }

            // Given the final rect X = loc.X + radius: without Right the popup is centred (rect.X
            // = loc.X - width/2); Left alone puts the frame's outer right edge on the anchor;
            // Right alone puts its outer left edge there; Left with Right centres it again.
            if ((alignment & PopUpAlignment.Right) != PopUpAlignment.Right)
                screenLoc.X -= width/2 + radius;
            if ((alignment & PopUpAlignment.Left) == PopUpAlignment.Left)
                screenLoc.X -= width/2 + radius;
            // Given the final rect Y = loc.Y - height - radius: without Bottom the popup is
            // centred vertically; Bottom alone puts the outer bottom edge on the anchor (popup
            // above); Top alone puts the outer top edge there (popup below). width/2 and height/2
            // are integer divisions.
            if ((alignment & PopUpAlignment.Bottom) != PopUpAlignment.Bottom)
                screenLoc.Y += height/2 + radius;
            if ((alignment & PopUpAlignment.Top) == PopUpAlignment.Top)
                screenLoc.Y += height/2 + radius;
            return new Rectangle((int) screenLoc.X + radius, (int) screenLoc.Y - height - radius, width, height);
        }
    }
}
