using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Controls.Converters;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The reporting controls (part 022): arithmetic in a binding's converter, symbol insertion in a text field.</summary>
    public class ReportingControlsTests
    {
        [Fact]
        public void DoubleExpConverter_EvaluatesExpressionOfBoundValue_ClampedByMaxValue_NonNumberAsZero()
        {
            var converter = new DoubleExpConverter();
            Assert.Equal(25.0, converter.Convert(10.0, typeof(double), "$0*2+5", CultureInfo.InvariantCulture));

            converter.MaxValue = 20;
            Assert.Equal(20.0, converter.Convert(10.0, typeof(double), "$0*2+5", CultureInfo.InvariantCulture));
            Assert.Equal(5.0, converter.Convert("abc", typeof(double), "$0*2+5", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void DoubleExpConverter_RulesOfExpressionsBoundsAndTargetTypes()
        {
            var converter = new DoubleExpConverter { MinValue = 5 };

            // Left to right, no precedence: (1 + 2) * 3; a minus after an operator negates the value.
            Assert.Equal(9.0, converter.Convert(1, typeof(double), "$0 + 2 * 3", CultureInfo.InvariantCulture));
            Assert.Equal(7.0, converter.Convert(4, typeof(double), "$0 - -3", CultureInfo.InvariantCulture));
            // Below MinValue gives MinValue; a MaxValue not above MinValue is ignored.
            converter.MaxValue = 3;
            Assert.True(double.IsNaN(converter.MaxValue));
            Assert.Equal(5.0, converter.Convert(1, typeof(double), "$0", CultureInfo.InvariantCulture));

            // Two values with no operator between them: the binding is left as it is.
            Assert.Same(Binding.DoNothing, converter.Convert(1, typeof(double), "$0 2", CultureInfo.InvariantCulture));
            // A length target gets a length; a target type it cannot give gets null.
            Assert.Equal(12.0, ((GridLength)converter.Convert(6, typeof(GridLength), "$0*2", CultureInfo.InvariantCulture)).Value);
            Assert.Null(converter.Convert(6, typeof(string), "$0*2", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void DoubleExpConverter_ReadsDecimalWithFraction_UnderCommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(3.0, new DoubleExpConverter().Convert(1.5m, typeof(double), "$0*2", CultureInfo.InvariantCulture));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SelectValueConverter_DefaultEntryServesNullAndTakesNoIndex()
        {
            var converter = new SelectValueConverter();
            Assert.Equal("None", converter.Convert(null, typeof(string), "None|Off;On", CultureInfo.InvariantCulture));
            Assert.Equal("Off", converter.Convert(false, typeof(string), "None|Off;On", CultureInfo.InvariantCulture));
            Assert.Equal("On", converter.Convert(true, typeof(string), "None|Off;On", CultureInfo.InvariantCulture));
        }

        public class Attachment
        {
            public string Path { get; set; }
        }

        [Fact]
        public void TextInputFieldHelper_InsertsSymbol_WhenStoredSelectionRunsPastShortenedField()
        {
            var attachment = new Attachment { Path = "report.pdf" };
            var field = new TextInputFieldHelper(attachment, "Path", TextInsertionMode.InsertAtCursorAndAdvance);
            field.SelectionStart = 2;
            field.SelectionLength = 8;
            attachment.Path = "re";

            field.InsertSymbolCommand.Execute("{Date}");

            Assert.Equal("re{Date}", attachment.Path);
            Assert.Equal(8, field.SelectionStart);
        }
    }
}
