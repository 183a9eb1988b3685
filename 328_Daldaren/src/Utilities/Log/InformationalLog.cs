using System;

namespace Daldaren.Utilities.Log
{
	/// <summary>
	/// Derived Informational Log - expects much
	/// </summary>
	public class InformationalLog : SettingLog
	{
		public InformationalLog(string filename) : base(filename)
		{
		}

		#region Supported Enum for Informational Log Types
		public enum MessageType
		{
			Informational,
			Warning,
			Error
		}
		#endregion

		public void WriteLine(MessageType msgType, bool dateTime, string logEntry)
		{
			string combinedLogEntry = string.Empty;
			if (dateTime)
				combinedLogEntry = GetDateTimeString() + " ";
			combinedLogEntry += msgType.ToString() + ": " + logEntry;
			WriteLine(combinedLogEntry);
		}

		private static string GetDateTimeString()
		{
			// Produces for example 20240305|14:07:09, in local time. All parts come from a
			// single reading of DateTime.Now.
			DateTime now = DateTime.Now;
			return String.Format("{0}{1:D2}{2:D2}|{3:D2}:{4:D2}:{5:D2}",
				now.Year, now.Month, now.Day,
				now.Hour, now.Minute, now.Second);
		}


	}
}
