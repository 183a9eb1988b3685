using NLog;

namespace LormeNix.Management.Diagnostics
{
    /*! \brief Provides diagnostics services.
     * 
     * This static class provides basic diagnostics services using the NLog framework (see: https://nlog-project.org/ for details).
     * If the logger configuration cannot be loaded, default settings will be used instead.
     * 
     */
    public static class Service
    {
        #region Fields

        /// indicates whether the service has been initialized
        static volatile bool _isInitialized = false;

        /// for config thread safety
        static readonly object _configLock = new object();

        /// service configuration settings
        static readonly Configuration _config = new Configuration();

        #endregion

        #region Methods

        /// <summary>
        /// Initialize Diagnostics service
        /// </summary>
        /// <param name="dataDirectory">Application data directory.</param>
        /// <param name="diagnosticsEnabled"></param>
        /// <param name="telemetryEnabled"></param>
        public static void Initialize(string dataDirectory, bool diagnosticsEnabled, bool telemetryEnabled)
        {
            // Fast path without the lock; the flag is only set inside the lock after a successful
            // start.
            if (_isInitialized) { return; }

            // Every exception is swallowed, so a failure during startup leaves diagnostics off
            // rather than stopping the host application.
            try
            {
                // ensure thread safety
                lock (_configLock)
                {
                    if (_isInitialized) { return; }

                    // try to load configuration and start logging
                    if (_config.LoadSettings(dataDirectory) && Log.Initialize(_config, diagnosticsEnabled, telemetryEnabled))
                    {
                        // if diagnostics or telemetry is enabled, enable logging
                        if (diagnosticsEnabled || telemetryEnabled)
                        {
                            // Logging stays off when both flags are false, though the logger
                            // itself is still initialized.
                            Log.Enable();
                        }

                        // Set before the startup messages, because Shutdown only writes its exit
                        // message and releases NLog when this flag is true.
                        _isInitialized = true;

                        // record startup information
                        Log.Info($"{AppEnvironment.CurrentProcessBaseName}|Application startup|" + AppEnvironment.GetApplicationInformation());
                        // This relies on Configuration's ToString output to describe the active
                        // settings.
                        Log.Info($"{AppEnvironment.CurrentProcessBaseName}|Diagnostics configuration|{_config}");
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shut-down the Diagnostics service.
        /// </summary>
        public static void Shutdown()
        {
            if (_isInitialized)
            {
                // The exit message is written before Log.Shutdown, because after it every Log call
                // is ignored.
                Log.Info($"{AppEnvironment.CurrentProcessBaseName}|Application exit|");

                Log.Shutdown();
                // Cleared after Log.Shutdown so Initialize can be called again.
                _isInitialized = false;
            }
        }
        #endregion
    }
}
