/*
 * Event data carrying the Report whose subreport data is being retrieved; the reference is fixed
 * at construction and exposed read-only.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
	public class SubreportDataRetrievalEventArgs: EventArgs 
	{
		#region Private Fields
		readonly Report _reportDefinition ;
		#endregion Private Fields
		
		#region Public Interface
		public SubreportDataRetrievalEventArgs(Report report)
		{
			_reportDefinition = report ;
		}

		public Report Report
		{
			get
			{
				return _reportDefinition;
			}
		}
		#endregion Public Interface
	}
}
