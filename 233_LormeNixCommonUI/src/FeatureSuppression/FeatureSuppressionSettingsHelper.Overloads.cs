using System;
using LormeNix.Common.BusinessEntities.FeatureSuppression;

namespace LormeNix.Common.UI.FeatureSuppression
{
    public partial interface IFeatureSuppressionSettingsHelper
    {
        // The form the projects shell's multi family job creation (part 182) calls, with the
        // organisation id's type given.
        bool GetIsSuppressed<TOrganisationId>(TOrganisationId inputOrganisationId, FeatureSuppressionTypes featureSuppressionType, FeatureSuppressionLevel featureSuppressionLevel);
    }

    /// <summary>
    /// The forms of <see cref="GetIsSuppressed(Guid?, FeatureSuppressionTypes, FeatureSuppressionLevel?)"/>
    /// that the projects shell (part 182) calls: with the level named <c>featureSuppressionLevel</c>,
    /// and with the organisation id's type given. Both answer as it does.
    /// </summary>
    public partial class FeatureSuppressionSettingsHelper
    {
        /// <summary>
        /// Whether the feature is suppressed for the organisation (the system's where none is
        /// given), checked up to <paramref name="featureSuppressionLevel"/>.
        /// </summary>
        public bool GetIsSuppressed(Guid? inputOrganisationId, FeatureSuppressionTypes featureSuppressionType, FeatureSuppressionLevel featureSuppressionLevel)
        {
            return GetIsSuppressed(inputOrganisationId, featureSuppressionType, (FeatureSuppressionLevel?)featureSuppressionLevel);
        }

        /// <summary>
        /// As the non-generic form; the organisation id is a <see cref="Guid"/> (or a nullable one),
        /// any other value counts as none.
        /// </summary>
        public bool GetIsSuppressed<TOrganisationId>(TOrganisationId inputOrganisationId, FeatureSuppressionTypes featureSuppressionType, FeatureSuppressionLevel featureSuppressionLevel)
        {
            Guid? organisationId = inputOrganisationId is Guid id ? id : (Guid?)null;
            return GetIsSuppressed(organisationId, featureSuppressionType, featureSuppressionLevel);
        }
    }
}
