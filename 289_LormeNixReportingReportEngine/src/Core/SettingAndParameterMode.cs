/*
 * Three modes for settings and parameters: Legacy, Extended and SettingFinal.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum SettingAndParameterMode
    {
        Legacy,
        Extended,
        SettingFinal
    }
}
