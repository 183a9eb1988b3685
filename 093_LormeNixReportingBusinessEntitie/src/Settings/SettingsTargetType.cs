using System.ComponentModel;
using LormeNix.Foundation.Core;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// The reference key for this setting
    /// </summary>
    public enum SettingsTargetType : int
    {
        /// <summary>
        /// Settings saved for a report definition, instance of ReportDefinition class.
        /// </summary>
        [ResourceDescription("ReportDefinition", typeof(Resources))] ReportDefinition,
        /// <summary>
        /// Settings saved for the generated report output, CriOutputReport class.
        /// </summary>
        [ResourceDescription("OutputReport", typeof(Resources))] OutputReport,
        /// <summary>
        /// Settings saved for the generated scheme output, CriOutputScheme class.
        /// </summary>
        [ResourceDescription("OutputScheme", typeof(Resources))] OutputScheme,
        /// <summary>
        /// Settings saved for CriConfiguration.
        /// </summary>
        [ResourceDescription("CriConfiguration", typeof(Resources))] CriConfiguration,
        /// <summary>
        /// Settings saved for SystemConfiguration.
        /// </summary>
        [ResourceDescription("SystemConfiguration", typeof(Resources))] SystemConfiguration,
        /// <summary>
        /// Settings saved for UserConfiguration.
        /// </summary>
        [ResourceDescription("UserConfiguration", typeof(Resources))] UserConfiguration,
        /// <summary>
        /// Settings saved for a user's Management ribbon (its task galleries).
        /// </summary>
        ManagementRibbonSettings
    }
}
