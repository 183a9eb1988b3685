using System;
using System.Windows;

namespace LormeNix.SortEngine.UI.Production
{
    /// <summary>
    /// An activity a sort provider offers for a scheme category (the management sort provider,
    /// part 153, offers creating production and delivery groups): its id and its name.
    /// </summary>
    public class ActivityDisplayInformation
    {
        public ActivityDisplayInformation(Guid activityId)
        {
            ActivityId = activityId;
        }

        public Guid ActivityId { get; }

        public string DisplayName { get; set; }
    }

    /// <summary>
    /// An activity's configuration as a sort provider shows it for a sort: the activity and the
    /// configuration ids (the provider saves the configuration under that id), its name, and the
    /// control that edits it.
    /// </summary>
    public class ActivityConfigDisplayInformation
    {
        public Guid ActivityId { get; set; }

        public Guid ConfigurationId { get; set; }

        public string ConfigDisplayName { get; set; }

        public UIElement UIElement { get; set; }
    }
}
