/*
 * Describes a fixed set of maskable features, each identified by a Guid: its localized name, its
 * yes/no option labels, its sort position, its default mask state, whether a change needs a
 * restart, and which features get registered under the current license. One feature, the
 * experimental building-envelope one, is tied to the features-under-consideration feature: it is
 * browsable only through that feature, masked by default, needs no restart, and its effective mask
 * state in IsFeatureMasked also depends on that feature's setting and license. The command-line
 * check and the stored MaskedFeaturesCollectionSettings are the only inputs outside
 * SecurityChecker and the Guids themselves.
 */
using System;
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using System.Linq;
using Daldaren.Security;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;

namespace Daldaren.ServiceManager
{
    public class StructureMaskedFeaturesLender : MaskedFeaturesLender
    {
        // MASKED FEATURES ----
        // These can be masked but can be enabled.
        public static Guid SystemTraceGuid = new Guid("02FC0D64-CA98-4FD1-BFCC-AB8A15985C97");

        /// <summary>
        /// Feature identifiers compared by value throughout this class; a Guid not in this list
        /// gets an empty name and sort hint 100.
        /// </summary>
        public static Guid HideFeaturesUnderConsiderationGuid = new Guid("5140219F-415E-4281-97F6-6638F09EBCB2");
        public static Guid DisableEngineeringReviewGuid = new Guid("2C24BD6F-D23C-4A73-AD82-3C2063C89DA0");
        public static Guid ShowInvalidationInformation = new Guid("9EFC83A7-28F6-4540-B494-03E8886C89A5");
        public static Guid NewJobUsesIntegration = new Guid("6F7C537E-0691-4B7C-880B-1F5F9F86694C");
        public static Guid HideSlopedStepFeatureGuid = new Guid("23DF5348-2228-45A4-822E-B93D007415E7");
        public static Guid DisableHomePageGuid = new Guid("4039ABE1-6EBC-417E-A037-C3EE9920E978");
        public static Guid ExperimentalBuildingEnvelopeGenerationMaskedGuid = new Guid("28D8238C-A17C-4479-9B6F-2D9455A77D65");

        /// <summary>
        /// Only the experimental feature paired with features-under-consideration depends on the
        /// other feature's mask state; it is browsable exactly when that feature is masked. Every
        /// other pairing is browsable.
        /// </summary>
        public override bool IsFeatureBrowsableConsideringFeatureMasked(Guid featureId, Guid featureConsiderID, bool featureConsiderMasked)
        {
            if (featureId == ExperimentalBuildingEnvelopeGenerationMaskedGuid && featureConsiderID == HideFeaturesUnderConsiderationGuid)
            {
                return featureConsiderMasked;
            }

            return true;
        }

        /// <summary>
        /// Returns the localized name for each known Guid. Any other Guid, including Guid.Empty,
        /// falls through to the empty string.
        /// </summary>
        public override string GetFeatureName(Guid featureId)
        {
            if (featureId.Equals(SystemTraceGuid))
            {
                return Strings.Text(Strings.ID.MaskFeature_SystemTrace);
            }

            if (featureId.Equals(HideFeaturesUnderConsiderationGuid))
            {
                return Strings.Text(Strings.ID.MaskFeature_HideFeaturesUnderConsideration);
            }

            if (featureId.Equals(DisableEngineeringReviewGuid))
            {
                return Strings.Text(Strings.ID.MaskFeature_DisableEngineeringReview);
            }

            if (featureId.Equals(ShowInvalidationInformation))
            {
                return Strings.Text(Strings.ID.MaskFeature_ShowInvalidationInformation);
            }

            if (featureId.Equals(NewJobUsesIntegration))
            {
                return Strings.Text(Strings.ID.NewJobUsesIntegration_Name);
            }

            if (featureId.Equals(HideSlopedStepFeatureGuid))
            {
                return Strings.Text(Strings.ID.MaskFeature_HideSlopedStepFeature);
            }

            if (featureId.Equals(DisableHomePageGuid))
            {
                return Strings.Text(Strings.ID.MaskFeature_DisableHomePage);
            }

            if (featureId.Equals(ExperimentalBuildingEnvelopeGenerationMaskedGuid))
            {
                return Strings.Text(Strings.ID.HideExperimentalProductsName);
            }

            // An empty name will indicate that feature is not visible
            return String.Empty;
        }

        /// <summary>
        /// Only the integration feature has its own yes/no labels; every other feature uses the
        /// Display/Hide pair.
        /// </summary>
        public override void GetFeatureSelectionDisplayNames(Guid featureId, out string yesOption, out string noOption)
        {
            if (featureId.Equals(NewJobUsesIntegration))
            {
                yesOption = Strings.Text(Strings.ID.NewJobIntegration_Yes);
                noOption = Strings.Text(Strings.ID.NewJobIntegration_No);
            }
            else
            {
                yesOption = Strings.Text(Strings.ID.Display);
                noOption = Strings.Text(Strings.ID.Hide);
            }
        }

        /// <summary>
        /// The experimental feature is always masked by default; all other features defer to the
        /// base class.
        /// </summary>
        public override bool IsFeatureMaskedByDefault(Guid featureId)
        {
            if (featureId.Equals(ExperimentalBuildingEnvelopeGenerationMaskedGuid))
            {
                return true;
            }

            return base.IsFeatureMaskedByDefault(featureId);
        }

        /// <summary>
        /// Guid.Empty means no dependency; only the experimental feature depends on
        /// features-under-consideration, which matches the pairing checked in
        /// IsFeatureBrowsableConsideringFeatureMasked.
        /// </summary>
        public override Guid GetFeatureBrowsableDependancy(Guid featureId)
        {
            if (featureId.Equals(ExperimentalBuildingEnvelopeGenerationMaskedGuid))
            {
                return HideFeaturesUnderConsiderationGuid;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Known features sort in steps of five from 0 to 35, with the experimental feature placed
        /// at 10, right after features-under-consideration at 5; anything else sorts at 100.
        /// </summary>
        public override int GetFeatureDisplaySortHint(Guid featureId)
        {
            if (featureId == SystemTraceGuid)
            {
                return 0;
            }

            if (featureId == HideFeaturesUnderConsiderationGuid)
            {
                return 5;
            }

            if (featureId == ExperimentalBuildingEnvelopeGenerationMaskedGuid)
            {
                return 10;
            }

            if (featureId == DisableEngineeringReviewGuid)
            {
                return 15;
            }

            if (featureId == ShowInvalidationInformation)
            {
                return 20;
            }

            if (featureId == NewJobUsesIntegration)
            {
                return 25;
            }

            if (featureId == HideSlopedStepFeatureGuid)
            {
                return 30;
            }

            if (featureId == DisableHomePageGuid)
            {
                return 35;
            }

            // Place all other options after those in a priority order
            return 100;
        }

        /// <summary>
        /// Returns true when any command-line argument, lowercased, equals one of four localized
        /// option strings. The first match ends the scan.
        /// </summary>
        public static bool DoesCommandLineOverrideNewJobStyle()
        {
            // The argument list also includes the program path as its first element, so that
            // element is compared too.
            string[] args = System.Environment.GetCommandLineArgs();
            foreach (string arg in args)
            {
                // Look for switches to use components, frame, or connectors from the command line input
                string lowerCaseArg = arg.ToLower();

                if (lowerCaseArg.Equals(Strings.Text(Strings.ID.Option_OpenConnections)) || lowerCaseArg.Equals(Strings.Text(Strings.ID.Option_OpenConnections2)))
                {
                    // -OpenConnections found!
                    // Since command-line arguments only apply for the current execution, we don't need to do anything special to revert later
                    return true;
                }
                else if (lowerCaseArg.Equals(Strings.Text(Strings.ID.Option_OpenSoftware)) || lowerCaseArg.Equals(Strings.Text(Strings.ID.Option_OpenSoftware2)))
                {
                    // -OpenSoftware found!
                    // Since command-line arguments only apply for the current execution, we don't need to do anything special to revert later
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Iterator: the license and command-line checks run again each time the sequence is
        /// enumerated, not once when it is created. Features come out in the order of the checks
        /// below, and each Guid is yielded at most once per pass.
        /// </summary>
        public override IEnumerable<Guid> GetLicensedFeaturesToRegister()
        {
            // A masked system trace still registers the trace and invalidation features, but the
            // two trace-only features further down need IsSystemTrace itself.
            if (SecurityChecker.IsSystemTrace || SecurityChecker.IsSystemTraceMasked)
            {
                yield return SystemTraceGuid;
                yield return ShowInvalidationInformation;
            }

            //Features Under Consideration
            if (SecurityChecker.IsFeaturesUnderConsiderationLicensed)
            {
                yield return HideFeaturesUnderConsiderationGuid;
            }

            //Tenant Integration
            if (LormeNix.Settings.ApplicationSettings.ApplicationSupportsTrussIntegration && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Structure) && !DoesCommandLineOverrideNewJobStyle())
            {
                // Registered only when integration is supported, the current configuration is
                // Structure, and no command-line switch overrides the new-job style.
                yield return NewJobUsesIntegration;
            }
            //Professional
            if (SecurityChecker.IsProfessional)
            {
                yield return DisableEngineeringReviewGuid;
            }

            if (SecurityChecker.IsSystemTrace)
            {
                yield return HideSlopedStepFeatureGuid;
            }

            if (SecurityChecker.IsSystemTrace)
            {
                yield return DisableHomePageGuid;
            }

            if (SecurityChecker.IsFeaturesUnderConsiderationLicensed)
            {
                yield return ExperimentalBuildingEnvelopeGenerationMaskedGuid;
            }
        }

        /// <summary>
        /// Every change needs an application restart except a change to the experimental feature.
        /// </summary>
        public override bool DoesUpdateRequireApplicationRestart(Guid featureId)
        {
            if (featureId.Equals(ExperimentalBuildingEnvelopeGenerationMaskedGuid))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the stored masked-feature settings and returns the effective mask state, which for
        /// the experimental feature also takes its license and the features-under-consideration
        /// setting into account.
        /// </summary>
        public static bool IsFeatureMasked(Guid featureId)
        {
            MaskedFeaturesCollectionSettings maskedFeaturesSettings = ProgramSettings.GetProgramSetting(typeof(MaskedFeaturesCollectionSettings)) as MaskedFeaturesCollectionSettings;

            bool isMasked = maskedFeaturesSettings.IsFeatureMasked(featureId);

            // Handle special cases:
            if (featureId == StructureMaskedFeaturesLender.ExperimentalBuildingEnvelopeGenerationMaskedGuid)
            {
                // This works a little differently, if the "Hide Experimental Products" feature is displayed, we need to check "Features Under Consideration" feature
                // to determine if it is really masked. This behavior is required in version 9.0.2
                if (SecurityChecker.IsFeaturesUnderConsiderationLicensed)
                {
                    // Example, when licensed: the experimental setting is unmasked (false) and
                    // features-under-consideration is masked (true), so false OR NOT true stays
                    // false. If features-under-consideration is unmasked, the result becomes true.
                    isMasked |= !maskedFeaturesSettings.IsFeatureMasked(StructureMaskedFeaturesLender.HideFeaturesUnderConsiderationGuid);
                }
                else
                {
                    isMasked = true; // If not licensed, then it must be masked. Later we can just remove this option from the UI. The "masked" term is getting kinda of overloaded here.
                }
            }

            // For every other feature this is the stored setting unchanged.
            return isMasked;
        }
    }
}
