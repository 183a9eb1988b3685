using LormeNix.Foundation.PluginsAPI;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.TrussBase;
using System.Linq;

namespace Daldaren.Entity.AutoDimension
{
    // The truss base's contract, which the frame dimension plug-in takes (not the entity's ITruss of Daldaren.Entity).
    using ITruss = LormeNix.TrussBase.ITruss;

    /// <summary>
    /// Loads the frame dimension info provider plugin once per process and caches it, including a
    /// null result.
    /// </summary>
    public static class FrameDimensionInfoProviderFactory
    {
        /// <summary>
        /// Creates an instance of IFrameDimensionInfoProvider loading the assembly [thread-safe]
        /// </summary>
        /// <returns>An instance of IFrameDimensionInfoProvider, or null if it could not be loaded.</returns>
        public static IFrameDimensionInfoProvider<ITruss> CreateFrameDimensionInfoProvider()
        {
            // This is double-checked locking. A failed load is cached as null and is never
            // retried.
            if (!initialized)
            {
                lock (lockObject)
                {
                    if (!initialized)
                    {
                        _frameDimensionProvider = LoadFrameDimensionInfoProvider();
                        // The flag is set only after the provider field is assigned, so readers
                        // that see it as true get the stored result.
                        initialized = true;
                    }
                }
            }

            return _frameDimensionProvider;
        }

        /// <summary>
        /// Loads an <see cref="IFrameDimensionInfoProvider{ITruss}"/> plugin [thread-safe]
        /// </summary>
        /// <returns>The loaded plugin or null if it could not be loaded</returns>
        private static IFrameDimensionInfoProvider<ITruss> LoadFrameDimensionInfoProvider()
        {
            // The plugin assembly is looked up in the executable's folder, and the first matching
            // implementation is used.
            var sharedObjectsCollection = PluginsManager.GetPluginsFromAssembly<LormeNix.Reporting.FrameImageHelper.IFrameDimensionInfoProvider<ITruss>>("LormeNix.Engineering.Reporting.EngDataConversion.dll", PluginsManager.SearchFolder.Programs);
            return sharedObjectsCollection.FirstOrDefault();
        }

        private static IFrameDimensionInfoProvider<ITruss> _frameDimensionProvider = null;
        private static bool initialized = false;
        private static object lockObject = new object();
    }
}
