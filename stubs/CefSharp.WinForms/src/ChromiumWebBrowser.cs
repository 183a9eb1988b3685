// Stand-in for CefSharp.WinForms.ChromiumWebBrowser, the embedded Chromium browser as a Windows
// Forms control. It renders and runs no page: it keeps the address it was sent to and its history,
// raises AddressChanged on each navigation, and holds the handlers the host gives it.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly List<string> _history = new List<string>();
        private int _current = -1;

        public ChromiumWebBrowser(string address)
        {
            if (!string.IsNullOrEmpty(address))
                Load(address);
        }

        public event EventHandler<AddressChangedEventArgs> AddressChanged;

        /// <summary>Raised for each message the page posts; the stand-in runs no page.</summary>
        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;

        public string Address => _current < 0 ? null : _history[_current];

        public IRequestContext RequestContext { get; set; }
        public IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }

        public bool CanGoBack => _current > 0;

        public bool CanGoForward => _current < _history.Count - 1;

        /// <summary>Navigates to the address; the pages ahead of the current one are dropped.</summary>
        public void Load(string url)
        {
            _history.RemoveRange(_current + 1, _history.Count - _current - 1);
            _history.Add(url);
            MoveTo(_history.Count - 1);
        }

        public void Back()
        {
            if (CanGoBack)
                MoveTo(_current - 1);
        }

        public void Forward()
        {
            if (CanGoForward)
                MoveTo(_current + 1);
        }

        /// <summary>Loads the current page again; its address stays, so AddressChanged is not raised.</summary>
        public void Reload()
        {
        }

        /// <summary>Calls a function of the page; the stand-in runs no script.</summary>
        public void ExecuteScriptAsync(string methodName, params object[] args)
        {
        }

        /// <summary>Opens the browser's developer tools; the stand-in has none.</summary>
        public void ShowDevTools()
        {
        }

        private void MoveTo(int index)
        {
            _current = index;
            AddressChanged?.Invoke(this, new AddressChangedEventArgs(this, _history[index]));
        }
    }
}
