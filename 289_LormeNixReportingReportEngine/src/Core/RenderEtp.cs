/*
 * Writes laid-out report pages as an ETP binary stream. Start writes the file header (skipped when
 * appending), RunPages writes a page definition once and then, for each page, a page-start record,
 * an optional watermark, the page items and a page-end record, and End writes the end-of-file
 * record and any scale. ProcessPage dispatches each page item on its runtime type to a Draw
 * method, and those methods turn report points into page units and emit pen, brush, path, text and
 * image records through one lazily created EtpFileHelper. Two pieces of state are shared across
 * calls: _pageTop, set per page, anchors every y conversion, and _currentItemRescaler toggles an
 * item in a scaling panel between scaled and unscaled around measuring and bitmap work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.ReportEngine.Rendering.Etp;

namespace LormeNix.Reporting.ReportEngine.Core
{
   /// <summary>
   /// The IPresent members other than Report, IsPagingNeeded, Start and End write nothing here. All
   /// drawing output is produced by RunPages from pages that have already been laid out.
   /// </summary>
   internal class RenderEtp : IPresent
   {
      // minimum line thickness below which a double line is rendered as single line
      private static float _minimumDoubleLineThickness = RSize.Convert(1.5, RSizeUnit.Points, RSizeUnit.Inches);

      /// <summary>
      /// Gets or sets a value indicating whether ETP images should be compressed.
      /// Default is <c>true</c>.
      /// </summary>
      /// <value>
      /// <c>true</c> to compress ETP images; otherwise, <c>false</c>.
      /// </value>
      private bool _compressImages = true;
      internal bool CompressImages
      {
         get { return this._compressImages; }
         set
         {
            this._compressImages = value;
            // The flag is pushed to the helper only if it already exists. Otherwise the EtpFile
            // property passes _compressImages when it creates the helper, so the setting takes
            // effect whether it is set before or after the first record is written.
            if ( this._etpFileHelper != null )
            {
               this._etpFileHelper.CompressImages = value;
            }
         }
      }

      // data for this report
      private Report _report;
      /// <summary>
      /// Obtained once from the stream generator in the constructor. The copied contents of an
      /// appended file and every record written later go through this one writer.
      /// </summary>
      private BinaryWriter _writer;
      /// <summary>
      /// Set at the start of each page in RunPages. PointsToPageY subtracts the converted y from
      /// it, so a report y of 0 maps to the page top and larger report y values give smaller page y
      /// values.
      /// </summary>
      private float _pageTop;

      // data for ETP file
      private bool _isAppending;
      /// <summary>
      /// Stays null until the EtpFile property is first read. CompressImages checks it for null for
      /// that reason.
      /// </summary>
      private EtpFileHelper _etpFileHelper;
      /// <summary>
      /// When non-null and non-empty, DrawWatermark writes it on every page before that page's
      /// items.
      /// </summary>
      private string _watermark;
      /// <summary>
      /// True until the first page of this run has been handled, so the page definition is written
      /// at most once. The appending constructor sets it to false, so no definition is written in
      /// that case.
      /// </summary>
      private bool _isFirstPage;
      /// <summary>
      /// Non-null only while the current page item has a non-default scale and sits in a
      /// PageScalingPanel. HandlePageItemScaling sets and clears it, and the Ensure methods toggle
      /// the item between scaled and unscaled through it.
      /// </summary>
      private PageItemRescaler _currentItemRescaler;

      // whether to write scale before or after end-of-file
      private static bool _writeScaleAfterEndFile = true;

      /// <summary>
      /// Initializes a new instance of the <see cref="RenderEtp"/> class.
      /// </summary>
      /// <param name="report">The report.</param>
      /// <param name="streamGenerator">The stream generator.</param>
      public RenderEtp( Report report, IStreamGen streamGenerator )
      {
         this._report = report;
         // The writer is taken before the helper exists. EtpFile later hands this same writer to
         // EtpFileHelper.
         this._writer = streamGenerator.GetBinaryWriter();
         this._isFirstPage = true;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="RenderEtp"/> class.
      /// </summary>
      /// <param name="report">The report.</param>
      /// <param name="streamGenerator">The stream generator.</param>
      /// <param name="readerEtp">The reader etp.</param>
      public RenderEtp( Report report, IStreamGen streamGenerator, ReaderEtp readerEtp )
         : this( report, streamGenerator )
      {
         // Appending happens only when a reader is supplied and reports that the file exists. A
         // null reader behaves exactly like the two-argument constructor.
         this._isAppending = ( readerEtp != null && readerEtp.FileExist );
         // When appending, the existing bytes are copied except the last four. New pages then
         // follow the old ones, and End writes the end-of-file record again. Start and RunPages
         // skip the file header and page definition in this mode. Contents must hold at least four
         // bytes, or the length passed to Write is negative.
         if ( this._isAppending )
         {
            // append to file
            this._isFirstPage = false;

            // write contents and remove end-of-file marker (4 bytes)
            this._writer.Write( readerEtp.Contents, 0, readerEtp.Contents.Length - 4 );
         }
      }

      /// <summary>
      /// Must be set before RunPages to affect output. It is read once per page.
      /// </summary>
      public string Watermark
      {
         get { return this._watermark; }
         set { this._watermark = value; }
      }

      /// <summary>
      /// Builds the helper on first access from the report, the writer and the compression flag
      /// current at that moment. Every drawing method reaches the stream through this property.
      /// </summary>
      private EtpFileHelper EtpFile
      {
         get
         {
            if ( this._etpFileHelper == null )
            {
               this._etpFileHelper = new EtpFileHelper( this._report, this._writer, this._compressImages );
            }
            return this._etpFileHelper;
         }
      }

      /// <summary>
      /// True whenever a rescaler is held, whether or not it is currently toggled to scaled.
      /// Callers use EnsureCurrentItemScaled and EnsureCurrentItemNotScaled to force the actual
      /// state.
      /// </summary>
      private bool CurrentItemNeedsScaling
      {
         get { return ( this._currentItemRescaler != null ); }
      }

      #region Page Processing
      /// <summary>
      /// Call after Start and before End. Each page is itself enumerated as page items by
      /// ProcessPage.
      /// </summary>
      public void RunPages( Pages pages )
      {
         using ( InstrumentationManager.Instance.CreateTimer( InstrumentationManager.Category.Internal, "Writing pages to ETP file" ) )
         {
            foreach ( Page page in pages )
            {                                                                 
               // Only the first page's size goes into the page definition. Later pages of a
               // different size write no new definition.
               if ( this._isFirstPage )
               {
                  if ( !this._isAppending )
                  {
                     // The native size is the page size in inches times 600, truncated toward
                     // zero. For example, a width of 8.5 inches gives 5100.
                     int nativeWidth = (int) ( EtpDrawHelper.PointsToInches( page.PageWidth ) * 600f );
                     int nativeHeight = (int) ( EtpDrawHelper.PointsToInches( page.PageHeight ) * 600f );
                     this.EtpFile.WritePageDefinition( nativeWidth, nativeHeight );
                  }
                  this._isFirstPage = false;
               }

               // Must be set before any drawing on this page, because every PointsToPageY call
               // made for this page, including the watermark's, subtracts from it.
               this._pageTop = EtpDrawHelper.PointsToPage( page.PageHeight );

               this.EtpFile.WritePageStart();

                // Written between the page-start record and the page items, so the watermark
                // records come first in each page's stream.
                DrawWatermark(page);

               ProcessPage( page );

               this.EtpFile.WritePageEnd();
            }
         }
      }

      /// <summary>
      /// Walks the items in enumeration order. For each item it handles scaling, parses the
      /// bookmark, writes optional start and end truss records, and dispatches on the runtime type.
      /// It is also called recursively with the child items that an HTML text item builds.
      /// </summary>
      private void ProcessPage( IEnumerable pageItems )
      {
         // Holds the item drawn on the previous iteration, so HandlePageItemScaling can undo that
         // item's scaling before the next one is handled.
         PageItem previousPageItem = null;

         foreach ( PageItem pageItem in pageItems )
         {
            // Must run first for each item. It undoes the previous item's scaling and applies this
            // item's scaling before any of this item's coordinates are read.
            this.HandlePageItemScaling( pageItem, ref previousPageItem );
            // The helper's ScaleSupplied, StartTrussWanted and EndTrussWanted flags are tested
            // right after this parse, so they reflect the current item's bookmark.
            this.EtpFile.ParseBookmark( pageItem.Bookmark );
            // While _writeScaleAfterEndFile stays true, this branch is skipped and the scale is
            // written once in End instead.
            if ( this.EtpFile.ScaleSupplied && !RenderEtp._writeScaleAfterEndFile )
            {
               this.EtpFile.WriteScale();
            }
            // The start truss precedes all of the item's drawing records. Every exit path below
            // writes the matching end truss when the helper asks for one.
            if ( this.EtpFile.StartTrussWanted )
            {
               this.EtpFile.WriteStartTruss();
            }

            // An HTML text item is expanded into child items and drawn through a nested
            // ProcessPage. No background, background image or border is drawn for the container
            // itself.
            PageTextHtml pageTextHtml = pageItem as PageTextHtml;
            if ( pageTextHtml != null )
            {
               this.ProcessHtml( pageTextHtml, null );
               if ( this.EtpFile.EndTrussWanted )
               {
                  this.EtpFile.WriteEndTruss();
               }
               continue;
            }

            // A line uses only the left border's colour, style and width. Its end points go
            // straight to DrawLine with both mitre holdbacks off.
            PageLine pageLine = pageItem as PageLine;
            if ( pageLine != null )
            {
               DrawLine( pageLine.SI.BColorLeft, pageLine.SI.BStyleLeft, EtpDrawHelper.PointsToInches( pageLine.SI.BWidthLeft ),
                  PointsToPageX( pageLine.X ), PointsToPageY( pageLine.Y ),
                  PointsToPageX( pageLine.X2 ), PointsToPageY( pageLine.Y2 ),
                  DrawLineHelper.LineIntent.Line, false, false );
               if ( this.EtpFile.EndTrussWanted )
               {
                  this.EtpFile.WriteEndTruss();
               }
               // Skips the rectangle, background image and border steps, which do not apply to
               // lines.
               continue;
            }

            // element rectangle
            System.Drawing.RectangleF rectangle = new System.Drawing.RectangleF(
               PointsToPageX( pageItem.X + pageItem.ContentOrigin.X ), PointsToPageY( pageItem.Y + pageItem.ContentOrigin.Y ),
               EtpDrawHelper.PointsToPage( pageItem.ContentExtent.Width ), EtpDrawHelper.PointsToPage( pageItem.ContentExtent.Height ) );

            // The rectangle is in page units. Its X comes from the content origin, its Y has
            // already been flipped so it is the top edge, and its size is converted without
            // flipping. Code that needs the bottom edge computes Top minus Height. The background
            // image is written before the item's own content.
            if ( pageItem.SI.BackgroundImage != null )
            {
               this.DrawBackgroundImage( pageItem, rectangle );
            }

            // keep track of whether it is necessary to draw the border afterwards
            bool drawBorderLast = false;

            // deal with the different types of line next

            PageText pageText = pageItem as PageText;
            if ( pageText != null )
            {
               PageRichText pageRichText = pageText as PageRichText;
               if ( pageRichText == null )
                  this.DrawText( pageText, rectangle );
               else
                  this.DrawRichText( pageRichText, rectangle );
               // Text and rich text get their border after the text, so the border follows the
               // text records in the stream.
               drawBorderLast = true;
            }
            else if ( pageItem is PageImage )
            {
               PageImage pageImage = pageItem as PageImage;
               // Whether a WPF drawing is emitted as vectors or as a bitmap is decided by the
               // helper's RenderAsVector flag.
               this.DrawImage( pageImage, rectangle, this.EtpFile.RenderAsVector );
               drawBorderLast = true;
            }
            else if ( pageItem is PageRectangle )
            {
               // A rectangle item is only its background fill followed by its border.
               this.DrawBackground( pageItem, rectangle );
               drawBorderLast = true;
            }
            else if ( pageItem is PageEllipse )
            {
               PageEllipse pageEllipse = pageItem as PageEllipse;
               this.DrawEllipse( pageEllipse, rectangle );
               // border is part of the overall figure
            }
            else if ( pageItem is PagePie )
            {
               PagePie pagePie = pageItem as PagePie;
               this.DrawPie( pagePie, rectangle );
               // border is part of the overall figure
            }
            else if ( pageItem is PagePolygon )
            {
               PagePolygon pagePolygon = pageItem as PagePolygon;
               this.DrawPolygon( pagePolygon );
               // border is part of the overall figure
            }
            else if ( pageItem is PageCurve )
            {
               PageCurve pageCurve = pageItem as PageCurve;
               this.DrawCurve( pageCurve );
               // border is part of the overall figure
            }

            // next must be border
            if ( drawBorderLast )
               this.DrawBorder( pageItem, rectangle );

            // Items of none of the handled types still get their background image, if any, and
            // this end truss, but no content or border.
            if ( this.EtpFile.EndTrussWanted )
            {
               this.EtpFile.WriteEndTruss();
            }
         }
         // Ensure that the last page item is not scaled
         this.HandlePageItemScaling( null, ref previousPageItem );
      }

      /// <summary>
      /// Build must run before the item is enumerated, because the nested ProcessPage walks the
      /// child items it produces.
      /// </summary>
      private void ProcessHtml( PageTextHtml pageTextHtml, Graphics graphics )
      {
         pageTextHtml.Build();
         this.ProcessPage( pageTextHtml );
      }
      #endregion

      #region Draw Items
      /// <summary>
      /// Stretches the watermark along the page diagonal. It measures the text in 12-point Arial,
      /// multiplies the font size by the diagonal divided by 1.25 times the measured width (capped
      /// at 16), and writes the text centred on the page at the diagonal's angle in light grey.
      /// </summary>
      private void DrawWatermark(Page currentPage)
      {
            if(!string.IsNullOrEmpty(this._watermark))
            {
                StyleInfo wsi = new StyleInfo()
                {
                    FontFamily = "Arial",
                    FontSize = 12.0f,
                };
                // The measured size is for the unscaled 12-point style and is converted from WPF
                // units to points next.
                System.Windows.Size textSize = WpfHelper.MeasureString(wsi, this._watermark, double.MaxValue, double.MaxValue);
                float textWidthInPoints = EtpDrawHelper.WpfUnitsToPoints((float)textSize.Width);
                float textHeightInPoints = EtpDrawHelper.WpfUnitsToPoints((float)textSize.Height);

                // maximum expansion?
                double diagonal = Math.Sqrt(Math.Pow(currentPage.PageWidth, 2) + Math.Pow(currentPage.PageHeight, 2));
                double theta = Math.Atan((double)(currentPage.PageHeight / currentPage.PageWidth));
                float maxPages = 16.0f;
                // For a 612 by 792 point page, the diagonal is about 1000.9 points. Text measuring
                // 200 points wide gives 1000.9 / 250, about 4.0, so the font grows to about 48
                // points. Very short text is held at the cap of 16 times, 192 points.
                float growthFactor = (float)Math.Min(diagonal / (textWidthInPoints * (5.0f / 4.0f)), maxPages);
                wsi.FontSize *= growthFactor;

                // The character height is derived from the enlarged style, so the font record
                // carries the grown size.
                float charHeight = EtpDrawHelper.CalculateCharacterHeightFromStyle(wsi);
                float angle = (float)(theta * 180.0 / Math.PI);
                // Sets the current font for the following text record. Text items always write
                // their own font first, so the watermark font does not carry over to them.
                EtpFile.WriteFont(charHeight, angle, false, false, "Arial");

                float pageCentreX = currentPage.PageWidth / 2f;
                float pageCentreY = currentPage.PageHeight / 2f;
                // The anchor is the page centre with centre and middle alignment, so the text is
                // centred on the point where the diagonals cross.
                EtpFile.WriteText(PointsToPageX(pageCentreX) , PointsToPageY(pageCentreY), TextAlignEnum.Center, VerticalAlignEnum.Middle, 
                    System.Drawing.Color.LightGray, this._watermark);
            }
      }

      /// <summary>
      /// Coordinates must already be in page units and the thickness in inches. The routine writes
      /// one pen and then either one move/line pair or, for a double line, two pairs built from a
      /// third of the thickness. The intent tells the helpers which side of the centre line the
      /// outer and inner strokes go on.
      /// </summary>
      private void DrawLine( System.Drawing.Color colour, BorderStyleEnum borderStyle, float thickness,
         float startX, float startY, float endX, float endY, DrawLineHelper.LineIntent lineIntent, bool mitreHoldback1, bool mitreHoldback2 )
      {
         // don't draw anything if it's transparent
         if ( borderStyle == BorderStyleEnum.None || ( colour.IsEmpty ) || ( thickness <= 0.0f ) )
            return;

         // single line?
         if ( ( borderStyle != BorderStyleEnum.Double ) || ( thickness < RenderEtp._minimumDoubleLineThickness ) )
         {
            this.EtpFile.WritePen( colour, thickness, borderStyle );
            this.EtpFile.WriteMoveTo( startX, startY );
            this.EtpFile.WriteLineTo( endX, endY );
         }
         // otherwise double line
         else
         {
            // a third of thickness
            float newThickness = thickness / 3.0f;
            // For a double line, each stroke is a third of the full thickness. With 0.03 inches,
            // each stroke is 0.01 inches wide and newDistance is 10 page units.
            this.EtpFile.WritePen( colour, newThickness, borderStyle );
            // distance between mid-points of each line in page units
            double newDistance = newThickness * 1000.0f;

            // calculate outer line
            double renderStartX1, renderStartY1, renderEndX1, renderEndY1;
            // The outer stroke's end points come from the centre line, offset by newDistance on
            // the side chosen by lineIntent.
            DrawLineHelper.CalculateOuterPointsEtp( startX, startY, endX, endY, newDistance, lineIntent,
               out renderStartX1, out renderStartY1, out renderEndX1, out renderEndY1 );

            this.EtpFile.WriteMoveTo( (float) renderStartX1, (float) renderStartY1 );
            this.EtpFile.WriteLineTo( (float) renderEndX1, (float) renderEndY1 );

            // calculate inner line
            double renderStartX2, renderStartY2, renderEndX2, renderEndY2;
            // The holdback flags, computed in DrawBorder from the neighbouring borders, reach only
            // the inner stroke. This lets the inner stroke be shortened at corners where another
            // double border meets it.
            DrawLineHelper.CalculateInnerPointsEtp( startX, startY, endX, endY, newDistance, lineIntent,
               mitreHoldback1, mitreHoldback2,
               out renderStartX2, out renderStartY2, out renderEndX2, out renderEndY2 );

            this.EtpFile.WriteMoveTo( (float) renderStartX2, (float) renderStartY2 );
            this.EtpFile.WriteLineTo( (float) renderEndX2, (float) renderEndY2 );
         }
      }

      /// <summary>
      /// The pen comes from the left border settings, but its style is always written as Solid.
      /// Points must be non-empty, since the first and last control points are indexed directly.
      /// </summary>
      private void DrawCurve( PageCurve pageCurve )
      {
         // setup the pen
         StyleInfo styleInfo = pageCurve.SI;
         System.Drawing.Color color = styleInfo.BColorLeft;

         BorderStyleEnum style = styleInfo.BStyleLeft;
         float thickness = styleInfo.BWidthLeft;

         // don't draw anything if it's transparent
         if ( style == BorderStyleEnum.None || ( color.IsEmpty ) || ( thickness <= 0.0f ) )
            return;

         // The spline is built in report points from the control points and tension. Each point is
         // converted to page units as it is written.
         System.Drawing.PointF[] splinePoints = EtpDrawHelper.CreateSpline( pageCurve.Points, pageCurve.Tension, false, 5.0 );

         this.EtpFile.WritePen( color, EtpDrawHelper.PointsToInches( thickness ), BorderStyleEnum.Solid );

         // Draw Curve
         this.EtpFile.WriteMoveTo( PointsToPageX( pageCurve.Points[0].X ), PointsToPageY( pageCurve.Points[0].Y ) );
         // The loop stops before the last spline point. The path then ends exactly on the last
         // control point.
         for ( int i = 0; i < ( splinePoints.Length - 1 ); ++i )
         {
            this.EtpFile.WriteLineTo( PointsToPageX( splinePoints[i].X ), PointsToPageY( splinePoints[i].Y ) );
         }

         int lastIndex = pageCurve.Points.Length - 1;
         this.EtpFile.WriteLineTo( PointsToPageX( pageCurve.Points[lastIndex].X ), PointsToPageY( pageCurve.Points[lastIndex].Y ) );
      }

      /// <summary>
      /// The fill is built from the width alone: the radius is W / 2 and the centre is (X + W/2, Y
      /// + W/2). For X = 100, Y = 50 and W = 40, that gives centre (120, 70) and radius 20. The
      /// outline is a separate WriteEllipse over the full item rectangle.
      /// </summary>
      private void DrawEllipse( PageEllipse pageEllipse, System.Drawing.RectangleF rectangle )
      {
         StyleInfo styleInfo = pageEllipse.SI;

         if ( !styleInfo.BackgroundColor.IsEmpty )
         {
            // setup the background
            double radius = ( pageEllipse.W / 2.0f );
            System.Drawing.PointF centre = new System.Drawing.PointF( (float) ( pageEllipse.X + radius ), (float) ( pageEllipse.Y + radius ) );

            // build the circle
            int numSegments = 10;
            // A full 360-degree arc in 10 segments, in report points, converted to page units
            // point by point below.
            System.Drawing.PointF[] points = EtpDrawHelper.CreateArc( centre, radius, 0.0, 360.0, numSegments );

            System.Drawing.PointF[] convertedPoints = new System.Drawing.PointF[points.Length];
            for ( int i = 0; i < points.Length; ++i )
            {
               convertedPoints[i].X = PointsToPageX( points[i].X );
               convertedPoints[i].Y = PointsToPageY( points[i].Y );
            }

            // A 1-point pen in the fill colour gives the fill polygon's edge the same colour as
            // its interior.
            this.EtpFile.WritePen( styleInfo.BackgroundColor, EtpDrawHelper.PointsToInches( 1.0f ), BorderStyleEnum.Solid );
            this.EtpFile.WriteBrush( styleInfo.BackgroundColor );
            this.EtpFile.WritePolygon( convertedPoints );
         }
         else
         {
            // With no background, a null brush is set so the outline written next has no fill.
            // With a background, the background brush stays current for that outline.
            this.EtpFile.WriteNullBrush();
         }

         // The outline uses only the top border settings. It is drawn for any style other than
         // None.
         if ( styleInfo.BStyleTop != BorderStyleEnum.None )
         {
            this.EtpFile.WritePen( styleInfo.BColorTop, EtpDrawHelper.PointsToInches( styleInfo.BWidthTop ), styleInfo.BStyleTop );

            // draw a circle
            this.EtpFile.WriteEllipse( rectangle );
         }
      }

      /// <summary>
      /// Draws only a fill, with a zero-width pen in the fill colour. Nothing is written when the
      /// background colour is empty, and no outline is drawn here.
      /// </summary>
      private void DrawPolygon( PagePolygon pagePolygon )
      {
         StyleInfo styleInfo = pagePolygon.SI;
         System.Drawing.PointF[] convertedPoints = new System.Drawing.PointF[pagePolygon.Points.Length];

         if ( !styleInfo.BackgroundColor.IsEmpty )
         {
            for ( int i = 0; i < pagePolygon.Points.Length; ++i )
            {
               convertedPoints[i].X = PointsToPageX( pagePolygon.Points[i].X );
               convertedPoints[i].Y = PointsToPageY( pagePolygon.Points[i].Y );
            }
            this.EtpFile.WritePen( styleInfo.BackgroundColor, 0.0f, BorderStyleEnum.Solid );
            this.EtpFile.WriteBrush( styleInfo.BackgroundColor );
            this.EtpFile.WritePolygon( convertedPoints );
         }
      }

      /// <summary>
      /// The pen comes from the top border colour and width, always as Solid. The arc starts at
      /// StartAngle, sweeps SweepAngle in 10 segments, and uses a circle of radius W / 2 centred
      /// like DrawEllipse's fill.
      /// </summary>
      private void DrawPie( PagePie pagePie, System.Drawing.RectangleF rectangle )
      {
         StyleInfo styleInfo = pagePie.SI;

         // setup the pen
         System.Drawing.Color color = pagePie.SI.BColorTop;
         BorderStyleEnum style = pagePie.SI.BStyleTop;
         float thickness = pagePie.SI.BWidthTop;

         // work out the segments
         double radius = ( pagePie.W / 2.0f );
         System.Drawing.PointF centre = new System.Drawing.PointF( (float) ( pagePie.X + radius ), (float) ( pagePie.Y + radius ) );
         System.Drawing.PointF[] arcPoints = EtpDrawHelper.CreateArc( centre, radius, pagePie.StartAngle, pagePie.SweepAngle, 10 );

         List<System.Drawing.PointF> points = new List<System.Drawing.PointF>( arcPoints.Length + 2 );
         // A sweep within 0.1 of 360 counts as a full circle. For 359.95 no centre point is added.
         // For 90 the list becomes centre, arc points, centre, which closes the wedge.
         bool isArc = Tolerance.IsNearEqual( pagePie.SweepAngle, 360, 0.1 );
         if ( !isArc )
         {
            points.Add( new System.Drawing.PointF( PointsToPageX( centre.X ), PointsToPageY( centre.Y ) ) );
         }
         foreach ( System.Drawing.PointF point in arcPoints )
         {
            points.Add( new System.Drawing.PointF( PointsToPageX( point.X ), PointsToPageY( point.Y ) ) );
         }
         if ( !isArc )
         {
            points.Add( new System.Drawing.PointF( PointsToPageX( centre.X ), PointsToPageY( centre.Y ) ) );
         }

         this.EtpFile.WritePen( color, EtpDrawHelper.PointsToInches( thickness ), BorderStyleEnum.Solid );
         if ( !styleInfo.BackgroundColor.IsEmpty )
         {
            this.EtpFile.WriteBrush( styleInfo.BackgroundColor );
            this.EtpFile.WritePolygon( points.ToArray() );
         }
         else
         {
            // Without a background, the same point list is stroked as a path. For a wedge it
            // starts and ends at the centre.
            this.EtpFile.WriteMoveTo( points[0].X, points[0].Y );
            for ( int i = 1; i < points.Count; ++i )
            {
               this.EtpFile.WriteLineTo( points[i].X, points[i].Y );
            }
         }
      }

      /// <summary>
      /// Order matters here. The method writes the font from possibly scaled metrics and draws the
      /// background, then unscales the item to measure and split the text, then rescales and widens
      /// the measured lines by ScaleX, and finally writes the lines either straight or rotated.
      /// </summary>
      private void DrawText( PageText pageText, System.Drawing.RectangleF area )
      {
         StyleInfo styleInfo = pageText.SI;

         // first setup the style info

         // bold?
         bool isBold = styleInfo.IsFontBold();

         // italic?
         bool isItalic = ( styleInfo.FontStyle == FontStyleEnum.Italic );

         // font size
         float charHeight = EtpDrawHelper.CalculateCharacterHeightFromStyle( styleInfo );
         // The gap between the font size and the character height. For a 10-point font with an
         // 8-point character height it is 2, and it is passed on to position each line.
         float cellHeightAdjustment = styleInfo.FontSize - charHeight;

         // line spacing
         float lineSpacingLocal, lineSpacingOtherCulture;
         WpfHelper.LineSpacingFromStyleInfo( styleInfo, out lineSpacingLocal, out lineSpacingOtherCulture );

         // rotation
         float angle = (float) ( pageText.ContentAngle.HasValue ? ( 360.0 - pageText.ContentAngle.Value ) : 0.0 );
         // ContentAngle 30 gives a font angle of 330, no angle gives 0, and top-to-bottom
         // right-to-left writing mode overrides both with -90.
         if ( styleInfo.WritingMode == WritingModeEnum.tb_rl ) angle = -90;

         // While a rescaler is held, the vertical metrics follow ScaleY. With ScaleY 0.5, a
         // character height of 8 becomes 4.
         if ( this.CurrentItemNeedsScaling )
         {
            charHeight *= pageText.ScaleY;
            cellHeightAdjustment *= pageText.ScaleY;
            lineSpacingLocal *= pageText.ScaleY;
         }

         // write out the font
         this.EtpFile.WriteFont( charHeight, angle, isBold, isItalic, styleInfo.GetFontFamily().Name );

         // render the background
         this.DrawBackground( pageText, area );

         // The text is measured and split against the unscaled item. The widths are scaled by hand
         // afterwards so decorations match the scaled text.
         this.EnsureCurrentItemNotScaled();
         // get the text lines
         string[] textLines;
         float[] textLineWidths;
         bool needsClipping = WpfHelper.MeasureAndSplitString( pageText, out textLines, out textLineWidths );

         // If we've been asked to let the dtc control show empty lines then pretend we have one blank line to show
         if ( textLines.Length == 0 && this.EtpFile.HasTextTag )
         {
            // A tiny non-zero width keeps decoration and position logic working for the single
            // blank line.
            textLines = new string[] { string.Empty };
            textLineWidths = new float[] { 0.01f };
         }

         // Rescales the item after measuring. With ScaleX 0.8, a measured line width of 100
         // becomes 80.
         if ( this.CurrentItemNeedsScaling )
         {
            this.EnsureCurrentItemScaled();
            for ( int i = 0; i < textLineWidths.Length; ++i )
            {
               textLineWidths[i] *= pageText.ScaleX;
            }
         }

         // Setting the write mode to not writing point should avoid clipping
         if ( pageText.CanGrow )
            needsClipping = false;

         // Rotated text is laid out in the content rectangle given by the content origin and
         // extent, then rotated about that origin by the raw ContentAngle. Unrotated text uses the
         // item's X, Y, W and H. Both subtract padding.
         if ( EtpDrawHelper.IsRotated( pageText ) )
         {
            // calculate the contents rectangle (may be clipped)
            float contentAreaLeft = pageText.X + pageText.ContentOrigin.X + styleInfo.PaddingLeft;
            float contentAreaRight = pageText.X + pageText.ContentOrigin.X + pageText.ContentExtent.Width - styleInfo.PaddingRight;
            float contentAreaTop = pageText.Y + pageText.ContentOrigin.Y + styleInfo.PaddingTop;
            float contentAreaBottom = pageText.Y + pageText.ContentOrigin.Y + pageText.ContentExtent.Height - styleInfo.PaddingBottom;

            this.DrawRotatedTextLines( contentAreaLeft, contentAreaRight, contentAreaTop, contentAreaBottom,
               textLines, textLineWidths, cellHeightAdjustment, lineSpacingLocal, pageText.SI, needsClipping,
               pageText.X + pageText.ContentOrigin.X, pageText.Y + pageText.ContentOrigin.Y, pageText.ContentAngle ?? 0 );
         }
         else
         {
            // calculate the contents rectangle (may be clipped)
            float contentAreaLeft = pageText.X + styleInfo.PaddingLeft;
            float contentAreaRight = pageText.X + pageText.W - styleInfo.PaddingRight;
            float contentAreaTop = pageText.Y + styleInfo.PaddingTop;
            float contentAreaBottom = pageText.Y + pageText.H - styleInfo.PaddingBottom;

            this.DrawTextLines( contentAreaLeft, contentAreaRight, contentAreaTop, contentAreaBottom,
               textLines, textLineWidths, cellHeightAdjustment, lineSpacingLocal, pageText.SI, needsClipping );
         }
      }

      /// <summary>
      /// Positions are computed per line in report points by the helper. A null position means the
      /// line falls outside the area while clipping applies, so that line is skipped. Each written
      /// line is followed by its decoration.
      /// </summary>
      private void DrawTextLines( float left, float right, float top, float bottom,
          string[] textLines, float[] textLineWidths, float cellHeightAdjustment, float lineSpacing,
          StyleInfo styleInfo, bool needsClipping )
      {
         float width = right - left;
         float height = bottom - top;
         // Padding can use up the whole area. For example, a width of 10 with padding of 6 on each
         // side leaves -2, and nothing is drawn.
         if ( width <= 0 || height <= 0 ) return;

         for ( int i = 0; i < textLines.Length; ++i )
         {
            System.Drawing.PointF? textPosition = EtpDrawHelper.CalculateLineTextPosition( left, right, top, bottom, cellHeightAdjustment, lineSpacing, styleInfo, needsClipping, textLines.Length, i );

            // only if this text is inside the area if it needs to be
            if ( textPosition.HasValue )
            {
               this.EtpFile.WriteText( PointsToPageX( textPosition.Value.X ), PointsToPageY( textPosition.Value.Y ), styleInfo.TextAlign, styleInfo.VerticalAlign, styleInfo.Color, textLines[i] );
               this.DrawTextDecoration( textPosition.Value, textLineWidths[i], lineSpacing, styleInfo );
            }
         }
      }

      /// <summary>
      /// Line positions are computed in the unrotated content frame exactly as in DrawTextLines and
      /// then rotated about the content origin. The text's own tilt comes from the font angle
      /// written in DrawText.
      /// </summary>
      private void DrawRotatedTextLines( float left, float right, float top, float bottom,
          string[] textLines, float[] textLineWidths, float cellHeightAdjustment, float lineSpacing,
          StyleInfo styleInfo, bool needsClipping, float originX, float originY, double angle )
      {
         float width = right - left;
         float height = bottom - top;
         if ( width <= 0 || height <= 0 ) return;

         System.Drawing.PointF rotationOrigin = new System.Drawing.PointF( originX, originY );
         // Degrees to radians. An angle of 90 gives pi / 2, so cos is 0 and sin is 1, computed
         // once for all lines.
         double radians = angle / 180.0 * Math.PI;
         double cos = Math.Cos( radians );
         double sin = Math.Sin( radians );

         int lineCount = textLines.Length;
         for ( int i = 0; i < lineCount; ++i )
         {
            System.Drawing.PointF? textPosition = EtpDrawHelper.CalculateLineTextPosition( left, right, top, bottom, cellHeightAdjustment, lineSpacing, styleInfo, needsClipping, lineCount, i );

            // only if this text is inside the area if it needs to be
            if ( textPosition.HasValue )
            {
               System.Drawing.PointF textOrigin = EtpDrawHelper.RotatePoint( textPosition.Value, rotationOrigin, cos, sin );
               this.EtpFile.WriteText( PointsToPageX( textOrigin.X ), PointsToPageY( textOrigin.Y ), styleInfo.TextAlign, styleInfo.VerticalAlign, styleInfo.Color, textLines[i] );
               // The decoration gets the unrotated position and is rotated inside
               // DrawRotatedTextDecoration, using the same pivot as the text.
               this.DrawRotatedTextDecoration( textPosition.Value, textLineWidths[i], lineSpacing, styleInfo, rotationOrigin, cos, sin );
            }
         }
      }

      /// <summary>
      /// Returns at once when there is no decoration. Otherwise the helper computes the end points
      /// in report points from the line's origin and width.
      /// </summary>
      private void DrawTextDecoration( System.Drawing.PointF textOrigin, float textWidth, float lineSpaceing, StyleInfo styleInfo )
      {
         if ( styleInfo.TextDecoration == TextDecorationEnum.None ) return;
         System.Drawing.PointF start, end;
         EtpDrawHelper.CalculateTextDecorationPoints( textOrigin, textWidth, styleInfo, out start, out end );
         this.DrawTextDecorationLine( styleInfo, start, end );
      }

      /// <summary>
      /// The end points are computed in the unrotated frame and then rotated about the same pivot
      /// and angle as the text line.
      /// </summary>
      private void DrawRotatedTextDecoration( System.Drawing.PointF textOrigin, float textWidth, float lineSpaceing, StyleInfo styleInfo,
          System.Drawing.PointF pivot, double cosAngle, double sinAngle )
      {
         if ( styleInfo.TextDecoration == TextDecorationEnum.None ) return;
         System.Drawing.PointF start, end;
         EtpDrawHelper.CalculateTextDecorationPoints( textOrigin, textWidth, styleInfo, out start, out end );
         start = EtpDrawHelper.RotatePoint( start, pivot, cosAngle, sinAngle );
         end = EtpDrawHelper.RotatePoint( end, pivot, cosAngle, sinAngle );
         this.DrawTextDecorationLine( styleInfo, start, end );
      }

      /// <summary>
      /// The pen is a tenth of the font size, so a 12-point font gives a 1.2-point line, converted
      /// to inches.
      /// </summary>
      private void DrawTextDecorationLine( StyleInfo styleInfo, System.Drawing.PointF startPoint, System.Drawing.PointF endPoint )
      {
         float thickness = styleInfo.FontSize / 10.0f; // thickness looks better smaller
         this.EtpFile.WritePen( styleInfo.Color, EtpDrawHelper.PointsToInches( thickness ), BorderStyleEnum.Solid ); // always solid (even for overlines)
         this.EtpFile.WriteMoveTo( PointsToPageX( startPoint.X ), PointsToPageY( startPoint.Y ) );
         this.EtpFile.WriteLineTo( PointsToPageX( endPoint.X ), PointsToPageY( endPoint.Y ) );
      }

      /// <summary>
      /// Writes no text records and logs error level 4 when a log is present. ProcessPage still
      /// draws the item's background image and border.
      /// </summary>
      private void DrawRichText( PageRichText richText, System.Drawing.RectangleF area )
      {
         if ( this._report.Log != null )
            this._report.Log.LogError( 4, EngineResourceHelper.GetResourceString( "EtpRendering_NoRichText" ) );
      }

      /// <summary>
      /// Draws an X in the given colour, two diagonals spanning 40 page units each way, centred on
      /// the converted point, with a 0.005-inch pen.
      /// </summary>
      private void DrawMarker( float centreX, float centreY, System.Drawing.Color markerColour )
      {
         this.EtpFile.WritePen( markerColour, 0.005f, BorderStyleEnum.Solid );

         float pageCentreX = PointsToPageX( centreX );
         float pageCentreY = PointsToPageY( centreY );

         this.EtpFile.WriteMoveTo( pageCentreX - 20, pageCentreY - 20 );
         this.EtpFile.WriteLineTo( pageCentreX + 20, pageCentreY + 20 );

         this.EtpFile.WriteMoveTo( pageCentreX + 20, pageCentreY - 20 );
         this.EtpFile.WriteLineTo( pageCentreX - 20, pageCentreY + 20 );
      }

      /// <summary>
      /// A WPF drawing is either converted to vector records while the item's scaling stays on, or
      /// rasterised with scaling turned off. Other formats are always rasterised with scaling off.
      /// Every path finishes by re-applying the item's scaling.
      /// </summary>
      private void DrawImage( PageImage pageImage, System.Drawing.RectangleF rectangle, bool renderAsVector )
      {
         if ( pageImage.ImgFormat == LormeNixImageFormats.WpfDrawing )
         {
            if ( renderAsVector )
            {
               // substitute images
               Drawing drawing = (Drawing) pageImage.ImageObject;

               // take account of padding (item rectangle doesn't)
               StyleInfo styleInfo = pageImage.SI;
               System.Drawing.RectangleF adjustedRectangle;
               if ( styleInfo == null )
               {
                  adjustedRectangle = rectangle;
               }
               else
               {
                  float paddingLeft = EtpDrawHelper.PointsToPage( styleInfo.PaddingLeft );
                  float paddingTop = EtpDrawHelper.PointsToPage( styleInfo.PaddingTop );
                  float paddingRight = EtpDrawHelper.PointsToPage( styleInfo.PaddingRight );
                  float paddingBottom = EtpDrawHelper.PointsToPage( styleInfo.PaddingBottom );
                  // Page y grows upward, so moving the top edge down by the padding subtracts from
                  // Y. For X 1000, Y 5000, W 2000, H 1000 and padding of 20 page units on each
                  // side, the result is X 1020, Y 4980, W 1960, H 960.
                  adjustedRectangle = new System.Drawing.RectangleF( rectangle.X + paddingLeft, rectangle.Y - paddingTop,
                     rectangle.Width - ( paddingLeft + paddingRight ), 
                     rectangle.Height - ( paddingTop + paddingBottom ) );
               }

               // The converter writes through the same helper, so its records land in the current
               // page. It is disposed right after conversion.
               using ( WpfToEtpConverter converter = new WpfToEtpConverter( this.EtpFile ) )
               {
                  if ( ( pageImage.ScaleX != 1 ) || ( pageImage.ScaleY != 1 ) )
                  {
                     converter.SetImageScale( pageImage.ScaleX, pageImage.ScaleY );
                  }
                  converter.Convert( drawing, adjustedRectangle );
               }
            }
            else
            {
               this.EnsureCurrentItemNotScaled();
               using ( System.Drawing.Image image = EtpDrawHelper.ConvertImageObjectToImage( pageImage ) )
               {
                  this.DrawSingleImage( pageImage, image, rectangle );
               }
            }
         }
         else
         {
            this.EnsureCurrentItemNotScaled();
            using ( System.Drawing.Image image = EtpDrawHelper.ConvertImageDataToImage( pageImage ) )
            {
               this.DrawSingleImage( pageImage, image, rectangle );
            }
         }
         // Only takes effect when a rescaler is held and the item is currently unscaled. After
         // this the border drawn next in ProcessPage sees the item scaled again.
         this.EnsureCurrentItemScaled();
      }

      /// <summary>
      /// The item's style is copied onto the background image, so padding and background colour
      /// come from the item. Rotation is supported only when just the content is rotated. In that
      /// case the rectangle starts at the item's X and Y, and width and height are swapped in both
      /// the rectangle and the image size.
      /// </summary>
      private void DrawBackgroundImage( PageItem pageItem, System.Drawing.RectangleF rectangle )
      {
         this.EnsureCurrentItemNotScaled();
         PageImage pageImage = pageItem.SI.BackgroundImage;
         pageImage.SI = pageItem.SI;

         if ( EtpDrawHelper.IsRotated( pageItem ) )
         {
            if ( pageItem.IsOnlyContentRotated )
            {
               rectangle = new System.Drawing.RectangleF( PointsToPageX( pageItem.X ), PointsToPageY( pageItem.Y ),
                  EtpDrawHelper.PointsToPage( pageItem.ContentExtent.Height ), EtpDrawHelper.PointsToPage( pageItem.ContentExtent.Width ) );
               pageImage.H = pageItem.ContentExtent.Width;
               pageImage.W = pageItem.ContentExtent.Height;
            }
            else
            {
               if ( this._report.Log != null )
                  this._report.Log.LogError( 4, EngineResourceHelper.GetResourceString( "EtpRendering_NoRotatedBackgroundImages" ) );
               return;
            }
         }
         else
         {
            pageImage.H = pageItem.ContentExtent.Height;
            pageImage.W = pageItem.ContentExtent.Width;
         }

         // A non-repeating background image is forced to Clip sizing on the PageImage itself, so
         // the change stays on that object. Repeating images are tiled to the item's size.
         using ( System.Drawing.Image image = EtpDrawHelper.ConvertImageDataToImage( pageImage ) )
         {
            if ( pageImage.Repeat == ImageRepeat.NoRepeat )
            {
               // Clip no matter what
               pageImage.Sizing = ImageSizingEnum.Clip;
               this.DrawSingleImage( pageImage, image, rectangle );
            }
            else
            {
               this.DrawRepeatingImage( pageImage, image, rectangle );
            }
         }
         this.EnsureCurrentItemScaled();
      }

      /// <summary>
      /// Works in three spaces: image and cell sizes in points, bitmap sizes in output pixels, and
      /// the rendering rectangle in page units. Each sizing mode builds a bitmap and adjusts the
      /// rectangle. Modes that flag widthAffectedByScaling are then scaled by the rescaler, and the
      /// image is written by its left, top, right and bottom edges. The caller owns the source
      /// image, and this method disposes only the bitmap it creates.
      /// </summary>
      private void DrawSingleImage( PageImage pageImage, System.Drawing.Image image, System.Drawing.RectangleF rectangle )
      {
         Bitmap outputBitmap = null;
         try
         {
            // image size
            float imageWidth = EtpDrawHelper.WpfUnitsToPoints( image.Width );
            float imageHeight = EtpDrawHelper.WpfUnitsToPoints( image.Height );

            // get the style (if any)
            StyleInfo styleInfo = pageImage.SI;

            // get background colour
            System.Drawing.Color backgroundColour = EtpDrawHelper.GetBackgroundColor( styleInfo );

            // cell width and height in points
            float cellWidth = pageImage.W;
            float cellHeight = pageImage.H;
            if ( styleInfo != null )
            {
               cellWidth -= ( styleInfo.PaddingLeft + styleInfo.PaddingRight );
               cellHeight -= ( styleInfo.PaddingTop + styleInfo.PaddingBottom );
            }

            // Returns before any bitmap is made when padding uses up the cell. For example, W 10
            // with padding of 6 on each side gives -2.
            if ( ( cellWidth <= 0 ) || ( cellHeight <= 0 ) ) return;

            System.Drawing.RectangleF renderingRect;
            // make sure we take the tablix padding into account
            if ( styleInfo != null )
            {
               // Padding is converted to page units. The top edge moves down by subtracting,
               // because page y grows upward.
               renderingRect = new System.Drawing.RectangleF( rectangle.Left + EtpDrawHelper.PointsToPage( styleInfo.PaddingLeft ),
                  rectangle.Top - EtpDrawHelper.PointsToPage( styleInfo.PaddingTop ),
                  rectangle.Width - EtpDrawHelper.PointsToPage( styleInfo.PaddingLeft + styleInfo.PaddingRight ),
                  rectangle.Height - EtpDrawHelper.PointsToPage( styleInfo.PaddingTop + styleInfo.PaddingBottom ) );
            }
            else
            {
               renderingRect = new System.Drawing.RectangleF( rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height );
            }

            // Half the leftover space on each axis. A 100-point cell with a 60-point image gives
            // 20, and an image larger than the cell gives a negative value.
            float sideSpace = ( cellWidth - imageWidth ) / 2f;
            float vertSpace = ( cellHeight - imageHeight ) / 2f;
            // Both factors are 1 when no rescaler is held, so the shifts below are unchanged.
            float scalingX = this.CurrentItemNeedsScaling ? this._currentItemRescaler.PageItem.ScaleX : 1;
            float scalingY = this.CurrentItemNeedsScaling ? this._currentItemRescaler.PageItem.ScaleY : 1;

            bool widthAffectedByScaling = false;

            // different types of sizing
            switch ( pageImage.Sizing )
            {
               // The bitmap keeps the image's own size. The alignment shift is measured against
               // the cell and multiplied by the item's scale before moving the rectangle.
               case ImageSizingEnum.AutoSize:
                  {
                     // original size of image (pixels)
                     int outputImageWidth = EtpDrawHelper.PointsToOutputPixels( imageWidth );
                     int outputImageHeight = EtpDrawHelper.PointsToOutputPixels( imageHeight );

                     // we need to shift relative to cell (rectangle) not image in this case
                     int leftShiftPixels;
                     int topShiftPixels;
                     EtpDrawHelper.CalculateNoClipShifts( pageImage.Alignment, sideSpace, vertSpace, out leftShiftPixels, out topShiftPixels );

                     // bitmap
                     outputBitmap = EtpDrawHelper.CreateOutputBitmap( image, backgroundColour,
                        outputImageWidth, outputImageHeight, null );

                     widthAffectedByScaling = true;
                     renderingRect.X += leftShiftPixels * scalingX;
                     renderingRect.Y -= topShiftPixels * scalingY;
                     renderingRect.Width = EtpDrawHelper.PointsToPage( imageWidth );
                     renderingRect.Height = EtpDrawHelper.PointsToPage( imageHeight );
                     break;
                  }
               // Each axis is cut to the smaller of cell and image. A 100 by 50 cell with a 150 by
               // 40 image gives 100 by 40. The helper picks the crop origin from the alignment.
               case ImageSizingEnum.Clip:
                  {
                     // we need to clip if the image is larger than the space in the tablix cell
                     float scaleWidth = Math.Min( cellWidth, imageWidth );
                     float scaleHeight = Math.Min( cellHeight, imageHeight );
                     int outputImageWidth = EtpDrawHelper.PointsToOutputPixels( scaleWidth );
                     int outputImageHeight = EtpDrawHelper.PointsToOutputPixels( scaleHeight );

                     // calculate cropping points
                     float cropWidth = EtpDrawHelper.OutputPixelsToWpfUnits( outputImageWidth );
                     float cropHeight = EtpDrawHelper.OutputPixelsToWpfUnits( outputImageHeight );
                     int cropLeft, cropTop;
                     int leftShiftPixels, topShiftPixels;
                     EtpDrawHelper.CalculateClipShifts( image, pageImage.Alignment, cropWidth, cropHeight, sideSpace, vertSpace, out cropLeft, out cropTop, out leftShiftPixels, out topShiftPixels );

                     // bitmap
                     System.Drawing.RectangleF clipRectangle = new System.Drawing.RectangleF( cropLeft, cropTop, cropWidth, cropHeight );
                     outputBitmap = EtpDrawHelper.CreateOutputBitmap( image, backgroundColour,
                        outputImageWidth, outputImageHeight, clipRectangle );

                     widthAffectedByScaling = true;
                     renderingRect.X += leftShiftPixels * scalingX;
                     renderingRect.Y -= topShiftPixels * scalingY;
                     renderingRect.Width = EtpDrawHelper.PointsToPage( scaleWidth );
                     renderingRect.Height = EtpDrawHelper.PointsToPage( scaleHeight );
                     break;
                  }
               // FitProportional always scales to the cell. ShrinkProportional scales only when
               // the image is at least as large as the cell on either axis (within 0.001).
               // Otherwise it falls to the native-size branch at the end.
               case ImageSizingEnum.FitProportional:
               case ImageSizingEnum.ShrinkProportional:
                  {
                     if ( ( pageImage.Sizing == ImageSizingEnum.FitProportional ) ||
                        Tolerance.IsGreaterThanOrNearEqual( imageHeight, cellHeight, 0.001 ) ||
                        Tolerance.IsGreaterThanOrNearEqual( imageWidth, cellWidth, 0.001 ) )
                     {
                        // Both ratios are height over width. In these scaled branches the item's
                        // own ScaleX and ScaleY are folded into the size, so
                        // widthAffectedByScaling stays false and the final rescale is not applied
                        // again.
                        float cellAspectRatio = cellHeight / cellWidth;
                        float imageAspectRatio = ( (float) image.Height ) / ( (float) image.Width );

                        // what determines the scale?
                        if ( imageAspectRatio > cellAspectRatio )
                        {
                           // constrained by image height
                           float scaleWidth = cellHeight / imageAspectRatio * pageImage.ScaleX;
                           int outputImageWidth = EtpDrawHelper.PointsToOutputPixels( scaleWidth );
                           int outputImageHeight = EtpDrawHelper.PointsToOutputPixels( cellHeight );

                           // we need to do different calculations depending on the sizing mode
                           sideSpace = ( cellWidth * pageImage.ScaleX - scaleWidth ) / 2.0f;
                           vertSpace = 0;

                           // bitmap
                           outputBitmap = EtpDrawHelper.CreateOutputBitmap( image, backgroundColour,
                              outputImageWidth, outputImageHeight, null );

                           int leftShiftPixels;
                           int topShiftPixels;
                           EtpDrawHelper.CalculateNoClipShifts( pageImage.Alignment, sideSpace, vertSpace, out leftShiftPixels, out topShiftPixels );
                           renderingRect.X += leftShiftPixels;
                           renderingRect.Y -= topShiftPixels;
                           renderingRect.Width = EtpDrawHelper.PointsToPage( scaleWidth );
                        }
                        else if ( imageAspectRatio < cellAspectRatio )
                        {
                           // constrained by image width
                           float scaleHeight = cellWidth * imageAspectRatio * pageImage.ScaleY;
                           int outputImageWidth = EtpDrawHelper.PointsToOutputPixels( cellWidth );
                           int outputImageHeight = EtpDrawHelper.PointsToOutputPixels( scaleHeight );

                           // we need to do different calculations depending on the sizing mode
                           sideSpace = 0;
                           vertSpace = ( cellHeight * pageImage.ScaleY - scaleHeight ) / 2.0f;

                           // bitmap
                           outputBitmap = EtpDrawHelper.CreateOutputBitmap( image, backgroundColour,
                              outputImageWidth, outputImageHeight, null );

                           int leftShiftPixels;
                           int topShiftPixels;
                           EtpDrawHelper.CalculateNoClipShifts( pageImage.Alignment, sideSpace, vertSpace, out leftShiftPixels, out topShiftPixels );
                           renderingRect.X += leftShiftPixels;
                           renderingRect.Y -= topShiftPixels;
                           renderingRect.Height = EtpDrawHelper.PointsToPage( scaleHeight );
                        }
                        else
                        {
                           // image aspect ratio and cell aspect ratio are the same
                           int outputImageWidth = EtpDrawHelper.PointsToOutputPixels( cellWidth );
                           int outputImageHeight = EtpDrawHelper.PointsToOutputPixels( cellHeight );

                           // calculate alignment - should be centered which is sensible default
                           sideSpace = 0;
                           vertSpace = 0;

                           // bitmap
                           outputBitmap = EtpDrawHelper.CreateOutputBitmap( image, backgroundColour,
                              outputImageWidth, outputImageHeight, null );

                           int leftShiftPixels;
                           int topShiftPixels;
                           EtpDrawHelper.CalculateNoClipShifts( pageImage.Alignment, sideSpace, vertSpace, out leftShiftPixels, out topShiftPixels );
                           renderingRect.X += leftShiftPixels;
                           renderingRect.Y -= topShiftPixels;
                        }
                     }
                     else
                     {
                        // just go normal
                        int outputImageWidth = EtpDrawHelper.PointsToOutputPixels( imageWidth );
                        int outputImageHeight = EtpDrawHelper.PointsToOutputPixels( imageHeight );

                        int leftShiftPixels;
                        int topShiftPixels;
                        EtpDrawHelper.CalculateNoClipShifts( pageImage.Alignment, sideSpace, vertSpace, out leftShiftPixels, out topShiftPixels );

                        // bitmap
                        outputBitmap = EtpDrawHelper.CreateOutputBitmap( image, backgroundColour,
                           outputImageWidth, outputImageHeight, null );

                        widthAffectedByScaling = true;
                        renderingRect.X += leftShiftPixels * scalingX;
                        renderingRect.Y -= topShiftPixels * scalingY;
                        renderingRect.Width = EtpDrawHelper.PointsToPage( imageWidth );
                        renderingRect.Height = EtpDrawHelper.PointsToPage( imageHeight );
                     }
                     break;
                  }
               case ImageSizingEnum.ShrinkOnly:
                  {
                     // Shrink if image is bigger than cell, otherwise like AutoSize mode but no clipping
                     float scaleWidth = Math.Min( cellWidth, imageWidth );
                     float scaleHeight = Math.Min( cellHeight, imageHeight );

                     // we need to do different calcluations depending on the sizing mode
                     sideSpace = ( cellWidth - scaleWidth ) / 2;
                     vertSpace = ( cellHeight - scaleHeight ) / 2;
                     int leftShiftPixels;
                     int topShiftPixels;
                     EtpDrawHelper.CalculateNoClipShifts( pageImage.Alignment, sideSpace, vertSpace, out leftShiftPixels, out topShiftPixels );

                     // bitmap
                     int outputImageWidth = EtpDrawHelper.PointsToOutputPixels( scaleWidth );
                     int outputImageHeight = EtpDrawHelper.PointsToOutputPixels( scaleHeight );
                     outputBitmap = EtpDrawHelper.CreateOutputBitmap( image, backgroundColour,
                        outputImageWidth, outputImageHeight, null );

                     widthAffectedByScaling = true;
                     renderingRect.X += leftShiftPixels * scalingX;
                     renderingRect.Y -= topShiftPixels * scalingY;
                     renderingRect.Width = EtpDrawHelper.PointsToPage( scaleWidth );
                     renderingRect.Height = EtpDrawHelper.PointsToPage( scaleHeight );
                     break;
                  }
               // Any other sizing value gets a bitmap of the padded cell size, and the rectangle
               // is left as the padded cell.
               default:
                  {
                     // bitmap
                     int outputImageWidth = EtpDrawHelper.PointsToOutputPixels( cellWidth );
                     int outputImageHeight = EtpDrawHelper.PointsToOutputPixels( cellHeight );
                     outputBitmap = EtpDrawHelper.CreateOutputBitmap( image, backgroundColour, 
                        outputImageWidth, outputImageHeight, null );
                     break;
                  }
            }

            // Only branches that set widthAffectedByScaling are resized here, using the rescaler's
            // item scale.
            if ( this.CurrentItemNeedsScaling && widthAffectedByScaling )
            {
               renderingRect.Width *= this._currentItemRescaler.PageItem.ScaleX;
               renderingRect.Height *= this._currentItemRescaler.PageItem.ScaleY;
            }

            // Arguments are left, top, right and bottom, with the bottom found by subtracting the
            // height because page y grows upward.
            this.EtpFile.WriteImage( renderingRect.Left, renderingRect.Top, renderingRect.Left + renderingRect.Width, renderingRect.Top - renderingRect.Height, outputBitmap );
         }
         finally
         {
            // The bitmap is disposed even when WriteImage throws. The early return above happens
            // before any bitmap exists.
            if ( outputBitmap != null )
            {
               outputBitmap.Dispose();
            }
         }
      }

      /// <summary>
      /// Tiles the image into a bitmap the size of the cell and writes that bitmap over the whole
      /// rectangle. Padding is not applied here.
      /// </summary>
      private void DrawRepeatingImage( PageImage pageImage, System.Drawing.Image image, System.Drawing.RectangleF rectangle )
      {
         // get background colour
         System.Drawing.Color backgroundColour = EtpDrawHelper.GetBackgroundColor( pageImage.SI );
         float cellWidth = pageImage.W;
         float cellHeight = pageImage.H;

         if ( ( cellWidth <= 0 ) || ( cellHeight <= 0 ) ) return;

         // image size
         float imageWidth = EtpDrawHelper.WpfUnitsToPoints( image.Width );
         float imageHeight = EtpDrawHelper.WpfUnitsToPoints( image.Height );
         // work out tiling
         int repeatX = 0;
         int repeatY = 0;
         if ( ( pageImage.Repeat == ImageRepeat.Repeat ) || ( pageImage.Repeat == ImageRepeat.RepeatX ) )
         {
            // A tile count is at least 1. A 100-point cell with a 30-point image gives floor 3,
            // covering 90. The 10 points left exceed 1, so a fourth, partial tile is added unless
            // only whole tiles are wanted. A 150-point image gives 1.
            repeatX = (int) Math.Max( 1.0, Math.Floor( cellWidth / imageWidth ) );
            if ( !pageImage.DisplayWholeTiles && ( ( cellWidth - ( imageWidth * repeatX ) ) > 1.0 ) )
               repeatX++;
         }
         else
         {
            // Axes that do not repeat get a single tile.
            repeatX = 1;
         }
         if ( ( pageImage.Repeat == ImageRepeat.Repeat ) || ( pageImage.Repeat == ImageRepeat.RepeatY ) )
         {
            repeatY = (int) Math.Max( 1.0, Math.Floor( cellHeight / imageHeight ) );
            if ( !pageImage.DisplayWholeTiles && ( ( cellHeight - ( imageHeight * repeatY ) ) > 1.0 ) )
               repeatY++;
         }
         else
         {
            repeatY = 1;
         }

         // calculate the image size of entire output
         int cellWidthPixels = EtpDrawHelper.PointsToOutputPixels( cellWidth );
         // Cell and tile sizes are converted with the same point-to-pixel helper, so the tile grid
         // lines up with the bitmap.
         int cellHeightPixels = EtpDrawHelper.PointsToOutputPixels( cellHeight );
         int imageWidthPixels = EtpDrawHelper.PointsToOutputPixels( imageWidth );
         int imageHeightPixels = EtpDrawHelper.PointsToOutputPixels( imageHeight );
         // now draw the repeating image, bitmap
         using ( Bitmap outputBitmap = new Bitmap( cellWidthPixels, cellHeightPixels ) )
         {
            // The bitmap is cleared to the background colour first. Tiles that run past its edge
            // are cut off by the bitmap bounds.
            using ( Graphics graph = Graphics.FromImage( outputBitmap ) )
            {
               // fill the background
               graph.Clear( backgroundColour );

               // draw the image ( for performance it is best to use DrawImage and its overloads)
               System.Drawing.Rectangle destinationRectangle = new System.Drawing.Rectangle( 1, 1, imageWidthPixels, imageHeightPixels );
               // Only the size of the initial destination rectangle matters. X and Y are set for
               // each tile, giving column i at i times the tile width and row j at j times the
               // tile height.
               for ( int i = 0; i < repeatX; ++i )
               {
                  for ( int j = 0; j < repeatY; ++j )
                  {
                     destinationRectangle.X = i * imageWidthPixels;
                     destinationRectangle.Y = j * imageHeightPixels;
                     graph.DrawImage( image, destinationRectangle );
                  }
               }
            }
            // copy to output stream
            this.EtpFile.WriteImage( rectangle.Left, rectangle.Top, rectangle.Left + rectangle.Width, rectangle.Top - rectangle.Height, outputBitmap );
         }
      }

      /// <summary>
      /// Skips empty rectangles, a missing style and an empty colour. A colour with any
      /// transparency, alpha below 255, is logged at level 4 and not drawn at all.
      /// </summary>
      private void DrawBackground( PageItem pageItem, System.Drawing.RectangleF rectangle )
      {
         // don't draw anything if we don't need to
         StyleInfo styleInfo = pageItem.SI;
         if ( ( rectangle.Width <= 0 ) || ( rectangle.Height <= 0 ) ||
            ( styleInfo == null ) || ( styleInfo.BackgroundColor == System.Drawing.Color.Empty ) )
            return;

         // check for transparent background
         if ( styleInfo.BackgroundColor.A < 255 )
         {
            if ( this._report.Log != null )
               this._report.Log.LogError( 4, EngineResourceHelper.GetResourceString( "EtpRendering_NoTransparentBackgrounds" ) );
            return;
         }

         double angle = pageItem.ContentAngle ?? 0;
         // A rotated item is filled as the rotated content polygon, with a null pen in the fill
         // colour.
         if ( EtpDrawHelper.IsRotated( pageItem ) )
         {
            if ( ( styleInfo.BackgroundImage != null ) && pageItem.IsOnlyContentRotated )
               return; // background will be taken care of when image is drawn
            // rotated background, need to calculate outer rectangle
            System.Drawing.PointF[] points = this.CreateRotatedItemRectangle( pageItem, angle );
            this.EtpFile.WriteNullPen( styleInfo.BackgroundColor );
            this.EtpFile.WriteBrush( styleInfo.BackgroundColor );
            this.EtpFile.WritePolygon( points );
         }
         else
         {
            // don't draw if we'll paint an image over it anyway
            if ( styleInfo.BackgroundImage != null )
               return;
            this.EtpFile.WriteNullPen( styleInfo.BackgroundColor );
            this.EtpFile.WriteBrush( styleInfo.BackgroundColor );
            this.EtpFile.WriteRectangle( rectangle );
         }
      }

      /// <summary>
      /// Uniform, non-double borders are written as one outline with a null brush. Double or
      /// differing borders are drawn edge by edge through DrawLine, so double lines can be split
      /// and mitred.
      /// </summary>
      private void DrawBorder( PageItem pageItem, System.Drawing.RectangleF rectangle )
      {
         StyleInfo styleInfo = pageItem.SI;
         if ( ( rectangle.Height <= 0 ) || ( rectangle.Width <= 0 ) ) return;

         // simple rectangle only
         if ( styleInfo.AreBordersAllTheSame() )
         {
            if ( styleInfo.BStyleTop == BorderStyleEnum.None )
               return;

            // A uniform Double border falls through to the per-edge code below.
            if ( styleInfo.BStyleTop != BorderStyleEnum.Double )
            {
               // a simple rectangle border
               if ( EtpDrawHelper.IsRotated( pageItem ) )
               {
                  // the rotated rectangle already ends with its start point
                  System.Drawing.PointF[] points = this.CreateRotatedItemRectangle( pageItem, ( pageItem.ContentAngle ?? 0 ) );
                  this.EtpFile.WritePen( styleInfo.BColorTop, EtpDrawHelper.PointsToInches( styleInfo.BWidthTop ), styleInfo.BStyleTop );
                  this.EtpFile.WriteNullBrush();
                  this.EtpFile.WritePolygon( points );
                  return;
               }
               else
               {
                  this.EtpFile.WritePen( styleInfo.BColorTop, EtpDrawHelper.PointsToInches( styleInfo.BWidthTop ), styleInfo.BStyleTop );
                  this.EtpFile.WriteNullBrush();
                  this.EtpFile.WriteRectangle( rectangle );
                  return;
               }
            }
         }

         System.Drawing.PointF topLeft, topRight, bottomLeft, bottomRight;
         System.Drawing.PointF leftTopPoint, leftBottomPoint, rightTopPoint, rightBottomPoint;
         // border is all different so draw individually

         // render the borders
         if ( EtpDrawHelper.IsRotated( pageItem ) )
         {
            // The rotated points run top-left, top-right, bottom-right, bottom-left, then top-left
            // again. The left edge starts from the closing copy at index 4.
            System.Drawing.PointF[] points = this.CreateRotatedItemRectangle( pageItem, ( pageItem.ContentAngle ?? 0 ) );
            topLeft = new System.Drawing.PointF( points[0].X, points[0].Y );
            topRight = new System.Drawing.PointF( points[1].X, points[1].Y );
            bottomLeft = new System.Drawing.PointF( points[3].X, points[3].Y );
            bottomRight = new System.Drawing.PointF( points[2].X, points[2].Y );
            leftTopPoint = new System.Drawing.PointF( points[4].X, points[4].Y );
            leftBottomPoint = new System.Drawing.PointF( points[3].X, points[3].Y );
            rightTopPoint = new System.Drawing.PointF( points[1].X, points[1].Y );
            rightBottomPoint = new System.Drawing.PointF( points[2].X, points[2].Y );
         }
         else
         {
            // The bottom edge is Top minus Height, because the rectangle's Y is the top in
            // upward-growing page units.
            float bottom = rectangle.Top - rectangle.Height;
            topLeft = new System.Drawing.PointF( rectangle.Left, rectangle.Top );
            topRight = new System.Drawing.PointF( rectangle.Right, rectangle.Top );
            bottomLeft = new System.Drawing.PointF( rectangle.Left, bottom );
            bottomRight = new System.Drawing.PointF( rectangle.Right, bottom );
            leftTopPoint = new System.Drawing.PointF( rectangle.Left, rectangle.Top );
            leftBottomPoint = new System.Drawing.PointF( rectangle.Left, bottom );
            rightTopPoint = new System.Drawing.PointF( rectangle.Right, rectangle.Top );
            rightBottomPoint = new System.Drawing.PointF( rectangle.Right, bottom );
         }

         // Edges are drawn in the order top, right, left, bottom, and each is skipped when its
         // style is None or its width is zero. Horizontal edges take the left and right mitre
         // flags, and vertical edges take the top and bottom flags.
         if ( styleInfo.BStyleTop != BorderStyleEnum.None && styleInfo.BWidthTop > 0 )
         {
            this.DrawLine( styleInfo.BColorTop, styleInfo.BStyleTop, EtpDrawHelper.PointsToInches( styleInfo.BWidthTop ),
               topLeft.X, topLeft.Y, topRight.X, topRight.Y, DrawLineHelper.LineIntent.TopEdge, DrawLineHelper.MitreOnLeft( styleInfo ), DrawLineHelper.MitreOnRight( styleInfo ) );
         }

         if ( styleInfo.BStyleRight != BorderStyleEnum.None && styleInfo.BWidthRight > 0 )
         {
            this.DrawLine( styleInfo.BColorRight, styleInfo.BStyleRight, EtpDrawHelper.PointsToInches( styleInfo.BWidthRight ),
               rightTopPoint.X, rightTopPoint.Y, rightBottomPoint.X, rightBottomPoint.Y, DrawLineHelper.LineIntent.RightEdge, DrawLineHelper.MitreOnTop( styleInfo ), DrawLineHelper.MitreOnBottom( styleInfo ) );
         }

         if ( styleInfo.BStyleLeft != BorderStyleEnum.None && styleInfo.BWidthLeft > 0 )
         {
            this.DrawLine( styleInfo.BColorLeft, styleInfo.BStyleLeft, EtpDrawHelper.PointsToInches( styleInfo.BWidthLeft ),
               leftTopPoint.X, leftTopPoint.Y, leftBottomPoint.X, leftBottomPoint.Y,
               DrawLineHelper.LineIntent.LeftEdge, DrawLineHelper.MitreOnTop( styleInfo ), DrawLineHelper.MitreOnBottom( styleInfo ) );
         }

         if ( styleInfo.BStyleBottom != BorderStyleEnum.None && styleInfo.BWidthBottom > 0 )
         {
            this.DrawLine( styleInfo.BColorBottom, styleInfo.BStyleBottom, EtpDrawHelper.PointsToInches( styleInfo.BWidthBottom ),
               bottomLeft.X, bottomLeft.Y, bottomRight.X, bottomRight.Y,
               DrawLineHelper.LineIntent.BottomEdge, DrawLineHelper.MitreOnLeft( styleInfo ), DrawLineHelper.MitreOnRight( styleInfo ) );
         }
      }

      /// <summary>
      /// Builds a closed five-point outline of the content area in report points, with the last
      /// point repeating the first. It rotates the outline about the content origin by the given
      /// angle and then converts each point to page units.
      /// </summary>
      private System.Drawing.PointF[] CreateRotatedItemRectangle( PageItem pageItem, double angle )
      {
         // create the points
         System.Drawing.PointF contentOrigin = new System.Drawing.PointF( pageItem.X + pageItem.ContentOrigin.X, pageItem.Y + pageItem.ContentOrigin.Y );
         System.Drawing.PointF[] points = new System.Drawing.PointF[]
         {
            new System.Drawing.PointF(contentOrigin.X, contentOrigin.Y),
            new System.Drawing.PointF(contentOrigin.X + pageItem.ContentExtent.Width, contentOrigin.Y),
            new System.Drawing.PointF(contentOrigin.X + pageItem.ContentExtent.Width, contentOrigin.Y + pageItem.ContentExtent.Height),
            new System.Drawing.PointF(contentOrigin.X, contentOrigin.Y + pageItem.ContentExtent.Height),
            new System.Drawing.PointF(contentOrigin.X, contentOrigin.Y)
         };
         points = EtpDrawHelper.RotatePoints( points, contentOrigin, angle );

         // convert to page points
         for ( int i = 0; i < points.Length; ++i )
         {
            points[i].X = PointsToPageX( points[i].X );
            points[i].Y = PointsToPageY( points[i].Y );
         }
         return points;
      }
      #endregion

      #region Converters
      /// <summary>
      /// Converts with no offset. 72.27 points give 1000 page units, and 144.54 give 2000.
      /// </summary>
      private float PointsToPageX( float x )
      {
         return x * 1000.0f / 72.27f;
      }

      /// <summary>
      /// With _pageTop at 11000, a y of 72.27 points gives 10000. Call only after RunPages has set
      /// _pageTop for the page being drawn.
      /// </summary>
      private float PointsToPageY( float y )
      {
         return this._pageTop - ( y * 1000.0f / 72.27f );
      }

      #endregion

      #region Scaling
      /// <summary>
      /// Handles the scaling required for the previous and subsequent page items
      /// </summary>
      /// <param name="currentPageItem">the page item that is about to be rendered at the next step.</param>
      /// <param name="previousPageItem">the page item that has just been rendered / will be rendered next. May be null (in which case we're on the first page item on the page)</param>
      /// This method should be called at the beginning of per page item processing, i.e. will be called for EVERY page item. Each call to this function has two page items
      /// to handle - the current page item and the next page item. If the previous page item was scaled, it needs to be scaled back. If the next page item needs to be
      /// scaled it needs to be scaled before the drawing step. The function does not need to be called for the last page item - just call it with the currentPageItem = null
      /// and previousPageItem = lastItemPage to scale the last item back after processing of all the page items is finished
      private void HandlePageItemScaling( PageItem currentPageItem, ref PageItem previousPageItem )
      {
         // The previous item is handled first, so its scaling is undone before the next item's
         // scaling is applied.
         if ( previousPageItem != null )
         {
            // When a rescaler is held, it is unscaled and dropped. Otherwise a previous item that
            // is not a chart has both scales zeroed, which the block below reads as no scaling if
            // that item is handled again.
            if ( this.CurrentItemNeedsScaling )
            {
               // If we're still holding on to a rescaler, we must not reset the scaling back.
               this.EnsureCurrentItemNotScaled();
               this._currentItemRescaler = null;
            }
            else if ( !( previousPageItem.SourceItem is LormeNix.Reporting.ReportEngine.Core.Chart ) )
            {
               // Force reset the scaling for all items instead of chart to go through the avoid scaling part during the pagination.
               previousPageItem.ScaleX = 0;
               previousPageItem.ScaleY = 0;
            }
         }

         if ( currentPageItem != null )
         {
            // Both scales at zero, or a chart at exactly 1 and 1, means no rescaling: the scales
            // become 1 and no rescaler is kept.
            if ( ( currentPageItem.ScaleX == 0 && currentPageItem.ScaleY == 0 ) || ( ( currentPageItem.SourceItem is LormeNix.Reporting.ReportEngine.Core.Chart ) && currentPageItem.ScaleX == 1 && currentPageItem.ScaleY == 1 ) )
            {
               // Set the scaling factor to 1 to simply avoid having to Scale & Unscale when the Chart is not being scaled.
               currentPageItem.ScaleX = 1;
               currentPageItem.ScaleY = 1;
               this._currentItemRescaler = null;
            }
            else
            {
               // Other scales get a rescaler only inside a PageScalingPanel, and the item is
               // scaled at once. Items in any other container keep their scales and get no
               // rescaler.
               PageScalingPanel panel = currentPageItem.Container as PageScalingPanel;
               if ( panel != null )
               {
                  this._currentItemRescaler = new PageItemRescaler( currentPageItem, panel );
                  this.EnsureCurrentItemScaled(); // Scales the entire currentPageItem
               }
            }
         }

         // Writing through the reference moves the caller's tracking variable on to the item just
         // handled.
         previousPageItem = currentPageItem;
      }

      // If we're holding on to a rescaler that has not yet re-scaled the item, re-scale it so that it renders correctly
      private void EnsureCurrentItemScaled()
      {
         // Idempotent: it toggles only when a rescaler is held and currently unscaled, so repeated
         // calls are harmless.
         if ( this._currentItemRescaler != null && !this._currentItemRescaler.IsItemScaled )
            this._currentItemRescaler.ToggleScale();
      }

      // If we're holding on to a rescaler that has re-scaled the item, reset the scaling back
      private void EnsureCurrentItemNotScaled()
      {
         // The mirror of EnsureCurrentItemScaled. It toggles back only when the held item is
         // currently scaled.
         if ( this._currentItemRescaler != null && this._currentItemRescaler.IsItemScaled )
            this._currentItemRescaler.ToggleScale();
      }
      #endregion

      #region IPresent Members

      public Report Report()
      {
         return this._report;
      }

      /// <summary>
      /// Always true. This renderer draws only from the laid-out pages handed to RunPages.
      /// </summary>
      public bool IsPagingNeeded()
      {
         return true;
      }

      public void Start()
      {
         // When appending, the copied contents stand in for the header. Either way the helper is
         // created here at the latest, on the first EtpFile access.
         if ( !this._isAppending )
            this.EtpFile.WriteFileHeader();
      }

      public void End()
      {
         // The end-of-file record comes first, and the scale is written after it only when the
         // helper reports a supplied scale.
         this.EtpFile.WriteEndOfFile();
         if ( this.EtpFile.ScaleSupplied && RenderEtp._writeScaleAfterEndFile )
         {
            this.EtpFile.WriteScale();
         }
      }

      /// <summary>
      /// The structural callbacks from here to the end write nothing. All output comes from
      /// RunPages.
      /// </summary>
      public void BodyStart( Body body )
      {
      }

      public void BodyEnd( Body body )
      {
      }

      public void PageHeaderStart( PageHeader pageHeader )
      {
      }

      public void PageHeaderEnd( PageHeader pageHeader )
      {
      }

      public void PageFooterStart( PageFooter pageFooter )
      {
      }

      public void PageFooterEnd( PageFooter pageFooter )
      {
      }

      public void Textbox( Textbox textbox, string text, object rawValue, Row row, bool isHidden, bool isDuplicate )
      {
      }

      public void DataRegionNoRows( DataRegion dataRegion, string noRowsMessage )
      {
      }

      /// <summary>
      /// Returns true and writes nothing. TableStart, TableRowStart, MatrixStart, RectangleStart
      /// and GroupingStart behave the same way.
      /// </summary>
      public bool ListStart( List list, Row row )
      {
         return true;
      }

      public void ListEnd( List list, Row row )
      {
      }

      public void ListEntryBegin( List list, Row row )
      {
      }

      public void ListEntryEnd( List list, Row row )
      {
      }

      public bool TableStart( Table table, Row row )
      {
         return true;
      }

      public void TableEnd( Table table, Row row )
      {
      }

      public void TableBodyStart( Table table, Row row )
      {
      }

      public void TableBodyEnd( Table table, Row row )
      {
      }

      public void TableFooterStart( Footer footer, Row row )
      {
      }

      public void TableFooterEnd( Footer footer, Row row )
      {
      }

      public void TableHeaderStart( Header header, Row row )
      {
      }

      public void TableHeaderEnd( Header header, Row row )
      {
      }

      public bool TableRowStart( TableRow tableRow, Row row )
      {
         return true;
      }

      public void TableRowEnd( TableRow tableRow, Row row )
      {
      }

      public void TableCellStart( TableCell tableCell, Row row )
      {
      }

      public void TableCellEnd( TableCell tableCell, Row row )
      {
      }

      public bool MatrixStart( Matrix matrix, MatrixCellEntry[,] matrixCellEntries, Row row, int headerRows, int maxRows, int maxCols )
      {
         return true;
      }

      public void MatrixColumns( Matrix matrix, MatrixColumns matrixColumns )
      {
      }

      public void MatrixCellStart( Matrix matrix, ReportItem ri, int rowIndex, int columnIndex,
         Row row, float height, float width, int columnSpan, int rowSpan )
      {
      }

      public void MatrixCellEnd( Matrix matrix, ReportItem ri, int rowIndex, int columnIndex, Row row )
      {
      }

      public void MatrixRowStart( Matrix matrix, int rowIndex, Row row )
      {
      }

      public void MatrixRowEnd( Matrix matrix, int rowIndex, Row row )
      {
      }

      public void MatrixEnd( Matrix matrix, Row row )
      {
      }

      /// <summary>
      /// No records are written here. Chart content reaches the output only as page items drawn in
      /// RunPages.
      /// </summary>
      public void Chart( Chart chart, Row row, ChartBase chartBase )
      {
      }

      /// <summary>
      /// The image stream is not read here. Images reach the output as page items through
      /// DrawImage.
      /// </summary>
      public void Image( Image image, Row row, string mimeType, Stream ioStream )
      {
      }

      public void Line( Line line, Row row )
      {
      }

      public bool RectangleStart( Rectangle rectangle, Row row )
      {
         return true;
      }

      public void RectangleEnd( Rectangle rectangle, Row row )
      {
      }

      public void Subreport( Subreport subreport, Row row )
      {
      }

      public bool GroupingStart( Grouping grouping )
      {
         return true;
      }

      public void GroupingInstanceStart( Grouping grouping )
      {
      }

      public void GroupingInstanceEnd( Grouping grouping )
      {
      }

      public void GroupingEnd( Grouping grouping )
      {
      }

      /// <summary>
      /// The supplied bitmap is not used here. Only page items drawn in RunPages produce records.
      /// </summary>
      public void CustomReportItem( CustomReportItem cri, Row row, System.Drawing.Bitmap bitmap )
      {
      }

      #endregion
   }
}
