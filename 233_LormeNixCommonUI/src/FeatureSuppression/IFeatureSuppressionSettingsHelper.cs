using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FeatureSuppression;

namespace LormeNix.Common.UI.FeatureSuppression
{
    /// <summary>
    /// The levels at which a feature can be suppressed, widest first.
    /// </summary>
    public enum FeatureSuppressionLevel
    {
        SystemDefault,
        OperatingCompany,
        Facility,
        User,
        // The levels the admin screens (part 135) name that have none above, appended; then the names they read for levels above.
        Branch,
        EnableReadOnly,
        Group,
        GroupType,
        Hidden,
        Level3,
        OperationsCosts,
        Organization,
        Production,
        Ui,
        Contracting,
        Enabled,
        FacilityLevel,
        Hide,
        Level2,
        MachineSetting,
        Plant,
        Project,
        ViewOnly,
        Web,
        WithWarning,
        // Read by the Management report data provider (part 044), appended.
        ManagementAndRouter
    }

    /// <summary>
    /// Decides which features, views, modules and tree nodes are suppressed, and saves the
    /// suppression of a feature for an owner (see <see cref="FeatureSuppressionSettingsHelper"/>).
    /// </summary>
    public partial interface IFeatureSuppressionSettingsHelper
    {
        void SaveSuppressionValue(FeatureSuppressionTypes suppressionType, FeatureSuppressionLevel suppressionLevel, Guid ownerId, bool isSuppressed);

        string GetStartupShell();

        bool GetIsControlSuppressedAboveLevel(Guid? facilityId, FeatureSuppressionTypes suppressionType, FeatureSuppressionLevel suppressionLevel);

        bool IsViewSuppressed(Guid? facilityId, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures, string viewTypeName, FeatureSuppressionLevel? suppressionLevel);

        bool IsControlSuppressed(Guid? facilityId, FeatureSuppressionTypes suppressionType);

        bool IsModuleSuppressed(Guid? facilityId, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures, string moduleName);

        bool IsTreeNodeSuppressed(Guid? facilityId, FeatureSuppressionTypes suppressionType, FeatureSuppressionLevel? checkUpToSuppressionLevel);

        bool IsGroupTypeSuppressed(Guid? facilityId, Dictionary<string, FeatureSuppressionTypes> suppressibleFeatures, string groupType, FeatureSuppressionLevel? checkUpToSuppressionLevel = null);

        bool FilterBusinessObjectTypes(object filterObject);

        // Read by the projects shell's import (part 182) through the contract: whether the feature
        // is suppressed for the organisation (the system's where none is given), checked up to the
        // given level.
        bool GetIsSuppressed(Guid? inputOrganisationId, FeatureSuppressionTypes featureSuppressionType, FeatureSuppressionLevel? checkUpToSuppressionLevel = null);
    }
}
