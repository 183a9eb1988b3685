using System;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Allows access to a folder or database directory.
	/// Can be an object reference to a root object
	/// or one that resides in the memory.
	/// For deeper access to the tree, one would call
	/// Parent() which would get its reference.
	/// </summary>
	public interface IJobInfo : IDBObjectInfo
	{
		//
		// If the record with these given specs exists,
		// The byte data is filled accordingly.
		// byte[0] == 0 if record does not exist.
		//
		byte[] Data
		{
			// When no record matches, the first byte is 0, so callers test Data[0] rather than
			// null.
			get;            
		}

		/// <summary>
		/// Parent of this object.
		/// </summary>
		IFolderInfo Directory
		{
			// The folder holding the job; LastParentFolder gives the folder it was last opened in.
			get;
		}

		/// <summary>
		/// Allows for quick access to the customer name.
		/// </summary>
		string CustomerName
		{
			get;
		}

		/// <summary>
		/// Folder that this job was opened in last.
		/// </summary>
		Guid  LastParentFolder{ get; }
	}
}
