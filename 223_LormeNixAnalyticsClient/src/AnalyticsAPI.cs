/*
 * Queues analytics events in memory, posts them in batches to an analytics service found through
 * discovery servers, and keeps unsent events in files on disk between runs. The constructor finds
 * the config folder and loads the config. It then starts server discovery and a user-mapping post
 * without awaiting them, reloads cached event files into the pending list, and starts a timer. The
 * Send methods validate and copy events into _pendingEvents; each timer tick checks that the
 * service is up, moves the whole list into a new send task, and switches the timer between a
 * 1-second and a 30-second period. Shutdown stops the timer, waits for send tasks up to a timeout,
 * and writes leftover events to a new cache file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace LormeNix.Analytics.Client
{
    public class AnalyticsAPI
    {
        /// <summary>
        /// Name of the HTTP header that carries a key on both the discovery requests and the
        /// analytics requests.
        /// </summary>
        private const string ApiKey = "x-apikey";
        private readonly string _serviceDiscoveryPrimaryUrl = "https://discovery-primary.example";
        private readonly string _serviceDiscoverySecondaryUrl = "https://discovery-secondary.example";
        private readonly string _serviceName = "Analytics120";
        private readonly string _stagingServiceNameSuffix = "-Staging";
        private readonly string _serviceDiscoveryKey = "<service-discovery-key>";
        private readonly string _analyticsKey = "<analytics-api-key>";
        /// <summary>
        /// Extra attempts after a failed batch post: the loop runs while tryCount &lt;= 3, so one
        /// batch is posted at most four times.
        /// </summary>
        private readonly int _numHttpRetries = 3;
        /// <summary>
        /// Timer periods in milliseconds: 1000 while the service answers the HEAD probe, 30000
        /// after a probe fails.
        /// </summary>
        private readonly int _timerIntervalSending = 1000;
        private readonly int _timerIntervalPaused = 30000;
        /// <summary>
        /// Guards _timerIntervalCurrent together with the matching _sendTimer.Change call, so the
        /// field and the real timer period change as a pair.
        /// </summary>
        private readonly object _timerIntervalLock = new object();
        private readonly string _configSubfolderName = "Telemetry";
        /// <summary>
        /// Startup limits for cache files: more than 25 .madf files, or more than 10,000,000 bytes
        /// in total, causes every cache file to be deleted unread.
        /// </summary>
        private readonly int _maxCacheFilesCount = 25;
        private readonly int _maxCacheFilesSize = 10000000; // less than or equal to 10 MB
        private readonly bool _useStagingService;
        /// <summary>
        /// Send tasks started by the timer; finished ones are pruned at the start of each tick, and
        /// Shutdown waits on a snapshot of the rest.
        /// </summary>
        private readonly List<Task<HttpResponseMessage>> _tasks = new List<Task<HttpResponseMessage>>();
        private readonly object _tasksLock = new object();
        /// <summary>
        /// Events accepted but not yet given to a send task. The Send methods and the cache reader
        /// fill it, the timer empties it, and Shutdown writes what is left to disk.
        /// </summary>
        private readonly List<EventHeaderDto> _pendingEvents = new List<EventHeaderDto>();
        private readonly object _pendingEventsLock = new object();

        private int _timerIntervalCurrent;
        private readonly Timer _sendTimer;
        private DirectoryInfo _configFolder;
        private readonly AnalyticsConfig _config;
        private HttpClient _analyticsHttpClient;
        /// <summary>
        /// Set only at the end of InitializeAsync, once an HttpClient with a base address exists;
        /// until then the timer never probes or sends.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// When set, _config, _sendTimer and the startup tasks stay null, which is why each public
        /// method checks this flag first.
        /// </summary>
        private readonly bool _isDisabled;
        private readonly Task _initializationTask;
        private readonly Task _userMappingTask;

        #region Public methods

        /// <summary>
        /// Order matters: the folder must exist before the config loads, and _config must be set
        /// before discovery and MakeLocalEvent read it. If the folder can't be found or created,
        /// the constructor returns at once with the client disabled.
        /// </summary>
        public AnalyticsAPI(bool useStagingService)
        {
            _useStagingService = useStagingService;
            if (!FindOrCreateConfigFolder())
            {
                _isDisabled = true;
                return;
            }
            _config = AnalyticsConfig.Load(_configFolder);
            // Runs synchronously up to its first network await, and discovery reads
            // _config.ProductionOverride, so this must follow the config load.
            _initializationTask = InitializeAsync();
            _userMappingTask = SendUserMappingAsync();
            // Cached events from earlier runs enter _pendingEvents before the timer starts, so the
            // first tick after initialization can include them.
            ReadAndSubmitCachedEvents();
            _timerIntervalCurrent = _timerIntervalSending;
            // First tick after 1000 ms, then every 1000 ms until the callback changes the period.
            _sendTimer = new Timer(SendTimerCallback, state: null, dueTime: _timerIntervalCurrent, period: _timerIntervalCurrent);
        }

        /// <summary>
        /// Returns true and drops the event when disabled, throws on null, and returns false on
        /// invalid input. Otherwise it queues a copy; the actual post happens later on a timer
        /// thread.
        /// </summary>
        public bool SendDataEvent(EventHeaderDto dataEvent)
        {
            if (_isDisabled)
            {
                return true;
            }
            if (dataEvent == null)
            {
                throw new ArgumentNullException();
            }
            if (!IsInputValid(dataEvent))
            {
                return false;
            }
            // The copy is built outside the lock, so _pendingEventsLock is held only for the list
            // add.
            var localEvent = MakeLocalEvent(dataEvent);
            lock (_pendingEventsLock)
            {
                _pendingEvents.Add(localEvent);
            }
            return true;
        }

        /// <summary>
        /// All or nothing: an empty list or a single invalid event rejects the whole batch, and
        /// nothing is queued.
        /// </summary>
        public bool SendDataEvents(List<EventHeaderDto> dataEvents)
        {
            if (_isDisabled)
            {
                return true;
            }
            if (dataEvents == null)
            {
                throw new ArgumentNullException();
            }
            if (!IsInputValid(dataEvents))
            {
                return false;
            }
            var localEvents = new List<EventHeaderDto>();
            foreach (var dataEvent in dataEvents)
            {
                localEvents.Add(MakeLocalEvent(dataEvent));
            }
            lock (_pendingEventsLock)
            {
                _pendingEvents.AddRange(localEvents);
            }
            return true;
        }

        /// <summary>
        /// Steps run in order: an optional wait, timer disposal, a bounded wait on send tasks, then
        /// the pending events are written to a cache file.
        /// </summary>
        public void Shutdown(int millisecondsTimeout)
        {
            if (_isDisabled)
            {
                return;
            }

            // Wait for the last current task to complete before shutting done the timer.
            if (_timerIntervalCurrent == _timerIntervalSending)
            {
                // Blocks the caller for 1000 ms only in sending mode; in paused mode the timer is
                // disposed at once.
                Task.Delay(_timerIntervalSending).Wait();
            }
            _sendTimer.Dispose();

            // Without an HttpClient no send task can exist, so the pending events go straight to a
            // cache file for the next run.
            if (!_isInitialized)
            {
                WritePendingEventsToCache();
                return;
            }
            try
            {
                Task<HttpResponseMessage>[] tasks;
                lock (_tasksLock)
                {
                    // Snapshot taken under the lock, so WaitAll runs without holding _tasksLock.
                    tasks = _tasks.ToArray();
                }
                // Returns at the timeout even if posts are still running; their events already
                // left _pendingEvents, so they are not written to the cache.
                Task.WaitAll(tasks, millisecondsTimeout);
            }
            catch
            {
                // Catch all exceptions and discard any unprocessed information.
            }
            // Writes events queued after the last tick, and those held back while the service was
            // unavailable.
            WritePendingEventsToCache();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns false when LocalApplicationData is empty or missing, or when creating the folder
        /// throws. CreateDirectory returns the folder if it already exists, so later runs share one
        /// config and cache folder.
        /// </summary>
        private bool FindOrCreateConfigFolder()
        {
            try
            {
                var appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(appDataFolder) || !Directory.Exists(appDataFolder))
                {
                    return false;
                }
                _configFolder = Directory.CreateDirectory(Path.Combine(appDataFolder, "LormeNix", _configSubfolderName));
            }
            catch
            {
                // Catch all exceptions and discard any unprocessed information.
                return false;
            }
            return true;
        }

        private async Task InitializeAsync()
        {
            // Try the primary server first for up to two seconds.
            // If that fails then try the secondary server for up to two seconds.
            // If that fails then use the last server in the config.
            // This allows for creating the HttpClient as early as possible with the correct base URL.
            var server = await GetServerURLFromDiscoveryServers(usePrimary: true);
            if (server == null)
            {
                server = await GetServerURLFromDiscoveryServers(usePrimary: false);
            }
            if (server != null)
            {
                // Rewrites the config file only when the discovered server differs; ServiceDto's
                // == compares Address and ServiceName ignoring case.
                if (server != _config.LastServer)
                {
                    _config.LastServer = server;
                    _config.Save(_configFolder);
                }
            }
            else
            {
                // Falls back to the saved server; on a first run it is an empty ServiceDto with a
                // null Address, so the check below ends initialization.
                server = _config.LastServer;
            }
            if (server == null || string.IsNullOrWhiteSpace(server.Address))
            {
                return; // continue without telemetry ...
            }
            // new Uri throws on a malformed address; the exception faults _initializationTask and
            // _isInitialized stays false.
            _analyticsHttpClient = new HttpClient { BaseAddress = new Uri(server.Address) };
            _analyticsHttpClient.DefaultRequestHeaders.Add(ApiKey, _analyticsKey);
            // Set last, after the client is fully configured, because the timer callback reads
            // this flag and then uses _analyticsHttpClient.
            _isInitialized = true;
        }

        /// <summary>
        /// ApplicationName, EventName and SessionId must be non-blank and at most 50 characters. A
        /// non-blank UserId must also fit in 50. Detail names are limited to 50 and detail values
        /// to 4000, and both must be non-blank. For example, a 51-character EventName or a blank
        /// DetailValue returns false. A null Details list passes.
        /// </summary>
        private static bool IsInputValid(EventHeaderDto dataEvent)
        {
            // The first set of length constraints are implementation details of the telemetry service which may or may not be client knowledge.
            // The second set are the actual length constraints of the database where the data gets stored and are considered public knowledge.
            var constraintDatabaseAndService = 50; // StringLength
            var constraintDatabaseOrService = 4000; // StringLength

            // Required by constructor and/or database and/or service and/or constraintDatabaseAndService.
            if (string.IsNullOrWhiteSpace(dataEvent.ApplicationName) || dataEvent.ApplicationName.Length > constraintDatabaseAndService)
            {
                return false;
            }
            // Required by constructor and/or database and/or service and/or constraintDatabaseAndService.
            if (string.IsNullOrWhiteSpace(dataEvent.EventName) || dataEvent.EventName.Length > constraintDatabaseAndService)
            {
                return false;
            }
            // Required by constructor or configuration file database and/or service and/or constraintDatabaseAndService.
            if (!string.IsNullOrWhiteSpace(dataEvent.UserId) && dataEvent.UserId.Length > constraintDatabaseAndService)
            {
                return false;
            }
            // Required by database and/or service and/or constraintDatabaseAndService.
            if (string.IsNullOrWhiteSpace(dataEvent.SessionId) || dataEvent.SessionId.Length > constraintDatabaseAndService)
            {
                return false;
            }
            // Optional but forced into string.Empty by constructor. But just in case someone creates without going through constructor ...
            if (dataEvent.CorrelationId != null)
            {
                if (string.IsNullOrWhiteSpace(dataEvent.CorrelationId) || dataEvent.CorrelationId.Length > constraintDatabaseAndService)
                {
                    return false;
                }
            }
            // Optional but forced into at least one entry with string.Empty actual values in constructor. But just in case someone creates without going through constructor ...
            if (dataEvent.Details != null)
            {
                foreach (var dataEventDetail in dataEvent.Details)
                {
                    // Required by constructor and/or database and/or service and/or constraintDatabaseAndService.
                    if (string.IsNullOrWhiteSpace(dataEventDetail.DetailName) || dataEventDetail.DetailName.Length > constraintDatabaseAndService)
                    {
                        return false;
                    }
                    // Required by constructor and/or database and/or service and/or constraintDatabaseOrService
                    if (string.IsNullOrWhiteSpace(dataEventDetail.DetailValue) || dataEventDetail.DetailValue.Length > constraintDatabaseOrService)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static bool IsInputValid(IList<EventHeaderDto> dataEvents)
        {
            // An empty list is rejected, so SendDataEvents returns false for it.
            if (dataEvents == null || dataEvents.Count == 0)
            {
                return false;
            }
            foreach (var dataEvent in dataEvents)
            {
                if (!IsInputValid(dataEvent))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a new event and new detail objects, so later changes to the caller's object or
        /// list don't affect the queued copy. A blank UserId takes _config.UserId, a null
        /// CorrelationId becomes empty, and a default EventDttm (DateTime.MinValue) becomes the
        /// current UTC time.
        /// </summary>
        private EventHeaderDto MakeLocalEvent(EventHeaderDto dataEvent)
        {
            var localEvent = new EventHeaderDto
            {
                ApplicationName = dataEvent.ApplicationName,
                EventName = dataEvent.EventName,
                UserId = string.IsNullOrWhiteSpace(dataEvent.UserId) ? _config.UserId : dataEvent.UserId,
                SessionId = dataEvent.SessionId,
                CorrelationId = dataEvent.CorrelationId ?? string.Empty,
                EventDttm = (dataEvent.EventDttm == default(DateTime) ? DateTime.UtcNow : dataEvent.EventDttm),
                Details = new List<EventDetailDto>()
            };
            // A null or empty Details list still yields one detail entry with empty name and
            // value.
            if (dataEvent.Details == null || !dataEvent.Details.Any())
            {
                localEvent.Details.Add(new EventDetailDto
                {
                    DetailName = string.Empty,
                    DetailValue = string.Empty
                });
            }
            else
            {
                foreach (var dataEventDetail in dataEvent.Details)
                {
                    localEvent.Details.Add(new EventDetailDto
                    {
                        DetailName = dataEventDetail.DetailName,
                        DetailValue = dataEventDetail.DetailValue
                    });
                }
            }
            return localEvent;
        }

        /// <summary>
        /// Serializes the batch once and posts it to api/dataevent/batch, relative to the client's
        /// BaseAddress. After a non-success reply it sleeps 50–99 ms (Next's upper bound is
        /// exclusive) and tries again. Trace: tryCount is 1 after the first post and the loop
        /// continues while it is at most 3, so posts happen at counts 1 to 4. Any exception ends
        /// the loop with a made-up 503 response, so the task does not fault.
        /// </summary>
        private async Task<HttpResponseMessage> SendDataEventsAsync(List<EventHeaderDto> dataEvents)
        {
            var serializedEvents = JsonConvert.SerializeObject(dataEvents);
            var random = new Random();
            var tryCount = 0;
            HttpResponseMessage response;
            try
            {
                do
                {
                    if (tryCount > 0)
                    {
                        Thread.Sleep(random.Next(50, 100));
                    }
                    tryCount++;
                    var query = "api/dataevent/batch";
                    // HttpClient sends a request message only once, so each attempt builds a new
                    // request and new content.
                    var content = new StringContent(serializedEvents, Encoding.UTF8, "application/json");
                    response = await _analyticsHttpClient.SendAsync(new HttpRequestMessage(HttpMethod.Post, query) { Content = content }, HttpCompletionOption.ResponseHeadersRead);
                }
                while (!response.IsSuccessStatusCode && tryCount <= _numHttpRetries);
            }
            catch
            {
                response = new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) { ReasonPhrase = "Exception occurred during send." };
            }
            return response;
        }

        /// <summary>
        /// Any non-success status or exception yields false, which moves the timer to the 30-second
        /// period.
        /// </summary>
        private async Task<bool> IsAvailableAsync()
        {
            // Uses a little known HTTP verb named 'HEAD' for efficient transfer since there is no need to also send the contents.
            try
            {
                var query = "api/dataevent";
                var request = new HttpRequestMessage(HttpMethod.Head, query);
                var response = await _analyticsHttpClient.SendAsync(request);
                return response.IsSuccessStatusCode;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread each period. It prunes finished tasks and probes the
        /// service only when events are waiting, blocking on the probe's result. It then either
        /// takes the whole pending list into one send task or slows the timer down.
        /// </summary>
        private void SendTimerCallback(object state)
        {
            lock (_tasksLock)
            {
                // Maintenance 1.
                _tasks.RemoveAll(t => t.IsCompleted);
            }

            var hasPendingEvents = false;
            lock (_pendingEventsLock)
            {
                // The lock is held only to read the count; the drain below takes it again, so
                // events added in between are included.
                hasPendingEvents = _pendingEvents.Count > 0;
            }

            // If initialized and has something to do then ...
            if (_isInitialized & hasPendingEvents)
            {
                // Is the service available before trying to send or trying again later.
                if (IsAvailableAsync().Result)
                {
                    lock (_timerIntervalLock)
                    {
                        // If change in timer set it back to try for sending more often.
                        if (_timerIntervalCurrent != _timerIntervalSending)
                        {
                            _timerIntervalCurrent = _timerIntervalSending;
                            // Change resets both the due time and the period, so the next tick
                            // comes one second after this call.
                            _sendTimer.Change(dueTime: _timerIntervalCurrent, period: _timerIntervalCurrent);
                        }
                    }

                    // We are definitely going to send.
                    var eventsToSend = new List<EventHeaderDto>();

                    // Atomic start.
                    lock (_pendingEventsLock)
                    {
                        // Make a copy and empty so main thread can keep adding until this thread can take care of previous events.
                        eventsToSend.AddRange(_pendingEvents.ToList());
                        // Copying and clearing under one lock hold puts each event in exactly one
                        // send task; if all that task's posts fail, the batch is not requeued.
                        _pendingEvents.Clear();
                    }
                    // Atomic finish.

                    // If still have something ...
                    if (eventsToSend.Count > 0)
                    {
                        lock (_tasksLock)
                        {
                            // Maintenance 2.
                            _tasks.Add(SendDataEventsAsync(eventsToSend));
                        }
                    }
                }
                else
                {
                    lock (_timerIntervalLock)
                    {
                        // If change in timer set it back to try for sending less often.
                        if (_timerIntervalCurrent != _timerIntervalPaused)
                        {
                            // The next probe comes 30 seconds later, and events keep building up
                            // in the list meanwhile.
                            _timerIntervalCurrent = _timerIntervalPaused;
                            _sendTimer.Change(dueTime: _timerIntervalCurrent, period: _timerIntervalCurrent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the whole pending list as JSON to a new randomly named .madf file in the config
        /// folder, to be read back by ReadAndSubmitCachedEvents on the next start. The list is not
        /// cleared, and any write error loses the events.
        /// </summary>
        private void WritePendingEventsToCache()
        {
            var hasPendingEvents = false;
            lock (_pendingEventsLock)
            {
                hasPendingEvents = _pendingEvents.Any();
            }
            if (hasPendingEvents)
            {
                try
                {
                    var filename = Path.GetRandomFileName();
                    // Replaces the random extension, e.g. x3kq9zpa.w1t becomes x3kq9zpa.madf,
                    // which matches the *.madf search at startup.
                    filename = Path.ChangeExtension(filename, "madf");
                    var fullPath = Path.Combine(_configFolder.FullName, filename);
                    string serializedEvents;
                    lock (_pendingEventsLock)
                    {
                        // The lock is taken again here, so events added after the check above are
                        // also serialized.
                        serializedEvents = JsonConvert.SerializeObject(_pendingEvents);
                    }
                    using (var writer = new StreamWriter(fullPath))
                    {
                        writer.AutoFlush = true;
                        writer.Write(serializedEvents);
                    }
                }
                catch
                {
                    // Catch all exceptions and discard any unprocessed information.
                }
            }
        }

        /// <summary>
        /// Opening madf.lck with FileShare.None acts as a lock between processes: if another
        /// process holds it, File.Open throws and the method does nothing, leaving the files for a
        /// later start. Each file is deleted after a read attempt, even if parsing failed. A delete
        /// that throws jumps to the outer catch, and the remaining files stay.
        /// </summary>
        private void ReadAndSubmitCachedEvents()
        {
            var lockPath = Path.Combine(_configFolder.FullName, "madf.lck");
            try
            {
                using (var fileStream = File.Open(lockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    var fileInfos = _configFolder.GetFiles("*.madf");
                    // For example, 20 files totalling 12,000,000 bytes exceed the size limit and
                    // all are deleted; 26 files of any size are deleted too.
                    if (fileInfos.Length > _maxCacheFilesCount || fileInfos.Sum(fi => fi.Length) > _maxCacheFilesSize)
                    {
                        // If exceeds any of the constraints then get rid of all cache files.
                        foreach (var fileInfo in fileInfos)
                        {
                            try
                            {
                                fileInfo.Delete();
                            }
                            catch
                            {
                                // Catch all exceptions and discard any unprocessed information.
                            }
                        }
                    }
                    else
                    {
                        foreach (var fileInfo in fileInfos)
                        {
                            try
                            {
                                using (var reader = new StreamReader(fileInfo.FullName))
                                {
                                    var serializedEvents = reader.ReadToEnd();
                                    lock (_pendingEventsLock)
                                    {
                                        // Cached events skip IsInputValid and MakeLocalEvent; they
                                        // were written from the pending list, which holds only
                                        // events that already went through both.
                                        var cacheEvents = JsonConvert.DeserializeObject<List<EventHeaderDto>>(serializedEvents);
                                        if (cacheEvents != null)
                                        {
                                            _pendingEvents.AddRange(cacheEvents);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // Catch all exceptions and discard any unprocessed information.
                            }
                            fileInfo.Delete();
                        }
                    }
                }
                // Removed only after the using block has closed the stream.
                File.Delete(lockPath);
            }
            catch
            {
                // Catch all exceptions and discard any unprocessed information.
            }
        }

        /// <summary>
        /// Asks one discovery server for the analytics service's address. The primary and secondary
        /// servers use different request paths. With staging on and no ProductionOverride, the
        /// suffix makes the query serviceName=Analytics120-Staging. A fresh client sends the
        /// discovery key. Any status other than 200, or any exception, returns null.
        /// </summary>
        private async Task<ServiceDto> GetServerURLFromDiscoveryServers(bool usePrimary)
        {
            var url = usePrimary
                ? $"{_serviceDiscoveryPrimaryUrl}/api/Discover/fromregistry?serviceName={_serviceName}" 
                : $"{_serviceDiscoverySecondaryUrl}/api/Discover?serviceName={_serviceName}";
            if (_useStagingService && !_config.ProductionOverride)
            {
                url += _stagingServiceNameSuffix;
            }

            ServiceDto server = null;
            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Add(ApiKey, _serviceDiscoveryKey);
                    using (var response = await httpClient.GetAsync(url))
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            var serializedServer = await response.Content.ReadAsStringAsync();
                            server = JsonConvert.DeserializeObject<ServiceDto>(serializedServer);
                        }
                    }
                }
            }
            catch
            {
                // Catch all exceptions and discard any unprocessed information.
            }
            return server;
        }

        /// <summary>
        /// Posts a JSON key/value pair mapping the config's random UserId to the current user name,
        /// domain name and machine name, sent to api/analyticsusermapping/save. The response is
        /// ignored and send errors are swallowed. GetServerUrl and new Uri run outside the try, so
        /// their failures fault _userMappingTask.
        /// </summary>
        private async Task SendUserMappingAsync()
        {
            var kvp = new KeyValuePair<string, UserInfoDto>(key: _config.UserId, value: new UserInfoDto { UserName = Environment.UserName, DomainName = Environment.UserDomainName, ComputerName = Environment.MachineName });
            var serializedMapping = JsonConvert.SerializeObject(kvp);
            var content = new StringContent(serializedMapping, Encoding.UTF8, "application/json");

            var serverUrl = UserMappingConfig.GetServerUrl();
            // A separate client with no API key header, based on UserMappingConfig rather than on
            // discovery.
            using (var _analyticsHttpClient = new HttpClient() { BaseAddress = new Uri(serverUrl) })
            {
                try
                {
                    var query = "api/analyticsusermapping/save";
                    using (var response = await _analyticsHttpClient.SendAsync(new HttpRequestMessage(HttpMethod.Post, query) { Content = content }, HttpCompletionOption.ResponseHeadersRead))
                    {
                    }
                }
                catch
                {
                    // Catch all exceptions and discard any unprocessed information.
                }
            }
        }

        #endregion
    }
}
