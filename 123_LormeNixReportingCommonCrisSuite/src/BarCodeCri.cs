/*
 * Renders a linear barcode as a custom report item. It uses Actipro barcode symbologies to draw
 * into a WPF DrawingVisual, which is then returned as a Drawing or copied into a GDI+ bitmap.
 * Settings travel as named string custom properties: GetCustomReportItemXml writes the defaults
 * for a new item, SetProperties parses them into private fields before a runtime render, and the
 * nested designer-properties class reads and rewrites the same XML node while the item is edited.
 * Runtime drawing is marshalled onto the WPF application dispatcher at Send priority. Barcode
 * drawings, runtime and preview, all pass through CreateVisual, which builds the symbology,
 * measures it, positions it by PositionMode and applies stretch scaling or a 270-degree rotation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.BarCode;
using LormeNix.Reporting.CommonCris.Resources;
using LormeNix.Reporting.ReportEngine.CustomReportItems;

namespace LormeNix.Reporting.CommonCris.Suite
{
    using Bitmap = System.Drawing.Bitmap;
    using Color = System.Drawing.Color;
    using Graphics = System.Drawing.Graphics;
    using WpfHelper = LormeNix.Reporting.SystemHelper.WpfHelper;

    /// <summary>
    /// Serves one barcode item through several report-engine interfaces: the ICustomReportItem
    /// members handle XML and GDI+ bitmaps, the drawing interfaces return WPF Drawings, and
    /// ICriDesignerUiData supplies gallery and property-grid texts. Fields set by SetProperties are
    /// read by CreateVisual and CreateSymbology, so SetProperties must run before a runtime render;
    /// a render before it sees every enum field at its first member and a null value.
    /// </summary>
    public class BarCodeCri : ICustomReportItem, IDisposable, ICreateWPFDrawing, IDesignTimeWPFDrawing, ICriDesignerUiData
    {
        /// <summary>
        /// No state is set here; all configuration arrives through SetProperties.
        /// </summary>
        public BarCodeCri()
        {
        }

        #region ICustomReportItem Implementation

        /// <summary>
        /// Runtime entry point for GDI+ output; because the work is invoked synchronously on the
        /// dispatcher thread, the bitmap holds its final content when this returns.
        /// </summary>
        public void DrawImage(Bitmap bm)
        {
            CreateRuntimeBitmap(bm);
        }

        /// <summary>
        /// GDI+ design surface placeholder: the bitmap is only cleared to a flat AliceBlue and no
        /// barcode is drawn; the barcode preview comes from CreateDesignTimeWPFDrawing instead.
        /// </summary>
        public void DrawDesignerImage(Bitmap bm)
        {
            using (Graphics g = Graphics.FromImage(bm))
            {
                g.Clear(Color.AliceBlue);
            }
        }

        /// <summary>
        /// Builds the XML for a newly inserted item: a 10cm by 2cm box with every custom property
        /// set to its default string, in the order value, symbology, orientation, height mode,
        /// width mode, display style, intrusion offset, start/stop, quiet zone, position. The quiet
        /// zone is written as _quietZoneThicknessDefaultNew, which is 0, while readers fall back to
        /// 10 only when the property is absent, so a new item starts with no quiet zone.
        /// </summary>
        public string GetCustomReportItemXml()
        {
            return CustomReportItemHelper.CreateCustomReportItemXmlWithSize("10cm", "2cm",
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _valuePropertyName, _valueDefault),
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _symbologyPropertyName,
                                                                                _symbologyDefault),
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _orientationPropertyName,
                                                                                _orientationDefault),
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _heightModePropertyName,
                                                                                _heightModeDefault),
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _widthModePropertyName,
                                                                                _widthModeDefault),
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _valueDisplayStylePropertyName,
                                                                                _valueDisplayStyleDefault),
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _valueIntrusionOffsetPropertyName,
                                                                                _valueIntrusionOffsetDefault),
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _showStartStopPropertyName,
                                                                                _showStartStopDefault),
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _quietZoneThicknessPropertyName,
                                                                                _quietZoneThicknessDefaultNew),
                                                                            CustomReportItemHelper.CreateCustomPropertyXml(
                                                                                _positionModePropertyName,
                                                                                _positionModeDefault)
                                                                            );
        }

        public bool IsDataRegion()
        {
            return false;
        }

        /// <summary>
        /// Parses the item's custom properties into the rendering fields. Value and Symbology go
        /// through GetRequiredProperty; every other property falls back to its default string when
        /// absent. Enum names are parsed with Enum.Parse, which is case-sensitive in this overload
        /// and throws ArgumentException for a name not in the private enum, and Convert.ToInt32
        /// throws FormatException on non-numeric text. A bad stored value therefore aborts the call
        /// part-way, with the fields parsed before it already updated.
        /// </summary>
        public void SetProperties(IDictionary<string, object> parameters)
        {
            _value = CustomReportItemHelper.GetRequiredProperty(parameters, _valuePropertyName);
            // Enum.Parse also accepts a numeric string, so a number with no matching member
            // becomes a SymbologyCode that CreateSymbology has no case for.
            _symbology =
                (SymbologyCode)
                Enum.Parse(typeof (SymbologyCode),
                           CustomReportItemHelper.GetRequiredProperty(parameters, _symbologyPropertyName));
            _orientation =
                (BarCodeOrientation)
                Enum.Parse(typeof (BarCodeOrientation),
                           CustomReportItemHelper.GetOptionalProperty(parameters, _orientationPropertyName,
                                                                      _orientationDefault));
            _heightMode =
                (BarCodeHeightMode)
                Enum.Parse(typeof (BarCodeHeightMode),
                           CustomReportItemHelper.GetOptionalProperty(parameters, _heightModePropertyName,
                                                                      _heightModeDefault));
            _widthMode =
                (BarCodeWidthMode)
                Enum.Parse(typeof (BarCodeWidthMode),
                           CustomReportItemHelper.GetOptionalProperty(parameters, _widthModePropertyName,
                                                                      _widthModeDefault));
            _valueDisplayStyle =
                (LinearBarCodeValueDisplayStyle)
                Enum.Parse(typeof (LinearBarCodeValueDisplayStyle),
                           CustomReportItemHelper.GetOptionalProperty(parameters, _valueDisplayStylePropertyName,
                                                                      _valueDisplayStyleDefault));
            // The offset is parsed as a plain integer; the default "5" gives 5, which is passed
            // unchanged to each symbology's ValueIntrusionOffset except Postnet's.
            _valueIntrusionOffset =
                Convert.ToInt32(
                    CustomReportItemHelper.GetOptionalProperty(parameters, _valueIntrusionOffsetPropertyName,
                                                               _valueIntrusionOffsetDefault));
            // Convert.ToBoolean on a string accepts True or False in any letter case, which
            // matches the bool ToString output written by the designer.
            _showStartStop =
                Convert.ToBoolean(
                    CustomReportItemHelper.GetOptionalProperty(parameters, _showStartStopPropertyName,
                                                               _showStartStopDefault));
            // A missing QuietZoneThickness means 10, not the 0 written for new items; an item
            // whose XML lacks the property therefore renders with 10 units of margin left and
            // right of the bars.
            _quietZoneThickness =
                Convert.ToInt32(
                    CustomReportItemHelper.GetOptionalProperty(parameters, _quietZoneThicknessPropertyName,
                                                               _quietZoneThicknessDefaultOld));
            _positionMode =
                (PositionMode)
                Enum.Parse(typeof (PositionMode),
                           CustomReportItemHelper.GetOptionalProperty(parameters, _positionModePropertyName,
                                                                      _positionModeDefault));
        }

        /// <summary>
        /// Writes the designer's edited settings back into the CustomProperties node. The node is
        /// emptied first with RemoveAll, which drops all its children and attributes, so when inst
        /// is not a BarCodeCriDesignerProperties the node is left empty. Values are written with
        /// ToString, so enums go out as their member names, the form that SetProperties and the
        /// designer reader parse back.
        /// </summary>
        public void SetPropertiesInstance(XmlNode node, object inst)
        {
            if (node != null)
            {
                node.RemoveAll();

                BarCodeCriDesignerProperties bcProps = inst as BarCodeCriDesignerProperties;

                if (bcProps != null)
                {
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _valuePropertyName, bcProps.Value);
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _symbologyPropertyName,
                                                                    bcProps.Symbology.ToString());
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _orientationPropertyName,
                                                                    bcProps.Orientation.ToString());
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _heightModePropertyName,
                                                                    bcProps.HeightMode.ToString());
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _widthModePropertyName,
                                                                    bcProps.WidthMode.ToString());
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _valueDisplayStylePropertyName,
                                                                    bcProps.ValueDisplayStyle.ToString());
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _valueIntrusionOffsetPropertyName,
                                                                    bcProps.ValueIntrusionOffset.ToString());
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _showStartStopPropertyName,
                                                                    bcProps.ShowStartStop.ToString());
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _quietZoneThicknessPropertyName,
                                                                    bcProps.QuietZoneThickness.ToString());
                    CustomReportItemHelper.CreateCustomPropertyNode(node, _positionModePropertyName,
                                                                    bcProps.PositionMode.ToString());
                }
            }
        }

        /// <summary>
        /// Wraps the node in a designer-properties object that parses it now and writes each later
        /// property change straight back into the same node.
        /// </summary>
        public object GetPropertiesInstance(XmlNode node)
        {
            return new BarCodeCriDesignerProperties(node);
        }

        #endregion

        #region IDrawing Implementation

        /// <summary>
        /// Runtime WPF entry point: width and height arrive in device pixels at the given
        /// resolution and are converted to 96-per-inch WPF units before drawing on the dispatcher.
        /// </summary>
        public Drawing CreateWPFDrawing(int width, int height, int resolution)
        {
            return CreateRuntimeDrawing(width, height, resolution);
        }

        /// <summary>
        /// Design-time preview: CreateVisual runs on the calling thread with designerPreview set,
        /// so the fixed sample for the chosen symbology is drawn instead of the bound value. The
        /// Drawing is returned without being frozen.
        /// </summary>
        public Drawing CreateDesignTimeWPFDrawing(double width, double height)
        {
            return CreateVisual(width, height, true).Drawing;
        }

        /// <summary>
        /// Draws a fixed gallery icon that ignores the item's settings: a white background, thin
        /// vertical lines spaced by the barWidths table, and the text 123 centred near the bottom
        /// on a white patch. The result is frozen before it is returned.
        /// </summary>
        public Drawing CreateGalleryImage(double width, double height)
        {
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawRectangle(Brushes.White, null, new Rect(0.5, 0.5, width - 1.0, height - 1.0));

                // Lines run from 4.5 down to 4.5 above the bottom edge; x starts at 4 and each
                // table entry is added to it before that entry's line is drawn.
                const double yValueStart = 4.5;
                double yValueEnd = height - 4.5;
                const double xValueStart = 4;

                Point dataOver = new Point(xValueStart, yValueStart);
                Point dataDown = new Point(xValueStart, yValueEnd);

                // Each entry is the step in x taken before the next line, so the leading 0 puts
                // the first line at x = 4, a step of 1 draws two one-unit lines touching, and the
                // last line sits at 4 plus the sum of all entries.
                double[] barWidths = new double[] {0, 3, 2, 1, 2, 1, 2, 2, 1, 2, 2, 3, 2, 1, 3, 2, 1, 2, 1, 2, 1, 2, 3, 2, 2, 2, 3, 2, 1, 2};

                // One pen is shared by every line, so all lines are one unit wide and only their
                // spacing varies.
                Pen blackPen = new Pen(Brushes.Black, 1);

                foreach (double barWidth in barWidths)
                {
                    dataOver.X += barWidth;
                    dataDown.X += barWidth;
                    dc.DrawLine(blackPen, dataOver, dataDown);
                }

                // The text uses WpfHelper.ScreenPixelsPerDip, while the error text in CreateVisual
                // uses PagePixelsPerDip.
                FormattedText valueText = new FormattedText("123",
                                                            CultureInfo.CurrentCulture,
                                                            FlowDirection.LeftToRight,
                                                            new Typeface(new FontFamily("Arial"),
                                                                         FontStyles.Normal,
                                                                         FontWeights.Normal,
                                                                         FontStretches.Normal),
                                                            8.0, Brushes.Black,
                                                            WpfHelper.ScreenPixelsPerDip);
                valueText.TextAlignment = TextAlignment.Left;

                // place the string centred
                var x = (Math.Floor(width/2.0 - valueText.Width/2.0));
                // The text is placed 3 units above the bottom edge; Floor on x and Ceiling on y
                // snap it to whole units. For example a width of 48 and a text width of 15 give x
                // = Floor(24 - 7.5) = 16.
                var y = Math.Ceiling(height - valueText.Height - 3);

                // The white patch, one unit wider than the text, covers the lines under the digits
                // before the text is drawn on top, so this order of the two calls matters.
                dc.DrawRectangle(Brushes.White, null,
                                 new Rect(x, y, valueText.Width + 1,
                                          valueText.Height));
                dc.DrawText(valueText, new Point(x, y));
            }

            // Freezing makes the drawing read-only and usable from threads other than the one that
            // built it.
            visual.Drawing.Freeze();
            return visual.Drawing;
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Calls Dispose(true) and then suppresses finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private Methods

        private void Dispose(bool disposing)
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Converts device pixels to WPF units at 96 per inch: 600 pixels at 300 DPI becomes 600 *
        /// 96 / 300 = 192. The drawing is then built on the WPF application's dispatcher thread
        /// through Dispatcher.Invoke at Send priority, which blocks until DoCreateDrawing returns
        /// and hands its result back as object, hence the cast.
        /// </summary>
        private Drawing CreateRuntimeDrawing(int width, int height, double resolution)
        {
            double wpfWidth = (width*96/resolution);
            double wpfHeight = (height*96/resolution);

            return (Application.Current.Dispatcher.Invoke(new CreateDrawingDelegate(DoCreateDrawing),
                                                          DispatcherPriority.Send,
                                                          new object[] { wpfWidth, wpfHeight }) as Drawing);
        }

        /// <summary>
        /// Runs on the dispatcher thread, where CreateVisual builds the visual. Its Drawing can be
        /// null when nothing was recorded, so the null check guards Freeze, and an already frozen
        /// Drawing is passed through as it is.
        /// </summary>
        private Drawing DoCreateDrawing(double wpfWidth, double wpfHeight)
        {
            var dv = CreateVisual(wpfWidth, wpfHeight, false);
            var dr = dv.Drawing;
            // Freeze the drawing so it can be used across threads.
            if (dr != null && !dr.IsFrozen)
            {
                dr.Freeze();
            }
            return dr;
        }

        /// <summary>
        /// Fills the caller's bitmap on the dispatcher thread; Invoke blocks, so when this returns
        /// the bitmap is either complete or left in whatever state the work reached before an
        /// exception.
        /// </summary>
        private void CreateRuntimeBitmap(Bitmap bm)
        {
            Application.Current.Dispatcher.Invoke(new CreateBitmapDelegate(DoCreateBitmap), DispatcherPriority.Send,
                                                  new object[] {bm});
        }

        /// <summary>
        /// Clears the bitmap to white, sizes a visual from the bitmap's pixel size and its own DPI,
        /// converts that visual to a GDI+ bitmap with the same pixel size and DPI, and draws it
        /// over the whole target. The temporary bitmap is disposed by its using block. Any
        /// exception is caught and discarded, so the report receives a white or partly drawn bitmap
        /// instead of an error; failures inside CreateVisual are already drawn as text in the
        /// visual.
        /// </summary>
        private void DoCreateBitmap(Bitmap bm)
        {
            try
            {
                using (Graphics g = Graphics.FromImage(bm))
                {
                    g.Clear(Color.White);

                    // Horizontal and vertical DPI are applied separately: a 600 by 300 pixel
                    // bitmap at 300 by 150 DPI maps to 192 by 192 units.
                    double wpfWidth = (bm.Width*96/bm.HorizontalResolution);
                    double wpfHeight = (bm.Height*96/bm.VerticalResolution);

                    // The converted bitmap has the target's pixel size, so DrawImage copies it one
                    // to one over the white clear.
                    using (Bitmap barcodeBm = CustomReportItemHelper.ConvertVisualToGdiBitmap(CreateVisual(wpfWidth, wpfHeight, false),
                                                                                       bm.Width,
                                                                                       bm.Height,
                                                                                       bm.HorizontalResolution,
                                                                                       bm.VerticalResolution))
                        g.DrawImage(barcodeBm, 0, 0, bm.Width, bm.Height);
                }
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception)
// ReSharper restore EmptyGeneralCatchClause
            {
            }
        }

        /// <summary>
        /// Builds the barcode inside a clip of the item's bounds. CreateSymbology runs before the
        /// value is chosen because it also sets _designerValue, which the preview branch reads
        /// right after; reversing those steps would show the previous symbology's sample or null.
        /// The natural size is measured without limits, then the Stretch modes override it:
        /// HeightMode Stretch fills the bar height and WidthMode Stretch scales the length to fit.
        /// Any exception, including the null symbology returned for a code with no case, is drawn
        /// as wrapped 12-point text at the top left instead.
        /// </summary>
        private DrawingVisual CreateVisual(double wpfWidth, double wpfHeight, bool designerPreview)
        {
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext dc = visual.RenderOpen())
            {
                try
                {
                    // Don't draw outside report item
                    RectangleGeometry clip = new RectangleGeometry(new Rect(new Size(wpfWidth, wpfHeight)));
                    // Pushed before any transform, so the clip is applied in item coordinates
                    // rather than in the rotated or scaled space.
                    dc.PushClip(clip);

                    BarCodeSymbology symbology = CreateSymbology();

                    if (designerPreview)
                    {
                        // The preview branch ignores _value entirely, so a design-time preview
                        // never depends on the bound data.
                        symbology.Value = _designerValue;
                    }
                    else
                    {
                        symbology.Value = _value;
                    }

                    // set size
                    Size size = symbology.MeasureDesiredSize(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    // With a transparent background, only the bars and text cover what lies below,
                    // such as the white clear in DoCreateBitmap.
                    symbology.Background = Brushes.Transparent;

                    // The vertical layout draws the barcode as if horizontal and rotates it 270
                    // degrees about the origin, which maps a local point (x, y) to (y, -x) on the
                    // item. The barcode's length then runs along the item's height and its bar
                    // height across the item's width, which is why widths and heights are swapped
                    // in every comparison in this branch.
                    if (_orientation == BarCodeOrientation.Vertical)
                    {
                        if (_heightMode == BarCodeHeightMode.Stretch)
                        {
                            // Stretched bars span the item's width, which becomes the bar height
                            // once the drawing is rotated.
                            size.Height = wpfWidth;
                        }

                        // check if too big for bounds
                        if (size.Width > wpfHeight || size.Height > wpfWidth)
                        {
                            // A red foreground marks an oversize barcode only when the length is
                            // not scaled to fit. With WidthMode Stretch the length always fits, so
                            // only a too-tall bar height can still overflow, and that part is
                            // clipped without the red warning.
                            if (_widthMode != BarCodeWidthMode.Stretch)
                            {
                                symbology.Foreground = Brushes.Red;
                            }
                        }

                        // the barwidth is stored in the width of the bar code
                        double yStart = -size.Width;

                        // Local x from yStart to yStart + size.Width maps to item y from -yStart -
                        // size.Width to -yStart, so yStart = -size.Width puts the barcode at the
                        // top and each further subtraction moves it down. For example height 200,
                        // length 150 and MiddleCentre give yStart = -150 - 25 = -175, so the
                        // barcode spans item y 25 to 175. Alignment is skipped under WidthMode
                        // Stretch because the scale below fills the full height.
                        if (_widthMode != BarCodeWidthMode.Stretch)
                        {
                            if (_positionMode == PositionMode.MiddleLeft
                                || _positionMode == PositionMode.MiddleCentre
                                || _positionMode == PositionMode.MiddleRight)
                            {
                                // MidpointRounding.ToEven rounds exact halves to the even
                                // neighbour: an offset of 12.5 becomes 12 and 13.5 becomes 14.
                                yStart -= Math.Round((wpfHeight - size.Width)/2.0, MidpointRounding.ToEven);
                            }
                            else if (_positionMode == PositionMode.BottomLeft
                                     || _positionMode == PositionMode.BottomCentre
                                     || _positionMode == PositionMode.BottomRight)
                            {
                                // The bottom rows subtract the whole free height, so the end of
                                // the barcode lands on the item's bottom edge.
                                yStart -= Math.Round(wpfHeight - size.Width, MidpointRounding.ToEven);
                            }
                        }

                        // the height of the barcode is equals to the width of the report item.
                        double xStart = 0;

                        // Local y maps directly to item x after the rotation, so xStart is the
                        // left edge of the bars across the item's width; it stays 0 when the bars
                        // are stretched to that width.
                        if (_heightMode != BarCodeHeightMode.Stretch)
                        {
                            if (_positionMode == PositionMode.TopCentre
                                || _positionMode == PositionMode.MiddleCentre
                                || _positionMode == PositionMode.BottomCentre)
                            {
                                // For example an item 80 wide with bars 50 high and TopCentre
                                // gives xStart = Round(15) = 15.
                                xStart = Math.Round((wpfWidth - size.Height)/2.0, MidpointRounding.ToEven);
                            }
                            else if (_positionMode == PositionMode.TopRight
                                     || _positionMode == PositionMode.MiddleRight
                                     || _positionMode == PositionMode.BottomRight)
                            {
                                xStart = Math.Round(wpfWidth - size.Height, MidpointRounding.ToEven);
                            }
                        }

                        // Pushed before the rotation, so the scale acts on the already rotated
                        // drawing and stretches item y: with yStart = -size.Width the barcode
                        // spans 0 to size.Width, and the factor wpfHeight / size.Width maps that
                        // onto 0 to wpfHeight, for example 150 long into 300 high with a factor of
                        // 2.
                        if (_widthMode == BarCodeWidthMode.Stretch)
                        {
                            double yScale = wpfHeight/size.Width;
                            dc.PushTransform(new ScaleTransform(1.0, yScale));
                        }

                        dc.PushTransform(new RotateTransform(270.0, 0.0, 0.0));

                        // The render origin is given in local, unrotated coordinates, hence yStart
                        // is passed as x and xStart as y.
                        symbology.Render(dc, new Point(yStart, xStart), size);
                    }
                    else
                    {
                        // The horizontal layout needs no rotation: x follows the barcode's length
                        // and y its bar height.
                        if (_heightMode == BarCodeHeightMode.Stretch)
                        {
                            size.Height = wpfHeight;
                        }

                        // check if too big for bounds
                        if (size.Width > wpfWidth || size.Height > wpfHeight)
                        {
                            // Same rule as the vertical branch: red marks overflow only when the
                            // length is not being stretched to fit.
                            if (_widthMode != BarCodeWidthMode.Stretch)
                            {
                                symbology.Foreground = Brushes.Red;
                            }
                        }

                        // start with horizontal positioning
                        double xStart = 0;

                        // Alignment along the width uses the column of PositionMode; for example
                        // an item width of 378 and a barcode of 200 give xStart = Round(89) = 89
                        // for TopCentre and 178 for TopRight.
                        if (_widthMode != BarCodeWidthMode.Stretch)
                        {
                            if (_positionMode == PositionMode.TopCentre
                                || _positionMode == PositionMode.MiddleCentre
                                || _positionMode == PositionMode.BottomCentre)
                            {
                                xStart = Math.Round((wpfWidth - size.Width)/2.0, MidpointRounding.ToEven);
                            }
                            else if (_positionMode == PositionMode.TopRight
                                     || _positionMode == PositionMode.MiddleRight
                                     || _positionMode == PositionMode.BottomRight)
                            {
                                xStart = Math.Round(wpfWidth - size.Width, MidpointRounding.ToEven);
                            }
                        }

                        double yStart = 0;

                        // Alignment along the height uses the row of PositionMode and is skipped
                        // under HeightMode Stretch, where the bars already fill the height from 0.
                        if (_heightMode != BarCodeHeightMode.Stretch)
                        {
                            if (_positionMode == PositionMode.MiddleLeft
                                || _positionMode == PositionMode.MiddleCentre
                                || _positionMode == PositionMode.MiddleRight)
                            {
                                yStart = Math.Round((wpfHeight - size.Height)/2.0, MidpointRounding.ToEven);
                            }
                            else if (_positionMode == PositionMode.BottomLeft
                                     || _positionMode == PositionMode.BottomCentre
                                     || _positionMode == PositionMode.BottomRight)
                            {
                                // For example a height of 76 and bars 50 high with BottomLeft give
                                // yStart = 26, so the bars end on the bottom edge.
                                yStart = Math.Round(wpfHeight - size.Height, MidpointRounding.ToEven);
                            }
                        }

                        // Scaling about the origin with xStart still 0 makes the barcode cover
                        // exactly 0 to wpfWidth; the y factor of 1 leaves bar height and position
                        // unchanged.
                        if (_widthMode == BarCodeWidthMode.Stretch)
                        {
                            double xScale = wpfWidth/size.Width;
                            dc.PushTransform(new ScaleTransform(xScale, 1.0));
                        }

                        symbology.Render(dc, new Point(xStart, yStart), size);
                    }
                }
                catch (Exception ex)
                {
                    // The exception message becomes the visible output, in black 12-point Arial.
                    FormattedText errorText = new FormattedText(ex.Message, CultureInfo.CurrentCulture,
                                                                FlowDirection.LeftToRight,
                                                                new Typeface(new FontFamily("Arial"),
                                                                             FontStyles.Normal,
                                                                             FontWeights.Normal,
                                                                             FontStretches.Normal),
                                                                12.0, Brushes.Black,
                                                                WpfHelper.PagePixelsPerDip);
                    errorText.TextAlignment = TextAlignment.Left;
                    // Wrapping at the item width keeps long messages within the item's horizontal
                    // bounds.
                    errorText.MaxTextWidth = wpfWidth;

                    dc.DrawText(errorText, new Point(0, 0));
                }
                finally
                {
                    dc.Pop();
                    dc.Close();
                }
            }

            return visual;
        }

        /// <summary>
        /// Creates the Actipro symbology object for _symbology and copies the shared settings onto
        /// it. Each case also stores a fixed sample in _designerValue for design-time previews.
        /// Start/stop visibility is set only for the Code 39, Code 93 and Codabar variants, the
        /// checksum variants differ from their plain cases only by IsChecksumEnabled, and Postnet
        /// gets no intrusion offset. A code with no case yields null.
        /// </summary>
        private BarCodeSymbology CreateSymbology()
        {
            // Only the left and right sides receive the quiet zone: a value of 10 adds 10 units
            // before and after the bars and nothing above or below.
            Thickness quietZone = new Thickness(_quietZoneThickness, 0, _quietZoneThickness, 0);

            switch (_symbology)
            {
                case SymbologyCode.Ean13:
                    // The preview shows this sample whatever Value is bound, so the sample never
                    // depends on report data.
                    _designerValue = "123456789012";
                    Ean13Symbology ean13Symbology = new Ean13Symbology();
                    ean13Symbology.ValueDisplayStyle = _valueDisplayStyle;
                    ean13Symbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    ean13Symbology.QuietZoneThickness = quietZone;

                    return ean13Symbology;
                case SymbologyCode.Ean8:
                    _designerValue = "1234567";
                    Ean8Symbology ean8Symbology = new Ean8Symbology();
                    ean8Symbology.ValueDisplayStyle = _valueDisplayStyle;
                    ean8Symbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    ean8Symbology.QuietZoneThickness = quietZone;

                    return ean8Symbology;
                case SymbologyCode.UpcA:
                    _designerValue = "12345678901";
                    UpcASymbology upcASymbology = new UpcASymbology();
                    upcASymbology.ValueDisplayStyle = _valueDisplayStyle;
                    upcASymbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    upcASymbology.QuietZoneThickness = quietZone;

                    return upcASymbology;
                case SymbologyCode.UpcE:
                    _designerValue = "12345678";
                    UpcESymbology upcESymbology = new UpcESymbology();
                    upcESymbology.ValueDisplayStyle = _valueDisplayStyle;
                    upcESymbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    upcESymbology.QuietZoneThickness = quietZone;

                    return upcESymbology;
                case SymbologyCode.Postnet:
                    _designerValue = "12345";
                    PostnetSymbology postNetSymbology = new PostnetSymbology();
                    postNetSymbology.ValueDisplayStyle = _valueDisplayStyle;
                    postNetSymbology.QuietZoneThickness = quietZone;

                    return postNetSymbology;
                case SymbologyCode.Code39:
                    _designerValue = "ABC-123";
                    Code39Symbology code39Symbology = new Code39Symbology();
                    code39Symbology.ValueDisplayStyle = _valueDisplayStyle;
                    code39Symbology.AreStartStopCharactersVisible = _showStartStop;
                    code39Symbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    code39Symbology.QuietZoneThickness = quietZone;

                    return code39Symbology;
                case SymbologyCode.Code39Checksum:
                    _designerValue = "ABC-123";
                    Code39Symbology code39CSymbology = new Code39Symbology();
                    code39CSymbology.ValueDisplayStyle = _valueDisplayStyle;
                    code39CSymbology.AreStartStopCharactersVisible = _showStartStop;
                    code39CSymbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    // IsChecksumEnabled is the only setting that differs from the Code39 case
                    // above.
                    code39CSymbology.IsChecksumEnabled = true;
                    code39CSymbology.QuietZoneThickness = quietZone;

                    return code39CSymbology;
                case SymbologyCode.Code39Extended:
                    // The extended variants use a mixed-case sample, while the plain Code39 and
                    // Code93 cases use an upper-case one.
                    _designerValue = "Abc-123";
                    Code39ExtendedSymbology code39ESymbology = new Code39ExtendedSymbology();
                    code39ESymbology.ValueDisplayStyle = _valueDisplayStyle;
                    code39ESymbology.AreStartStopCharactersVisible = _showStartStop;
                    code39ESymbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    code39ESymbology.QuietZoneThickness = quietZone;

                    return code39ESymbology;
                case SymbologyCode.Code39ExtendedChecksum:
                    _designerValue = "Abc-123";
                    Code39ExtendedSymbology code39ECSymbology = new Code39ExtendedSymbology();
                    code39ECSymbology.ValueDisplayStyle = _valueDisplayStyle;
                    code39ECSymbology.AreStartStopCharactersVisible = _showStartStop;
                    code39ECSymbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    code39ECSymbology.IsChecksumEnabled = true;
                    code39ECSymbology.QuietZoneThickness = quietZone;

                    return code39ECSymbology;
                case SymbologyCode.Code93:
                    _designerValue = "ABC-123";
                    Code93Symbology code93Symbology = new Code93Symbology();
                    code93Symbology.ValueDisplayStyle = _valueDisplayStyle;
                    code93Symbology.AreStartStopCharactersVisible = _showStartStop;
                    code93Symbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    code93Symbology.QuietZoneThickness = quietZone;

                    return code93Symbology;
                case SymbologyCode.Code93Extended:
                    _designerValue = "Abc-123";
                    Code93ExtendedSymbology code93ESymbology = new Code93ExtendedSymbology();
                    code93ESymbology.ValueDisplayStyle = _valueDisplayStyle;
                    code93ESymbology.AreStartStopCharactersVisible = _showStartStop;
                    code93ESymbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    code93ESymbology.QuietZoneThickness = quietZone;

                    return code93ESymbology;
                case SymbologyCode.Code128:
                    _designerValue = "Abc-123";
                    Code128Symbology code128Symbology = new Code128Symbology();
                    code128Symbology.ValueDisplayStyle = _valueDisplayStyle;
                    code128Symbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    code128Symbology.QuietZoneThickness = quietZone;

                    return code128Symbology;
                case SymbologyCode.Codabar:
                    _designerValue = "A12345678A";
                    CodabarSymbology codaBarSymbology = new CodabarSymbology();
                    codaBarSymbology.ValueDisplayStyle = _valueDisplayStyle;
                    codaBarSymbology.AreStartStopCharactersVisible = _showStartStop;
                    codaBarSymbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    codaBarSymbology.QuietZoneThickness = quietZone;

                    return codaBarSymbology;
                case SymbologyCode.Interleaved2of5:
                    _designerValue = "1234567890";
                    Interleaved2of5Symbology il2Symbology = new Interleaved2of5Symbology();
                    il2Symbology.ValueDisplayStyle = _valueDisplayStyle;
                    il2Symbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    il2Symbology.QuietZoneThickness = quietZone;

                    return il2Symbology;
                case SymbologyCode.Interleaved2of5Checksum:
                    _designerValue = "1234567890";
                    Interleaved2of5Symbology il2CSymbology = new Interleaved2of5Symbology();
                    il2CSymbology.ValueDisplayStyle = _valueDisplayStyle;
                    il2CSymbology.IsChecksumEnabled = true;
                    il2CSymbology.ValueIntrusionOffset = _valueIntrusionOffset;
                    il2CSymbology.QuietZoneThickness = quietZone;

                    return il2CSymbology;
                // A null result makes the symbology.Value assignment in CreateVisual throw a
                // NullReferenceException, which its catch turns into drawn error text.
                default:
                    return null;
            }
        }

        #endregion

        #region ICriDesignerUiData Implementation

        /// <summary>
        /// Gallery and property texts are looked up in the shared resources by keys built from
        /// _criTypeName, so renaming that constant changes every key.
        /// </summary>
        public string GalleryName()
        {
            return CommonCriResourceHelper.GetResourceString(
                CustomReportItemHelper.MakeGalleryNameResourceKey(_criTypeName));
        }

        /// <summary>
        /// The description key is built from the type name alone, through the same helper that
        /// builds per-property description keys.
        /// </summary>
        public string GalleryDescription()
        {
            return CommonCriResourceHelper.GetResourceString(
                CustomReportItemHelper.MakePropertyDescriptionResourceKey(_criTypeName));
        }

        public Drawing GalleryImage(double width, double height)
        {
            return CreateGalleryImage(width, height);
        }

        /// <summary>
        /// propertyName is not used: every property reports the single BarCode category.
        /// </summary>
        public string PropertyCategory(string propertyName)
        {
            return CommonCriResourceHelper.GetResourceString(
                CustomReportItemHelper.MakePropertyCategoryResourceKey(_criTypeName, _propertyCategoryName));
        }

        /// <summary>
        /// Display names and descriptions are keyed per property, using the same property-name
        /// strings that appear in the XML.
        /// </summary>
        public string PropertyDisplayName(string propertyName)
        {
            return CommonCriResourceHelper.GetResourceString(
                CustomReportItemHelper.MakePropertyNameResourceKey(_criTypeName, propertyName));
        }

        public string PropertyDescription(string propertyName)
        {
            return CommonCriResourceHelper.GetResourceString(
                CustomReportItemHelper.MakePropertyDescriptionResourceKey(_criTypeName, propertyName));
        }

        /// <summary>
        /// Returns null for a non-enum type. Otherwise it maps each member name, which is the
        /// string stored in the XML, to its display text from resources, keyed by the enum's simple
        /// type name and the member name. Enum.GetNames yields unique names, so Add never meets a
        /// duplicate key.
        /// </summary>
        public IDictionary<string, string> PropertyEnumNames(Type enumType)
        {
            if (!enumType.IsEnum)
            {
                return null;
            }

            string enumTypeName = enumType.Name;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (string name in Enum.GetNames(enumType))
            {
                dict.Add(name, CommonCriResourceHelper.GetResourceString(
                    CustomReportItemHelper.MakeEnumNameResourceKey(enumTypeName, name)));
            }

            return dict;
        }

        #endregion

        #region Private Enums

        // ReSharper disable InconsistentNaming
        private enum BarCodeOrientation
        // ReSharper restore InconsistentNaming
        {
            /// <summary>
            /// Member names are the values stored in the XML and parsed by Enum.Parse, so renaming
            /// a member stops existing items holding the old name from loading.
            /// </summary>
            Horizontal,
            Vertical
        }

        // ReSharper disable InconsistentNaming
        private enum BarCodeHeightMode
        // ReSharper restore InconsistentNaming
        {
            /// <summary>
            /// Stretch sets the bar height to the available cross dimension; Auto keeps the
            /// measured height and lets PositionMode place it.
            /// </summary>
            Auto,
            Stretch
        }

        // ReSharper disable InconsistentNaming
        private enum BarCodeWidthMode
        // ReSharper restore InconsistentNaming
        {
            /// <summary>
            /// Stretch scales the whole barcode along its length to fit and also suppresses both
            /// the positional offset and the red oversize warning.
            /// </summary>
            Auto,
            Stretch
        }

        // ReSharper disable InconsistentNaming
        private enum SymbologyCode
        // ReSharper restore InconsistentNaming
        {
            /// <summary>
            /// Each member selects one case in CreateSymbology; Ean13, as the first member, is the
            /// value of an unset SymbologyCode field.
            /// </summary>
            Ean13,
            Ean8,
            UpcA,
            UpcE,
            Postnet,
            Code39,
            Code39Checksum,
            Code39Extended,
            Code39ExtendedChecksum,
            Code93,
            Code93Extended,
            Code128,
            Codabar,
            Interleaved2of5,
            Interleaved2of5Checksum
        }

        // ReSharper disable InconsistentNaming
        private enum PositionMode
        // ReSharper restore InconsistentNaming
        {
            /// <summary>
            /// Each name combines a row and a column: CreateVisual tests the row for placement
            /// along the item's height and the column for placement along its width, so MiddleRight
            /// means centred vertically and flush right.
            /// </summary>
            TopLeft,
            TopCentre,
            TopRight,
            MiddleLeft,
            MiddleCentre,
            MiddleRight,
            BottomLeft,
            BottomCentre,
            BottomRight
        }

        #endregion

        #region Private delegates

        /// <summary>
        /// Delegate shapes for Dispatcher.Invoke, which takes an untyped Delegate plus an argument
        /// array; the array passed must match these parameters in count and type.
        /// </summary>
        private delegate System.Windows.Media.Drawing CreateDrawingDelegate(
            double width, double height);

        private delegate void CreateBitmapDelegate(Bitmap bm);

        #endregion

        #region BarCodeCriDesignerProperties Class

        /// <summary>
        /// Editable view of one item's CustomProperties node for the designer. The constructor
        /// parses the node once; each setter stores the new value and then calls
        /// UpdateOrCreateCustomPropertyNode for the matching property name, so the node tracks the
        /// latest edit.
        /// </summary>
        private class BarCodeCriDesignerProperties
        {
            /// <summary>
            /// A property missing from the node leaves these initial values: a null value, Ean13 as
            /// the first SymbologyCode, zero offset and quiet zone, and false for start/stop.
            /// </summary>
            private string _value;
            private SymbologyCode _symbology;
            private BarCodeOrientation _orientation = BarCodeOrientation.Horizontal;
            private BarCodeHeightMode _heightMode = BarCodeHeightMode.Auto;
            private BarCodeWidthMode _widthMode = BarCodeWidthMode.Auto;
            private LinearBarCodeValueDisplayStyle _valueDisplayStyle = LinearBarCodeValueDisplayStyle.None;
            private int _valueIntrusionOffset;
            private bool _showStartStop;
            private int _quietZoneThickness;
            private PositionMode _positionMode = PositionMode.TopLeft;

            /// <summary>
            /// Kept so that each setter writes into the same node that was parsed.
            /// </summary>
            private readonly XmlNode _customPropertiesNode;

            internal BarCodeCriDesignerProperties(XmlNode customPropertiesNode)
            {
                _customPropertiesNode = customPropertiesNode;

                // Only children named CustomProperty are read; unknown property names fall through
                // the switch and are ignored, and a name that appears twice leaves the later
                // value.
                foreach (XmlNode node in customPropertiesNode.ChildNodes)
                {
                    if (node.Name == "CustomProperty")
                    {
                        string propName = CustomReportItemHelper.GetCustomPropertyName(node);

                        switch (propName)
                        {
                            case _valuePropertyName:
                                // Each read passes its default string to GetCustomPropertyValue,
                                // and the result goes through the same parsing as in
                                // SetProperties, so an invalid name or number throws from this
                                // constructor.
                                _value = CustomReportItemHelper.GetCustomPropertyValue(node, _valueDefault);
                                break;
                            case _symbologyPropertyName:
                                _symbology =
                                    (SymbologyCode)
                                    Enum.Parse(typeof (SymbologyCode),
                                               CustomReportItemHelper.GetCustomPropertyValue(node, _symbologyDefault));
                                break;
                            case _orientationPropertyName:
                                _orientation =
                                    (BarCodeOrientation)
                                    Enum.Parse(typeof (BarCodeOrientation),
                                               CustomReportItemHelper.GetCustomPropertyValue(node,
                                                                                             _orientationDefault));
                                break;
                            case _heightModePropertyName:
                                _heightMode =
                                    (BarCodeHeightMode)
                                    Enum.Parse(typeof (BarCodeHeightMode),
                                               CustomReportItemHelper.GetCustomPropertyValue(node, _heightModeDefault));
                                break;
                            case _widthModePropertyName:
                                _widthMode =
                                    (BarCodeWidthMode)
                                    Enum.Parse(typeof (BarCodeWidthMode),
                                               CustomReportItemHelper.GetCustomPropertyValue(node, _widthModeDefault));
                                break;
                            case _valueDisplayStylePropertyName:
                                _valueDisplayStyle =
                                    (LinearBarCodeValueDisplayStyle)
                                    Enum.Parse(typeof (LinearBarCodeValueDisplayStyle),
                                               CustomReportItemHelper.GetCustomPropertyValue(node,
                                                                                             _valueDisplayStyleDefault));
                                break;
                            case _valueIntrusionOffsetPropertyName:
                                _valueIntrusionOffset =
                                    Convert.ToInt32(CustomReportItemHelper.GetCustomPropertyValue(node,
                                                                                                  _valueIntrusionOffsetDefault
                                                        ));
                                break;
                            case _showStartStopPropertyName:
                                _showStartStop =
                                    Convert.ToBoolean(CustomReportItemHelper.GetCustomPropertyValue(node,
                                                                                                    _showStartStopDefault))
                                    ;
                                break;
                            case _quietZoneThicknessPropertyName:
                                // As in SetProperties, the fallback here is the value 10 from
                                // _quietZoneThicknessDefaultOld.
                                _quietZoneThickness =
                                    Convert.ToInt32(CustomReportItemHelper.GetCustomPropertyValue(node,
                                                                                                  _quietZoneThicknessDefaultOld)
                                        );
                                break;
                            case _positionModePropertyName:
                                _positionMode =
                                    (PositionMode)
                                    Enum.Parse(typeof (PositionMode),
                                               CustomReportItemHelper.GetCustomPropertyValue(node,
                                                                                             _positionModeDefault));
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// Each setter changes the field first and then writes the same value to the node as a
            /// string; enums and bools use ToString, matching what the constructor and
            /// SetProperties parse back.
            /// </summary>
            public string Value
            {
                get { return _value; }
                set
                {
                    _value = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode, _valuePropertyName,
                                                                            _value);
                }
            }

            public SymbologyCode Symbology
            {
                get { return _symbology; }
                set
                {
                    _symbology = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode,
                                                                            _symbologyPropertyName,
                                                                            _symbology.ToString());
                }
            }

            public BarCodeOrientation Orientation
            {
                get { return _orientation; }
                set
                {
                    _orientation = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode,
                                                                            _orientationPropertyName,
                                                                            _orientation.ToString());
                }
            }

            public BarCodeHeightMode HeightMode
            {
                get { return _heightMode; }
                set
                {
                    _heightMode = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode,
                                                                            _heightModePropertyName,
                                                                            _heightMode.ToString());
                }
            }

            public BarCodeWidthMode WidthMode
            {
                get { return _widthMode; }
                set
                {
                    _widthMode = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode,
                                                                            _widthModePropertyName,
                                                                            _widthMode.ToString());
                }
            }

            public LinearBarCodeValueDisplayStyle ValueDisplayStyle
            {
                get { return _valueDisplayStyle; }
                set
                {
                    _valueDisplayStyle = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode,
                                                                            _valueDisplayStylePropertyName,
                                                                            _valueDisplayStyle.ToString());
                }
            }

            public int ValueIntrusionOffset
            {
                get { return _valueIntrusionOffset; }
                set
                {
                    _valueIntrusionOffset = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode,
                                                                            _valueIntrusionOffsetPropertyName,
                                                                            _valueIntrusionOffset.ToString());
                }
            }

            public bool ShowStartStop
            {
                get { return _showStartStop; }
                set
                {
                    _showStartStop = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode,
                                                                            _showStartStopPropertyName,
                                                                            _showStartStop.ToString());
                }
            }

            public int QuietZoneThickness
            {
                get { return _quietZoneThickness; }
                set
                {
                    _quietZoneThickness = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode,
                                                                            _quietZoneThicknessPropertyName,
                                                                            _quietZoneThickness.ToString());
                }
            }

            public PositionMode PositionMode
            {
                get { return _positionMode; }
                set
                {
                    _positionMode = value;
                    CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode,
                                                                            _positionModePropertyName,
                                                                            _positionMode.ToString());
                }
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Used in every resource key built by the designer UI methods.
        /// </summary>
        private const string _criTypeName = "BarCodeCri";
        private const string _propertyCategoryName = "BarCode";

        /// <summary>
        /// Property names are the CustomProperty names in the XML and parts of resource keys; they
        /// are constants so that the designer reader can use them as case labels.
        /// </summary>
        private const string _valuePropertyName = "Value";
        private static readonly string _valueDefault = "Abc-123";
        /// <summary>
        /// _value holds the bound value from SetProperties and is rendered at runtime.
        /// </summary>
        private string _value;
        /// <summary>
        /// Overwritten by every CreateSymbology call with the sample for the current symbology, and
        /// read only in the designer preview branch of CreateVisual.
        /// </summary>
        private string _designerValue;

        private const string _valueDisplayStylePropertyName = "ValueDisplayStyle";
        private static readonly string _valueDisplayStyleDefault = LinearBarCodeValueDisplayStyle.None.ToString();
        private LinearBarCodeValueDisplayStyle _valueDisplayStyle;

        private const string _valueIntrusionOffsetPropertyName = "ValueIntrusionOffset";
        /// <summary>
        /// Defaults are kept as strings because they are written to and parsed from the XML exactly
        /// like stored values.
        /// </summary>
        private static readonly string _valueIntrusionOffsetDefault = "5";
        private int _valueIntrusionOffset;

        private const string _symbologyPropertyName = "Symbology";
        /// <summary>
        /// Written for new items and passed as the fallback to GetCustomPropertyValue;
        /// SetProperties has no fallback for this property because it reads Symbology as required.
        /// </summary>
        private static readonly string _symbologyDefault = SymbologyCode.Code39Extended.ToString();
        private SymbologyCode _symbology;

        private const string _orientationPropertyName = "Orientation";
        private static readonly string _orientationDefault = BarCodeOrientation.Horizontal.ToString();
        private BarCodeOrientation _orientation;

        private const string _heightModePropertyName = "HeightMode";
        private static readonly string _heightModeDefault = BarCodeHeightMode.Auto.ToString();
        private BarCodeHeightMode _heightMode;

        private const string _widthModePropertyName = "WidthMode";
        private static readonly string _widthModeDefault = BarCodeWidthMode.Auto.ToString();
        private BarCodeWidthMode _widthMode;

        private const string _showStartStopPropertyName = "ShowStartStop";
        private static readonly string _showStartStopDefault = false.ToString();
        private bool _showStartStop;

        private const string _quietZoneThicknessPropertyName = "QuietZoneThickness";
        /// <summary>
        /// Old, 10, is the fallback whenever the property is missing on read; New, 0, is only what
        /// GetCustomReportItemXml writes for a new item.
        /// </summary>
        private static readonly string _quietZoneThicknessDefaultOld = "10";
        private static readonly string _quietZoneThicknessDefaultNew = "0";
        private int _quietZoneThickness;

        private const string _positionModePropertyName = "PositionMode";
        /// <summary>
        /// TopLeft leaves both offsets at 0 in CreateVisual, so the barcode starts at the item's
        /// origin.
        /// </summary>
        private static readonly string _positionModeDefault = PositionMode.TopLeft.ToString();
        private PositionMode _positionMode;

        #endregion
    }
}
