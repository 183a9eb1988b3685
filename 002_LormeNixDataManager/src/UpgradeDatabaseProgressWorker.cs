using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace LormeNix.DataManager
{
	/// <summary>
	/// Progress worker implementation used to upgrade the selected database
	/// </summary>
	internal sealed class UpgradeDatabaseProgressWorker : DatabaseBuilderProgressWorker
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UpgradeDatabaseProgressWorker"/> class.
		/// </summary>
		public UpgradeDatabaseProgressWorker( Boolean checkUpgradeability )
			: base( Properties.Resources.UpgradeDatabase_Title,
					Properties.Resources.UpgradeDatabase_Indicator,
					TelemetryHelper.DatabaseActionType.Upgrade,
					1 )
		{
			_checkUpgradeability = checkUpgradeability;
		}

		#region Overridden Members

		/// <summary>
		/// Performs the worker's operation.
		/// </summary>
		/// <param name="workerArguments">Argument object containing any desired data to be used while doing the work.</param>
		/// <remarks>
		/// Subclasses should not call this method directly.
		/// </remarks>
		protected override void DoWork( DatabasePropertyInfo workerArguments )
		{
			UpgradeDatabase( this, workerArguments, _checkUpgradeability );
		}
		#endregion
		#region Internal Static Members

		/// <summary>
		/// Performs the upgrade operation
		/// </summary>
		/// <param name="worker">Worker responsible for performing the upgrade operation.</param>
		/// <param name="dbPropInfo">Propertyies of the database to be upgraded.</param>
		/// <param name="checkUpgradeability">
		/// A value indicating whether the upgradeability of the target database should be checked prior to performing
		/// the upgrade operation.
		/// </param>
		internal static void UpgradeDatabase( DatabaseBuilderProgressWorker worker, DatabasePropertyInfo dbPropInfo, Boolean checkUpgradeability )
		{
			Boolean upgradeCanBePerformed = true;

			// If the data manager is performing an upgrade and we are checking that the upgrade can be performed ahead of time
			// so as to prevent upgrading a database that cannot be rolled back in the event that the upgrade/update operation fails
			// NOTE, if a database is attached through the data manager and the current schema version is greater than the most
			// recent known schema version, this QA check will fail but the upgrade should be allowed to succeed since the upgrade
			// process will not modify the version of the database and as such will not be downgraded
			if( checkUpgradeability )
			{
				String message;
				SchemaVersion upgradeVersion;
				// Result is set here as well, so a failed check leaves the worker with this value
				// and no upgrade is attempted.
				worker.Result = DataManagerBC.Instance.CheckUpgradeability( worker.DBBuilderAPI, dbPropInfo, out message, out upgradeVersion );
				// Any non-empty message counts as a failure, whatever Result holds.
				if( !String.IsNullOrEmpty( message ) )
				{
					upgradeCanBePerformed = false;
					worker.AppendLogMessage( message );
				}
			}
			// Any issues in ensuring upgradeability have been reported at this point so if no failures occur, it's time for action
			if( upgradeCanBePerformed )
			{
				if( dbPropInfo.RunDataUpgradersOnly )
				{
					// Reports 0 before the data upgraders because they give no progress of their
					// own.
					worker.ReportProgress( 0 );
					DataManagerBC.Instance.RunDataUpgraders( dbPropInfo.DatabaseConnectionBuilder );
					// Result is true whenever RunDataUpgraders returns; failures surface only as
					// exceptions.
					worker.Result = true;
				}
				else
				{
					Task<Boolean> upgradeTask = DataManagerBC.Instance.UpgradeDatabase( worker.DBBuilderAPI, dbPropInfo );
					// Blocks the worker thread until the upgrade finishes, so Result below holds
					// the final outcome.
					upgradeTask.Wait();
					worker.Result = upgradeTask.Result;
				}
			}
		}
		#endregion
		#region Private Members

		private readonly Boolean _checkUpgradeability;
		#endregion
	}
}
