/*
 * Describes a format string set through Initialize, which can be cloned or turned into a regex
 * string.
 */
namespace LormeNix.Foundation.Units
{
    public interface IFormatStringInfo
    {
        void Initialize(string formatString);
        IFormatStringInfo Clone();
        string GetRegexString();
    }
}
