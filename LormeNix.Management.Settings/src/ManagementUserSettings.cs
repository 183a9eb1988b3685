using System;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Management.Settings
{
    /// <summary>
    /// Management's per-user settings: the common display and search preferences, the alerts the
    /// user keeps on, and which design program the user prefers (a UserDesignProgramPreference).
    /// </summary>
    [Serializable]
    public partial class ManagementUserSettings : ApplicationUserSettings
    {
        // The id is not stored with the settings; it is the repository id they are read back by.
        public ManagementUserSettings()
            : base(ManagementUserSettingsManager.SettingsId)
        {
        }

        [XmlElement]
        public bool AutoPopulateDgAlert { get; set; }

        [XmlElement]
        public bool ReportingSyncAlert { get; set; }

        [XmlElement]
        public byte DesignProgramPreference { get; set; }

        // The settings the admin screens (part 135) keep and copy from user to user.
        [XmlElement]
        public string AdminQuickAccessToolbar { get; set; }

        [XmlElement]
        public Guid? LastOrganizationId { get; set; }

        [XmlElement]
        public bool DisplayAllTransactionStatuses { get; set; }

        [XmlElement]
        public Guid? NewOrderTransactionStatusId { get; set; }

        [XmlElement]
        public Guid? NewProjectCategoryId { get; set; }

        [XmlElement]
        public string ProjectTreeOrderTransactionView { get; set; }

        [XmlElement]
        public bool IsTemplateProviderVisible { get; set; }

        [XmlElement]
        public bool IsUnknownTemplateSelected { get; set; }

        [XmlElement]
        public string AddMaterialCategoryGridFilterString { get; set; }

        [XmlElement]
        public uint AddMaterialControlsVisibility { get; set; }

        [XmlElement]
        public bool AddMaterialAreLengthAreaInputsSortedSetting { get; set; }

        [XmlElement]
        public bool AddMaterialAreSameSizeInputsCombinedSetting { get; set; }

        [XmlElement]
        public bool AddMaterialRoundToStockLengthLinearInputSetting { get; set; }

        [XmlElement]
        public bool AddMaterialRoundToStockLengthQuickEntrySetting { get; set; }

        [XmlElement]
        public bool AddMaterialRoundToStockLengthStandardInputSetting { get; set; }

        [XmlElement]
        public bool AddMaterialUseAlternateLengthCostingLinearInputSetting { get; set; }

        [XmlElement]
        public bool AddMaterialUseAlternateLengthCostingQuickEntrySetting { get; set; }

        [XmlElement]
        public bool AddMaterialUseAlternateLengthCostingStandardInputSetting { get; set; }

        // The dashboard's quick access toolbar (part 028).
        [XmlElement]
        public string DashboardQuickAccessToolbar { get; set; }
    }
}
