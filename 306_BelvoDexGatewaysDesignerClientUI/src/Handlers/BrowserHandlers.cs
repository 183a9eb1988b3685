using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.UI.WebBrowser;
using CefSharp;
using IWebBrowser = CefSharp.IWebBrowser;

namespace BelvoDex.Gateways.Designer.Client.UI.Handlers
{
    /// <summary>
    /// Opens a window that a page of the portal asks for (an export) in a new browser of its own,
    /// in a hidden window owned by the panel's form (ChromiumExportPopupBrowser).
    /// </summary>
    public sealed class LifeSpanHandler : ILifeSpanHandler
    {
        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, string targetUrl, string targetFrameName, IWindowInfo windowInfo, out IWebBrowser newBrowser)
        {
            var popupData = new ExportOnBeforePopupData(this, chromiumWebBrowser, targetUrl, targetFrameName, windowInfo);
            newBrowser = new ChromiumExportPopupBrowser(popupData).Create();
            return false;
        }
    }

    // The renderer's callbacks below are those that Chromium makes; they take what the panel hands
    // them, and the stand-in browser, which renders nothing, calls none of them.

    /// <summary>Answers the portal's requests of the designer: scheme for the designer program.</summary>
    public sealed class SchemeHandlerFactory : ISchemeHandlerFactory
    {
        private readonly DesignerApp _designerApp;

        public SchemeHandlerFactory(DesignerApp designerApp)
        {
            _designerApp = designerApp;
        }
    }

    /// <summary>The keys pressed in the browser, for the designer program.</summary>
    public sealed class KeyboardHandler : IKeyboardHandler
    {
        private readonly DesignerApp _designerApp;

        public KeyboardHandler(DesignerApp designerApp)
        {
            _designerApp = designerApp;
        }
    }

    /// <summary>The browser's requests.</summary>
    public sealed class RequestHandler : IRequestHandler
    {
    }

    /// <summary>The messages of the page's render process, for the panel's host.</summary>
    public sealed class RenderProcessMessageHandler : IRenderProcessMessageHandler
    {
        private readonly IBelvoDexWebEventHandler _browserEventHandler;

        public RenderProcessMessageHandler(IBelvoDexWebEventHandler browserEventHandler)
        {
            _browserEventHandler = browserEventHandler;
        }
    }
}
