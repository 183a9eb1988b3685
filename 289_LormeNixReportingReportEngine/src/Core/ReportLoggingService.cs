/*
 * Lets report items write to the report's log and to the engine-wide instrumentation. Log writes
 * go to the report's log and stop after DetachFromReport, while instrumentation always goes
 * through the InstrumentationManager singleton under the External category.
 */
using System;

using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.ReportEngine.Core
{
	public class ReportLoggingService :IReportLoggingService
	{
		#region Private Members		
		Report _report ;
		#endregion Private Members
		public ReportLoggingService( Report report )
		{
			_report = report;
		}
	
		#region IReportLoggingService Members

		public void AddToReportLog(LormeNix.Reporting.ReportEngine.DataProvider.ReportLogSeverity severity, string message)
		{
			// A detached service or a report without a log drops the message; the severity is
			// passed to the log as its integer value.
			if (_report != null )
			{
				ReportLog rl = _report.Log ;
				if (rl != null )
					rl.LogError((int)severity, message);
			}
		}

		public bool IsInstrumentationEnabled
		{
			get { return  InstrumentationManager.Instance.IsLogging ; }
		}

		public IDisposable CreateInstrumentationTimer(string message)
		{
			return InstrumentationManager.Instance.CreateTimer(InstrumentationManager.Category.External, message);
		}
		public void AddIntrumenationMessage(string message)
		{
			 InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.External, message) ;
		}
		#endregion
		#region Internal Methods
		public void DetachFromReport()
		{
			_report = null ;
		}
		#endregion
	}
}
