using System.Collections.Generic;
using System.Globalization;
using LormeNix.DataManager.Scheduling;
using LormeNix.Infrastructure.Helpers.Telemetry;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Usage events of the Data Manager's database actions.
    /// </summary>
    public static class TelemetryHelper
    {
        public enum DatabaseActionType
        {
            Install,
            New,
            Backup,
            LiteBackup,
            Copy,
            Restore,
            Upgrade,
            Reset,
            SupportsDatasets,
            ScheduledBackup,
            ScheduledDefrag,
        }

        /// <summary>
        /// Tracks one action, whether it came from the command line and, for a defrag, its kind.
        /// </summary>
        public static void TrackDatabaseEvent(DatabaseActionType actionType, bool isCommandLine = true, DefragTypes? defragType = null)
        {
            var properties = new Dictionary<string, string>
                             {
                                 { "IsCommandLine", isCommandLine.ToString(CultureInfo.InvariantCulture) },
                             };
            if (defragType != null)
            {
                properties["DefragType"] = defragType.ToString();
            }
            LormeNixTelemetry.Instance.TrackEvent(LormeNixTelemetry.Category.General, actionType.ToString(), properties);
        }
    }
}
