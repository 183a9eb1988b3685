using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LormeNix.Reporting.ReportEngine.AzureHelper
{
    /// <summary>
    /// The storage client and the assemblies it needs stand in this helper's folder, apart from
    /// the suite's program folder, which may hold older versions of some of them. Those not yet
    /// loaded at their version or a later one are loaded from here before the storage client is
    /// first used, so that it finds the versions it was built against.
    /// </summary>
    internal static class AzureDependencies
    {
        private static readonly object _lock = new object();
        private static bool _loaded;

        internal static void Load()
        {
            lock (_lock)
            {
                if (_loaded)
                    return;
                _loaded = true;
                string own = typeof(AzureDependencies).Assembly.Location;
                foreach (string file in Directory.GetFiles(Path.GetDirectoryName(own), "*.dll"))
                {
                    if (Path.GetFileName(file).StartsWith("LormeNix.", StringComparison.OrdinalIgnoreCase))
                        continue;
                    AssemblyName name = AssemblyName.GetAssemblyName(file);
                    if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == name.Name && a.GetName().Version >= name.Version))
                        Assembly.LoadFrom(file);
                }
            }
        }
    }
}
