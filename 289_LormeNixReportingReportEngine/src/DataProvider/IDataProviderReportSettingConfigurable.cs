using System.Windows;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    /// <summary>
    /// The addition of configuration allows extra information to be specified external to the DataProvider supporting the DataProviderSetting type.  An example here is 
    /// LaborColumn who has the concept of a LaborSource.
    /// </summary>
    public interface IDataProviderReportSettingConfigurable : IDataProviderReportSetting {
        /// <summary>
        /// Configuration is a separate string from the value; every overload here takes it first so
        /// the same setting type can behave per configuration.
        /// </summary>
        string EditConfiguration(Window ownerWindow, string currentConfiguration);
        string EditSetting(Window ownerWindow, string configuration, string value);

        /// <summary>
        /// Same contract as the base LookUp, with the configuration string scoping which values the
        /// key resolves against.
        /// </summary>
        object LookUp(string configuration, string value, object key);
    }
}
