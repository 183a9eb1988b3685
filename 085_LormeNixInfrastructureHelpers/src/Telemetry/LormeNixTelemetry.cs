using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using LormeNix.Analytics.Client;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNixLicensing;

namespace LormeNix.Infrastructure.Helpers.Telemetry
{
    /// <summary>
    /// Provides the ability to trace telemetry data
    /// </summary>
    /// <remarks>
    /// NOTE: Any changes to this class must be validated against STE 2012 telemetry data to 
    ///       ensure there are no breaking changes between releases when rolling up telemetry.
    /// </remarks>
    public sealed class LormeNixTelemetry
    {
        /// <summary>
        /// Different categories of telemetry data
        /// </summary>
        public enum Category
        {
            General,
            Materials
        }
        /// <summary>
        /// Holds the license info and the categories found licensed, computed once per process.
        /// </summary>
        private class Configuration
        {
            public ILicenseInfo LicenseInfo { get; set; }
            public HashSet<Category> EnabledCategories { get; } = new HashSet<Category>();
        }

        /// <summary>
        /// Single shared instance; all tracking goes through it and its lock.
        /// </summary>
        private static readonly LormeNixTelemetry _instance = new LormeNixTelemetry();

        // The "maximum" application insights data model "request" extension allows endpoint names to be 1024 characters.
        // The analytics server will truncate anything larger than the specified limit.
        private readonly int _maximumNameLength = 50;
        // The "maximum" application insights data model "page view" extension allows url fields to be 2048 characters.
        // The analytics server will truncate anything larger than the specified limit.
        private readonly int _maximumValueLength = 4000;
        private readonly string _reservedKeyPrefix = "Reserved.";
        private readonly Stopwatch _appStopWatch = new Stopwatch();
        /// <summary>
        /// Lazy, so the license check runs only on first use, and only once.
        /// </summary>
        private readonly Lazy<Configuration> _config = new Lazy<Configuration>(GetConfiguration);
        private readonly object _syncObject = new object();
        private readonly AnalyticsAPI _analyticsClient = new AnalyticsAPI(RuntimeEnvironment.Instance.IsLormeNixUser);

        private string _applicationName;
        private string _sessionId;
        private bool _hasBegun;
        private bool _hasEnded;


        public static LormeNixTelemetry Instance => _instance;

        private LormeNixTelemetry()
        {
        }

        /// <summary>
        /// Ends the session on finalization if EndTelemetry was never called; this runs on the
        /// finalizer thread.
        /// </summary>
        ~LormeNixTelemetry()
        {
            EndTelemetry();
        }

        /// <summary>
        /// True only between a successful BeginTelemetry and EndTelemetry; a session cannot be
        /// begun again after it ends.
        /// </summary>
        private bool IsCapturing => _hasBegun && !_hasEnded;

        public bool IsEnabled(Category category)
        {
            return _config.Value.EnabledCategories.Contains(category);
        }

        public void BeginTelemetry(string applicationName, bool includeDatabaseInfo = true)
        {
            if (string.IsNullOrWhiteSpace(applicationName) == true)
            {
                throw new ArgumentNullException(nameof(applicationName));
            }

            lock (_syncObject)
            {
                // _hasBegun is never reset, so later calls return at once even after EndTelemetry.
                if (_hasBegun == true)
                {
                    // Do not allow multiple instances of BeginTelemetry
                    return;
                }

                if (IsEnabled(Category.General) == false)
                {
                    // General telemetry MUST be "enabled" to get any data
                    return;
                }

                // Verify string sizes
                _applicationName = VerifyStringLength(nameof(applicationName), applicationName, _maximumNameLength);

                // Set before tracking the start event, because TrackEvent ignores events unless
                // capturing.
                _hasBegun = true;
                _sessionId = Guid.NewGuid().ToString();

                try
                {
                    // Track environment
                    var environmentDetails = GetEnvironment(includeDatabaseInfo);
                    TrackEvent(Category.General, "Application Start", environmentDetails);
                }
                catch (Exception ex)
                {
                    // Do not crash the application on telemetry failure
                    SuiteLogger.Instance.WriteWarning($"Failure to track environment: {ex}");
                }
                // The stopwatch starts even if the start event failed, so run time is still
                // reported at end.
                _appStopWatch.Start();
            }
        }

        public void EndTelemetry()
        {
            lock (_syncObject)
            {
                if (IsCapturing == true)
                {
                    _appStopWatch.Stop();
                    // Run time is sent with two decimals in invariant culture, for example 90
                    // seconds gives "1.50".
                    var runTimeInMinutes = _appStopWatch.Elapsed.TotalMinutes;

                    var Details = new Dictionary<string, string>()
                    {
                        { "Run time in minutes", runTimeInMinutes.ToString("F2", CultureInfo.InvariantCulture)}
                    };
                    TrackEvent(Category.General, "Application End", Details);

                    // This method blocks up to 1000 mS flushing any queued messages before shutting down...
                    _analyticsClient.Shutdown(1000);
                    // Marked ended only after shutdown, so a throw in shutdown leaves capturing on
                    // and a later call retries.
                    _hasEnded = true;
                }
            }
        }

        public void TrackEvent(Category category, string eventName, IDictionary<string, string> details = null, string correlationId = null)
        {
            // verify inputs
            if (Enum.IsDefined(typeof(Category), category) == false) { throw new ArgumentException($"The value '{category}' is not valid", nameof(category)); }
            if (string.IsNullOrWhiteSpace(eventName) == true) { throw new ArgumentNullException(nameof(eventName)); }
            // Null means no correlation; a blank but non-null ID is rejected.
            if (correlationId != null && string.IsNullOrWhiteSpace(correlationId) == true) { throw new ArgumentNullException(nameof(correlationId)); }

            lock (_syncObject)
            {
                // Events are dropped silently when not capturing or when the category is not
                // licensed.
                if (IsCapturing == true && IsEnabled(category) == true)
                {
                    // Verify string sizes
                    var dataEvent = new EventHeaderDto
                    {
                        ApplicationName = _applicationName,
                        EventName = VerifyStringLength(nameof(eventName), eventName, _maximumNameLength),
                        SessionId = _sessionId,
                        CorrelationId = correlationId == null ? correlationId : VerifyStringLength(nameof(correlationId), correlationId, _maximumNameLength),
                        Details = new List<EventDetailDto>()
                    };
                    // The category rides in a reserved detail key, which is why callers may not
                    // send keys with that prefix.
                    AddEventDetail(dataEvent, $"{_reservedKeyPrefix}Category", category.ToString());

                    if (details != null)
                    {
                        foreach (var detail in details)
                        {
                            // The prefix check ignores case, so "reserved.x" is rejected too;
                            // details added before the throw are discarded.
                            if (detail.Key?.StartsWith(_reservedKeyPrefix, StringComparison.InvariantCultureIgnoreCase) == true)
                            {
                                throw new ArgumentException("Event details contains reserved names", nameof(details));
                            }

                            AddEventDetail(dataEvent, detail.Key, detail.Value);
                        }
                    }

                    _analyticsClient.SendDataEvent(dataEvent);
                }
            }
        }

        /// <summary>
        /// Names are cut to 50 characters and values to 4000; blank values are sent as empty
        /// strings.
        /// </summary>
        private void AddEventDetail(EventHeaderDto dataEvent, string detailName, string detailValue)
        {
            dataEvent.Details.Add(new EventDetailDto()
            {
                DetailName = VerifyStringLength(nameof(detailName), detailName, _maximumNameLength),
                DetailValue = VerifyStringLength(nameof(detailValue), detailValue, _maximumValueLength),
            });
        }

        private Dictionary<string, string> GetEnvironment(bool includeDatabaseInfo)
        {
            string processorValue = null;

            // Get Processor type
            using (RegistryKey cpuKey = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0"))
            {
                if (cpuKey != null)
                {
                    processorValue = cpuKey.GetValue("ProcessorNameString") as string;
                }
            }

            var env = new Dictionary<string, string>();

            // Sequence so that like-information is grouped

            // Processor...
            env["Cpu.Count"] = Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture);
            // Null when the registry key or value is missing.
            env["Cpu.Type"] = processorValue;

            // Customer number...
            env["Customer.Number"] = _config.Value.LicenseInfo?.CustomerNumber;

            // Domain...
            env["Domain.IsLormeNix"] = RuntimeEnvironment.Instance.IsLormeNixUser.ToString(CultureInfo.InvariantCulture);

            // Memory...
            var computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
            env["Memory.Bytes"] = computerInfo.TotalPhysicalMemory.ToString(CultureInfo.InvariantCulture);

            // Monitors...
            env["Monitor.Count"] = System.Windows.Forms.Screen.AllScreens.Length.ToString(CultureInfo.InvariantCulture);
            // Monitor keys count from 1, giving Monitor.1.Width, Monitor.2.Width and so on.
            var monitorindex = 0;
            foreach (var monitor in System.Windows.Forms.Screen.AllScreens)
            {
                monitorindex++;
                var bounds = monitor.Bounds;
                env[$"Monitor.{monitorindex}.Width"] = bounds.Width.ToString(CultureInfo.InvariantCulture);
                env[$"Monitor.{monitorindex}.Height"] = bounds.Height.ToString(CultureInfo.InvariantCulture);
            }

            // OS...
            string osVersion = null;
            string osFullName = null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                if (key != null)
                {
                    osFullName = key.GetValue("ProductName") as string;

                    var currentMajorVersion = key.GetValue("CurrentMajorVersionNumber");
                    if (currentMajorVersion != null)
                    {
                        // Registry DWORD values come back as int; any other type falls back to 0.
                        var currentMajorRevision = currentMajorVersion as int? ?? 0;
                        var currentMinorVersion = key.GetValue("CurrentMinorVersionNumber") as int? ?? 0;
                        var currentBuildNumber = key.GetValue("CurrentBuild") as string;

                        osVersion = FormattableString.Invariant($"{currentMajorRevision}.{currentMinorVersion}.{currentBuildNumber}");
                    }
                    else
                    {
                        // older versions of windows REGEDIT do not support CurrentMajorVersionNumber
                        osVersion = FormattableString.Invariant($"{key.GetValue("CurrentVersion")}.{key.GetValue("CurrentBuild")}");
                    }
                }
            }
            env["OS.Version"] = osVersion;
            env["OS.FullName"] = osFullName;

            // Product...
            env["Product.Language"] = Thread.CurrentThread.CurrentCulture.EnglishName;
            env["Product.Version"] = LormeNixProductInformation.Instance.SuiteVersion.ToString();

            // Database versions are only read when asked, since this queries both data contexts.
            if (includeDatabaseInfo)
            {
                // Database...
                env["SqlServer.Version.Primary"] = DbVersionSettingsManagerBC.GetDatabaseManagementSystemVersion(DataContextBuilder.PrimaryContext);
                env["SqlServer.Version.Secondary"] = DbVersionSettingsManagerBC.GetDatabaseManagementSystemVersion(DataContextBuilder.SecondaryContext);
            }

            return env;
        }

        private static string VerifyStringLength(string stringName, string stringValue, int maxLength)
        {
            if (string.IsNullOrWhiteSpace(stringValue) == true)
            {
                return string.Empty;
            }
            // Values over the limit are cut, not rejected; a 60 character name keeps its first 50.
            return stringValue.Length <= maxLength ? stringValue : stringValue.Substring(0, maxLength);
        }

        /// <summary>
        /// Telemetry is enabled per category only if that feature is licensed, and only if General
        /// is among them.
        /// </summary>
        private static Configuration GetConfiguration()
        {
            // NOTE: IsLicensed will result in potential license violation logging

            var licensedCategorys = new Dictionary<Category, int>()
            {
                {Category.General, 2201},
                {Category.Materials, 2202}
            };

            var config = new Configuration();
            try
            {
                // Non-interactive processes skip the license check, so telemetry stays off for
                // them. Mono answers false for every process; the framework, true outside a service.
                if (Environment.UserInteractive == true || Type.GetType("Mono.Runtime") != null)
                {
                    // Try to boost performance - just check on user logged in stations.
                    // Although user telemetry aggregation will be skewed, it is acceptable 
                    // since this telemetry is just to assist with release planning.
                    config.LicenseInfo = AlmedexLicensing.GetLicenseInfo();
                    if (config.LicenseInfo != null)
                    {
                        foreach (var licenseCategory in licensedCategorys)
                        {
                            if (IsLicensed(licenseCategory.Value))
                            {
                                config.EnabledCategories.Add(licenseCategory.Key);
                            }
                        }

                        // Without General, no category stays enabled, even one that was licensed.
                        if (config.EnabledCategories.Contains(Category.General) == false)
                        {
                            // General is the minimum requirement for telemetry to be enabled
                            config.EnabledCategories.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Do not crash the application on telemetry failure
                config.EnabledCategories.Clear();
                SuiteLogger.Instance.WriteWarning($"Failure to check telemetry opt-in: {ex}");
            }
            return config;
        }

        private static bool IsLicensed(int featureId)
        {
            bool result = false;
            try
            {
                LicenseArgs licenseArgs = SuiteLicenseHelper.CreateLicenseArgs(featureId);

                // Get a base random number
                int iBase = 37;
                // If it is licensed then the licensing code will generate a random number to determine
                // what actual test value is valid
                long testValue = AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(licenseArgs, null, ref iBase);
                // Zero from the check means not licensed; otherwise the result must match the next
                // value of a Random seeded with the returned iBase.
                if (testValue != 0) // nothing licensed
                {
                    result = (new Random(iBase).Next() == testValue);
                }
            }
            catch (Exception e)
            {
                // This tracks through the singleton whose configuration may still be loading, then
                // rethrows to the caller.
                LormeNixTelemetry.Instance.TrackEvent(Category.General, $"IsLicensed Unexpected Exception for featureId: {featureId}", new Dictionary<string, string> { { "Exception", e.ToString() } });
                throw;
            }
            return result;
        }
    }
}
