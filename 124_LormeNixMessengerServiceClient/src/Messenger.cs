/*
 * Hosts the messenger service as a process-wide singleton that routes each message to the first
 * handler able to take it. RegisterInstance must run first; the instance is built on first read of
 * Instance and then discovers handler plugins. OnStart opens the service host and starts an hourly
 * timer. Send times each handled call into per-handler statistics under a lock that the timer also
 * takes to log and reset them. Errors are written to the event log and rethrown as faults.
 */
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities.Services;
using LormeNix.MessengerService.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Timers;

namespace LormeNix.MessengerService.Client
{
  public abstract class Messenger
  {
    /// <summary>
    /// Per handler type since the last hourly report: one time per call, plus how many calls threw.
    /// </summary>
    private sealed class HandlerStatistics
    {
      public List<long> ResponseTimes { get; } = new();
      public int FailureCount { get; set; }
    }

    private readonly List<IMessageHandler> _handlers = new();
    private readonly string _installLocation = RuntimeEnvironment.Instance.RuntimeDirectory;
    private readonly Version _processVersion = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version ?? new();
    private readonly Dictionary<Type, HandlerStatistics> _handlerStatistics = new();
    private static Lazy<Messenger> _instance;
    private bool _isUnitTesting;
    private ServiceHost _svcHost;
    private Timer _statisticsTimer;
    private int _listenPort;

    /// <summary>
    /// Null until RegisterInstance has run; the first read creates the instance and, when
    /// registered to run as a service, initializes it.
    /// </summary>
    public static Messenger Instance => _instance?.Value;

    public IReadOnlyCollection<Type> KnownServiceTypes
    {
      get
      {
        // A new set is built on each read, so a type named by several handlers, or as both message
        // and response, appears once.
        return new HashSet<Type>(_handlers.SelectMany(item => item.KnownMessageTypes).Union(_handlers.SelectMany(item => item.KnownResponseTypes)));
      }
    }

    public abstract string EventLogSourceName { get; }
    public int ListenPort => _listenPort;

    protected Messenger()
    {
    }

    public static void RegisterInstance<T>(bool runAsService = true, bool isUnitTesting = false) where T : Messenger, new() => RegisterInstance(typeof(T)
                                                                                                                 , runAsService
                                                                                                                 , isUnitTesting);

    public static void RegisterInstance(Type type, bool runAsService = true, bool isUnitTesting = false)
    {
      if (type == null)
      {
        throw new ArgumentNullException(nameof(type));
      }
      else if (!typeof(Messenger).IsAssignableFrom(type))
      {
        throw new ArgumentException("'" + type.FullName + "' does not inherit from '" + typeof(Messenger).FullName + "'.");
      }

      // Re-registering the same type is a no-op, but the type check reads Value, which forces the
      // first registration's instance to be created now.
      if (_instance != null)
      {
        if (_instance.Value.GetType() != type)
        {
          throw new ArgumentException("Cannot register a Messenger Instance more than once.");
        }

        return;
      }

      // Lazy in its default mode builds the instance once across threads; an exception from
      // Initialize is cached and rethrown on every later read of Instance.
      _instance = new(() =>
      {
        var instance = (Messenger)Activator.CreateInstance(type);

        instance._isUnitTesting = isUnitTesting;

        if (runAsService)
        {
          instance.Initialize();
        }

        return instance;
      });
    }

    /// <summary>
    /// The provider is ignored; the types come from Instance, so RegisterInstance must have run
    /// before this is used.
    /// </summary>
    public static IEnumerable<Type> GetServiceKnownTypes(System.Reflection.ICustomAttributeProvider provider)
    {
      return Instance.KnownServiceTypes;
    }

    /// <summary>
    /// Any failure, including one from the Initializing hook, is logged and rethrown as a
    /// FaultException.
    /// </summary>
    private void Initialize()
    {
      try
      {
        Initializing();

        string origPluginFolder = null;
        string discoveryPattern = "*.MessageAcceptor.dll";

        // For unit tests, we don't have a set output folder/bin structure like our other
        // project executables so we need to go ahead and assume any dll over in unit tests has what it takes

        if (_isUnitTesting)
        {
          // hide this so it doesn't get in the way of the UnitTest search for dlls to load
          origPluginFolder = TypeSearcher.PluginFolder;
          // Blanked so unit-test assemblies are searched instead of the plugin folder; restored
          // below once discovery finishes.
          TypeSearcher.PluginFolder = string.Empty;

          discoveryPattern = "*.UnitTests.dll";
        }

        IEnumerable<IMessageHandler> mainHandlers;
        IEnumerable<IXmlMessageHandler> xmlHandlers;

        try
        {
          mainHandlers = PluginsManager.GetPluginsFromAssembly<IMessageHandler>(discoveryPattern);
          xmlHandlers = PluginsManager.GetPluginsFromAssembly<IXmlMessageHandler>(discoveryPattern);
        }
        finally
        {
          // Runs even when discovery throws, so the plugin folder is always put back.
          if (_isUnitTesting)
          {
            TypeSearcher.PluginFolder = origPluginFolder;
          }
        }

        // Plugin handlers go in before the XML dispatcher, so Send prefers a plugin that also
        // accepts an XmlMessage.
        _handlers.AddRange(mainHandlers);

        var xmlMain = XmlMessageHandler.Instance;

        _handlers.Add(xmlMain);

        // Clearing first leaves the shared singleton holding only this discovery's handlers; Echo
        // goes last, so an XML plugin tagged Echo is chosen ahead of it.
        xmlMain.Handlers.Clear();
        xmlMain.Handlers.AddRange(xmlHandlers);
        xmlMain.Handlers.Add(new EchoMessageHandler());
      }
      catch (Exception ex)
      {
        throw HandleException(ex);
      }
    }

    public virtual Response Send(Message message)
    {
      IMessageHandler handler = null;
      var watch = new Stopwatch();

      try
      {
        // The first match in list order wins. If a CanProcess throws, for example on malformed
        // XML, handler stays null and no statistic is recorded.
        handler = _handlers.FirstOrDefault(item => item.CanProcess(message));

        if (handler == null)
        {
          throw new ClientException(string.Format("No handler for object {0}", message));
        }

        watch.Start();
        var response = handler.Process(message);
        CaptureHandlerStatistic(handler, true, watch);

        return response;
      }
      catch (Exception ex)
      {
        // A failure is counted only when a handler was found; an unmatched message is just logged
        // as a warning and faulted.
        CaptureHandlerStatistic(handler, false, watch);
        throw HandleException(ex);
      }
    }

    /// <summary>
    /// Keyed by the handler's concrete type. Example: calls of 12 ms and 30 ms and a failed one of
    /// 5 ms leave times [12, 30, 5] and FailureCount 1. Each entry is created together with its
    /// first time, so no list is empty.
    /// </summary>
    private void CaptureHandlerStatistic(IMessageHandler handler, bool success, Stopwatch watch)
    {
      watch.Stop();

      if (handler != null)
      {
        var handlerType = handler.GetType();

        // Same lock as StatisticsTimer_Elapsed, which reads and clears the dictionary.
        lock (_handlerStatistics)
        {
          if (!_handlerStatistics.TryGetValue(handlerType, out HandlerStatistics handlerStatistic))
          {
            handlerStatistic = new();

            _handlerStatistics.Add(handlerType, handlerStatistic);
          }

          handlerStatistic.ResponseTimes.Add(watch.ElapsedMilliseconds);

          if (!success)
          {
            handlerStatistic.FailureCount++;
          }
        }
      }
    }

    [ExcludeFromCodeCoverage]
    private ServiceHost CreateServiceHost(int overridePort)
    {
      // The host is given a delegate returning the singleton, not the instance itself.
      var serviceHost = LormeNixServiceHostFactory.Create(() => Instance);

      foreach (var endpoint in serviceHost.Description.Endpoints)
      {
        var listenUri = endpoint.ListenUri;

        var uriBuilder = new UriBuilder(listenUri);

        _listenPort = uriBuilder.Port;

        // A positive override moves every endpoint to that port: one configured on 8000 with
        // override 9000 listens on 9000. Otherwise ListenPort keeps the last endpoint's configured
        // port.
        if (overridePort > 0)
        {
          uriBuilder.Port = overridePort;
          _listenPort = overridePort;

          endpoint.ListenUri = uriBuilder.Uri;
        }
      }

      return serviceHost;
    }

    /// <summary>
    /// Always uses event ID 2, whatever the entry type.
    /// </summary>
    public void LogEvent(string message, EventLogEntryType entryType)
    {
      LogEvent(message, entryType, 2);
    }

    private void LogEvent(string message, EventLogEntryType entryType, ushort eventId)
    {
      // Each entry starts with install folder, entry-assembly version and current listen port,
      // then the message.
      string details = string.Format("Location: {0}\nVersion: {1}\nPort: {2}\n", _installLocation, _processVersion, _listenPort)
                     + "Message: " + message;

      EventLogUtils.WriteEntry(EventLogSourceName
                             , details
                             , entryType
                             , eventId
                             , 0
                             , null);
    }

    protected virtual void Initializing() { }

    /// <summary>
    /// ClientException is logged as a warning with ID 1 and gets a sender fault code; anything else
    /// is an error with ID 2 and a receiver code. The full exception text, stack trace included, is
    /// both logged and returned as the fault reason.
    /// </summary>
    private FaultException HandleException(Exception e)
    {
      bool isClient = e is ClientException;
      ushort id;
      EventLogEntryType entryType;
      string subCode = "subcode";
      string subCodeNamespace = string.Empty;
      FaultCode subCodeData;

      if (isClient)
      {
        id = 1;
        entryType = EventLogEntryType.Warning;
        subCodeData = FaultCode.CreateSenderFaultCode(subCode, subCodeNamespace);
      }
      else
      {
        id = 2;
        entryType = EventLogEntryType.Error;
        subCodeData = FaultCode.CreateReceiverFaultCode(subCode, subCodeNamespace);
      }

      string reason = e.ToString();
      LogEvent(reason, entryType, id);

      var codeReason = new FaultReason(reason);
      // A fault without detail, as FaultException.CreateFault makes it (which Mono leaves unimplemented).
      var fault = new FaultException(System.ServiceModel.Channels.MessageFault.CreateFault(subCodeData, codeReason));
      return fault;
    }

    [ExcludeFromCodeCoverage]
    public void OnStart(string[] args)
    {
      int portOverride = 0;

      // With no arguments given, falls back to the process command line minus the executable path.
      if (args.Length == 0)
      {
        args = Environment.GetCommandLineArgs().Skip(1).ToArray();
      }

      if (args.Length > 0)
      {
        // The first argument is the port override; a non-numeric value leaves 0, meaning no
        // override. The remaining arguments go to the subclass hook.
        _ = int.TryParse(args[0], out portOverride);
        ProcessAdditionalOnStartArguments(args.Skip(1).ToArray());
      }

      // AutoReset is off and the Elapsed handler restarts the timer when done, so reports never
      // overlap and each covers the time since the one before.
      _statisticsTimer = new Timer
      {
        AutoReset = false,
        Interval = 60 * 60 * 1000 // every 1 hour
      };
      _statisticsTimer.Elapsed += StatisticsTimer_Elapsed;
      _statisticsTimer.Start();

      _svcHost = CreateServiceHost(portOverride);

      // Subclass hook runs after the host is built and before it starts listening.
      OnServiceHostOpening();

      _svcHost.Open();
    }

    [ExcludeFromCodeCoverage]
    public virtual void OnStop()
    {
      // The fields are nulled before disposal, so a report ending after this does not restart the
      // timer, and a second OnStop does nothing.
      var mt = _statisticsTimer;

      _statisticsTimer = null;
      mt?.Stop();
      mt?.Dispose();

      var sh = _svcHost;

      _svcHost = null;
      ((IDisposable)sh)?.Dispose();
    }

    [ExcludeFromCodeCoverage]
    protected virtual void ProcessAdditionalOnStartArguments(string[] args) { }

    [ExcludeFromCodeCoverage]
    protected virtual void OnServiceHostOpening() { }

    [ExcludeFromCodeCoverage]
    private void StatisticsTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      try
      {
        lock (_handlerStatistics)
        {
          var sb = new StringBuilder();

          // One event-log entry per handler type. For times [12, 30, 5] with one failure it logs 3
          // calls, "1 threw exceptions", Min 5, Max 30 and an average of about 15.67.
          foreach (var stat in _handlerStatistics)
          {
            var handlerStatistic = stat.Value;
            var responseTimes = handlerStatistic.ResponseTimes;
            int count = responseTimes.Count;
            int failures = handlerStatistic.FailureCount;

            sb.Clear();
            sb.AppendLine($"Handler '{stat.Key}' invoked {count} times in the past hour.");

            if (failures > 0)
            {
              // "All" when every call failed, otherwise the failure count.
              sb.AppendLine(((count == failures) ? "All" : $"{failures}") + " threw exceptions.");
            }

            sb.AppendLine($"Response times (milliseconds): Min: {responseTimes.Min()}, " + 
                          $"Max: {responseTimes.Max()}, Avg: {responseTimes.Average()}");

            LogEvent(sb.ToString(), EventLogEntryType.Information);
          }

          _handlerStatistics.Clear();
        }
      }
      finally
      {
        // Restarts even after a failed report; after OnStop the field is null and the cycle ends.
        _statisticsTimer?.Start();
      }
    }
  }
}
