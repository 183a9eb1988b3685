/*
 * Adapts the suite's ILogHandler to log4net. The constructor maps each LogLevel to a log4net
 * level, loads an embedded XML configuration with the suite log folder put in, and configures this
 * assembly's repository. Log then builds an event with the mapped level, a UTC time stamp and any
 * extra properties.
 */
using System.Collections.Generic;
using System.Reflection;
using log4net;
using log4net.Config;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;

namespace LormeNix.Infrastructure.Core {
	public sealed class Log4NetHandler : ILogHandler {
		readonly ILog _logger;
		readonly Dictionary<LogLevel, log4net.Core.Level> _levelMap;

		public Log4NetHandler() {
			_levelMap = new Dictionary<LogLevel, log4net.Core.Level>{
				{ LogLevel.Debug, log4net.Core.Level.Debug },
				{ LogLevel.Info, log4net.Core.Level.Info },
				{ LogLevel.Warning, log4net.Core.Level.Warn }, 
				{ LogLevel.Error, log4net.Core.Level.Error }, 
				{ LogLevel.Fatal, log4net.Core.Level.Fatal }
			};
			// Escape turns characters such as & or < in the folder path into XML entities; without
			// it, LoadXml would fail on such a path.
			var xmlRoot = System.Security.SecurityElement.Escape(SuiteLogger.Instance.LogFolder);
			System.Xml.XmlDocument xmlDoc;
			var repo = LogManager.GetRepository(Assembly.GetExecutingAssembly());
			xmlDoc = new System.Xml.XmlDocument();
			xmlDoc.LoadXml(Properties.Resources.LoggingConfiguration.Replace("%LormeNixDocuments%", xmlRoot));
			// Configures the repository of this assembly only, so other assemblies keep their own
			// log4net setup. log4net reads only its own <log4net> element, inside <configuration>.
			XmlConfigurator.Configure(repo, xmlDoc.DocumentElement["log4net"]);
			// The logger is named for the SuiteLogger type, so every event appears under that name
			// whichever class calls Log.
			_logger = LogManager.GetLogger(typeof(SuiteLogger));
		}

		public void Log(LogLevel severity, string message, IDictionary<string, object> extendedProperties) {
			log4net.Core.Level mappedLevel;
			// A severity with no entry in the map is dropped without error.
			if (_levelMap.TryGetValue(severity, out mappedLevel)) {
				var msg = new log4net.Core.LoggingEventData {
					Level = mappedLevel,
					Message = message,
					TimeStampUtc = System.DateTime.UtcNow
				};
            	var props = GetExtendedProperties(extendedProperties);
            	msg.Properties = props;
				_logger.Logger.Log(new log4net.Core.LoggingEvent(msg));
			}
		}
		private log4net.Util.PropertiesDictionary GetExtendedProperties(IDictionary<string, object> extendedProperties) {
		// A null dictionary gives an empty property set rather than null, so the event always
		// carries a properties object.
		var props = new log4net.Util.PropertiesDictionary();
			if (extendedProperties != null) {
				foreach (var kvp in extendedProperties) {
					props[kvp.Key] = kvp.Value;
				}
			}	
			return props;
		}

	}
}
