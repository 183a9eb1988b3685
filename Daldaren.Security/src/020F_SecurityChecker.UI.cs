// Part of Daldaren.Security, which no part of the suite holds; written from its callers (the main
// program, part 020) with only the members they use. Every check answers from the suite's
// licensing library, directly or through LormeNix.Settings.ApplicationSettings, which asks it.
using System;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// The product the command line asks to run as (viewer, supply or MiveLor); null until
        /// ForceVPApplication is called.
        /// </summary>
        private static LicensedProduct? _forcedProduct;

        /// <summary>
        /// Whether the licence lets the program run at all: the program ends at once otherwise.
        /// </summary>
        public static bool IsProductLicensed
        {
            get { return IsLicensed((int)LicenseCategory.CoreProduct, nameof(IsProductLicensed)); }
        }

        /// <summary>
        /// Runs the program as the given enhanced product (the command line's -viewer, -supply or
        /// -mivelor, offered only under a system trace and structure licence): ProductID answers it
        /// from then on, and the viewer product makes this a viewer application.
        /// </summary>
        public static void ForceVPApplication(LicensedProduct product)
        {
            _forcedProduct = product;
            if (product == LicensedProduct.Viewer)
            {
                ApplicationSettings.IsViewerApplication = true;
            }
        }

        /// <summary>
        /// Whether the installed product is the engineer-of-record vertical and its licence is held.
        /// </summary>
        public static bool IsEORVertical
        {
            get { return ApplicationSettings.IsEORVertical; }
        }

        /// <summary>
        /// The product id of the supply product (the one LormeNix.Settings.ApplicationSettings
        /// checks the installed product against).
        /// </summary>
        public static readonly Guid SupplierProductID = new Guid("54A4F58A-A38A-4371-BFC2-8C07AA5C412E");

        /// <summary>
        /// Whether the licence holds the functions that run without a window (headless), such as
        /// the macro recorder.
        /// </summary>
        public static bool IsLicensedForHeadlessFunctionality
        {
            get { return IsLicensed(0, nameof(IsLicensedForHeadlessFunctionality)); }
        }

        /// <summary>
        /// The masked feature that turns the home page off (the same id as part 325's
        /// StructureMaskedFeaturesLender.DisableHomePageGuid).
        /// </summary>
        private static readonly Guid DisableHomePageGuid = new Guid("4039ABE1-6EBC-417E-A037-C3EE9920E978");

        /// <summary>
        /// Whether the home page is turned off: the switch is offered only under a system trace
        /// licence, and it is in force while the user has not masked (hidden) it.
        /// </summary>
        public static bool DisableHomePageFeature
        {
            get
            {
                if (!IsSystemTrace)
                    return false;
                MaskedFeaturesCollectionSettings masked = ProgramSettings.GetProgramSetting<MaskedFeaturesCollectionSettings>();
                return masked == null || !masked.IsFeatureMasked(DisableHomePageGuid);
            }
        }
    }
}
