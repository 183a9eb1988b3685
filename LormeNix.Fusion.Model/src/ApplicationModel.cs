using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// Management's application model: who is signed in, the operating company and the system
    /// settings, which the program sets after log-on, and the events that its screens share.
    /// </summary>
    public sealed class ApplicationModel
    {
        public static ApplicationModel Instance { get; } = new ApplicationModel();

        public static User CurrentUser { get; set; }

        public static Business OperatingCompany { get; set; }

        public static SystemSettings SystemSetting { get; set; }

        /// <summary>
        /// Raised when the user asks to sign in as someone else; the program that holds the log-on
        /// handles it.
        /// </summary>
        public static event EventHandler LogonAsDifferentUserRequested;

        public event EventHandler NotificationCountChanged;

        private ApplicationModel()
        {
        }

        public static void RequestLogonAsDifferentUser()
        {
            LogonAsDifferentUserRequested?.Invoke(Instance, EventArgs.Empty);
        }

        public void PublishNotificationCountChangedEvent()
        {
            NotificationCountChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
