using System.Collections.Generic;

using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.MemberImage;
using LormeNix.Reporting.ReportEngine.Integration;


namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Helper for preparing various objects that are used by the components, typically called
    /// during the setup before the call to RunReport on the gateway.
    /// </summary>
    public static class RuntimeDataHelper
    {
        #region Public Methods

        /// <summary>
        /// Converts the cri settings (XML persisted) into the runtime entities.
        /// </summary>
        public static IEnumerable<RuntimeCriSetting> CreateRuntimeCriSettings(CriSettings criSettings)
        {
            // Null settings give an empty list, never null. The list is presized to the number of
            // settings.
            int runtimeCriSettingCount = criSettings != null ? criSettings.Settings.Count : 0;
            List<RuntimeCriSetting> runtimeCriSettings = new List<RuntimeCriSetting>(runtimeCriSettingCount);

            if (runtimeCriSettingCount > 0)
            {
                foreach (CriSetting setting in criSettings.Settings)
                {
                    runtimeCriSettings.Add(CreateRuntimeCriSetting(setting));
                }
            }

            return runtimeCriSettings;
        }

        /// <summary>
        /// Converts the cri setting (XML persisted) into the runtime entity.
        /// </summary>
        public static RuntimeCriSetting CreateRuntimeCriSetting(CriSetting criSetting)
        {
            RuntimeCriSetting runtimeCriSetting = new RuntimeCriSetting(criSetting.CriName, criSetting.CriType);
            foreach (CriSettingValue csValue in criSetting.SettingValues)
            {
                // Group, name and value are copied as they are for each persisted value.
                RuntimeCriSettingValue runtimeCsV = new RuntimeCriSettingValue(csValue.Group, csValue.Name, csValue.Value);

                // Mergeability and validity.
                runtimeCsV.Invalid = csValue.Invalid;
                // Mergeable values are only copied when the flag is set. Invalid, above, is copied
                // unconditionally.
                if (csValue.IsMergeable)
                {
                    runtimeCsV.IsMergeable = true;
                    runtimeCsV.SetMergeableValues(csValue.MergeableValues);
                }

                runtimeCriSetting.SettingValues.Add(runtimeCsV);
            }
            return runtimeCriSetting;
        }

        /// <summary>
        /// Converts the report setting (XML persisted) into the runtime entity.
        /// </summary>
        public static RuntimeReportSettings CreateRuntimeReportSettings(ReportSettings reportSettings)
        {
            // The runtime entity is built from the XML form of the settings, so reportSettings
            // must not be null.
            return new RuntimeReportSettings(reportSettings.ToXml(true));
        }

        #endregion Public Methods
    }
}
