using System;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Summary description for IDBObjectInfo.
	/// </summary>
	public interface IDBObjectInfo
	{
		//
		// Is a valid directory name?
		//
		bool IsValidName(string nameToCheck);

		/// <summary>
		/// Holds the path from the root down to this object.
		/// </summary>
		string FullName{  get; }

		string Description
		{
			get; set;
		}

		/// <summary>
		/// The database record id, which cannot be changed once assigned.
		/// </summary>
		Guid RecId
		{
			get;
		}

		// Delete the current directory.
		// Does not matter if it is empty or not.
		void Delete();
		
		string Name
		{
			get; set;
		}

		bool Exists
		{
			get;
		}

		/// <summary>
		/// Times are read-only here, unlike IBlobStorageInfo, where they can be set.
		/// </summary>
		DateTime LastAccessTime{  get; }
		DateTime LastAccessTimeUtc{  get; }

		DateTime CreationTime{  get; }
		DateTime CreationTimeUtc{  get; }

		DateTime LastWriteTimeUtc{  get; }
		DateTime LastWriteTime{  get; }


	}
}
