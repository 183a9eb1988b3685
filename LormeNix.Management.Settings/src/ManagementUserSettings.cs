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
    public class ManagementUserSettings : ApplicationUserSettings
    {
        [XmlElement]
        public bool AutoPopulateDgAlert { get; set; }

        [XmlElement]
        public bool ReportingSyncAlert { get; set; }

        [XmlElement]
        public byte DesignProgramPreference { get; set; }
    }
}
