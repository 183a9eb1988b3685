using System;
using System.IO;
using System.Threading;
using ColumnCapAPI.HangerAPI.SimpsonDtos;

namespace ColumnCapAPI.HangerAPI
{
    /// <summary>
    /// Thin wrapper that hosts the Simpson Strong-Tie enSmart assemblies
    /// (PSEngineDLL.dll + DataProtocolBuffers.dll + Newtonsoft.Json.dll) in an
    /// isolated <see cref="SimpsonDomainProxy"/> AppDomain.
    /// </summary>
    public static class SimpsonHangerRunner
    {

        // -- Domain lifecycle -----------------------------------------------------

        private static readonly object _gate = new object();
        /// <summary>
        /// Domain and proxy are created and replaced together under _gate.
        /// </summary>
        private static AppDomain _domain;
        private static SimpsonDomainProxy _proxy;

        // Track the *watched* Simpson folder and its change stamp
        private static string _simpsonFolder;
        private static string _mainApiDir;   // bin folder containing ColumnCapAPI.dll
        /// <summary>
        /// Baseline for detecting changed engine files; a later stamp triggers a recycle.
        /// </summary>
        private static DateTime _simpsonFolderWriteUtc = DateTime.MinValue;

        // Time-based lifecycle controls
        private static DateTime _domainCreatedUtc = DateTime.MinValue;
        private static DateTime _lastUseUtc = DateTime.MinValue;
        private static Timer _idleTimer;
        /// <summary>
        /// Changed only through Interlocked so the idle timer can read it without taking _gate.
        /// </summary>
        private static int _activeCalls = 0;

        /// <summary>If no calls are active for this long, recycle the domain to release DLL handles.</summary>
        public static TimeSpan IdleTimeout = TimeSpan.FromMinutes(10);

        /// <summary>Hard upper bound on a single domain's age (<= 0 disables).</summary>
        public static TimeSpan MaxDomainAge = TimeSpan.FromHours(1);

        // Static ctor: set sensible default, wire lifecycle hooks.
        static SimpsonHangerRunner()
        {
            // Initialize default paths.
            try { Initialize(null); }
            catch (DirectoryNotFoundException) { /* checked again per call; Initialize may override */ }
            
            // Clean up if the ASMX host recycles this static context
            AppDomain.CurrentDomain.ProcessExit += OnProcessExitOrUnload;
            // Both hooks unload the child domain so it does not outlive this host.
            AppDomain.CurrentDomain.DomainUnload += OnProcessExitOrUnload;

            // Idle timer trigger for context runtime safety
            _idleTimer = new Timer(IdleTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Initializes the watched Simpson folder (DLL directory) and the main API assembly folder.
        /// Optional - call once if you want to override paths.
        /// </summary>
        public static void Initialize(string simpsonFolder)
        {
            lock (_gate)
            {
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                // If the base directory already contains "bin\", it is used as is; otherwise "bin"
                // is appended.
                string binDir = baseDir.IndexOf("bin\\", StringComparison.OrdinalIgnoreCase) >= 0
                    ? baseDir
                    : Path.Combine(baseDir, "bin");

                _simpsonFolder = string.IsNullOrWhiteSpace(simpsonFolder)
                    ? Path.Combine(binDir, "Simpson")
                    : simpsonFolder;

                // Throws when the folder is missing; the static constructor tolerates this for the
                // default folder so a caller can still supply another one.
                if (!Directory.Exists(_simpsonFolder))
                {
                    throw new DirectoryNotFoundException(
                        "Simpson folder not found: " + _simpsonFolder);
                }

                _mainApiDir = Path.GetDirectoryName(typeof(SimpsonDomainProxy).Assembly.Location);
                _simpsonFolderWriteUtc = GetFolderWriteTimeUtc(_simpsonFolder);
                _lastUseUtc = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Primary method intended for ASMX web service pipeline.
        /// Executes Simpson Strong-Tie enSmart hanger algorithm without Process.Start IPC.
        /// </summary>
        public static HangerOutputDto GetSimpsonHangers(
            FlushRequestDto requestDto,
            string clientId,
            string clientSecret,
            string environment = "DALTATO_Production",
            bool useOfflineApi = true,
            int timeoutMs = 3000)
        {
            if (requestDto == null) throw new ArgumentNullException(nameof(requestDto));

            EnsureInitialized();

            // Mark as in-use and optionally recycle BEFORE executing to avoid unloading mid-call
            Interlocked.Increment(ref _activeCalls);
            // Use time and stopping the timer come before any recycle so the idle callback cannot
            // unload the domain the call is about to use.
            _lastUseUtc = DateTime.UtcNow;
            StopIdleTimer();

            try
            {
                // Domain age and folder changes are checked on each call before the proxy is
                // fetched.
                AutoRecycleIfNeeded();
                var proxy = EnsureDomainAndProxy();

                const string entryType = "ColumnCapAPI.HangerAPI.SimpsonIsolatedEntry";
                const string entryMethod = "GetHangers";

                return proxy.ExecuteSimple(
                    entryType,
                    entryMethod,
                    requestDto,
                    clientId,
                    clientSecret,
                    environment,
                    useOfflineApi,
                    timeoutMs);
            }
            catch (AppDomainUnloadedException)
            {
                // A domain unloaded underneath the call is recreated and the call retried once; a
                // second failure propagates.
                RecycleDomain();
                var proxy = EnsureDomainAndProxy();
                const string entryType = "ColumnCapAPI.HangerAPI.SimpsonIsolatedEntry";
                const string entryMethod = "GetHangers";
                return proxy.ExecuteSimple(entryType, entryMethod, requestDto,
                    clientId, clientSecret, environment, useOfflineApi, timeoutMs);
            }
            catch (System.Runtime.Remoting.RemotingException)
            {
                RecycleDomain();
                var proxy = EnsureDomainAndProxy();
                const string entryType = "ColumnCapAPI.HangerAPI.SimpsonIsolatedEntry";
                const string entryMethod = "GetHangers";
                return proxy.ExecuteSimple(entryType, entryMethod, requestDto,
                    clientId, clientSecret, environment, useOfflineApi, timeoutMs);
            }
            finally
            {
                // Each call rearms the idle timer, so the countdown starts from the last finished
                // call.
                Interlocked.Decrement(ref _activeCalls);
                ScheduleIdleTimer();
            }
        }

        // =================================================================
        //   INTERNALS
        // =================================================================
        private static void EnsureInitialized()
        {
            lock (_gate)
            {
                if (string.IsNullOrWhiteSpace(_simpsonFolder))
                {
                    _simpsonFolder = Path.Combine(
                        AppDomain.CurrentDomain.BaseDirectory,
                        "Simpson");
                }

                if (!Directory.Exists(_simpsonFolder))
                {
                    throw new DirectoryNotFoundException(
                        "Simpson folder not found: " + _simpsonFolder);
                }

                if (string.IsNullOrWhiteSpace(_mainApiDir))
                {
                    _mainApiDir = Path.GetDirectoryName(typeof(SimpsonDomainProxy).Assembly.Location);
                }

                // A zero stamp means the folder time was never read.
                if (_simpsonFolderWriteUtc == default(DateTime))
                {
                    _simpsonFolderWriteUtc = GetFolderWriteTimeUtc(_simpsonFolder);
                }
            }
        }

        private static SimpsonDomainProxy EnsureDomainAndProxy()
        {
            lock (_gate)
            {
                if (_domain == null)
                {
                    var setup = new AppDomainSetup
                    {
                        ApplicationBase = _simpsonFolder,
                        PrivateBinPath = _simpsonFolder,
                        ShadowCopyFiles = "false"
                    };

                    // Shadow copying is off, so engine files stay locked while the domain is
                    // loaded; recycling releases them.
                    _domain = AppDomain.CreateDomain("SimpsonDomain", null, setup);

                    var assemblyFile = typeof(SimpsonDomainProxy).Assembly.Location;
                    _proxy = (SimpsonDomainProxy)_domain.CreateInstanceFromAndUnwrap(
                        assemblyFile,
                        typeof(SimpsonDomainProxy).FullName);

                    _domainCreatedUtc = DateTime.UtcNow;
                }

                return _proxy;
            }
        }

        // Call only when no call is executing
        private static void AutoRecycleIfNeeded()
        {
            lock (_gate)
            {
                // Another call may be executing in the current domain; leave recycling to a later call.
                if (Interlocked.CompareExchange(ref _activeCalls, 0, 0) > 1) return;

                // Only a newer stamp recycles; an older one is ignored.
                var nowWrite = GetFolderWriteTimeUtc(_simpsonFolder);

                // 1) Auto-recycle if Simpson folder changed (dynamic recompile or file update)
                if (nowWrite > _simpsonFolderWriteUtc)
                {
                    _simpsonFolderWriteUtc = nowWrite;
                    // RecycleDomain re-takes _gate, which Monitor allows on the same thread.
                    RecycleDomain();
                    return;
                }

                // 2) Hard recycle if the domain is too old (proactive handle/memory hygiene)
                if (MaxDomainAge > TimeSpan.Zero &&
                    _domain != null &&
                    (DateTime.UtcNow - _domainCreatedUtc) > MaxDomainAge)
                {
                    RecycleDomain();
                }
            }
        }

        private static void RecycleDomain()
        {
            lock (_gate)
            {
                if (_domain != null)
                {
                    // The references are cleared even if unload fails, so the next call creates a
                    // new domain.
                    try { AppDomain.Unload(_domain); }
                    catch { /* ignore unload errors */ }

                    _domain = null;
                    _proxy = null;
                }
            }
        }

        // ---------- Idle timer that recycles after inactivity to release handles ----------

        private static void OnProcessExitOrUnload(object sender, EventArgs e)
        {
            try { RecycleDomain(); }
            catch { /* ignore */ }
        }

        #region Idle timer methods

        private static void ScheduleIdleTimer()
        {
            if (IdleTimeout <= TimeSpan.Zero) return;
            try
            {
                // One-shot timer; it fires once after IdleTimeout unless rearmed.
                _idleTimer.Change(IdleTimeout, Timeout.InfiniteTimeSpan);
            }
            catch { /* ignore */ }
        }

        private static void StopIdleTimer()
        {
            try
            {
                _idleTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            catch { /* ignore */ }
        }

        private static void IdleTimerCallback(object state)
        {
            if (IdleTimeout <= TimeSpan.Zero) return;
            var active = Interlocked.CompareExchange(ref _activeCalls, 0, 0);
            // Both checks are needed because a call may have started after the timer was armed.
            if (active == 0 && (DateTime.UtcNow - _lastUseUtc) >= IdleTimeout)
            {
                RecycleDomain();
            }
        }

        #endregion
        #region Folder helpers

        // ---------- helper to get folder write time in UTC ----------
        private static DateTime GetFolderWriteTimeUtc(string folder)
        {
            try
            {
                var di = new DirectoryInfo(folder);
                return di.LastWriteTimeUtc;
            }
            catch
            {
                // Returning now on failure makes the stamp look newer, so a failed read triggers a
                // recycle.
                return DateTime.UtcNow;
            }
        }
        #endregion
    }
}
