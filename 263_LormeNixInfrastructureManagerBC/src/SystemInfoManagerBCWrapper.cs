using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// The system information of <see cref="SysInfoManagerBC"/> on the default data context, as
    /// the screens that save settings with the database version are handed it (parts 156, 182).
    /// </summary>
    public interface ISystemInfoManagerBCWrapper
    {
        SchemaVersion GetSystemDatabaseVersion();
    }

    public class SystemInfoManagerBCWrapper : ISystemInfoManagerBCWrapper
    {
        public SchemaVersion GetSystemDatabaseVersion()
        {
            return SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext).DBVersion;
        }
    }
}
