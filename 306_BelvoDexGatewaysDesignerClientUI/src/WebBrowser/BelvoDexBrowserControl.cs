/*
 * Abstract WinForms control the host drives to show the web portal, with a Chromium-backed
 * implementation and a no-browser implementation. It keeps the web event handler for subclasses
 * and an IsInitialized flag they set. It also holds the URL fragments used to recognise login
 * pages and to build project links.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.UI.WebBrowser
{
    public abstract class BelvoDexBrowserControl : UserControl, IWebBrowser
    {
        public const string LoginUrlExtension = "signin";
        public const string OldLoginUrlExtension = "Account/Login";
        public const string LogoutUrl = "/angular/v0/Authentication/SignOut";
        public bool IsInitialized { get; protected set; }
        public const string ProjectDetailsReturnUrlExtension = "?ReturnUrl=%2FProjects%2FDetails%3Fid%3D";
        public const string ProjectDetailsUrlExtension = "Projects/Details?id=";

        /// <summary>
        /// Returns the settings URL unchanged when no sales item id is given. Otherwise it counts
        /// the non-empty '/'-separated parts of the base URL. A base with only scheme and host
        /// gives 2 parts ("https:" and the host), so the direct Projects/Details?id= form is used,
        /// ending in 42 for id 42. A base with one path segment gives 3 parts, so the ReturnUrl
        /// form is appended instead.
        /// </summary>
        public Uri GetProjectDetailsUrl(IBelvoDexSettings settings, long? salesItemId)
        {
            var url = settings.Url;
            if (salesItemId.HasValue)
            {
                var baseUrl = url.AbsoluteUri;
                // Without the trailing slash, the extension would be glued onto the last path
                // segment.
                if (!baseUrl.EndsWith("/"))
                {
                    baseUrl = $"{baseUrl}/";
                }
                
                var projectDetailsUrlExtension = baseUrl.Trim().Split('/').Where(s => !string.IsNullOrEmpty(s)).Count() <= 2 
                    ? ProjectDetailsUrlExtension
                    : ProjectDetailsReturnUrlExtension;

                url = new Uri($"{baseUrl}{projectDetailsUrlExtension}{salesItemId.Value}");
            }

            return url;
        }

        protected readonly IBelvoDexWebEventHandler _browserEventHandler;

        protected BelvoDexBrowserControl(IBelvoDexWebEventHandler browserEventHandler)
        {
            _browserEventHandler = browserEventHandler;
        }

        public abstract void InitializeComponent();
        public abstract void Navigate(Uri uri);
        public abstract void InvokeScript(string methodName, params string[] args);
        public abstract void SignOut();
        public abstract void InitialiseWebView();
        public abstract bool CanGoBack { get; }
        public abstract void GoBack();
        public abstract bool CanGoForward { get; }
        public abstract void GoForward();
        public abstract void RefreshPage();
        public abstract void RefreshPageWhenLanguageChanged();
        public abstract void GoHome();
        public abstract void ShowDevTools();
    }
}
