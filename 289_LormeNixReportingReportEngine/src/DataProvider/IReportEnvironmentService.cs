using System;
using System.Collections;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    /// <summary>
    /// Provides a mechanism for the DataProvider to communicate back up to the MTPSE.
    /// </summary>
    public interface IReportEnvironmentService {
        /// <summary>
        /// OutputUnitsSet and OutputLanguage are the units and language the output is produced in,
        /// which may differ from the provider's native units set.
        /// </summary>
        UnitsSet OutputUnitsSet { get; }
        Language OutputLanguage { get; }
        int ReportParametersCount { get; }
        IList AvailableReportParameterNames { get; }
        /// <summary>
        /// Accessor for the named parameter's value in order to make it available to the customization. 
        /// Custom reporting uses it to access XREP properties.
        /// </summary>
        /// <param name="name">Name of the named report setting or parameter.</param>
        /// <returns>A System.Object holding the value of the named report setting or parameter.</returns>
        Object GetParameterValue(String name);
        /// <summary>
        /// Accessor for the value of the named report parameter as a String.
        /// </summary>
        /// <param name="name">Name of the named report setting or parameter.</param>
        String GetParameterValueAsString(String name);
        /// <summary>
        /// Accessor for the value of the named report parameter as a particular .NET Type.
        /// </summary>
        /// <typeparam name="T">The requested conversion type.</typeparam>
        /// <param name="name">Name of the named report setting or parameter.</param>
        T GetParameterValueAsType<T>(String name);
        /// <summary>
        /// Accessor for the value of the named report parameter as a particular .NET Type, with a default value if there is a problem with the conversion.
        /// </summary>
        /// <typeparam name="T">The requested conversion type.</typeparam>
        /// <param name="name">Name of the named report setting or parameter.</param>
        /// <param name="defaultValue">Default value of type T to be returned if conversion fails.</param>
        T GetParameterValueAsType<T>(String name, T defaultValue);

        /// <summary>
        /// Settings and parameters are separate namespaces: each has its own count, names list and
        /// accessors, so a name valid for one may be missing from the other.
        /// </summary>
        int ReportSettingsCount { get; }
        IList AvailableReportSettingNames { get; }
        /// <summary>
        /// Accessor for the setting value of the named report setting or parameter as an Object.  
        /// </summary>
        /// <param name="name">Name of the named report setting or parameter.</param>
        Object GetSettingValue(String name);
        /// <summary>
        /// Accessor for the value of the named report setting or parameter as a String.
        /// </summary>
        /// <param name="name">Name of the named report setting or parameter.</param>
        String GetSettingValueAsString(String name);
        /// <summary>
        /// Accessor for the value of the named report parameter as a particular .NET Type.
        /// </summary>
        /// <typeparam name="T">The requested conversion type.</typeparam>
        /// <param name="name">Name of the named report setting or parameter.</param>
        T GetSettingValueAsType<T>(String name);
        /// <summary>
        /// Accessor for the value of the named report parameter as a particular .NET Type, with a default value if there is a problem with the conversion.
        /// </summary>
        /// <typeparam name="T">The requested conversion type.</typeparam>
        /// <param name="name">Name of the named report setting or parameter.</param>
        /// <param name="defaultValue">Default value of type T to be returned if conversion fails.</param>
        T GetSettingValueAsType<T>(String name, T defaultValue);
    }
}
