using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Rich text of the reports: a text that is FlowDocument XAML becomes a document, which is
    /// measured and drawn by WPF's document paginator.
    /// </summary>
    public static class FlowDocumentHelper
    {
        public static bool TryGetFlowDocument(string text, out FlowDocument document)
        {
            document = null;
            if (string.IsNullOrWhiteSpace(text) || !text.TrimStart().StartsWith("<FlowDocument", StringComparison.Ordinal))
                return false;
            try
            {
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                    document = XamlReader.Load(stream) as FlowDocument;
            }
            catch (XamlParseException)
            {
                document = null;
            }
            return document != null;
        }

        /// <summary>The size the document takes at the given width and height (NaN for no limit).</summary>
        public static Size CalculateExtents(FlowDocument document, double maxWidth, double maxHeight)
        {
            document.PageWidth = double.IsNaN(maxWidth) ? 100000 : maxWidth;
            document.PageHeight = double.IsNaN(maxHeight) ? double.NaN : maxHeight;
            document.PagePadding = new Thickness(0);
            var paginator = ((IDocumentPaginatorSource)document).DocumentPaginator;
            paginator.ComputePageCount();
            Rect bounds = Rect.Empty;
            for (int i = 0; i < paginator.PageCount; i++)
            {
                var page = paginator.GetPage(i);
                Rect content = VisualTreeHelper.GetDescendantBounds(page.Visual);
                if (!content.IsEmpty)
                    bounds.Union(new Rect(content.X, content.Y + (bounds.IsEmpty ? 0 : bounds.Bottom), content.Width, content.Height));
            }
            return bounds.IsEmpty ? new Size(0, 0) : new Size(bounds.Right, bounds.Bottom);
        }

        public static void RenderFlowDocument(DrawingContext dc, FlowDocument document, double width, double height)
        {
            document.PageWidth = width;
            document.PageHeight = height;
            document.PagePadding = new Thickness(0);
            var paginator = ((IDocumentPaginatorSource)document).DocumentPaginator;
            var page = paginator.GetPage(0);
            dc.DrawRectangle(new VisualBrush(page.Visual) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Top }, null, new Rect(0, 0, width, height));
        }

        /// <summary>Draws the blocks from startIndex to endIndex (inclusive; -1 for the last) at the width.</summary>
        public static Drawing RenderFlowDocumentPart(FlowDocument document, double maxWidth, int startIndex, int endIndex)
        {
            var blocks = document.Blocks.ToList();
            int last = endIndex < 0 || endIndex >= blocks.Count ? blocks.Count - 1 : endIndex;
            var part = new FlowDocument { FontFamily = document.FontFamily, FontSize = document.FontSize, Foreground = document.Foreground };
            for (int i = Math.Max(0, startIndex); i <= last; i++)
            {
                document.Blocks.Remove(blocks[i]);
                part.Blocks.Add(blocks[i]);
            }
            Size size = CalculateExtents(part, maxWidth, double.NaN);
            var group = new DrawingGroup();
            using (DrawingContext dc = group.Open())
                RenderFlowDocument(dc, part, maxWidth, Math.Max(1, size.Height));
            return group;
        }

        /// <summary>Whether the text is written as FlowDocument XAML (its validity aside).</summary>
        public static bool IsPossibleFlowDocument(string text)
        {
            return !string.IsNullOrWhiteSpace(text) && text.TrimStart().StartsWith("<FlowDocument", StringComparison.Ordinal);
        }

        /// <summary>Whether the text is FlowDocument XAML whose content a report can draw; the result says what is wrong where not.</summary>
        public static bool IsValidDocument(string text, out FlowDocumentResult result)
        {
            result = new FlowDocumentResult();
            FlowDocument document;
            try
            {
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text ?? string.Empty)))
                    document = XamlReader.Load(stream) as FlowDocument;
            }
            catch (Exception exception) when (exception is XamlParseException || exception is System.Xml.XmlException)
            {
                result.Add(FlowDocumentResult.FlowDocumentStatus.InvalidXaml, exception.Message);
                return false;
            }
            if (document == null)
            {
                result.Add(FlowDocumentResult.FlowDocumentStatus.InvalidXaml, "The text is not a FlowDocument.");
                return false;
            }
            CheckContent(document, result);
            return result.Status == FlowDocumentResult.FlowDocumentStatus.ValidFlowDocument;
        }

        /// <summary>A document of one paragraph for each line of the plain text.</summary>
        public static FlowDocument PlainTextToFlowDocument(string text)
        {
            var document = new FlowDocument();
            foreach (string line in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
                document.Blocks.Add(new Paragraph(new Run(line)));
            return document;
        }

        /// <summary>The document as FlowDocument XAML.</summary>
        public static string SaveFlowDocument(FlowDocument document)
        {
            return XamlWriter.Save(document);
        }

        /// <summary>The plain text of the document; the result says what of its content a report cannot draw.</summary>
        public static string GetDocumentText(FlowDocument document, out FlowDocumentResult result)
        {
            result = new FlowDocumentResult();
            CheckContent(document, result);
            return new TextRange(document.ContentStart, document.ContentEnd).Text;
        }

        private static void CheckContent(FlowDocument document, FlowDocumentResult result)
        {
            foreach (object element in LogicalTreeHelper.GetChildren(document).OfType<object>().SelectMany(Descendants))
            {
                if (element is BlockUIContainer || element is InlineUIContainer)
                    result.Add(FlowDocumentResult.FlowDocumentStatus.UiContainer, element.GetType().Name);
                else if (element is Figure || element is Floater)
                    result.Add(FlowDocumentResult.FlowDocumentStatus.Unsupported, element.GetType().Name);
            }
        }

        private static IEnumerable<object> Descendants(object element)
        {
            yield return element;
            if (element is DependencyObject parent)
            {
                foreach (object child in LogicalTreeHelper.GetChildren(parent).OfType<object>().SelectMany(Descendants))
                    yield return child;
            }
        }

        /// <summary>What a check of FlowDocument XAML found: the kinds of fault and a message for each.</summary>
        public class FlowDocumentResult
        {
            [Flags]
            public enum FlowDocumentStatus
            {
                ValidFlowDocument = 0,
                InvalidXaml = 1,
                UiContainer = 2,
                Unsupported = 4,
            }

            public FlowDocumentStatus Status { get; private set; }

            public IList<string> ErrorMessages { get; } = new List<string>();

            internal void Add(FlowDocumentStatus status, string message)
            {
                Status |= status;
                ErrorMessages.Add(message);
            }
        }

        public static bool ContainsJustifiedText(FlowDocument document)
        {
            return document != null && (document.TextAlignment == TextAlignment.Justify
                || document.Blocks.Any(block => block.TextAlignment == TextAlignment.Justify));
        }
    }
}
