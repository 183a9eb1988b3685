// Stand-in for Actipro's WPF bar code library (ActiproSoftware.BarCode.Wpf), which no registry serves:
// one-dimensional bar codes, whose bars are encoded by the ZXing.Net package (Postnet here).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.BarCode
{
    /// <summary>
    /// How the value is written under the bars.
    /// </summary>
    public enum LinearBarCodeValueDisplayStyle
    {
        None,
        Center
    }

    /// <summary>
    /// A bar code of modules one DIP wide. The value text, when shown, sits under the bars and reaches
    /// ValueIntrusionOffset DIPs up into them.
    /// </summary>
    public abstract class LinearBarCodeSymbology : BarCodeSymbology
    {
        private const double ModuleWidth = 1.0;
        private const double BarHeight = 40.0;
        private const double FontSize = 10.0;

        public LinearBarCodeValueDisplayStyle ValueDisplayStyle { get; set; }

        public int ValueIntrusionOffset { get; set; }

        public bool AreStartStopCharactersVisible { get; set; }

        /// <summary>
        /// The modules from the first bar to the last: true is a bar, false a space.
        /// </summary>
        protected abstract bool[] Encode(string value);

        /// <summary>
        /// The part of the bar height that the bar at a module index fills, from the bottom.
        /// </summary>
        protected virtual double BarHeightFraction(int moduleIndex)
        {
            return 1.0;
        }

        /// <summary>
        /// The text written under the bars.
        /// </summary>
        protected virtual string DisplayText
        {
            get { return Value; }
        }

        protected override Size MeasureContent()
        {
            double width = Encode(Value ?? string.Empty).Length * ModuleWidth;
            FormattedText text = CreateText();
            return new Size(Math.Max(width, text == null ? 0 : text.Width),
                            text == null ? BarHeight : BarHeight + Math.Max(0, text.Height - ValueIntrusionOffset));
        }

        protected override void RenderContent(DrawingContext drawingContext, Rect bounds)
        {
            bool[] modules = Encode(Value ?? string.Empty);
            FormattedText text = CreateText();
            double textHeight = text == null ? 0 : Math.Max(0, text.Height - ValueIntrusionOffset);
            double barHeight = Math.Max(0, bounds.Height - textHeight);
            double moduleWidth = bounds.Width / modules.Length;

            for (int i = 0; i < modules.Length; i++)
            {
                if (modules[i])
                {
                    double height = barHeight * BarHeightFraction(i);
                    drawingContext.DrawRectangle(Foreground, null,
                        new Rect(bounds.X + i * moduleWidth, bounds.Y + barHeight - height, moduleWidth, height));
                }
            }

            if (text != null)
            {
                Point origin = new Point(bounds.X + (bounds.Width - text.Width) / 2.0, bounds.Y + bounds.Height - text.Height);
                drawingContext.DrawRectangle(Background, null, new Rect(origin, new Size(text.Width, text.Height)));
                drawingContext.DrawText(text, origin);
            }
        }

        private FormattedText CreateText()
        {
            if (ValueDisplayStyle == LinearBarCodeValueDisplayStyle.None || string.IsNullOrEmpty(DisplayText))
            {
                return null;
            }

            return new FormattedText(DisplayText, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                     new Typeface("Arial"), FontSize, Foreground, 1.0);
        }

        /// <summary>
        /// Throws unless every character of the value is one of the given characters.
        /// </summary>
        protected static void CheckCharacters(string value, string allowed, string symbologyName)
        {
            foreach (char c in value)
            {
                if (allowed.IndexOf(c) < 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        "The character '{0}' cannot be encoded in {1}.", c, symbologyName));
                }
            }
        }
    }
}
