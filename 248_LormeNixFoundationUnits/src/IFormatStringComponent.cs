using System.Text;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// One piece of a parsed format string. It can write itself back out or produce a regex
    /// fragment for parsing input.
    /// </summary>
    public interface IFormatStringComponent
    {
        /// <summary>
        /// Optional components produce regex that matches even when the piece is absent from the
        /// input.
        /// </summary>
        bool IsOptional { get; set; }
        /// <summary>
        /// Skips any decimal precision format strings, (i.e. .00).
        /// </summary>
        bool Skip { get; }
        string ToRegexString();
        /// <summary>
        /// Lets the caller make the fragment optional for one call without changing IsOptional.
        /// </summary>
        string ToRegexString(bool treatAsOptional);
        void WriteTo(StringBuilder sb);
        IFormatStringComponent Clone();
    }
}
