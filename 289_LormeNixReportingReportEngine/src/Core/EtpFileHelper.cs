/*
 * Writes report drawing output as a binary ETP stream through a BinaryWriter. The stream has a
 * fixed header, a page definition, and then records that each begin with a four-byte EtpTag value,
 * covering lines, shapes, pens, brushes, fonts, text, images, truss grouping and drawing scale.
 * Bookmark strings are parsed into one shared EtpBookmarkData instance. Its flags change later
 * writes: the text record tag, the strikeout byte of font records, and the scale record. The
 * helper also remembers whether a truss is open and which font was last written, so it can close
 * trusses and skip repeated font records.
 */
using LormeNix.Reporting.ReportEngine.Resources;
using PdfSharpCore.Pdf.Filters;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;


namespace LormeNix.Reporting.ReportEngine.Core
{
    internal class EtpFileHelper
    {
        /// <summary>
        /// Written twice into the page definition as the x and y resolution of the page image.
        /// </summary>
        internal const int PageDotsPerInch = 600;
        /// <summary>
        /// Used with EtpUnitsPerInch to turn a font height in points into ETP units in WriteFont.
        /// </summary>
        internal const float PointsPerInch = 72.27f;
        internal const float WpfUnitsPerInch = 96.0f;
        internal const float OutputPixelsPerInch = 300.0f;
        internal const float EtpUnitsPerInch = 1000.0f;
                
        /// <summary>
        /// These sizes match what is written: WriteFileHeader writes two ints, WritePageDefinition
        /// writes ten ints, and WriteEndOfFile writes one tag int when no truss is open.
        /// </summary>
        internal const int HeaderLengthInBytes = 8;       // two four-byte ints
        internal const int PageDefinitionLengthInBytes = 40;       // ten four-byte ints
        internal const int EndTagLengthInBytes = 4;
        
        
        /// <summary>
        /// The bookmark data comes from a static singleton, so every helper shares the same
        /// bookmark state, and a bookmark parsed through one helper is seen by all of them.
        /// </summary>
        public EtpFileHelper(Report report, BinaryWriter writer, bool compressImages)
        {
            _report = report;
            _writer = writer;
            _etpBookmarkData = EtpBookmarkData.Instance;
            _compressImages = compressImages;
        }

        public bool CompressImages
        {
            get { return this._compressImages; }
            set { this._compressImages = value; }
        }

        /// <summary>
        /// Set by WriteStartTruss and cleared by WriteEndTruss. WriteEndOfFile reads it to close a
        /// truss that is still open.
        /// </summary>
        public bool InTruss
        {
            get { return _inTruss; }
        }

        public bool StartTrussWanted
        {
            get { return _etpBookmarkData.StartTrussWanted; }
        }

        public bool EndTrussWanted
        {
            get { return _etpBookmarkData.EndTrussWanted; }
        }

        public bool RenderAsVector
        {
            get { return _etpBookmarkData.RenderAsVector; }
        }
        
        public bool ScaleSupplied
        {
            get { return _etpBookmarkData.ScaleSupplied; }
        }

        /// <summary>
        /// True when the bookmark replaces the text record tag or sets a strikeout override for
        /// font records.
        /// </summary>
        public bool HasTextTag
        {
            get { return _etpBookmarkData.TextTagOverride != null || _etpBookmarkData.StrikeoutOverride != null; }
        }

        public bool MergeText
        {
            get { return _etpBookmarkData.MergeText; }
        }
        
        /// <summary>
        /// Clears the previous bookmark flags before parsing, so each bookmark replaces the last
        /// one. A scale that was supplied earlier stays until WriteScale consumes it.
        /// </summary>
        public void ParseBookmark(string bookmark)
        {
            _etpBookmarkData.ParseBookmark(bookmark, _report);
        }

        public void WriteFileHeader()
        {
            const int versionInt = 1300;
            WriteInt(versionInt);

            const int test = 5;
            WriteInt(test);
        }

        /// <summary>
        /// The viewport is set to the whole page at origin (0, 0). Ten ints are written, matching
        /// PageDefinitionLengthInBytes.
        /// </summary>
        public void WritePageDefinition(int pixelPageWidth, int pixelPageHeight)
        {
            WriteInt(pixelPageWidth);    // pixel width of page image
            WriteInt(pixelPageHeight);   // pixel height of page image
            WriteInt(PageDotsPerInch);    // pixels per inch in x-direction of image
            WriteInt(PageDotsPerInch);    // pixels per inch in y-direction of image
            WriteInt(0);    // XPos of viewport
            WriteInt(0);    // YPos of viewport
            WriteInt(pixelPageWidth);    // pixel width of viewport
            WriteInt(pixelPageHeight);   // pixel height of viewport
            const int mapMode = 0;
            WriteInt(mapMode);        // MM_ISOTROPIC
            const int rop2 = 1;
            WriteInt(rop2);           // R2_BLACK (0), R2_COPYPEN (13)
        }

        public void WritePageStart()
        {
            WriteTag(EtpTag.PageStart);
        }
        
        public void WritePageEnd()
        {
            WriteTag(EtpTag.PageEnd);
        }

        public void WriteMoveTo(float x, float y)
        {
            WriteTag(EtpTag.MoveTo);
            WriteFloat(x);
            WriteFloat(y);
        }

        public void WriteLineTo(float x, float y)
        {
            WriteTag(EtpTag.LineTo);
            WriteFloat(x);
            WriteFloat(y);
        }
        
        /// <summary>
        /// Y grows upward here: the bottom edge is Top minus Height. For example, Top 100 and
        /// Height 40 give bottom 60. The four corners are written in the order top-left, top-right,
        /// bottom-right, bottom-left, as a four-point polygon.
        /// </summary>
        public void WriteRectangle(RectangleF rectangle)
        {
            WriteTag(EtpTag.Polygon);
            WriteInt(4);
            var bottom = rectangle.Top - rectangle.Height;
            WriteFloat(rectangle.Left);
            WriteFloat(rectangle.Top);
            WriteFloat(rectangle.Right);
            WriteFloat(rectangle.Top);
            WriteFloat(rectangle.Right);
            WriteFloat(bottom);
            WriteFloat(rectangle.Left);
            WriteFloat(bottom);
        }

        /// <summary>
        /// The point count goes before the coordinates so a reader knows how many float pairs
        /// follow. An empty array writes a count of 0 and no points.
        /// </summary>
        public void WritePolygon(PointF[] points)
        {
            WriteTag(EtpTag.Polygon);
            WriteInt(points.Length);
            foreach (var point in points)
            {
                WriteFloat(point.X);
                WriteFloat(point.Y);
            }
        }

        /// <summary>
        /// Open and closed polylines share one layout and differ only in the tag value.
        /// </summary>
        public void WritePolyline(PointF[] points, bool closed)
        {
            if (closed)
            {
                WriteTag(EtpTag.PolylineClosed);
            }
            else
            {
                WriteTag(EtpTag.PolylineOpen);
            }

            WriteInt(points.Length);
            foreach (var point in points)
            {
                WriteFloat(point.X);
                WriteFloat(point.Y);
            }
        }

        /// <summary>
        /// Written as the bounding box of the ellipse, with the same y-up bottom calculation used
        /// by WriteRectangle.
        /// </summary>
        public void WriteEllipse(RectangleF rectangle)
        {
            WriteTag(EtpTag.Ellipse);
            var bottom = rectangle.Top - rectangle.Height;
            WriteFloat(rectangle.Left);
            WriteFloat(rectangle.Top);
            WriteFloat(rectangle.Right);
            WriteFloat(bottom);
        }

        /// <summary>
        /// Radius and angles arrive as doubles but are narrowed to four-byte floats, like every
        /// other coordinate in the stream.
        /// </summary>
        public void WriteArc(PointF centre, double radius, double startAngle, double endAngle)
        {
            WriteTag(EtpTag.Arc);
            WriteFloat(centre.X);
            WriteFloat(centre.Y);
            WriteFloat((float)radius);
            WriteFloat((float)startAngle);
            WriteFloat((float)endAngle);
        }

        /// <summary>
        /// The height is converted from points to ETP units and truncated. For example, 12 points
        /// gives 12 × 1000 / 72.27 ≈ 166.04, written as 166. The angle is stored in tenths, so 45.5
        /// becomes 455. The face name is ASCII-encoded, cut or zero-padded to exactly 32 bytes. A
        /// font record is written only when its values differ from the last one written.
        /// </summary>
        public void WriteFont(float heightInPoints, double angle, bool isBold, bool isItalic, string fontFamily)
        {
            var fontHeight = (int)(heightInPoints *EtpUnitsPerInch / PointsPerInch);
            var weight = (isBold ? 700 : 400);
            var italic = (byte)(isItalic ? 1 : 0);
            var faceNameBytes = System.Text.Encoding.ASCII.GetBytes(fontFamily);
            var faceName = new byte[32];
            for (int i = 0; i < 32; i++)
            {
                if (i < faceNameBytes.Length)
                {
                    faceName[i] = faceNameBytes[i];
                }
                else
                {
                    faceName[i] = 0;
                }
            }
            // The strikeout byte carries the bookmark's strikeout override (1 or 2) when one is
            // set. Otherwise it is 0.
            int baseAngle = (int)(angle * 10.0);
            byte strikeOut = _etpBookmarkData.StrikeoutOverride != null ? _etpBookmarkData.StrikeoutOverride.Value : (byte)0;
            var current = new SavedFontData(fontHeight, baseAngle, weight, italic, strikeOut, fontFamily);
            // The first call on a helper always writes, because the default saved font has a null
            // face name and ASCII encoding of a null family name throws first. Later calls with
            // the same values write nothing, so the stream keeps using the earlier font record.
            if (current.DifferentFrom(_lastWrittenFont))
            {
                WriteTag(EtpTag.Font);
                WriteInt(fontHeight);
                WriteInt(0);
                WriteInt(baseAngle);        // angle of base line relative to page
                WriteInt(0);               // orientation (angle) of each char [unused]
                WriteInt(weight);          // weight (font boldness) from 100 to 900 [optional for fonts with multiple weights]
                WriteByte(italic);      // italic flag  [min version == V3]
                WriteByte(0);      // underline flag [unused]
                WriteByte(strikeOut);      // strikeout flag [optional]
                WriteByte(0);      // charSet [unused]
                WriteByte(0);      // outPrecision [unused]
                WriteByte(0);      // clipPrecision [unused]
                WriteByte(0);      // quality [unused]
                WriteByte(0);      // pitchAndFamily [unused]
                WriteBytes(faceName);         // faceName [optional]
                _lastWrittenFont = current;
            }
        }

        /// <summary>
        /// Each character becomes one byte. Characters below 255 are cast directly. Others are
        /// looked up in the replacement table or become '?'. For example, "H₂O" becomes 72, 50, 79.
        /// The written count includes the terminating zero byte that closes the record, so "H₂O" is
        /// recorded with a count of 4.
        /// </summary>
        public void WriteText(float originX, float originY, TextAlignEnum horizontalAlignment, VerticalAlignEnum verticalAlignment, Color colour, string text)
        {
            var finalText = new List<byte>(text.Length);
            foreach (var c in text)
            {
                if (c < 255)
                {
                    finalText.Add((byte)c);
                }
                else if (_nonAsciiCharacterReplacements.TryGetValue(c, out var character))
                {
                    finalText.Add(character);
                }
                else
                {
                    finalText.Add(_nonAsciiSubstitute); // Unknown character, replace with question mark.
                }
            }

            var textBytes = finalText.ToArray();
            var byteCount = textBytes.Length + 1;     // include null terminator

            // Horizontal codes: left 0, center 1, right 2. Any other alignment value keeps the
            // left code.
            byte hTextAlign = 0;        // TA_LEFT
            switch (horizontalAlignment)
            {
                case TextAlignEnum.Center:
                    hTextAlign = 1;
                    break;
                case TextAlignEnum.Right:
                    hTextAlign = 2;
                    break;
            }

            // Vertical codes: bottom 0, middle 1, top 2. Any other alignment value keeps the top
            // code.
            byte vTextAlign = 2;        // TA_TOP
            switch (verticalAlignment)
            {
                case VerticalAlignEnum.Bottom:
                    vTextAlign = 0;
                    break;
                case VerticalAlignEnum.Middle:
                    vTextAlign = 1;
                    break;
            }

            // A job name, job description or number bookmark swaps only the tag. The payload
            // layout stays the same as an ordinary text record.
            var tag = _etpBookmarkData.TextTagOverride != null
                ? _etpBookmarkData.TextTagOverride.Value
                : EtpTag.Text;

            WriteTag(tag);
            WriteColour(colour);
            WriteFloat(originX);
            WriteFloat(originY);
            WriteByte(hTextAlign);
            WriteByte(vTextAlign);
            WriteInt(byteCount);
            WriteBytes(textBytes);
            WriteByte(0);               // write extra rogue byte to stop truncated text
        }

        /// <summary>
        /// The bitmap is converted to headerless BMP bytes first. Both branches write the same
        /// destination box. The uncompressed form then gives the byte length and the raw bytes,
        /// because WriteBytes adds no length prefix of its own.
        /// </summary>
        public void WriteImage(float left, float top, float right, float bottom, Bitmap outputBitmap)
        {
            byte[] imageBytes = CreateEtpImageBytes(outputBitmap);
            if (_compressImages)
            {
                WriteZippedImage(left, top, right, bottom, imageBytes);
            }
            else
            {
                WriteTag(EtpTag.Image);
                WriteFloat(left);
                WriteFloat(top);
                WriteFloat(right);
                WriteFloat(bottom);
                WriteInt(imageBytes.Length);
                WriteBytes(imageBytes);
            }
        }

        /// <summary>
        /// The pen style comes from the border style mapping. The integer width is always 0, and
        /// the actual width goes in the trailing double, in ETP units.
        /// </summary>
        public void WritePen(Color colour, float width, BorderStyleEnum borderStyle)
        {
            var style = BorderStyleToLogPenStyle(borderStyle);  // PS_SOLID, 0
            WriteTag(EtpTag.Pen);
            WriteUint(style);            // logical pen style
            WriteLong(0);            // logical unit width - integer part
            WriteColour(colour);             // logical colour
            WriteDouble(width);          // etp unit width
        }

        /// <summary>
        /// Style 5 is the same code that the None border style maps to. The record keeps the full
        /// pen layout, including the colour, so readers see the same size as a normal pen.
        /// </summary>
        public void WriteNullPen(Color colour)
        {
            WriteTag(EtpTag.Pen);
            WriteUint(5);        // logical pen style
            WriteLong(0);            // logical unit width - integer part
            WriteColour(colour);             // logical colour
            WriteDouble(0.0);            // etp unit width
        }

        public void WriteBrush(Color colour)
        {
            WriteTag(EtpTag.Brush);
            WriteUint(0);            // Logical brush style: Solid
            WriteColour(colour);             // logical colour
            WriteInt(0);             // 0 = DIB_RGB_COLORS
        }

        /// <summary>
        /// The two zero ints take the place of the colour and the trailing int of a solid brush, so
        /// every brush record has the same size after its tag.
        /// </summary>
        public void WriteNullBrush()
        {
            WriteTag(EtpTag.Brush);
            WriteUint(1);            // Logical brush style: Hollow
            WriteInt(0);             // Should be unused
            WriteInt(0);             // 0 = DIB_RGB_COLORS - Also Should be unused
        }

        /// <summary>
        /// Same layout as a solid brush, except that the last int holds the hatch index instead of
        /// 0.
        /// </summary>
        public void WriteHatchBrush(Color colour, int hatchStyle)
        {
            WriteTag(EtpTag.Brush);
            WriteUint(2);            // Logical brush style: Hatched
            WriteColour(colour);             // logical colour
            WriteInt(hatchStyle);    // PolyHatch index
        }

        /// <summary>
        /// Starting a truss while one is open first closes the open one, so truss start and end
        /// tags never nest.
        /// </summary>
        public void WriteStartTruss()
        {
            if (_inTruss)
            {
                WriteTag(EtpTag.TrussEnd);
            }

            WriteTag(EtpTag.TrussStart);
            _inTruss = true;
        }

        /// <summary>
        /// An end with no open truss writes nothing and only logs error code 4.
        /// </summary>
        public void WriteEndTruss()
        {
            if (!_inTruss)
            {
                _report.Log?.LogError(4, EngineResourceHelper.GetResourceString("EtpRendering_EndTrussBeforeStart"));
                return;
            }

            WriteTag(EtpTag.TrussEnd);
            _inTruss = false;
        }

        /// <summary>
        /// Writes the factors from the last scale bookmark and then clears them, so ScaleSupplied
        /// reads false until another bookmark supplies a scale. When no scale was parsed, both
        /// factors are written as 0.
        /// </summary>
        public void WriteScale()
        {
            WriteTag(EtpTag.DrawingScale);
            WriteFloat(_etpBookmarkData.SheetFactor);
            WriteFloat(_etpBookmarkData.WorldFactor);
            
            _etpBookmarkData.ResetScale();
        }

        /// <summary>
        /// Closing an open truss here keeps every truss start matched by an end before the final
        /// tag.
        /// </summary>
        public void WriteEndOfFile()
        {
            // In a truss - need to close the truss
            if (_inTruss)
            {
                WriteEndTruss();
            }

            WriteTag(EtpTag.EndOfFile);
        }

        /// <summary>
        /// The data is compressed with PdfSharpCore's Flate encoder. Both the uncompressed and
        /// compressed lengths are written, so a reader can size its buffers before inflating.
        /// </summary>
        private void WriteZippedImage(float left, float top, float right, float bottom, byte[] imageBytes)
        {
            var compressor = new FlateDecode();
            var compressedBytes = compressor.Encode(imageBytes);
            WriteTag(EtpTag.ZippedImage);
            WriteFloat(left);
            WriteFloat(top);
            WriteFloat(right);
            WriteFloat(bottom);
            WriteInt(imageBytes.Length);
            WriteInt(compressedBytes.Length);
            WriteBytes(compressedBytes);
        }

        /// <summary>
        /// Always four bytes: red, green, blue and a zero pad. The alpha channel is not written.
        /// </summary>
        private void WriteColour(Color colour)
        {
            WriteByte(colour.R);
            WriteByte(colour.G);
            WriteByte(colour.B);
            WriteByte(0);
        }

        /// <summary>
        /// Every tag is written as a four-byte int, using BinaryWriter's little-endian order.
        /// </summary>
        private void WriteTag(EtpTag tag)
        {
            _writer.Write((int)tag);
        }

        private void WriteInt(int value)
        {
            _writer.Write(value);
        }

        private void WriteUint(uint value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// BinaryWriter writes a long as eight bytes, unlike the four-byte ints and floats
        /// elsewhere.
        /// </summary>
        private void WriteLong(long value)
        {
            _writer.Write(value);
        }

        private void WriteFloat(float value)
        {
            _writer.Write(value);
        }

        private void WriteDouble(double value)
        {
            _writer.Write(value);
        }

        private void WriteByte(byte value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// BinaryWriter writes the array's bytes with no length prefix, so each caller writes its
        /// own count first.
        /// </summary>
        private void WriteBytes(byte[] value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Double borders and any unlisted style map to 0, the same as Solid. None maps to 5, the
        /// value WriteNullPen uses directly.
        /// </summary>
        private uint BorderStyleToLogPenStyle(BorderStyleEnum borderStyle)
        {
            switch (borderStyle)
            {
                case BorderStyleEnum.None:
                    {
                        return 5;
                    }
                case BorderStyleEnum.Dotted:
                    {
                        return 2;
                    }
                case BorderStyleEnum.Dashed:
                    {
                        return 1;
                    }
                case BorderStyleEnum.Solid:
                    {
                        return 0;
                    }
                case BorderStyleEnum.Double:
                    {
                        return 0;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// The bitmap is copied and saved as BMP into memory. ToArray still works after the
        /// MemoryStream is closed. The first 14 bytes, the BMP file header, are dropped, so the
        /// result begins with the bitmap info header. For example, a 1,078-byte BMP yields 1,064
        /// bytes.
        /// </summary>
        private static byte[] CreateEtpImageBytes(Bitmap bitmap)
        {
            byte[] bmpBytes;
            using (Bitmap image32 = new Bitmap(bitmap))
            using (MemoryStream ms = new MemoryStream())
            {
                image32.Save(ms, ImageFormat.Bmp);
                ms.Position = 0;
                ms.Close();
                bmpBytes = ms.ToArray();
            }

            byte[] etpBytes = new byte[bmpBytes.Length - 14];//14 is the size of the bitmap header that the ETP format doesn't require
            for (int i = 0; i < etpBytes.Length; i++)
            {
                etpBytes[i] = bmpBytes[i + 14];
            }

            return etpBytes;
        }

        private enum EtpTag : int
        {
            EndOfFile = 0,
            MoveTo = 1,
            LineTo = 2,
            Polygon = 3,
            Ellipse = 4,
            Font = 5,
            Text = 6,
            Pen = 7,
            Brush = 8,
            Arc = 9,
            PolylineClosed = 12,
            Image = 15,
            ZippedImage = 16,
            PolylineOpen = 53,
            JobName = 201,
            JobDescription = 202,
            SNumber = 203,
            PageStart = 500,
            PageEnd = 501,
            TrussStart = 510,
            TrussEnd = 511,
            DrawingScale = 1810
        };
                
        /// <summary>
        /// Maps characters at or above 255 to single bytes. Superscript and subscript digits become
        /// the plain digit bytes 48 to 57. Superscript one, two and three are below 255, so
        /// WriteText writes them directly and they need no entry here.
        /// </summary>
        private readonly static Dictionary<char, byte> _nonAsciiCharacterReplacements = new Dictionary<char, byte>()
        {
            { '⁰', 48 },  /* 0s zero */
            { '⁴', 52 },  /* 4s four */
            { '⁵', 53 },  /* 5s five */
            { '⁶', 54 },  /* 6s six */
            { '⁷', 55 },  /* 7s seven */
            { '⁸', 56 },  /* 8s eight */
            { '⁹', 57 },  /* 9s nine */
            { '₀', 48 },  /* 0s zero */
            { '₁', 49 },  /* 1s one */
            { '₂', 50 },  /* 2s two */
            { '₃', 51 },  /* 3s three */
            { '₄', 52 },  /* 4s four */
            { '₅', 53 },  /* 5s five */
            { '₆', 54 },  /* 6s six */
            { '₇', 55 },  /* 7s seven */
            { '₈', 56 },  /* 8s eight */
            { '₉', 57 },  /* 9s nine */
            { '‘', 145 },  /* opening single quotation mark */
            { '’', 146 },  /* closing single quotation mark */
            { '‚', 130 },  /* single low quotation mark */
            { '‛', 39  },  /* single high quotation mark */
            { '“', 147 },  /* opening double quotation mark */
            { '”', 148 },  /* closing double quotation mark */
            { '„', 132 },  /* double low quotation mark */
            { '‟', 34 },  /* double high quotation mark */
            { '‰', 137 },   /* per mille */
            { '′', 39  },  /* prime (single) */
            { '″', 34  },  /* double prime */
            { '€', 128 },  /* euros */
            { '™', 153 },  /* trademarks */
        };

        /// <summary>
        /// The byte written for any character that is neither below 255 nor in the replacement
        /// table.
        /// </summary>
        private readonly static byte _nonAsciiSubstitute = (byte)'?';
        
        
        /// <summary>
        /// Holds the effects of the most recent bookmark. Because it is a single static instance,
        /// its state outlives any one helper and is shared between all of them.
        /// </summary>
        private class EtpBookmarkData
        {
            private readonly static EtpBookmarkData _instance = new EtpBookmarkData();

            /// <summary>
            /// Set only by the job name and job description "lf" bookmarks, to 1 and 2. WriteFont
            /// places it in the strikeout byte of the font record.
            /// </summary>
            private byte? _logfontStrikeoutOverride;
            private EtpTag? _textTagOverride;
            private bool _startTrussWanted;
            private bool _endTrussWanted;
            private bool _renderAsVector;
            private bool _mergeText;

            /// <summary>
            /// The scale fields are cleared by ResetScale and not by Reset, so a scale survives
            /// later bookmarks until WriteScale writes it.
            /// </summary>
            private bool _scaleSupplied;
            private float _sheetFactor;
            private float _worldFactor;

            private readonly byte JobNameStrikeOutValue = 1;
            private readonly byte JobDescriptionStrikeOutValue = 2;


            private EtpBookmarkData()
            {
            }

            public static EtpBookmarkData Instance
            {
                get { return _instance; }
            }

            public byte? StrikeoutOverride
            {
                get { return _logfontStrikeoutOverride; }
            }

            public EtpTag? TextTagOverride
            {
                get { return _textTagOverride; }
            }

            public bool StartTrussWanted
            {
                get { return _startTrussWanted; }
            }

            public bool EndTrussWanted
            {
                get { return _endTrussWanted; }
            }
        
            public bool RenderAsVector
            {
                get { return _renderAsVector; }
            }
        
            public bool ScaleSupplied
            {
                get { return _scaleSupplied; }
            }

            public float SheetFactor
            {
                get { return _sheetFactor; }
            }

            public float WorldFactor
            {
                get { return _worldFactor; }
            }

            public bool MergeText
            {
                get { return _mergeText; }
            }

            /// <summary>
            /// The keyword is the second colon-separated part and is matched without regard to
            /// case. A bookmark that passes the ETP check but has no second part sets nothing. An
            /// unknown keyword logs error code 4 with the whole bookmark.
            /// </summary>
            public void ParseBookmark(string bookmark, Report report)
            {
                Reset();
                if (PageItem.IsBookmarkForEtp(bookmark))
                {
                    var parts = bookmark.Split(':');
                    if (parts.Length <= 1) return;
                
                    switch (parts[1].ToLowerInvariant())
                    {
                        case "jobname":
                            _textTagOverride = EtpTag.JobName;
                            break;
                        case "jobdesc":
                        case "jobdescription":
                            _textTagOverride = EtpTag.JobDescription;
                            break;
                        case "snumber":
                        case "s_number":
                            _textTagOverride = EtpTag.SNumber;
                            break;
                        case "jobnamelf":
                            _logfontStrikeoutOverride = JobNameStrikeOutValue;
                            break;
                        case "jobdesclf":
                        case "jobdescriptionlf":
                            _logfontStrikeoutOverride = JobDescriptionStrikeOutValue;
                            break;
                        case "starttruss":
                            _startTrussWanted = true;
                            break;
                        case "endtruss":
                            _endTrussWanted = true;
                            break;
                        // Any "mergetext" part from index 2 onward sets MergeText and is removed.
                        // Whatever remains after the first two parts is read as a scale. For
                        // example, the parts [p, vectorimage, mergetext, 1/4] become [p,
                        // vectorimage, 1/4], which takes the fractional branch of ProcessScale.
                        case "vectorimage":
                            _renderAsVector = true;
                            if (parts.Length <= 2) return;

                            var bookmarkList = parts.ToList();
                            var mergeTextPart = bookmarkList.FindIndex(2, s => s.Equals("mergetext", StringComparison.InvariantCultureIgnoreCase));
                            if (mergeTextPart != -1)
                            {
                                _mergeText = true;
                                bookmarkList.RemoveAt(mergeTextPart);
                            }

                            if (bookmarkList.Count <= 2) return;

                            ProcessScale(bookmarkList.ToArray(), report);
                            break;
                        // A scale bookmark needs at least a third part. With only two parts, an
                        // error is logged and no scale is set.
                        case "scale":
                            if (parts.Length <= 2)
                            {
                                var scaleErrorMessage = EngineResourceHelper.GetResourceString("EtpRendering_NoScaleWithScaleTag");
                                report?.Log?.LogError(4, scaleErrorMessage);
                            }
                            else
                            {
                                ProcessScale(parts, report);
                            }
                            break;
                        default:
                            var errorString = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("EtpRendering_BadBookmarkFormat"), bookmark);
                            report?.Log?.LogError(4, errorString);
                            break;
                    }
                }
            }
            
            internal void ResetScale()
            {
                _scaleSupplied = false;
                _sheetFactor = 0;
                _worldFactor = 0;
            }

            private void Reset()
            {
                _logfontStrikeoutOverride = null;
                _textTagOverride = null;
                _startTrussWanted = false;
                _endTrussWanted = false;
                _renderAsVector = false;
                _mergeText = false;
            }

            /// <summary>
            /// Three parts are read as a named fraction. Four parts are read as sheet factor 1,
            /// with the fourth part parsed as the world factor. In that case the third part is
            /// ignored, so the parts [p, scale, x, 50] give 1 : 50. Any other count is an error. On
            /// any error the previous scale state is left unchanged.
            /// </summary>
            private void ProcessScale(string[] bookmarkParts, Report report)
            {
                string errorMessage = null;
                double sheetFactor = 0.0;
                double worldFactor = 0.0;

                if (bookmarkParts.Length == 3)
                {
                    // Upper-casing and removing the word SCALE let "1/4 scale" and "1/4" match the
                    // same case.
                    string inString = bookmarkParts[2].ToUpperInvariant().Trim();
                    string trimmedString = inString.Replace("SCALE", "").Trim();

                    // In every pair, sheet factor divided by world factor equals the fraction
                    // divided by 12. For example, 1/4 gives 1 : 48, and 3/32 gives 3 : 384, which
                    // is 0.09375 / 12.
                    switch (trimmedString)
                    {
                        case "3/32":
                            sheetFactor = 3.0;
                            worldFactor = 384.0;
                            break;
                        case "1/8":
                            sheetFactor = 1.0;
                            worldFactor = 96.0;
                            break;
                        case "3/16":
                            sheetFactor = 3.0;
                            worldFactor = 192.0;
                            break;
                        case "1/4":
                            sheetFactor = 1.0;
                            worldFactor = 48.0;
                            break;
                        case "3/8":
                            sheetFactor = 3.0;
                            worldFactor = 96.0;
                            break;
                        case "1/2":
                            sheetFactor = 1.0;
                            worldFactor = 24.0;
                            break;
                        case "3/4":
                            sheetFactor = 3.0;
                            worldFactor = 48.0;
                            break;
                        case "1/1":
                            sheetFactor = 1.0;
                            worldFactor = 12.0;
                            break;
                        case "1.5/1":
                            sheetFactor = 1.5;
                            worldFactor = 12.0;
                            break;
                        case "3/1":
                            sheetFactor = 3.0;
                            worldFactor = 12.0;
                            break;
                        case "6/1":
                            sheetFactor = 6.0;
                            worldFactor = 12.0;
                            break;
                        default:
                            errorMessage = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("EtpRendering_BadFractionalScaleFormat"), bookmarkParts[2]);
                            break;
                    }
                }
                else if (bookmarkParts.Length == 4)
                {
                    sheetFactor = 1.0;

                    // NumberStyles.Any with the invariant culture also accepts signs, thousands
                    // separators and exponents. For example, "1,000" parses as 1000.
                    if (!double.TryParse(bookmarkParts[3], NumberStyles.Any, CultureInfo.InvariantCulture, out worldFactor))
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("EtpRendering_BadScaleValueFormat"), bookmarkParts[3]);
                    }
                }
                else
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("EtpRendering_ScaleDataInTagIncorrectFormat"), bookmarkParts[1]);
                }

                if (errorMessage == null)
                {
                    // Zero, negative and near-zero factors are rejected here, so a stored scale
                    // always has both factors above 0.0001.
                    if (sheetFactor > 0.0001 && worldFactor > 0.0001)
                    {
                        _scaleSupplied = true;
                        _sheetFactor = (float)sheetFactor;
                        _worldFactor = (float)worldFactor;
                    }
                    else
                    {
                        errorMessage = EngineResourceHelper.GetResourceString("EtpRendering_ScaleValuesOutOfRange");
                    }
                }

                if (errorMessage != null && report?.Log != null)
                {
                    report.Log.LogError(4, errorMessage);
                }

            }
        }
        
        /// <summary>
        /// Holds the values of the last font record written, so WriteFont can skip records that
        /// would repeat it.
        /// </summary>
        private struct SavedFontData
        {
            private int _fontHeight;
            private int _baseAngle;
            private int _weight;
            private byte _italic;
            private byte _strikeOut;
            private string _faceName;

            internal SavedFontData(int fontHeight, int baseAngle, int weight, byte italic, byte strikeOut, string faceName)
            {
                this._fontHeight = fontHeight;
                this._baseAngle = baseAngle;
                this._weight = weight;
                this._italic = italic;
                this._strikeOut = strikeOut;
                this._faceName = faceName;
            }

            /// <summary>
            /// The face name is compared as the full string, not as the 32 bytes written. Two names
            /// that differ only after 32 characters still cause a new record.
            /// </summary>
            internal bool DifferentFrom(SavedFontData lastFont)
            {
                return _fontHeight != lastFont._fontHeight ||
                    _baseAngle != lastFont._baseAngle ||
                    _weight != lastFont._weight ||
                    _italic != lastFont._italic ||
                    _strikeOut != lastFont._strikeOut ||
                    _faceName != lastFont._faceName;
            }
        }

        private Report _report;
        private BinaryWriter _writer;
        private bool _inTruss;
        private EtpBookmarkData _etpBookmarkData;
        /// <summary>
        /// Starts as the struct's default value, with zero height and a null face name.
        /// </summary>
        private SavedFontData _lastWrittenFont;

        /// <summary>
        /// The constructor always assigns this field, so this initial value is replaced.
        /// </summary>
        private bool _compressImages = true;
    }
}
