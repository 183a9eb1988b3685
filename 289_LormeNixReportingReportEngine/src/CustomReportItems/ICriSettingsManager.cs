using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
    /// <summary>
    /// Describes the external API of a Cri settings manager instance, used by the
    /// designer/UI to interace with server component wind
    /// </summary>
    public interface ICriSettingsManager
    {
        string GetCriDescription();
        List<CriSettingDefinition> GetSettingDefinitions();
        /// <summary>
        /// The keys in settings are expected to match the definitions from GetSettingDefinitions.
        /// </summary>
        void ApplySettings(Dictionary<string,object> settings);
    }
}
