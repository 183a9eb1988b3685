/*
 * Writes the current job view to a file as a binary stream of little records, each a 32-bit tag
 * from Tags followed by ints, floats, points or marshalled GDI structures. ExportFile opens the
 * file and writes a version header, InitializePageLayout writes the page header, picks the drawing
 * buffer and sets the coordinate scale, ExportDrawing writes every visible primitive between
 * PageStart and PageEnd, and CloseExportFile writes EndOfFile and a drawing-scale trailer. The
 * fields stream, scale, exportViewType, drawInfo and visibilityChecker are shared by all writers
 * and must be set in that order, because every point written is multiplied by scale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Communication.Win32Helper;
using Daldaren.Entity.Layout;
using Daldaren.Interfaces;
using Daldaren.Shared;
using LormeNix.Foundation.Units;
using Daldaren.Shared.DrawingPrimitives;
using static Daldaren.Shared.Units;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.GraphicsCache;
using Daldaren.LocalizedStrings;
using System.IO;
using System.Runtime.InteropServices;

namespace LormeNix.Structure.FileExporters
{
    /// <summary>
    /// Exporter with per-export state in fields, so one instance runs one export at a time.
    /// </summary>
    public class ETPExporter : IFileExporter
    {
        #region Private types

        /// <summary>
        /// Each value is written as a 32-bit int ahead of its record's data; the explicit numbers
        /// fix the on-disk codes.
        /// </summary>
        private enum Tags
        {
            EndOfFile = 0,
            LineStart,
            LineEnd,
            Polygon,
            Ellipse,
            Font,
            Text,
            Pen,
            Brush,
            Arc,
            PolyLine = 12,
            Image = 15,
            PageStart = 500,
            PageEnd = 501,
            Version = 1100,
            DrawingScale = 1810
        }
        #endregion
        #region Private fields

        /// <summary>
        /// Set in InitializePageLayout from the current view and used by IsVisible for every
        /// primitive.
        /// </summary>
        private VisibilityChecker visibilityChecker;
        /// <summary>
        /// Passed to GetPrimaryPen and GetPrimaryBrush; created fresh for each export with a pixel
        /// size of 1.
        /// </summary>
        private DrawingInfo drawInfo;
        /// <summary>
        /// Open only between CreateExportFile and CloseExportFile; null otherwise, which
        /// CloseExportFile uses to decide whether a trailer is due.
        /// </summary>
        private FileStream stream;
        /// <summary>
        /// Multiplier from world coordinates to file units, applied in WritePoint, to arc radii,
        /// bitmap rectangles and font sizes, but not to plain Write(float) values.
        /// </summary>
        private float scale;
        /// <summary>
        /// After InitializePageLayout this is either LayoutSheetView or Model3DView; it selects the
        /// colour mode, scale and trailer values.
        /// </summary>
        private ViewType exportViewType;

        #endregion
        #region IFileExporter Members

        /// <summary>
        /// Returns true only when the portal is an IJobPortalEx, the file is created, a drawing
        /// buffer is found and every primitive is written; any exception is swallowed and yields
        /// false, and the finally block closes the file in every case.
        /// </summary>
        public bool ExportFile(string fileName, IJobPortal portal)
        {
            var success = false;

            try
            {
                var jobPortal = portal as IJobPortalEx;
                if (jobPortal != null)
                {
                    if (CreateExportFile(fileName))
                    {
                        // Must exist before any pen or brush lookup during ExportDrawing.
                        drawInfo = new DrawingInfo();
                        drawInfo.PixelSize = 1.0f;

                        // The header is the Version tag followed by the map mode as an int.
                        Write(Tags.Version);
                        Write((int)MapMode);

                        PrimitiveBuffer primBuffer;
                        // The page header is written even when no buffer is found, so a failed
                        // export still leaves header plus trailer in the file.
                        if (InitializePageLayout(jobPortal, out primBuffer))
                        {
                            ExportDrawing(primBuffer);
                            success = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // do nothing.
            }
            finally
            {
                CloseExportFile();
            }
            return success;
        }

        public string FileTypeDescription
        {
            get
            {
                return Strings.Text(Strings.ID.ETPExporterFileTypeDescription);
            }
        }

        public string SupportedFileExtension
        {
            get
            {
                return Strings.Text(Strings.ID.ETPExporterFileFormat);
            }
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Creates or truncates the file; File.Create signals failure by throwing, which
        /// ExportFile's catch turns into a false result.
        /// </summary>
        private bool CreateExportFile(string fileName)
        {
            stream = File.Create(fileName);
            return (stream != null);
        }

        /// <summary>
        /// Defaults to an 8.5 by 11 inch page with no border, used for model views and for sheet
        /// views whose viewed entity is not an ILayoutSheet; in the latter case primBuffer stays
        /// null and the method returns false after still writing the header.
        /// </summary>
        private bool InitializePageLayout(IJobPortalEx jobPortal, out PrimitiveBuffer primBuffer)
        {
            primBuffer = null;
            float width = 8.5F;
            float height = 11.0F;
            float border = 0.0F;

            IJob job = jobPortal.Job;
            // If the view is not an IViewRouterEx this is null and the next line throws, which
            // ExportFile reports as failure.
            IViewRouterEx view = jobPortal.CurrentView as IViewRouterEx;
            visibilityChecker = view.ViewVisibilityChecker;
            exportViewType = jobPortal.CurrentView.ViewType;

            if (exportViewType == ViewType.LayoutSheetView)
            {
                var sheet = jobPortal.CurrentView.ViewedEntity as ILayoutSheet;
                if (sheet != null)
                {
                    width = UnitsFactory.DefaultInstance.InternalToDistance(sheet.Properties.SheetWidth, LengthMeasurementUnit.Inches);
                    height = UnitsFactory.DefaultInstance.InternalToDistance(sheet.Properties.SheetHeight, LengthMeasurementUnit.Inches);
                    border = UnitsFactory.DefaultInstance.InternalToDistance(sheet.Properties.BorderMargin, LengthMeasurementUnit.Inches);

                    primBuffer = (sheet as IDraw).GetDrawingBuffer(ViewType.LayoutSheetView, DrawingBufferArgs.Default);
                }
            }
            else
            {
                // Any view other than a layout sheet is exported as the job's 3D model drawing.
                exportViewType = ViewType.Model3DView;
                primBuffer = (job as IDraw).GetDrawingBuffer(exportViewType, DrawingBufferArgs.Default);
            }

            // Must run before any point is written, since WritePoint multiplies by scale.
            SetDefaultScale(exportViewType);

            // Page sizes are expressed in hundredths of an inch; for example an 8.5 by 11 inch
            // sheet with a 0.5 inch border gives 850, 1100, a border of 50 and right and bottom
            // edges of 800 and 1050. The casts truncate fractions.
            var horzDPI = 100;
            var vertDPI = 100;
            var pageWidth = (int)(width * horzDPI);
            var pageHeight = (int)(height * vertDPI);
            var borderAmount = (int)(border * vertDPI);

            // Ten ints follow: page width and height, the two DPI values, the left and top border,
            // the right and bottom edges, then 0 and 1.
            Write(pageWidth);
            Write(pageHeight);
            Write(horzDPI);
            Write(vertDPI);
            Write(borderAmount);
            Write(borderAmount);
            Write(pageWidth - borderAmount);
            Write(pageHeight - borderAmount);
            Write(0);
            Write(1);

            return (primBuffer != null);
        }

        /// <summary>
        /// Starts from file units per inch for the map mode (100 for low English, 1000 for high
        /// English) and then multiplies by a view-specific factor.
        /// </summary>
        private void SetDefaultScale(ViewType viewType)
        {
            scale = 1.0F;

            switch (MapMode)
            {
                case GDI.MAP_MODE.MM_LOENGLISH:
                    scale *= 100.0F;
                    break;
                case GDI.MAP_MODE.MM_HIENGLISH:
                    scale *= 1000.0F;
                    break;
            }

            switch (viewType)
            {
                case ViewType.Model3DView:
                    // The factor is a quarter inch over one inch in internal units, 0.25 when
                    // internal units scale linearly, giving 1000 times 0.25 = 250 for the high
                    // English mode.
                    var oneFtInInternal = UnitsFactory.DefaultInstance.DistanceToInternal(1.0F, LengthUnits.Feet);
                    var oneInInternal = UnitsFactory.DefaultInstance.DistanceToInternal(1.0F, LengthUnits.Inches);
                    var fourthInInternal = UnitsFactory.DefaultInstance.DistanceToInternal(0.25F, LengthUnits.Inches);
                    var oneFtContentScale = fourthInInternal / oneInInternal;
                    scale *= oneFtContentScale;
                    break;
                case ViewType.LayoutSheetView:
                    // For sheets the factor is the TolTwelveInchToInternal constant converted to
                    // inches.
                    var oneTwelveInInternal = UnitsFactory.DefaultInstance.InternalToDistance(TolTwelveInchToInternal, LengthUnits.Inches);
                    scale *= oneTwelveInInternal;
                    break;
            }
        }

        /// <summary>
        /// Fixed to high English; it is both written into the header and used to choose the base
        /// scale, so the two always agree.
        /// </summary>
        private GDI.MAP_MODE MapMode
        {
            get
            {
                return GDI.MAP_MODE.MM_HIENGLISH;
            }
        }

        /// <summary>
        /// For sheet views the global colour data type is switched while primitives are written and
        /// restored in the finally block, so an exception cannot leave it changed for the rest of
        /// the application.
        /// </summary>
        private void ExportDrawing(PrimitiveBuffer primBuffer)
        {
            Write(Tags.PageStart);

            var priorColorType = RuntimeDrawingDataManager.ColorRuntimeDrawingDataType;
            if (exportViewType == ViewType.LayoutSheetView)
            {
                RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = RuntimeDrawingDataManager.DrawingColorType.InfoTipParentView;
            }

            // Passed as null, so text corners are written without any extra transform.
            Transform facadeTransform = null;

            try
            {
                foreach (var primitive in primBuffer)
                {
                    OutputPrimitive(primitive, facadeTransform);
                }
            
            }
            finally
            {
                if (exportViewType == ViewType.LayoutSheetView)
                {
                    RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = priorColorType;
                }
            }

            Write(Tags.PageEnd);
        }

        /// <summary>
        /// The trailer after EndOfFile is the DrawingScale tag and two floats: for model exports a
        /// quarter inch and one foot in internal units, for sheet exports 1.0 and 1.0. Because
        /// ExportFile calls this from finally, the trailer is written whenever the file was opened,
        /// even after a failed export.
        /// </summary>
        private void CloseExportFile()
        {
            if (stream != null)
            {
                Write(Tags.EndOfFile);

                // write other sizes
                var oneFtInInternal = UnitsFactory.DefaultInstance.DistanceToInternal(1.0F, LengthUnits.Feet);
                var fourthInInternal = UnitsFactory.DefaultInstance.DistanceToInternal(0.25F, LengthUnits.Inches);

                Write(Tags.DrawingScale);
                var horzAnnoScale = exportViewType != ViewType.LayoutSheetView ? fourthInInternal : 1.0F;
                Write(horzAnnoScale);
                var horzDrawScale = exportViewType != ViewType.LayoutSheetView ? oneFtInInternal : 1.0F;
                Write(horzDrawScale);

                stream.Close();
                // Clearing the field makes a second call do nothing.
                stream = null;
            }
        }

        /// <summary>
        /// A primitive is skipped when flagged invalid, not printable, or hidden by the view's
        /// checker with no visibility modifiers.
        /// </summary>
        private bool IsVisible(Primitive prim)
        {
            if(prim.IsFlaggedInvalid ||
               !prim.IsPrintable ||
               !visibilityChecker.IsVisible(prim, DrawingInfo.VisibilityModifiers.None))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes a visible primitive by its kind: a group's primitives in turn, text, polylines and
        /// circles; any other kind as the lines of its outline, with its pen.
        /// </summary>
        private void OutputPrimitive(Primitive prim, Transform matrix)
        {
            if (!IsVisible(prim))
            {
                return;
            }

            // The checks run in this order, so a primitive matching more than one type is handled
            // by the first match; groups recurse and each child is tested for visibility on its
            // own.
            var group = prim as GroupPrimitive;
            var text = prim as TextString;
            var poly = prim as PolyLine;
            var circle = prim as Circle;
            if (group != null)
            {
                foreach (var child in group.Primitives)
                {
                    OutputPrimitive(child, matrix);
                }
            }
            else if (text != null)
            {
                OutputTextString(text, matrix);
            }
            else if (poly != null)
            {
                OutputPoly(poly);
            }
            else if (circle != null)
            {
                OutputPen(circle);
                OutputEllipse(circle.Center, circle.Radius, circle.Radius);
            }
            else
            {
                bool closed;
                var lines = prim.ConvertToLines(out closed);
                // The pen record is written only when there is at least one line, so a primitive
                // with an empty outline writes nothing.
                if (lines.Length > 0)
                {
                    OutputPen(prim);
                }
                foreach (var line in lines)
                {
                    OutputLine(line.Start, line.End);
                }
            }
        }

        /// <summary>
        /// Copies the struct's unmanaged layout into a pinned byte array sized by Marshal.SizeOf;
        /// used for the GDI pen, brush and font structures.
        /// </summary>
        private static byte[] StructToByteArray(object theStruct)
        {
            var retVal = new byte[Marshal.SizeOf(theStruct)];
            var handle = GCHandle.Alloc(retVal, GCHandleType.Pinned);
            Marshal.StructureToPtr(theStruct, handle.AddrOfPinnedObject(), false);
            handle.Free();
            return retVal;
        }

        /// <summary>
        /// Each segment is 24 bytes: LineStart tag, start point, LineEnd tag, end point.
        /// </summary>
        private void OutputLine(PointF start, PointF end)
        {
            Write(Tags.LineStart);
            WritePoint(start);
            Write(Tags.LineEnd);
            WritePoint(end);
        }

        /// <summary>
        /// A filled polyline whose mask colour has nonzero alpha becomes one Polygon record and
        /// returns; otherwise, including a fill with zero alpha, only the border is written, as
        /// separate lines, and nothing at all when DrawBorder is false.
        /// </summary>
        private void OutputPoly(PolyLine poly)
        {
            var points = poly.Points;


            if (poly.Fill)
            {
                if (RuntimeDrawingDataManager.GetMaskFillColor(poly.FillMask).A != 0)
                {
                    if (poly.DrawBorder)
                    {
                        OutputPen(poly);
                    }
                    else
                    {
                        // Without a border the polygon still needs a pen record, so a transparent
                        // zero-width solid pen is written ahead of the brush.
                        OutputPen(Color.Transparent, 0, System.Drawing.Drawing2D.DashStyle.Solid);
                    }

                    OutputBrush(poly, poly.FillMask);
                    Write(Tags.Polygon);

                    // The polygon record is the point count followed by every point, scaled by
                    // WritePoint.
                    Write(points.Length);
                    for (var index = 0; index < points.Length; ++index)
                    {
                        WritePoint(points[index]);
                    }

                    return;
                }
            }
            if (poly.DrawBorder)
            {
                OutputPen(poly);

                // Closed shapes get one segment per point with the modulo wrapping the last back
                // to the first; for four points that is 0-1, 1-2, 2-3, 3-0, while an open shape
                // stops after 2-3. An empty open list gives -1 and no loop.
                var maxIndex = (poly.Closed) ? (points.Length) : (points.Length - 1);
                for (int indexA = 0; indexA < maxIndex; ++indexA)
                {
                    OutputLine(points[indexA], points[(indexA + 1) % points.Length]);
                }
            }
        }

        /// <summary>
        /// Writes the bounding box as left-bottom then right-top; a centre of (10, 5) with radius 2
        /// gives (8, 7) and (12, 3) before scaling.
        /// </summary>
        private void OutputEllipse(PointF center, float radiusX, float radiusY)
        {
            Write(Tags.Ellipse);

            var left = center.X - radiusX;
            var right = center.X + radiusX;
            var top = center.Y - radiusY;
            var bottom = center.Y + radiusY;

            WritePoint(new PointF(left, bottom));
            WritePoint(new PointF(right, top));
        }

        /// <summary>
        /// The centre and radius are scaled, while the start and end angles are written exactly as
        /// given.
        /// </summary>
        private void OutputArc(PointF center, float radius, float start, float end)
        {
            Write(Tags.Arc);
            WritePoint(center);
            Write(radius * scale);
            Write(start);
            Write(end);
        }

        /// <summary>
        /// The text is anchored at its fourth corner; with a matrix that point is transformed and
        /// the matrix angle, in radians, is added in degrees, so π/2 adds 90.
        /// </summary>
        private void OutputTextString(TextString text, Transform matrix)
        {
            float angle = text.Angle;

            var locator = text.TextCorners[3];
            if (matrix != null)
            {
                locator = (PointF)matrix.TransformPoint(locator);
                var matrixAngle = (float)((matrix.Angle() / Math.PI) * 180.0);

                angle += matrixAngle;
            }

            // The Font record always precedes the Text record it applies to.
            OutputFont(text.FontFamily, text.FontStyle, text.Height, angle);
            Write(Tags.Text);

            var cachedPen = (CachedResource<Pen, CachedPenInfo>)text.GetPrimaryPen(text.ColorMask, drawInfo);
            var penColor = ((Pen)cachedPen).Color;
            // With UseMaskColor the colour comes from the primary pen for the text's mask,
            // otherwise from the text's own colour.
            var color = text.UseMaskColor ? penColor : text.Color;
            Write(color);
            WritePoint(locator);
            WriteString(text.Text);
        }

        private void OutputBitmap(RectangleF layoutRect, Bitmap bitmap)
        {
            Write(Tags.Image);

            // The rectangle is written as scaled left, bottom, right, top.
            Write(layoutRect.Left * scale);
            Write(layoutRect.Bottom * scale);
            Write(layoutRect.Right * scale);
            Write(layoutRect.Top * scale);

            var pixelFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

            var bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                                             System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                             pixelFormat);

            // At four bytes per pixel rows carry no padding, so width times height times four
            // covers the whole locked area.
            var rawData = new byte[bitmapData.Width * bitmapData.Height * 4];
            System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, rawData, 0, rawData.Length);
            bitmap.UnlockBits(bitmapData);

            // Pixels are stored blue, green, red, alpha; fully transparent pixels get white colour
            // bytes while keeping their zero alpha.
            for (int offset = 0; offset < rawData.Length; offset += 4)
            {
                if (rawData[offset + 3] == 0)
                {
                    rawData[offset + 2] = (byte)255;
                    rawData[offset + 1] = (byte)255;
                    rawData[offset + 0] = (byte)255;
                }
            }

            var writeHeader = new GDI.BITMAPINFOHEADER
            {
                biSize = Marshal.SizeOf(typeof(GDI.BITMAPINFOHEADER)), biWidth = bitmap.Width, biHeight = bitmap.Height, biPlanes = 1, biBitCount = 32, biCompression = 0, biSizeImage = rawData.Length
            };
            // The record size counts the header plus pixel bytes, and precedes both.
            var totalSize = writeHeader.biSize + rawData.Length;
            Write(totalSize);
            Write(writeHeader);
            stream.Write(rawData, 0, rawData.Length);
        }

        /// <summary>
        /// Uses the primary pen for the primitive's colour mask; its width is truncated to an int.
        /// </summary>
        private void OutputPen(Primitive primitive)
        {
            var cachedPen = (CachedResource<Pen, CachedPenInfo>)primitive.GetPrimaryPen(primitive.ColorMask, drawInfo);
            var penInfo = (Pen)cachedPen;
            OutputPen(penInfo.Color, (int)penInfo.Width, penInfo.DashStyle);
        }

        /// <summary>
        /// Dash and Custom map to a dashed pen, the dot styles to their GDI counterparts, and every
        /// other style, including Solid, to a solid pen. Only the x part of the width is set.
        /// </summary>
        private void OutputPen(Color color, int width, System.Drawing.Drawing2D.DashStyle dashStyle)
        {
            Write(Tags.Pen);
            var logPen = new GDI.LOGPEN();
            logPen.lopnWidth.x = width;
            logPen.lopnColor = ColorTranslator.ToWin32(color);
            if (dashStyle == System.Drawing.Drawing2D.DashStyle.Dash || 
                dashStyle == System.Drawing.Drawing2D.DashStyle.Custom)
            {
                logPen.lopnStyle = GDI.PEN_STYLE.PS_DASH;
            }
            else if (dashStyle == System.Drawing.Drawing2D.DashStyle.DashDot)
            {
                logPen.lopnStyle = GDI.PEN_STYLE.PS_DASHDOT;
            }
            else if (dashStyle == System.Drawing.Drawing2D.DashStyle.DashDotDot)
            {
                logPen.lopnStyle = GDI.PEN_STYLE.PS_DASHDOTDOT;
            }
            else if (dashStyle == System.Drawing.Drawing2D.DashStyle.Dot)
            {
                logPen.lopnStyle = GDI.PEN_STYLE.PS_DOT;
            }
            else
            {
                logPen.lopnStyle = GDI.PEN_STYLE.PS_SOLID;
            }

            var theData = StructToByteArray(logPen);
            stream.Write(theData, 0, theData.Length);
        }

        /// <summary>
        /// A solid primary brush gives its colour; a missing or non-solid brush falls back to the
        /// mask fill colour. The record is always a solid brush with hatch 0.
        /// </summary>
        private void OutputBrush(Primitive primitive, Mask fillMask)
        {
            Write(Tags.Brush);
            Color color;
            
            var cachedBrush = primitive.GetPrimaryBrush(fillMask, drawInfo);
            var solidBrush = cachedBrush?.Brush as SolidBrush;
            if ( solidBrush != null )
            {
                color = solidBrush.Color;
            }
            else
            {
                color = RuntimeDrawingDataManager.GetMaskFillColor(fillMask);
            }

            var logBrush = new GDI.LOGBRUSH { lbStyle = GDI.BRUSH_STYLE.BS_SOLID, lbColor = ColorTranslator.ToWin32(color), lbHatch = 0 };
            var theData = StructToByteArray(logBrush);
            stream.Write(theData, 0, theData.Length);
        }

        /// <summary>
        /// The size is world height times scale times 0.75, so a 0.1 high text at scale 1000 gives
        /// 75; the font is only used to fill the LOGFONT and is disposed at once.
        /// </summary>
        private void OutputFont(string family, FontStyle style, float worldHeight, float angle)
        {
            Write(Tags.Font);
            var size = worldHeight * scale * 0.75F;
            var font = new Font(family, size, style, GraphicsUnit.World);

            var logfont = new GDI.LOGFONT();
            
            font.ToLogFont(logfont);
            font.Dispose();

            // Escapement is in tenths of a degree, so 30 degrees becomes 300; orientation is set
            // to match.
            logfont.lfEscapement = (int)(angle* 10.0F);
            logfont.lfOrientation = logfont.lfEscapement;
            logfont.lfFaceName = family;

            var theData = StructToByteArray(logfont);
            stream.Write(theData, 0, theData.Length);
        }

        private void Write(Tags tag)
        {
            Write((int)tag);
        }

        private void Write(Color color)
        {
            // Colours are stored as Win32 COLORREF values, with red in the low byte.
            var numColor = ColorTranslator.ToWin32(color);
            Write(numColor);
        }

        private void Write(int i)
        {
            // Four bytes in the machine's byte order, with no scaling.
            var data = BitConverter.GetBytes(i);
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Same marshalling as StructToByteArray, but for a typed struct, without boxing.
        /// </summary>
        private void Write<TStruct>(TStruct structData) where TStruct : struct
        {
            var size = Marshal.SizeOf<TStruct>(structData);
            var allocData = new byte[size];
            var gcHandle = GCHandle.Alloc(allocData, GCHandleType.Pinned);
            Marshal.StructureToPtr(structData, gcHandle.AddrOfPinnedObject(), false);
            gcHandle.Free();
            stream.Write(allocData, 0, size);
        }

        private void Write(float f)
        {
            var data = BitConverter.GetBytes(f);
            stream.Write(data, 0, data.Length);
        }


        /// <summary>
        /// X then Y, each multiplied by scale before conversion to four bytes.
        /// </summary>
        private void WritePoint(PointF pt)
        {
            var data = BitConverter.GetBytes(pt.X * scale);
            stream.Write(data, 0, data.Length);

            data = BitConverter.GetBytes(pt.Y * scale);
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// The length counts the terminating zero; "AB" is written as 3, then 0x41, 0x42, 0x00.
        /// Each character keeps only its low byte.
        /// </summary>
        private void WriteString(string text)
        {
            // write the text length
            var idata = text.Length + 1;
            Write(idata);

            // write out the characters in ascii
            var carray = new List<byte>();
            foreach (var c in text.ToCharArray())
            {
                carray.Add((byte)c);
            }
            carray.Add((byte)0);
            var data = carray.ToArray();
            stream.Write(data, 0, data.Length);
        }

        #endregion
    }
}
