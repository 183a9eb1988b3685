using System;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// Which settings record an owner keeps for a target, as the settings of several owners are
    /// listed before they are merged.
    /// </summary>
    public class OwnedSetting
    {
        public OwnedSetting(Guid reportingSettingsId, ReportingSettingsOwnerType ownerType, Guid ownerId)
        {
            ReportingSettingsId = reportingSettingsId;
            OwnerType = ownerType;
            OwnerId = ownerId;
        }

        public Guid ReportingSettingsId { get; }

        public ReportingSettingsOwnerType OwnerType { get; }

        public Guid OwnerId { get; }

        /// <summary>True for an owner that stands for all of its type (the vendor, any operating company or facility).</summary>
        public bool IsGeneric { get; set; }
    }
}
