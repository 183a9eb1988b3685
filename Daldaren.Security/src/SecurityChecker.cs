// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use. Every check answers from the suite's licensing library, directly or
// through LormeNix.Settings.ApplicationSettings, which asks it.
using System;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Settings;
using LormeNixLicensing;

namespace Daldaren.Security
{
    /// <summary>
    /// The licence state of the running application: its product, its options and the licensed
    /// names that texts show.
    /// </summary>
    public static partial class SecurityChecker
    {
        /// <summary>
        /// Asks the licensing library, without a warning to the user, for a module's licence; true
        /// only when the library grants it.
        /// </summary>
        private static bool IsLicensed(int moduleId, string name)
        {
            int hash = 0;
            return AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(new LicenseArgs(moduleId), name, ref hash) != 0;
        }

        /// <summary>
        /// Whether the licence holds the option.
        /// </summary>
        public static bool IsOptionSelected(LicenseCategory category)
        {
            return IsLicensed((int)category, category.ToString());
        }

        /// <summary>
        /// The licensed product: the one the command line forced (ForceVPApplication), else the
        /// first whose licence the library grants, else Basic.
        /// </summary>
        public static LicensedProduct ProductID
        {
            get
            {
                if (_forcedProduct.HasValue)
                    return _forcedProduct.Value;
                foreach (LicensedProduct product in Enum.GetValues(typeof(LicensedProduct)))
                {
                    if (product != LicensedProduct.Basic && IsLicensed((int)product, product.ToString()))
                        return product;
                }
                return LicensedProduct.Basic;
            }
        }

        /// <summary>
        /// The id of the installed product, from the product information beside the programs.
        /// </summary>
        public static Guid InstalledProductID
        {
            get { return LormeNixProductInformation.Instance.ProductId; }
        }

        /// <summary>
        /// The key under HKEY_LOCAL_MACHINE where the suite's (32-bit) settings are found: a 64-bit
        /// process reads them under Wow6432Node.
        /// </summary>
        public static string RegistryKeyLocation
        {
            get { return Environment.Is64BitProcess ? @"SOFTWARE\Wow6432Node\" : @"SOFTWARE\"; }
        }

        public static bool IsViewerApplication
        {
            get { return ApplicationSettings.IsViewerApplication; }
        }

        public static bool IsMiveLor
        {
            get { return ApplicationSettings.IsMiveLor; }
        }

        public static bool IsSystemTrace
        {
            get { return ApplicationSettings.IsSystemTrace; }
        }

        public static bool IsManagement()
        {
            return ApplicationSettings.IsManagementLicensed;
        }

        public static bool IsSupplier
        {
            get { return ProductID == LicensedProduct.Supply; }
        }

        /// <summary>
        /// Whether the structure edition is licensed (parts 020 and 332 ask).
        /// </summary>
        public static bool IsStructure
        {
            get { return IsLicensed(0, nameof(IsStructure)); }
        }

        public static bool IsNorthAmericaSapphireEngineering
        {
            get { return IsLicensed(0, nameof(IsNorthAmericaSapphireEngineering)); }
        }

        public static bool IsProfessional
        {
            get { return IsLicensed(0, nameof(IsProfessional)); }
        }

        /// <summary>
        /// Whether the licence lets connections show both makers' specifications (dual spec).
        /// </summary>
        public static bool IsLicensedForDualSpec
        {
            get { return IsLicensed(0, nameof(IsLicensedForDualSpec)); }
        }

        /// <summary>
        /// Whether the licence holds the model cloud integration (its settings page shows only then).
        /// </summary>
        public static bool IsLicensedForNimbusIntegration
        {
            get { return IsLicensed(0, nameof(IsLicensedForNimbusIntegration)); }
        }

        public static bool IsFeaturesUnderConsiderationLicensed
        {
            get { return IsLicensed(0, nameof(IsFeaturesUnderConsiderationLicensed)); }
        }

        /// <summary>
        /// Whether the licence holds system trace while the user has it masked (hidden).
        /// </summary>
        public static bool IsSystemTraceMasked
        {
            get { return IsLicensed(0, nameof(IsSystemTraceMasked)); }
        }

        /// <summary>
        /// Whether the licence lets the manufacturer's materials be included.
        /// </summary>
        public static bool IsManufacturerLicensedForInclusion(Guid manufacturerID)
        {
            return IsLicensed(0, manufacturerID.ToString());
        }

        /// <summary>
        /// The brand the licensed product is sold under: Dordatix for its one product, else LormeNix.
        /// </summary>
        public static string LicensedBrandName
        {
            get { return ProductID == LicensedProduct.DordatixCascadeSoftware ? "Dordatix" : "LormeNix"; }
        }

        /// <summary>
        /// The name of the licensed product.
        /// </summary>
        public static string LicensedSecondaryName
        {
            get { return ProductID.ToString(); }
        }

        public static string FullyQualifiedApplicationName
        {
            get { return LicensedBrandName + " " + LicensedSecondaryName; }
        }
    }
}
