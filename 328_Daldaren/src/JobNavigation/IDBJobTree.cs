using System;
using System.Data.SqlClient;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Summary description for IDBJobTree.
	/// </summary>
	public interface IDBJobTree
	{	
		/// <summary>
		/// Allows for a search for a job specified partly by the parentage
		/// and partly by the job name.
		/// </summary>
		/// <param name="fullJobPath">Fully specified path, starting with the root directory (uses / as the separator)</param>
		/// <returns>A job to work with, or null if not found.</returns>
		IJobInfo  FindJob(string fullJobPath);
        /// <summary>
        /// Allows for a search for a job specified partly by the parentage
        /// and partly by the job name.  Will create if requested.
        /// </summary>
        /// <param name="fullJobPath">Fully specified path, starting with the root directory (uses / as the separator)</param>
        /// <param name="createIfNotExists">If no job with the given name is found then create a new job.</param>
        /// <returns>A job to work with, or null if not found.</returns>
        IJobInfo FindJob(string fullJobPath, bool createIfNotExists);

		/// <summary>
		/// Root of all folders within the server.
		/// </summary>
		IFolderInfo  Root{  get;                   }

		/// <summary>
		/// Allows for a search for a directory that is 
		/// fully specified consisting of the fully hierarchical information
		/// as well as the directory name itself.
		/// </summary>
		/// <returns></returns>
		IFolderInfo FindDirectory(string path);



        /// <summary>
        /// Looks up a folder by its path; FindDirectory is the lookup that takes the full
        /// hierarchical path.
        /// </summary>
        IFolderInfo GetFolderFromPath(string path);
        /// <summary>
        /// Clears the trash folder of the job tree.
        /// </summary>
        void EmptyTrash();
        
        /// <summary>
        /// Returns the stored bytes of the job with the given record id.
        /// </summary>
        byte[] GetJobData(Guid jobRecId);
	}
}
