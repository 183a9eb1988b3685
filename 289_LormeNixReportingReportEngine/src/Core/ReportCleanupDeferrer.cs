/*
 * Handle for one cleanup deferral on a report, created by CleanupDeferralManager; disposing it
 * ends that deferral, and DeferPagesOnly tells whether it postpones only page cleanup.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
	public class ReportCleanupDeferrer : IDisposable
	{
		
		#region Private Members
		Report _report ;
		bool   _deferPagesOnly ;

		#endregion Private members
		internal ReportCleanupDeferrer( Report report, bool deferPagesOnly)
		{
			_report = report;
			_deferPagesOnly = deferPagesOnly ;
		}

		#region Public Properties
		public Report Report
		{
			get
			{
				return _report ;
			}
		}

		public bool DeferPagesOnly
		{
			get
			{
				return _deferPagesOnly ;
			}
		}
		#endregion Public Properties
		#region IDisposable methods
		public void Dispose()
		{
			CleanupDeferralManager.EndCleanupDeferral(this);
		}
		#endregion
	}
}
