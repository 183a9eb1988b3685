using System;
using System.Collections.Generic;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;

namespace LormeNix.Infrastructure.Helpers.Logging
{
    /// <summary>
    /// Provides a write-only way to log through the suite logger.
    /// </summary>
	[Obsolete("Use LormeNix.Configuration.SuiteLogger instead")]
	public sealed class Logger
	{
		/// <summary>
		/// Single instance; every call forwards to the suite logger.
		/// </summary>
		private static Logger _defaultInstance = new Logger();

		public static Logger DefaultInstance => _defaultInstance;

		private Logger()
		{
		}

		/// <summary>
		/// Log a Fatal entry.
		/// </summary>
		public void WriteFatal(string message, IDictionary<string, object> extendedProperties = null)
		{
			// Forwards message and properties unchanged; the suite logger decides how they are
			// written.
			SuiteLogger.Instance.WriteFatal(message, extendedProperties);
		}

		/// <summary>
		/// Log an Error entry.
		/// </summary>
		public void WriteError(string message, IDictionary<string, object> extendedProperties = null)
		{
			// Forwards as an error entry, with the same arguments.
			SuiteLogger.Instance.WriteError(message, extendedProperties);
		}

		/// <summary>
		/// Log an Info entry.
		/// </summary>
		public void WriteInfo(string message, IDictionary<string, object> extendedProperties = null)
		{
			// Forwards as an info entry, with the same arguments.
			SuiteLogger.Instance.WriteInfo(message, extendedProperties);
		}

		/// <summary>
		/// Log a Warning entry.
		/// </summary>
		public void WriteWarning(string message, IDictionary<string, object> extendedProperties = null)
		{
			// Forwards as a warning entry, with the same arguments.
			SuiteLogger.Instance.WriteWarning(message, extendedProperties);
		}
	}
}
