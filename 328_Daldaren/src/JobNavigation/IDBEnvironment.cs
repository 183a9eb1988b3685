using System;
using System.Data.SqlClient;


namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Summary description for IDBEnvironment.
	/// </summary>
	public interface IDBEnvironment : IDisposable
	{
		/// <summary>
		/// Allows for access to the "servername" we are
		/// currently connected with.
		/// </summary>
		string Server{  get; }

		/// <summary>
		/// A flag that tells the Environment to always inform
		/// the jobs in question to suppress their read only
		/// popups.
		/// This would be used such that background processes
		/// can access a job as readonly without having the
		/// window popup indicating what is going on.
		/// </summary>
		bool SuppressReadOnlyDialog{  get; set; }

		/// <summary>
		/// Flush the cache we keep of the job tree. 
		/// </summary>
		void FlushCache();

        /// <summary>
        /// Gets an open connection to the default jobs
        /// database as configured in the config file.
        /// </summary>
        /// <returns>open conneciton</returns>
        SqlConnection GetDefaultJobConnection();
	}
}
