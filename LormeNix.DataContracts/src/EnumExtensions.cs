using System;
using LormeNix.Utilities;

namespace LormeNix.DataContracts
{
    /// <summary>
    /// Extension methods on enumeration values, as the load case type utilities call them.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Whether the value is marked [Obsolete]; the rule is part 236's EnumDataExtractor.IsObsolete.
        /// </summary>
        public static bool IsObsolete(this Enum value)
        {
            return EnumDataExtractor.IsObsolete(value);
        }
    }
}
