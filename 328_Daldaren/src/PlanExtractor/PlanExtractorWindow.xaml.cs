using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Daldaren.PlanExtractor
{
    /// <summary>
    /// Interaction logic for PlanExtractorWindow.xaml
    /// </summary>
    public partial class PlanExtractorWindow
    {
        #region --   Constants   --

        /// <summary>Days before cache is cleared and user must re-authenticate.</summary>
        private const int CACHE_EXPIRATION_DAYS = 30;

        /// <summary>Persistent folder name for cookies/auth session.</summary>
        private const string PERSISTENT_FOLDER_NAME = "UserData";

        /// <summary>File to track last successful authentication.</summary>
        private const string AUTH_TIMESTAMP_FILE = "last_auth.txt";

        #endregion

        #region --  Fields   --

        /// <summary>Per-session folder for downloads and captured Plan Extractor file path.</summary>
        private string _sessionUserDataFolder;

        private readonly Uri _url = new Uri("https://plans.example");
        private readonly HashSet<string> _trustedIdentityHosts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "login.microsoftonline.com",
            "login.live.com",
            "sts.windows.net",
            "auth.pingone.com"
        };
        private readonly string _userDataFolderRoot = Path.Combine(Path.GetTempPath(), "Daldaren", "PlanExtractor", "WebView2");
        private string planExtractorWindowResults = string.Empty;

        #endregion

        #region --  Properties   --

        /// <summary>
        ///   File path (.qs) for the PlanExtractor results.
        /// </summary>
        public string PlanExtractorWindowResults
        {
            get { return planExtractorWindowResults; }
        }

        #endregion

        #region --   Ctor and Init    --

        /// <summary>
        /// Constructor for the Plan Extractor WebView.
        /// </summary>
        public PlanExtractorWindow()
        {
            InitializeComponent();
            Title = "Visara";
            WindowState = WindowState.Maximized;
            WindowStyle = WindowStyle.ThreeDBorderWindow;
            webView.CoreWebView2InitializationCompleted += WebView_OnInitializationCompleted;
            Closed += PlanExtractorWindow_OnClosed;
            // Initialization failures are reported to the user, and navigation begins only in the
            // InitializationCompleted handler.
            _ = InitializeWebViewAsync().ContinueWith(t => Dispatcher.BeginInvoke(new Action(() => MessageBox.Show("Failed to initialize the browser: " + t.Exception?.GetBaseException().Message, "Initialization Failed"))), TaskContinuationOptions.OnlyOnFaulted);
        }

        private async Task InitializeWebViewAsync()
        {
            // Clean up any stale per-session folders from previous runs
            CleanupStaleUserDataFolders();
            
            string userDataFolder = Path.Combine(_userDataFolderRoot, PERSISTENT_FOLDER_NAME);

            // Check if cached data is still valid
            if (Directory.Exists(userDataFolder) && !IsCacheValid(userDataFolder))
            {
                // Cache expired, delete and start fresh
                try
                {
                    Directory.Delete(userDataFolder, true);
                }
                catch (Exception)
                {
                    // Best effort.
                }
            }

            // Downloads and the auth session share the persistent folder, which the close handler
            // deliberately keeps.
            _sessionUserDataFolder = userDataFolder;
            Directory.CreateDirectory(_sessionUserDataFolder);

            // Configure WebView2 for Windows Hello/Azure AD Connect integration
            var options = new CoreWebView2EnvironmentOptions
            {
                // Allow single sign-on using OS credentials (Windows Hello/Azure AD Connect)
                AllowSingleSignOnUsingOSPrimaryAccount = true,
                AdditionalBrowserArguments = "--enable-features=msSingleSignOnOSForPrimaryAccountIsShared"
            };

            // Must run after the expired folder is deleted; once the environment opens the folder,
            // WebView2 holds locks that make deletion fail.
            var environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder, options);
            await webView.EnsureCoreWebView2Async(environment);

            // Record successful authentication timestamp
            UpdateAuthTimestamp(userDataFolder);
        }

        private void WebView_OnInitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // Handlers are attached after setting Source, in the same synchronous call, before
                // any navigation event can be raised.
                webView.Source = new Uri(_url.AbsoluteUri);
                webView.CoreWebView2.Settings.AreDevToolsEnabled = false;
                webView.CoreWebView2.DownloadStarting += WebView_OnDownloadStarting;
                webView.CoreWebView2.NavigationStarting += WebView_OnNavigationStarting;
                webView.CoreWebView2.ContextMenuRequested += WebView_OnContextMenuRequested;
                webView.CoreWebView2.NewWindowRequested += WebView_OnNewWindowRequested;
                webView.CoreWebView2.PermissionRequested += WebView_OnPermissionRequested;
            }
        }

        private void PlanExtractorWindow_OnClosed(object sender, EventArgs e)
        {
            string folderToDelete = _sessionUserDataFolder;
            if (string.IsNullOrWhiteSpace(folderToDelete))
            {
                return;
            }

            // Release WebView2 file locks first; otherwise directory cleanup throws IOException.
            try
            {
                // Handlers are detached before Dispose so no callbacks reach a closing window.
                if (webView != null && webView.CoreWebView2 != null)
                {
                    webView.CoreWebView2.DownloadStarting -= WebView_OnDownloadStarting;
                    webView.CoreWebView2.NavigationStarting -= WebView_OnNavigationStarting;
                    webView.CoreWebView2.ContextMenuRequested -= WebView_OnContextMenuRequested;
                    webView.CoreWebView2.NewWindowRequested -= WebView_OnNewWindowRequested;
                    webView.CoreWebView2.PermissionRequested -= WebView_OnPermissionRequested;
                }
                webView.Dispose();
            }
            catch (Exception)
            {
                // Best effort cleanup; continue to delayed folder deletion attempts.
            }

            // Never delete the persistent UserData folder on close; it holds the
            // SSO/auth session and clearing it forces a fresh MFA every run.
            string persistentPath = Path.Combine(_userDataFolderRoot, PERSISTENT_FOLDER_NAME);
            // The session folder is always the persistent folder, so this branch only deletes if
            // that assignment changes.
            if (!string.Equals(folderToDelete, persistentPath, StringComparison.OrdinalIgnoreCase))
            {
                TryDeleteDirectoryWithRetries(folderToDelete, 8, 200);
            }
        }
        
        /// <summary>
        /// Clean up any stale userDataFolder directories from previous runs.
        /// </summary>
        private void CleanupStaleUserDataFolders()
        {
            try
            {
                if (!Directory.Exists(_userDataFolderRoot))
                {
                    return;
                }

                // Remove all per-session folders, but keep the persistent cache folder (revalidated below).
                string persistentPath = Path.Combine(_userDataFolderRoot, PERSISTENT_FOLDER_NAME);
                
                // Also clean up any stale folders older than 1 day
                DateTime cutoffTime = DateTime.UtcNow.AddDays(-1);
                
                foreach (string dir in Directory.GetDirectories(_userDataFolderRoot))
                {
                    try
                    {
                        if (string.Equals(dir, persistentPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // Check if persistent cache has expired
                            if (!IsCacheValid(dir))
                            {
                                // The persistent folder is deleted here and again in
                                // InitializeWebViewAsync if still present and expired; the second
                                // attempt covers a failed first one.
                                TryDeleteDirectoryWithRetries(dir, 3, 100);
                            }
                        }
                        else
                        {
                            // Check folder age
                            DirectoryInfo di = new DirectoryInfo(dir);
                            // Any other folder is removed only once it is more than one day old,
                            // measured from its last write time.
                            if (di.LastWriteTimeUtc < cutoffTime)
                            {
                                TryDeleteDirectoryWithRetries(dir, 3, 100);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Ignore per-folder cleanup errors.
                    }
                }
            }
            catch (Exception)
            {
                // Ignore cleanup errors.
            }
        }

        /// <summary>
        /// Attempts to delete a directory with retries to handle temporary file locks.
        /// </summary>
        private static bool TryDeleteDirectoryWithRetries(string directoryPath, int maxAttempts, int delayMs)
        {
            // Lock-related failures are retried after sleeping delayMs; any other exception
            // propagates to the caller. For example, 8 attempts at 200 ms blocks the UI thread for
            // up to about 1.6 s on close.
            for (int attempt = 0; attempt < maxAttempts; attempt++)
            {
                try
                {
                    if (!Directory.Exists(directoryPath))
                    {
                        return true;
                    }

                    Directory.Delete(directoryPath, true);
                    return true;
                }
                catch (IOException)
                {
                    Thread.Sleep(delayMs);
                }
                catch (UnauthorizedAccessException)
                {
                    Thread.Sleep(delayMs);
                }
            }

            // Reports whether the folder is gone after the last attempt, without throwing.
            return !Directory.Exists(directoryPath);
        }

        /// <summary>
        /// Check if the cache is still valid based on last authentication time.
        /// </summary>
        private bool IsCacheValid(string folderPath)
        {
            if (string.IsNullOrWhiteSpace(folderPath) || !Directory.Exists(folderPath))
            {
                return false;
            }

            string authFile = Path.Combine(folderPath, AUTH_TIMESTAMP_FILE);
            
            // If no timestamp file exists, cache is invalid
            if (!File.Exists(authFile))
            {
                return false;
            }

            try
            {
                string timestampText = File.ReadAllText(authFile);
                // The timestamp is stored in round-trip "o" format; parsing keeps it as UTC, and
                // elapsed is measured against UtcNow.
                if (DateTime.TryParse(timestampText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime lastAuth))
                {
                    TimeSpan elapsed = DateTime.UtcNow - lastAuth;
                    // Valid up to and including 30 elapsed days; for example, 30.5 days after the
                    // last write the folder is deleted on the next start.
                    return elapsed.TotalDays <= CACHE_EXPIRATION_DAYS;
                }
            }
            catch (Exception)
            {
                // If we can't read/parse, assume invalid
            }

            return false;
        }

        /// <summary>
        /// Update the authentication timestamp to extend cache validity.
        /// </summary>
        private void UpdateAuthTimestamp(string folderPath)
        {
            if (string.IsNullOrWhiteSpace(folderPath))
            {
                return;
            }

            try
            {
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                string authFile = Path.Combine(folderPath, AUTH_TIMESTAMP_FILE);
                File.WriteAllText(authFile, DateTime.UtcNow.ToString("o"));
            }
            catch (Exception)
            {
                // Non-critical if this fails
            }
        }

        void WebView_OnContextMenuRequested(object sender, CoreWebView2ContextMenuRequestedEventArgs e)
        {
            e.Handled = true;
        }

        private void WebView_OnNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // Unparseable URIs are cancelled too, so only absolute https URIs to the service or
            // listed identity hosts are ever loaded.
            if (!Uri.TryCreate(e.Uri, UriKind.Absolute, out Uri navigatedUri) || !IsAllowedTrustedUri(navigatedUri))
            {
                e.Cancel = true;
            }
        }

        private void WebView_OnNewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            if (!Uri.TryCreate(e.Uri, UriKind.Absolute, out Uri requestedUri) || !IsAllowedTrustedUri(requestedUri))
            {
                // Marking it handled without supplying a window suppresses the popup entirely.
                e.Handled = true;
                return;
            }

            // Keep auth/download navigation in-control if page scripts trigger a popup.
            webView.CoreWebView2.Navigate(requestedUri.AbsoluteUri);
            e.Handled = true;
        }

        private void WebView_OnPermissionRequested(object sender, CoreWebView2PermissionRequestedEventArgs e)
        {
            // Deny all web permission requests by default; only trusted auth navigation is needed.
            e.State = CoreWebView2PermissionState.Deny;
        }

        private bool IsAllowedTrustedUri(Uri uri)
        {
            if (uri == null)
            {
                return false;
            }

            if (!string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // The service host must match on port as well; identity hosts below are only accepted
            // on 443 or the scheme default.
            if (string.Equals(uri.Host, _url.Host, StringComparison.OrdinalIgnoreCase))
            {
                return uri.Port == _url.Port;
            }

            return _trustedIdentityHosts.Contains(uri.Host) && (uri.IsDefaultPort || uri.Port == 443);
        }

        /// <summary>
        /// Accepts only rooted, non-UNC paths to a file that already exists; a completed download
        /// that fails this check is reported and the window stays open.
        /// </summary>
        private bool IsTrustedDownloadPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            if (!Path.IsPathRooted(path))
            {
                return false;
            }

            if (path.StartsWith("\\\\", StringComparison.Ordinal))
            {
                return false;
            }

            return File.Exists(path);
        }

        private void WebView_OnDownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            // Handled suppresses the browser's own download UI; the file still downloads to its
            // default location and completion is observed through StateChanged.
            e.Handled = true;
            e.DownloadOperation.StateChanged += WebView_DownloadOperationStateChanged;
        }

        private void WebView_DownloadOperationStateChanged(object downloadOperationObject, object obj2)
        {
            if (!(downloadOperationObject is CoreWebView2DownloadOperation downloadOperation))
            {
                return;
            }

            if (downloadOperation.State == CoreWebView2DownloadState.Completed)
            {
                string downloadTargetPath = downloadOperation.ResultFilePath;
                if (!IsTrustedDownloadPath(downloadTargetPath))
                {
                    MessageBox.Show("Downloaded file path failed validation.", "Download Validation Failed");
                    return;
                }

                // Completion is the only place a result is captured; DialogResult is true only for
                // a non-empty validated path, and Close ends the dialog on the first completed
                // download.
                planExtractorWindowResults = downloadTargetPath;
                DialogResult = !string.IsNullOrEmpty(PlanExtractorWindowResults);
                Close();
                return;
            }

            if (downloadOperation.State == CoreWebView2DownloadState.Interrupted)
            {
                // An interrupted download leaves the window open so the user can retry from the
                // page.
                MessageBox.Show($"Download interrupted: {downloadOperation.InterruptReason}", "Download Interrupted");
            }
        }
        #endregion
    }
}
