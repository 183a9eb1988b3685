/*
 * Holds a user's update-notification preferences as an XML-serializable object that raises change
 * notifications through Notifiable. Each property setter routes through Set, which assigns the
 * field and notifies under the property's name. Interval, date and version properties use custom
 * XML mappings, and SettingsId exposes a fixed Guid shared by all instances.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Core;
using LormeNix.Foundation.Utilities.Xml;

namespace LormeNix.Common.UI.UpdateChecker
{
    public sealed class UpdateNotificationUserSettings : Notifiable
    {
        public UpdateNotificationUserSettings()
        {
        }

        #region Constants.
        private static readonly Guid _settingsId = new Guid("B649C49B-FDCB-4D69-8487-35E0D90F6110");

        public static Guid SettingsId
        {
            get { return _settingsId; }
        }

        #endregion

        #region Properties.

        [XmlElement(Type = typeof(XmlTimeSpan))]
        public TimeSpan CheckerFrequency
        {
            get { return _checkInterval; }
            set { Set(ref _checkInterval, value); }
        }
        private TimeSpan _checkInterval;

        public UpdateActionType TasksToPerform
        {
            get { return _tasksToPerform; }
            set { Set(ref _tasksToPerform, value); }
        }
        private UpdateActionType _tasksToPerform;

        /// <summary>
        /// The "date" data type writes only the date part, so the time of day is lost after a save
        /// and reload.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime NextScheduledCheck
        {
            get { return _nextScheduledCheck; }
            set { Set(ref _nextScheduledCheck, value); }
        }
        /// <summary>
        /// Defaults to the moment the object is constructed.
        /// </summary>
        private DateTime _nextScheduledCheck = DateTime.Now;

        [XmlElement(Type = typeof(XmlSuiteVersion))]
        public SuiteVersion IgnoredUpdate
        {
            get { return _ignoredUpdate; }
            set { Set(ref _ignoredUpdate, value); }
        }
        /// <summary>
        /// Starts at version 0.0.0.0.
        /// </summary>
        private SuiteVersion _ignoredUpdate = new SuiteVersion("0.0.0.0");

        public String DownloadDirectory
        {
            get { return _downloadDirectory; }
            // Null is stored as an empty string, and surrounding whitespace is trimmed.
            set { Set(ref _downloadDirectory, value?.Trim() ?? String.Empty); }
        }
        private String _downloadDirectory = String.Empty;

        #endregion

        /// <summary>
        /// ReferenceEquals boxes value types, so for TimeSpan, DateTime and the enum it is always
        /// false and every assignment notifies. For strings and SuiteVersion, only assigning the
        /// same instance is skipped.
        /// </summary>
        private bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (ReferenceEquals(field, value))
                return false;
            field = value;
            // The name comes from CallerMemberName, so it is the calling property's name, e.g.
            // "DownloadDirectory".
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
