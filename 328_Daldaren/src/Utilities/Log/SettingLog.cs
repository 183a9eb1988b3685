using System;
using System.IO;

namespace Daldaren.Utilities.Log
{
	/// <summary>
	/// Simple logging class that writes to a file provided in constructor,
	/// otherwise writes to console.Out
	/// </summary>
	public class SettingLog
	{
		#region Private Class Members
		private string filename;
		private TextWriter textWriter;
		#endregion

		#region Constructors
		// null defaults to console output
		public SettingLog() : this(null)
		{}

		public SettingLog(string filename)
		{
			// An empty name is treated like null and logs to the console.
			if (filename != null && filename != "")
				this.filename = filename;
			if (this.filename != null)
				textWriter = new StreamWriter(filename);
			else
				textWriter = Console.Out;
		}
		#endregion

		public void Write(string logEntry)
		{
			textWriter.Write(logEntry);
		}
		public void WriteLine(string logEntry)
		{
			textWriter.WriteLine(logEntry);
		}
		public void Dispose()
		{
			// Console.Out is shared by the process, so it is left open when it is the writer.
			if(textWriter !=null && this.filename != null)
				textWriter.Close();		
		}
	}
}
