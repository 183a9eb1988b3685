// Stand-in for Actipro's WPF bar code library (ActiproSoftware.BarCode.Wpf), which no registry serves:
// the QR code symbology that the QR code report item (part 123) creates. The matrix comes from the
// ZXing.Net package's QR encoder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ZXing;
using ZXing.QrCode.Internal;

namespace ActiproSoftware.Windows.Controls.BarCode
{
    public enum QrEncodingMode
    {
        Numeric,
        Alphanumeric,
        Binary,
        Kanji
    }

    public enum QrErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }

    /// <summary>
    /// QR code versions 1 to 40 (the size of the matrix).
    /// </summary>
    public enum QrVersion
    {
        Version1, Version2, Version3, Version4, Version5, Version6, Version7, Version8, Version9, Version10,
        Version11, Version12, Version13, Version14, Version15, Version16, Version17, Version18, Version19, Version20,
        Version21, Version22, Version23, Version24, Version25, Version26, Version27, Version28, Version29, Version30,
        Version31, Version32, Version33, Version34, Version35, Version36, Version37, Version38, Version39, Version40
    }

    /// <summary>
    /// A QR code of square cells CellSize DIPs wide. Unset version, mask and mode are chosen by the
    /// encoder; a set mode only admits the characters it can hold.
    /// </summary>
    public class QrCodeSymbology : BarCodeSymbology
    {
        private const string AlphanumericCharacters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ $%*+-./:";

        public int CellSize { get; set; } = 3;

        public bool AllowLowercase { get; set; }

        public QrEncodingMode? EncodingMode { get; set; }

        public QrVersion? Version { get; set; }

        public int? MaskIndex { get; set; }

        public QrErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

        protected override Size MeasureContent()
        {
            int cells = EncodeMatrix().Width;
            return new Size(cells * CellSize, cells * CellSize);
        }

        protected override void RenderContent(DrawingContext drawingContext, Rect bounds)
        {
            ByteMatrix matrix = EncodeMatrix();
            double cell = Math.Min(bounds.Width, bounds.Height) / matrix.Width;
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    if (matrix[x, y] == 1)
                    {
                        drawingContext.DrawRectangle(Foreground, null, new Rect(bounds.X + x * cell, bounds.Y + y * cell, cell, cell));
                    }
                }
            }
        }

        private ByteMatrix EncodeMatrix()
        {
            string value = Value ?? string.Empty;
            if (EncodingMode == QrEncodingMode.Numeric && !value.All(char.IsDigit))
            {
                throw new ArgumentException("Numeric mode holds digits only.");
            }

            if (EncodingMode == QrEncodingMode.Alphanumeric && value.Any(c => AlphanumericCharacters.IndexOf(c) < 0))
            {
                throw new ArgumentException("Alphanumeric mode holds digits, capitals, space and $%*+-./: only.");
            }

            if (!AllowLowercase && EncodingMode != QrEncodingMode.Binary && value.Any(char.IsLower))
            {
                throw new ArgumentException("Lower-case letters are not allowed.");
            }

            var hints = new Dictionary<EncodeHintType, object>();
            if (Version.HasValue)
            {
                hints[EncodeHintType.QR_VERSION] = (int)Version.Value + 1;
            }

            if (MaskIndex.HasValue)
            {
                hints[EncodeHintType.QR_MASK_PATTERN] = MaskIndex.Value;
            }

            if (EncodingMode == QrEncodingMode.Binary)
            {
                hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
            }
            else if (EncodingMode == QrEncodingMode.Kanji)
            {
                hints[EncodeHintType.CHARACTER_SET] = "Shift_JIS";
            }

            ErrorCorrectionLevel[] levels = { ZXing.QrCode.Internal.ErrorCorrectionLevel.L, ZXing.QrCode.Internal.ErrorCorrectionLevel.M,
                                              ZXing.QrCode.Internal.ErrorCorrectionLevel.Q, ZXing.QrCode.Internal.ErrorCorrectionLevel.H };
            return Encoder.encode(value, levels[(int)ErrorCorrectionLevel], hints).Matrix;
        }
    }
}
