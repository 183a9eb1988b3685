using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Utility class for managing and working with DigitalThreadCategory enum values.
    /// </summary>
    public static class DigitalThreadEnumUtility
    {
        /// <summary>
        /// Returns a string representation of the DigitalThreadCategory enum value.
        /// </summary>
        /// <param name="category">The DigitalThreadCategory enum value.</param>
        /// <returns>A string representation of the enum value.</returns>
        public static string GetStringValue(this DigitalThreadCategory category)
        {
            // These labels are fixed English text, not localized strings. Values outside the four
            // named cases return an empty string.
            switch (category)
            {
                case DigitalThreadCategory.WallPanel:
                    return "Wall Panel";
                case DigitalThreadCategory.Subassembly:
                    return "Subassembly";
                case DigitalThreadCategory.Part:
                    return "Part";
                case DigitalThreadCategory.None:
                    return "None";
                default:
                    return string.Empty;
            }
        }
    }
}
