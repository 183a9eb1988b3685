// The justifications a label is placed with (written from part 193's callers; no part declares them).
namespace Daldaren.Shared.DisplayProperties
{
    public partial class LabelProperties
    {
        /// <summary>
        /// Which side of its location a label's text lies on, across the text.
        /// </summary>
        public enum HJustification
        {
            Right,
        }

        /// <summary>
        /// Where a label's text lies about its location, up the text.
        /// </summary>
        public enum VJustification
        {
            Center,
        }
    }
}
