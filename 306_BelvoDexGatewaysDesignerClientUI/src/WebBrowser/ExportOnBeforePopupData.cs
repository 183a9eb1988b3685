/*
 * Immutable bundle of a popup request's values (lifespan handler, opener browser, target address,
 * frame name and window info). It is passed to ChromiumExportPopupBrowser, which reads all of them
 * in Create.
 */
using CefSharp;
using BelvoDex.Gateways.Designer.Client.UI.Handlers;

namespace BelvoDex.Gateways.Designer.Client.UI.WebBrowser
{
    internal class ExportOnBeforePopupData
    {
        public ExportOnBeforePopupData(LifeSpanHandler lifeSpanHandler, IWebBrowser browserControl, string targetUrl,
            string targetFrameName, IWindowInfo windowInfo)
        {
            LifeSpanHandler = lifeSpanHandler;
            BrowserControl = browserControl;
            TargetUrl = targetUrl;
            TargetFrameName = targetFrameName;
            WindowInfo = windowInfo;
        }

        public LifeSpanHandler LifeSpanHandler { get; }
        public IWebBrowser BrowserControl { get; }
        public string TargetUrl { get; }
        public string TargetFrameName { get; }
        public IWindowInfo WindowInfo { get; }
    }
}
