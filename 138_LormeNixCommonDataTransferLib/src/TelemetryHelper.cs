using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Infrastructure.Helpers.Telemetry;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Provides IAppLifecycle telemetry data for the Data Mover usage.
	/// </summary>
	public static class TelemetryHelper
	{
		/// <summary>
		/// Begins the data mover session
		/// </summary>
		public static void BeginTelemetry()
		{
			// Opens a telemetry session named "DataMover". It should be paired with EndTelemetry.
			LormeNixTelemetry.Instance.BeginTelemetry("DataMover", false);
		}

		/// <summary>
		/// Ends the data mover session
		/// </summary>
		public static void EndTelemetry()
		{
			LormeNixTelemetry.Instance.EndTelemetry();
		}

		/// <summary>
		/// Track a data transfer event
		/// </summary>
		public static void TrackEvent(DataTransferOptions options, bool isCommandLine)
		{
			var properties = new Dictionary<string, string>()
			                 {
				                 { "IsCommandLine", isCommandLine.ToString(CultureInfo.InvariantCulture) },
			                 };

			// ImportMode is only relevant to actions that import, so it is recorded only for
			// those.
			if ((options.DoAction == DataTransferOptions.Action.ImportFromFile) ||
			    (options.DoAction == DataTransferOptions.Action.Transfer))
			{
				properties["ImportMode"] = options.ImportMode.ToString();
			}

			// Log the event.
			LormeNixTelemetry.Instance.TrackEvent(
				LormeNixTelemetry.Category.General,
				options.DoAction.ToString(),
				properties);
		}
	}
}
