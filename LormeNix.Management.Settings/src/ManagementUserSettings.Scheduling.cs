using System;
using System.Xml.Serialization;

namespace LormeNix.Management.Settings
{
    /// <summary>
    /// The settings the scheduling shell (part 183) keeps for the user: its quick access toolbar
    /// and the calendar selected when it was last closed.
    /// </summary>
    public partial class ManagementUserSettings
    {
        [XmlElement]
        public string SchedulingQuickAccessToolbar { get; set; }

        [XmlElement]
        public Guid? LastSelectedCalendarId { get; set; }
    }
}
