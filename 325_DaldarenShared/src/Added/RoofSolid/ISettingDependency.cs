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
    }
}
