using System.Drawing;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DrawingPrimitives
{
    // What part 204's wall sets on the texts it draws.
    public partial class TextString
    {
        /// <summary>How the text lines up along its baseline from its location (its Justification).</summary>
        public TextJustificationStyles HorizontalAlignment
        {
            get { return Justification; }
            set { Justification = value; }
        }

        /// <summary>True when the text is turned to read from below or from the right, never upside down.</summary>
        public bool AutoOrient { get; set; }

        /// <summary>Moves the text to the point.</summary>
        public void SetLocation(PointF location)
        {
            Location = location;
        }
    }
}
