using System.Collections;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Allows access to a folder or database directory.
	/// Can be an object reference to a root object
	/// or one that resides in the memory.
	/// For deeper access to the tree, one would call
	/// Parent() which would get its reference.
	/// </summary>
	public interface IFolderInfo : IDBObjectInfo
	{
		/// <summary>
		/// Allows us to create objects directly in the specified folder
		/// without the overhead of actually creating the object and opening
		/// it at that location within the current db.  This allows us to
		/// significantly cut down on DB traffic IF all we need to do is 
		/// create a number of objects and place them in the db, but do not need
		/// to do anything else with them.
		/// </summary>
		void AddRange(IDBObjectInfo[] objectsToAdd, bool renameIfNecessary);

		/// <summary>
		/// Root and Parent let a caller walk up the folder tree.
		/// </summary>
		IFolderInfo   Root{  get;  }
		IFolderInfo   Parent{  get;  }

		/// <summary>
		/// Contents are returned as untyped ArrayLists, so callers must cast each entry.
		/// </summary>
		ArrayList   GetJobs();
		ArrayList   GetFolders();
		ArrayList   GetDbObjects();

		// Whether or not we currently contain this record.
		bool Contains(IDBObjectInfo info);
		// Does this folder contain the one named, fairly
		// for the top level folder.  Path objects in this one
		// will not have their trees examined.
		bool Contains(string folderName);

		/// <summary>
		/// Creates a folder directly under this one and returns it.
		/// </summary>
		IFolderInfo CreateSubDirectory(string folderName);
	}
}
