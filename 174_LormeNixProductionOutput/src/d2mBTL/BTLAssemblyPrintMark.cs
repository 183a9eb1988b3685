/*
 * Holds the label, mark text and left and right positions of a print mark on an assembly. All four
 * are set by the constructor and can be replaced afterwards through the properties; the class does
 * no computation.
 */
namespace LormeNix.Production.Output.d2mBTL
{
    /// <summary>
    /// Data object for Print Mark processing on an Assembly
    /// </summary>
    public class BTLAssemblyPrintMark
    {
        private string _label;
        private string _markText;
        private double _locationLeft;
        private double _locationRight;

        /// <summary>
        /// Both positions are stored exactly as given; nothing here relates left to right or checks
        /// their order.
        /// </summary>
        public BTLAssemblyPrintMark(string label, string markText, double leftPosition, double rightPosition)
        {
            _label = label;
            _markText = markText;
            _locationLeft = leftPosition;
            _locationRight = rightPosition;
        }

        /// <summary>
        /// ENI or Print string label of Member
        /// </summary>
        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// Kept apart from Label, so the two strings can be set independently.
        /// </summary>
        public string MarkText
        {
            get { return _markText; }
            set { _markText = value; }
        }

        public double LocationLeft
        {
            get { return _locationLeft; }
            set { _locationLeft = value; }
        }

        public double LocationRight
        {
            get { return _locationRight; }
            set { _locationRight = value; }
        }
    }
}
