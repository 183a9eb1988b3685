/*
 * Tracks, per report, the open cleanup deferrals and the page sets whose disposal is postponed,
 * then runs the report's deferred cleanup when the last blocking deferral ends.
 * StartCleanupDeferral registers a ReportCleanupDeferrer; disposing that deferrer calls
 * EndCleanupDeferral. While a deferral is open, AddPagesToCleanup queues page sets, and
 * PerformCleanup hands them to Report.PerformDeferredCleanup. Both static maps are created lazily
 * and locked on themselves.
 */
using System.Collections.Generic;
using System.Threading;

namespace LormeNix.Reporting.ReportEngine.Core
{
	internal static class CleanupDeferralManager
	{
		/// <summary>
		/// Map to keep the deferral instances
		/// </summary>
		static Dictionary<Report, List<ReportCleanupDeferrer>> _deferralInstancesMap ;
		/// <summary>
		/// map to keep the paes that are deferred for cleanup
		/// </summary>
		static Dictionary<Report, List<Pages>> _pagesForCleanUp ;
		#region Private Propertis
		static Dictionary<Report, List<ReportCleanupDeferrer>> DeferralInstancesMap
		{
			get
			{
				// CompareExchange publishes only the first dictionary created when threads race; a
				// losing thread's new instance is discarded, so every caller locks the same
				// object.
				if (_deferralInstancesMap == null)
					Interlocked.CompareExchange(ref _deferralInstancesMap, new Dictionary<Report, List<ReportCleanupDeferrer>>(), null) ;
				return _deferralInstancesMap ;
			}
		}

		static Dictionary<Report, List<Pages>> PagesForCleanup
		{
			get
			{
				if (_pagesForCleanUp == null)
					Interlocked.CompareExchange(ref _pagesForCleanUp, new Dictionary<Report, List<Pages>>(), null) ;
				return _pagesForCleanUp;
			}
		}
		#endregion
		#region Internal methods

		internal static ReportCleanupDeferrer StartCleanupDeferral(Report report, bool deferPagesOnly)
		{
			ReportCleanupDeferrer deferrer = new ReportCleanupDeferrer(report, deferPagesOnly);
			lock (DeferralInstancesMap)
			{
				if (!DeferralInstancesMap.ContainsKey(report))
					DeferralInstancesMap.Add(report, new List<ReportCleanupDeferrer>()) ;
				DeferralInstancesMap[report].Add(deferrer);
			}
			return deferrer;
		}

		internal static void EndCleanupDeferral(ReportCleanupDeferrer cleanupDeferrer)
		{
			// Finding the list, removing the deferrer and deciding on cleanup all happen under one
			// lock, so a concurrent StartCleanupDeferral cannot slip in between.
			lock (DeferralInstancesMap)			{
				Report report = cleanupDeferrer.Report ;
				// Report is dereferenced by us only in synch with the dereferencing of the deferral instance that holdes reference to it.
				// Therefore the next should alway be true !
				List<ReportCleanupDeferrer> deferrers;
				DeferralInstancesMap.TryGetValue(report, out deferrers);
				if (deferrers == null)
					return;
				deferrers.Remove(cleanupDeferrer) ;
				bool performCleanup = false ;
				// Cleanup runs when no deferrer is left, or when a full deferrer ends and every
				// remaining one is pages-only. With A(full) and B(pages-only), ending A leaves [B]
				// and cleans up; ending B first leaves [A] and does not.
				if (deferrers.Count == 0)
				{
					DeferralInstancesMap.Remove(report) ;
					performCleanup = true;
				}
				else if (!cleanupDeferrer.DeferPagesOnly)
				{
					performCleanup = true;
					foreach(ReportCleanupDeferrer defr in deferrers)
						performCleanup &=defr.DeferPagesOnly ;
				}
				if (performCleanup)
					PerformCleanup(report);
			}
		}

		internal static bool IsCleanupDeferred(Report report, out bool onlyPagesDefered)
		{
			onlyPagesDefered = true;
			// The field is read directly, so a query before any deferral returns false without
			// creating the map.
			if (_deferralInstancesMap != null)
			{
				lock (_deferralInstancesMap )
				{
					List<ReportCleanupDeferrer> deferrers ;
					if (_deferralInstancesMap.TryGetValue(report, out deferrers) && deferrers != null && deferrers.Count > 0)
					{
						foreach(ReportCleanupDeferrer defr in deferrers)
							onlyPagesDefered = onlyPagesDefered & defr.DeferPagesOnly  ;
						return true ;
					}
				}
			}
			return false;
		}

		internal static void AddPagesToCleanup(Report report, Pages pages)
		{
			bool   onlyPagesMarkedForPostponement;
			// Pages are queued only while some deferral is open for the report, and a null page
			// set is ignored.
			if (!IsCleanupDeferred (report, out onlyPagesMarkedForPostponement))
				return;

			if (pages != null)
			{
				lock (PagesForCleanup)
				{
					if (!PagesForCleanup.ContainsKey(report))
						PagesForCleanup.Add(report, new List<Pages>()) ;
					PagesForCleanup[report].Add(pages);
				}
			}				
		}
		#endregion Internal methods
		#region Pirvate methods
		private static void PerformCleanup(Report report)
		{
			lock (PagesForCleanup)
			{
				List<Pages> pages = null;
				if (PagesForCleanup.ContainsKey(report))
					pages = PagesForCleanup[report];
				// The queued list, or null if none, is passed in; it stays queued unless the
				// report reports success.
				if (report.PerformDeferredCleanup(pages))
					PagesForCleanup.Remove(report) ;
			}
		}
		#endregion


	}
}
