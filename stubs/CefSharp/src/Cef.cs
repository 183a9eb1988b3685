// Stand-in for CefSharp's process-wide entry point (Cef), its settings and request contexts. No
// Chromium runs behind it: it keeps the settings it was started with, the preferences set on each
// request context, and lets the browser panel's code run.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CefSharp
{
    public static class Cef
    {
        private static readonly RequestContext GlobalRequestContext = new RequestContext(new RequestContextSettings());
        private static readonly CookieManager GlobalCookieManager = new CookieManager();

        public static bool IsInitialized { get; private set; }

        /// <summary>The settings of the one initialisation a process may make.</summary>
        internal static CefSettings Settings { get; private set; }

        /// <summary>Runs work on the browser's UI thread; here, on the thread pool.</summary>
        public static TaskFactory UIThreadTaskFactory { get; } = new TaskFactory();

        /// <summary>Starts the browser process once; a second call gives false.</summary>
        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized)
                return false;
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            IsInitialized = true;
            return true;
        }

        public static IRequestContext GetGlobalRequestContext() => GlobalRequestContext;

        public static ICookieManager GetGlobalCookieManager() => GlobalCookieManager;
    }

    public class CefSettings
    {
        private readonly List<CefCustomScheme> _customSchemes = new List<CefCustomScheme>();

        public string CachePath { get; set; }
        public string UserAgent { get; set; }
        /// <summary>The product part of the user agent, which a host may extend.</summary>
        public string UserAgentProduct { get; } = "Chrome/98.0";
        public string BrowserSubprocessPath { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public string LogFile { get; set; }

        public void RegisterScheme(CefCustomScheme scheme) => _customSchemes.Add(scheme);
    }

    /// <summary>A URL scheme whose requests a factory of the host answers.</summary>
    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public class RequestContextSettings
    {
        public string CachePath { get; set; }
    }

    public interface IRequestContext : IDisposable
    {
        bool SetPreference(string name, object value, out string error);
    }

    /// <summary>Holds the preferences set on it (such as intl.accept_languages).</summary>
    public class RequestContext : IRequestContext
    {
        private readonly Dictionary<string, object> _preferences = new Dictionary<string, object>();

        private readonly RequestContextSettings _settings;

        public RequestContext(RequestContextSettings settings)
        {
            _settings = settings;
        }

        public bool SetPreference(string name, object value, out string error)
        {
            error = string.IsNullOrEmpty(name) ? "A preference needs a name." : null;
            if (error != null)
                return false;
            lock (_preferences)
                _preferences[name] = value;
            return true;
        }

        public void Dispose()
        {
        }
    }

    public interface ICookieManager
    {
        bool DeleteCookies(string url = null, string name = null);
    }

    /// <summary>The browser's cookie store; the stand-in sets no cookies, so there is none to delete.</summary>
    internal sealed class CookieManager : ICookieManager
    {
        public bool DeleteCookies(string url = null, string name = null) => true;
    }
}
