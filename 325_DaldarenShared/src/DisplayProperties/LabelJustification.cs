namespace Daldaren.Shared.DisplayProperties
{
    public partial class LabelProperties
    {
        /// <summary>
        /// Where a label's text sits across its location, left to right.
        /// </summary>
        public enum HJustification
        {
            Left,
            Center,
            Right,
        }

        /// <summary>
        /// Where a label's text sits across its location, top to bottom; None leaves it as it is
        /// (Center: part 193's labels).
        /// </summary>
        public enum VJustification
        {
            None,
            Top,
            Center,
            Baseline,
            Bottom,
        }
    }

    /// <summary>
    /// The settings of a label read without its entity.
    /// </summary>
    public interface ILabelProperties
    {
        string Text { get; }

        /// <summary>Whether the label is locked where it stands (part 204's components take it over).</summary>
        bool LockedFlag { get; }
    }
}
