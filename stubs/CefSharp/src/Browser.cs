// Stand-in for CefSharp's browser-facing interfaces, events and handler contracts. The host (the
// browser panel) implements the handlers; a browser would call them.
using System;
using System.Threading.Tasks;
using CefSharp.ModelBinding;

namespace CefSharp
{
    /// <summary>A browser control (ChromiumWebBrowser).</summary>
    public interface IWebBrowser
    {
    }

    public interface IBrowser
    {
    }

    public interface IFrame
    {
    }

    public interface IContextMenuParams
    {
    }

    public interface IRunContextMenuCallback
    {
    }

    /// <summary>The entries of a context menu.</summary>
    public interface IMenuModel
    {
        bool Clear();
    }

    public enum CefMenuCommand
    {
    }

    [Flags]
    public enum CefEventFlags
    {
    }

    /// <summary>Where and how large a new browser window is, and the control it is placed in.</summary>
    public interface IWindowInfo
    {
        int X { get; set; }
        int Y { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        void SetAsChild(IntPtr parentHandle, int left, int top, int right, int bottom);
    }

    /// <summary>A function of the page that the host may call back.</summary>
    public interface IJavascriptCallback : IDisposable
    {
        Task ExecuteAsync(params object[] parms);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    /// <summary>
    /// Asked before a page opens a new window; true cancels it, false lets it open in newBrowser.
    /// </summary>
    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, string targetUrl, string targetFrameName, IWindowInfo windowInfo, out IWebBrowser newBrowser);
    }

    /// <summary>Asked where a download is saved; null cancels it.</summary>
    public interface IDownloadHandler
    {
        string OnBeforeDownload(IWebBrowser chromiumWebBrowser, string suggestedName);
    }

    // Renderer callbacks that the stand-in, which renders nothing, never makes.
    public interface IKeyboardHandler
    {
    }

    public interface IRequestHandler
    {
    }

    public interface IRenderProcessMessageHandler
    {
    }

    public interface ISchemeHandlerFactory
    {
    }

    public class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(IWebBrowser browser, string address)
        {
            Browser = browser;
            Address = address;
        }

        public IWebBrowser Browser { get; }
        public string Address { get; }
    }

    /// <summary>A message the page posted to the host (a JSON value as dictionaries, lists and values).</summary>
    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        public JavascriptMessageReceivedEventArgs(object message)
        {
            Message = message;
        }

        public object Message { get; }

        public T ConvertMessageTo<T>() => (T)new DefaultBinder(null).Bind(Message, typeof(T));
    }
}
