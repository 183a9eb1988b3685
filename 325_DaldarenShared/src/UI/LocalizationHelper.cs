using System.Globalization;

namespace Daldaren.Shared.UI
{
    /// <summary>
    /// How the program's windows are laid out for the user's language (part 020's ribbon places its
    /// window buttons by it).
    /// </summary>
    public static class LocalizationHelper
    {
        /// <summary>
        /// Whether forms read from the left (the user's language is not written right to left);
        /// false for a right-to-left language, whose forms are mirrored.
        /// </summary>
        public static bool IsLeftAlignedForm()
        {
            return !CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
        }
    }
}
