/*
 * Builds an auto-update client for the executing assembly with fixed manufacturer, product, server
 * URL and service name, then runs it with a command string and returns the client's result and
 * message.
 */
using System.Reflection;
using Galtenix.Product.AutoUpdate;

using AutoUpdateClass = Galtenix.Product.AutoUpdate.AutoUpdate;

namespace NorreDex.DesktopAPI
{
    internal static class AutoUpdateService
    {
        private static readonly string AutoUpdateServiceName = "AutoUpdateService.asmx";
        private static readonly string AutoUpdateServerUrl = "http://updates.example/swupdates/";
        private static readonly string ManufacturerName = "Example Building Products";
        private static readonly string ProductName = "Hanger Selector Offline Data";

        /// <summary>
        /// The public API passes a check command here, and leaves arg empty to download.
        /// </summary>
        internal static bool AutoUpdate(ref string message, string arg = "")
        {
            var assembly = Assembly.GetExecutingAssembly();
            var autoUpdate = new AutoUpdateClass (ManufacturerName, ProductName, assembly);
            autoUpdate.AutoUpdateServiceName = AutoUpdateServiceName;
            autoUpdate.AutoUpdateServerUrl = AutoUpdateServerUrl;
            return autoUpdate.Run(arg, ref message);
        }
    }
}
