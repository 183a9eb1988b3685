/*
 * Represents one highlighted span of a PageText. The constructor captures the span's text, callers
 * may later assign a bounding rectangle, and a static property holds a single selected highlight
 * shared by every instance.
 */
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public class PageTextHighlight
    {
        /// <summary>
        /// Static, so only one highlight is selected at a time across all pages.
        /// </summary>
        private static PageTextHighlight _selectedTextHighlight;

        private PageText _pageText;
        private string _text;

        private int _offset;
        private int _length;

        /// <summary>
        /// Stays null until a caller assigns it.
        /// </summary>
        private Rect? _bounds;

        public PageTextHighlight(PageText pageText, int offset, int length)
        {
            _pageText = pageText;
            _offset = offset;
            _length = length;
            // Taken once, so later changes to pageText.Text do not update it; Substring throws
            // when offset plus length exceeds the text length, e.g. offset 5 and length 10 on an
            // 8-character string.
            _text = pageText.Text.Substring(_offset, _length);
        }

        public string Text
        {
            get { return _text; }
        }

        public int Offset
        {
            get { return _offset; }
        }

        public int Length
        {
            get { return _length; }
        }

        public Rect? Bounds 
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        public static PageTextHighlight SelectedTextHighlight
        {
            get { return _selectedTextHighlight; }
            set
            {
                if (_selectedTextHighlight != value)
                {
                    _selectedTextHighlight = value;
                }
            }
        }
    }
}
