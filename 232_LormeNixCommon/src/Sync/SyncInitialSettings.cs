/*
 * Serializable holder for whether timer-based sync is on and the sync interval as text, with a
 * fixed Guid exposed as an identifier.
 */
using System;

namespace LormeNix.Common.Sync
{
    [Serializable]
    public class SyncInitialSettings
    {
        private bool _isTimerBasedSyncOn;
        private string _syncServiceInterval;

        public SyncInitialSettings()
        {
            _isTimerBasedSyncOn = false;
            // The default leaves timer sync off and stores the interval as text; nothing here
            // parses or checks its format.
            _syncServiceInterval = "0:5:0";
        }

        public SyncInitialSettings(string syncServiceInterval, bool isTimerBasedSyncOn)
        {
            _isTimerBasedSyncOn = isTimerBasedSyncOn;
            _syncServiceInterval = syncServiceInterval;
        }

        public bool IsTimerBasedSyncOn
        {
            get
            {
                return _isTimerBasedSyncOn;
            }

            set
            {
                _isTimerBasedSyncOn = value;
            }
        }

        public string SyncServiceInterval
        {
            get
            {
                return _syncServiceInterval;
            }

            set
            {
                _syncServiceInterval = value;
            }
        }


        public static Guid SyncInitialSettingsId
        {
            get
            {
                // A new Guid is built from the same constant on each get, so every call returns an
                // equal value.
                return new Guid("DFF96071-E419-47ff-93AF-42B5A9E9CD63");
            }
        }
    }
}
