/*
 * Loads the transfer center helper from its plugin assembly on the first read of Instance, then
 * hands every caller that same object.
 */
using LormeNix.Foundation.PluginsAPI;
using System;
using System.Linq;

namespace LormeNix.TransferCenter.Integration
{
    public static class TransferCenterHelperFactory
    {
        private static Lazy<ITransferCenterHelper> _instance;

        static TransferCenterHelperFactory()
        {
            // Lazy in its default mode is thread-safe, so concurrent first reads run the factory
            // only once and all see its result.
            _instance = new Lazy<ITransferCenterHelper>(CreateTransferCenterHelper);
        }

        public static ITransferCenterHelper Instance => _instance.Value;

        private static ITransferCenterHelper CreateTransferCenterHelper()
        {
            const string _pluginFolderFilter = "LormeNix.Sapphire.TransferCenterHelper.Plugin.dll";
            
            // Takes the first helper the plugin lookup returns; if it finds none or returns null,
            // Instance is null and stays null, because Lazy caches the result.
            var transferCenterHelper = PluginsManager.GetPluginsFromAssembly<ITransferCenterHelper>(_pluginFolderFilter)?.FirstOrDefault();
            return transferCenterHelper;
        }
    }
}
