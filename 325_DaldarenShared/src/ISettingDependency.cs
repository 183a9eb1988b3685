using System.Collections.Generic;

namespace Daldaren.Shared
{
    /// <summary>
    /// Settings that depend on other settings (schemes, library details); they name them so that
    /// those travel with them.
    /// </summary>
    public interface ISettingDependency
    {
        IEnumerable<SettingDependencyData> GetSettingDependencies();
    }

    /// <summary>
    /// A setting that another depends on.
    /// </summary>
    public class SettingDependencyData
    {
        /// <summary>
        /// The setting (its type's id and its name) and what goes with it (part 318's callers
        /// give nothing).
        /// </summary>
        public SettingDependencyData(System.Guid settingTypeID, string settingName, object data)
        {
            SettingTypeID = settingTypeID;
            SettingName = settingName;
            Data = data;
        }

        public System.Guid SettingTypeID { get; }

        public string SettingName { get; }

        public object Data { get; }
    }
}
