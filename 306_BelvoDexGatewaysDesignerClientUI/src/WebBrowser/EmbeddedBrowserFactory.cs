/*
 * Chooses the browser control for the host: Chromium when the subprocess executable is found,
 * otherwise the no-browser control with the caller's message.
 */
using System.IO;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.UI.WebBrowser
{
    public static class EmbeddedBrowserFactory
    {
        public static BelvoDexBrowserControl Create(IBrowserConfiguration browserConfiguration,
            IBelvoDexWebEventHandler browserEventHandler, ILogger logger = null, string chromiumNotInstalledMessage = null)
        {
            try
            {
                // Needs to be explicitly called here or cef subprocess bypasses the asssembly loader which causes a crash on startup
                BrowserPath.SetAssemblyLoaderForCef();

                return BrowserPath.IsPamirChromiumBrowserInstalled()
                    ? BelvoDexChromiumControl.Create(browserEventHandler, browserConfiguration)
                    : new BelvoDexNoBrowserControl(browserEventHandler, chromiumNotInstalledMessage);
            }
            catch (FileLoadException e)
            {
                // A FileLoadException also yields the no-browser control. Its text is the
                // exception message only with debug support on, and empty otherwise. Other
                // exceptions propagate.
                logger?.Log(e);
                var exceptionMessage = browserConfiguration.EnableDebugSupport ? e.Message : string.Empty;
                return new BelvoDexNoBrowserControl(browserEventHandler, exceptionMessage);
            }
        }
    }
}
