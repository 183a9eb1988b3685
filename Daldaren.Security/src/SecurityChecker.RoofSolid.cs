// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use.
using System;
using System.Linq;

namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// Whether the licence holds any of the options.
        /// </summary>
        public static bool IsOptionSelected(LicenseCategory[] categories)
        {
            return categories.Any(IsOptionSelected);
        }

        /// <summary>
        /// Whether the licence lets the manufacturer's materials be designed.
        /// </summary>
        public static bool IsManufacturerLicensedForDesign(Guid manufacturerID)
        {
            return IsLicensed(0, manufacturerID.ToString());
        }
    }
}
