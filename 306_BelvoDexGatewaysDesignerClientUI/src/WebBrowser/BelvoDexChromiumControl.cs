/*
 * Hosts the CEF-based portal view. Create initialises CEF once per process and returns a control.
 * InitializeComponent must run before Navigate, because it builds the ChromiumWebBrowser and its
 * handlers. Address changes are handled on the UI dispatcher: login pages get credentials injected
 * after a server-side check, and other pages update the URL state. Messages posted from page
 * script are routed by name to the handler's commands plus SetConnectionIdMessage. The browser
 * configuration sits in a static field shared by all instances and is read for the language
 * preference.
 */
using CefSharp;
using CefSharp.WinForms;
using BelvoDex.Gateways.Designer.Client.Authorization;
using BelvoDex.Gateways.Designer.Client.CloudConfig;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.UI.Handlers;
using BelvoDex.Gateways.Designer.Client.UI.Handlers.Download;
using BelvoDex.Gateways.Designer.Client.UI.Messages;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using SchemeHandlerFactory = BelvoDex.Gateways.Designer.Client.UI.Handlers.SchemeHandlerFactory;

namespace BelvoDex.Gateways.Designer.Client.UI.WebBrowser
{
    public sealed class BelvoDexChromiumControl : BelvoDexBrowserControl
    {
        /// <summary>
        /// Creates the Chromium browser control.
        /// </summary>
        /// <param name="browserEventHandler">The class to handle all browser events.</param>
        /// <param name="browserConfiguration">The cef browser configuration to control cef debug, </param>
        /// <returns>The required control.</returns>
        internal static BelvoDexBrowserControl Create(IBelvoDexWebEventHandler browserEventHandler, IBrowserConfiguration browserConfiguration)
        {
            // CEF can be initialised only once per process. Settings, the custom scheme and the
            // stored configuration therefore come from the first call; later calls only build
            // another control.
            if (!Cef.IsInitialized)
            {
                var settings = new CefSettings();
                settings.CachePath = GetCachePath();
                // Appends a fixed token to Chromium's default user agent product string.
                settings.UserAgent = $"{settings.UserAgentProduct} Optics_Ember";
                settings.BrowserSubprocessPath = BrowserPath.GetBrowserPath();

                // Requests to designer: URLs are served by the scheme handler factory built from
                // the designer app.
                settings.RegisterScheme(new CefCustomScheme
                {
                    SchemeName = "designer",
                    SchemeHandlerFactory = new SchemeHandlerFactory(browserEventHandler.DesignerApp)
                });

                if (browserConfiguration.EnableDebugSupport)
                {
                    // A fixed remote-debugging port, opened only when debug support is enabled.
                    settings.RemoteDebuggingPort = 8088;
                }

                var browserLogFile = browserConfiguration.LogFile;
                if (!string.IsNullOrEmpty(browserLogFile))
                {
                    settings.LogFile = browserLogFile;
                }

                _browserConfiguration = browserConfiguration;

                Cef.Initialize(settings);
                // Removes any cookies kept from earlier runs right after start-up.
                DeleteCookies();
            }

            return new BelvoDexChromiumControl(browserEventHandler);
        }

        /// <summary>
        /// Returns the per-user local app data folder, except when another process with the entry
        /// assembly's file name is running; then it returns an empty string. It also falls back to
        /// the app data folder if the entry assembly is unknown or the process lookup throws.
        /// </summary>
        private static string GetCachePath()
        {
            try
            {
                var assembly = Assembly.GetEntryAssembly();
                if (assembly == null)
                {
                    return Application.LocalUserAppDataPath;
                }

                var name = System.IO.Path.GetFileNameWithoutExtension(assembly.Location);
                var instances = Process.GetProcessesByName(name);
                if (instances.Length > 1)
                {
                    return string.Empty;
                }
                return Application.LocalUserAppDataPath;
            }
            catch (Exception)
            {
                return Application.LocalUserAppDataPath;
            }
        }

        private readonly Dispatcher _dispatcherUI = Dispatcher.CurrentDispatcher;
        /// <summary>
        /// Commands every instance handles in addition to the handler's own. Building this through
        /// ToDictionary throws if two share a message name.
        /// </summary>
        private readonly List<KeyValuePair<string, IMessageCommand>> _commonCommands =
            new List<IMessageCommand>{ new SetConnectionIdMessage()
            }.ToDictionary(c => c.MessageName).ToList();

        private string _currentLanguageCode;

        private ChromiumWebBrowser _browser;
        private static IBrowserConfiguration _browserConfiguration;

        private BelvoDexChromiumControl(IBelvoDexWebEventHandler browserEventHandler)
            : base(browserEventHandler) { }

        /// <summary>
        /// Builds the browser with an empty address and its own request context on the same cache
        /// path, hooks script messages and render-process events, and docks it. It then creates the
        /// handle before attaching the keyboard, menu, popup, request and download handlers, and
        /// applies the configured language. It must run before any member that uses the browser.
        /// </summary>
        public override void InitializeComponent()
        {
            _browser = new ChromiumWebBrowser("");
            var contextSettings = new RequestContextSettings{ CachePath = GetCachePath() };
            _browser.RequestContext = new RequestContext(contextSettings);
            _browser.JavascriptMessageReceived += JavascriptMessageReceived;
            _browser.RenderProcessMessageHandler = new RenderProcessMessageHandler(_browserEventHandler);

            SuspendLayout();
            _browser.Dock = DockStyle.Fill;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;

            Controls.Add(_browser);
            Name = "BelvoDexControl";
            ResumeLayout(false);

            _browser.CreateControl();
            _browser.KeyboardHandler = new KeyboardHandler(_browserEventHandler.DesignerApp);
            _browser.MenuHandler = new DisableMenuHandler();
            _browser.LifeSpanHandler = new LifeSpanHandler();
            _browser.RequestHandler = new RequestHandler();
            _browser.DownloadHandler = new DownloadHandler(_browserEventHandler.DownloadFilePaths);

            _currentLanguageCode = GetLanguageCode();
            SetLanguage(_currentLanguageCode);
        }

        public override void Navigate(Uri uri)
        {
            // The address-change hook is attached only on the first navigation, so it is never
            // subscribed twice through this path.
            if (!IsInitialized)
            {
                InitialiseWebView();
                IsInitialized = true;
            }

            // Pushes a changed language preference before loading, so the request carries the
            // current Accept-Language.
            UpdateLanguageWhenCultureChanged();
            _browser.Load(uri.AbsoluteUri);
        }

        public override void InvokeScript(string methodName, params string[] args)
        {
            // CefSharp formats the arguments into a call to the named script function. Execution
            // is asynchronous and its result is not awaited.
            _browser.ExecuteScriptAsync(methodName, args);
        }

        public override void InitialiseWebView()
        {
            _browser.AddressChanged += DomContentLoaded;
        }

        private void DomContentLoaded(object sender, AddressChangedEventArgs args)
        {
            // The work is posted to the dispatcher captured when the control was built. The
            // control's own checks run before the event handler is told of the new address.
            _dispatcherUI.BeginInvoke(new Action(() =>
            {
                var uri = new Uri(args.Address);
                DomContentLoaded(uri);
                _browserEventHandler.DomContentLoaded(uri);
            }));
        }

        public override bool CanGoBack => _browser.CanGoBack;

        public override void GoBack() => _browser.Back();

        public override bool CanGoForward => _browser.CanGoForward;

        public override void GoForward() => _browser.Forward();

        public override void RefreshPageWhenLanguageChanged()
        {
            // Reloads only when the configured language differs from the one last applied.
            if (_currentLanguageCode != GetLanguageCode())
            {
                RefreshPage();
            }
        }

        public override void RefreshPage()
        {
            // Applies a new language first so the reload uses it.
            UpdateLanguageWhenCultureChanged();
            _browser.Reload();
        }

        public override void SignOut()
        {
            var webQueryClient = new BelvoDexAuthorization(_browserEventHandler.Settings.Url.AbsoluteUri);

            // Logout runs in the background and is not awaited. Cookies are cleared and the
            // sign-in page loaded without waiting for it.
            Task.Run(async () => await webQueryClient.LogoutAsync());
            DeleteCookies();
            // The leading slash replaces the whole path: a settings URL with path /app resolves to
            // /auth/signin on the same host.
            _browser.Load(new Uri( _browserEventHandler.Settings.Url,"/auth/signin").AbsoluteUri);
        }

        public override void GoHome()
        {
            // Does nothing until a first non-login page has set HomeUrl.
            if (_browserEventHandler.UrlStateHolder.HomeUrl != null)
            {
                _browser.Load(_browserEventHandler.UrlStateHolder.HomeUrl.AbsoluteUri);
            }
        }

        public override void ShowDevTools()
        {
            _browser.ShowDevTools();
        }

        private static string GetLanguageCode()
        {
            return _browserConfiguration.LanguageCode;
        }

        private void SetLanguage(string languageCode)
        {
            // CefSharp preferences are set on the CEF UI thread, hence UIThreadTaskFactory; the
            // outer Task.Run keeps the caller from waiting. Errors are only written to the
            // console.
            Task.Run(async () =>
            {
                await Cef.UIThreadTaskFactory.StartNew(() =>
                {
                    if (_browser != null)
                    {
                        _browser.RequestContext.SetPreference("intl.accept_languages", languageCode, out string error);
                        if (!string.IsNullOrEmpty(error))
                        {
                            Console.WriteLine("Error when changing language on browser request context: " + error);
                        }
                    }
                    else
                    {
                        // Before the browser exists, the global request context is changed instead
                        // and released after use.
                        using (var requestContext = Cef.GetGlobalRequestContext())
                        {
                            requestContext.SetPreference("intl.accept_languages", languageCode, out string error);
                            if (!string.IsNullOrEmpty(error))
                            {
                                Console.WriteLine("Error when changing language on global request context: " + error);
                            }
                        }
                    }
                });
            });
        }

        private void UpdateLanguageWhenCultureChanged()
        {
            var languageCode = GetLanguageCode();
            // Does nothing when the language is unchanged, so no preference is written on every
            // navigation.
            if (_currentLanguageCode == languageCode)
            {
                return;
            }

            _currentLanguageCode = languageCode;
            SetLanguage(_currentLanguageCode);
        }

        private bool DomContentLoaded(Uri uri)
        {
            Visible = true;

            // A login page is one with the portal origin plus "signin" or the old login path
            // anywhere in the address, query included.
            if (IsPortalOrigin(uri) &&
                (uri.OriginalString.Contains(LoginUrlExtension) || uri.OriginalString.Contains(OldLoginUrlExtension)))
            {
                // The control stays disabled while credentials are checked, and remains disabled
                // if the check fails.
                Enabled = false;
                // Blocks until the login attempt finishes; a failed attempt returns false and no
                // script runs.
                if (AreSettingsValid() == false)
                {
                    return false;
                }
                // Credentials go to the page's login script function, then the settings are
                // recorded in the URL state.
                InvokeLoginScript();
            }
            else
            {
                Enabled = true;
                _browserEventHandler.UrlStateHolder.Update(uri);

                // The first address that is not a portal login page becomes the home page for
                // GoHome; later ones leave it unchanged.
                if (_browserEventHandler.UrlStateHolder.HomeUrl == null)
                {
                    _browserEventHandler.UrlStateHolder.HomeUrl = uri;
                }
            }

            return true;
        }

        private bool IsPortalOrigin(Uri uri)
        {
            var portalUrl = _browserEventHandler.Settings?.Url;
            // Compares scheme, host and port case-insensitively; a null settings URL or null
            // address gives false.
            return portalUrl != null && uri != null &&
                   Uri.Compare(uri, portalUrl, UriComponents.SchemeAndServer, UriFormat.Unescaped,
                       StringComparison.OrdinalIgnoreCase) == 0;
        }

        private void InvokeLoginScript()
        {
            var settings = _browserEventHandler.Settings;
            InvokeScript("pamir_login", settings.UserName, settings.Password);
            _browserEventHandler.UrlStateHolder.Update(settings);
        }

        private bool AreSettingsValid()
        {
            var task = Task.Run(async () => await TryLoginAsync(_browserEventHandler.Settings));
            // Waits synchronously for the background login task.
            return task.Result;
        }

        private async Task<bool> TryLoginAsync(IBelvoDexSettings settings)
        {
            var webQueryClient = new BelvoDexAuthorization(settings.Url.AbsoluteUri);
            var result = await webQueryClient.LoginAsync(settings.UserName, settings.Password);
            return result.IsLoginSuccessful;
        }

        private void JavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
        {
            // Only ExpandoObject messages are treated as commands; other message types are
            // ignored.
            if (typeof(System.Dynamic.ExpandoObject).IsAssignableFrom(e.Message.GetType()))
            {
                var commandMessage = e.ConvertMessageTo<CommandMessageHandler>();
                // Messages without data are dropped, and their callback, if any, is not run.
                if (commandMessage?.Data == null)
                {
                    return;
                }

                // The lookup is rebuilt for each message from the handler's commands. ToDictionary
                // throws on a duplicate name, and a common command replaces a handler command of
                // the same name.
                var commandLookup = _browserEventHandler.Commands.ToDictionary(x => x.MessageName);
                _commonCommands.ForEach(pair => { commandLookup[pair.Key] = pair.Value; });

                // CommandMessageHandler.Invoke ignores a message name with no matching command.
                commandMessage.Invoke(commandLookup);
                var callback = commandMessage.Callback;
                // The page callback runs after the command and is disposed once it completes.
                callback?.ExecuteAsync().ContinueWith(t => callback.Dispose());
            }
        }

        private static void DeleteCookies()
        {
            Cef.GetGlobalCookieManager().DeleteCookies();
        }
    }
}
