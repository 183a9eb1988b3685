using System;
using LormeNix.Administration.BusinessEntities.WorkStations;

namespace LormeNix.Scheduling.UI.Events
{
	/// <summary>
	/// Event args for the RequestWorkStationRefresh
	/// </summary>
	public class RequestWorkStationRefreshEventArgs : EventArgs
	{
		#region Construction...

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestWorkStationRefreshEventArgs" /> class.
		/// </summary>
		/// <param name="workStation">The work station.</param>
		public RequestWorkStationRefreshEventArgs(WorkStation workStation)
		{
			// WorkStation is never null, so the refresh handler can read its Id without a check.
			if (workStation == null)
			{
				throw new ArgumentNullException();
			}
			
			_workStation = workStation;
		}
		#endregion Construction...

		#region Properties...

		private readonly WorkStation _workStation;

		/// <summary>
		/// Gets the work station.
		/// </summary>
		/// <value>
		/// The work station.
		/// </value>
		public WorkStation WorkStation
		{
			get
			{
				return _workStation;
			}
		}
		#endregion Properties...
	}
}
