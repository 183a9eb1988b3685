using System;


namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Summary description for IBlobStorageInfo.
	/// </summary>
	public interface IBlobStorageInfo
	{
		// Determine if name that is passed in is a valid blob storage name.
		// checks for forbidden characters, etc.
		bool IsValidName( string nameToCheck );

		// Get modification information.
		DateTime CreationTime
		{
			// Times come in local and UTC pairs and both can be set.
			get; set;
		}
		DateTime CreationTimeUtc
		{
			get; set;
		}

		string FullName
		{
			get;
		}

		DateTime LastAccessTime
		{
			get; set;
		}
		DateTime LastAccessTimeUtc
		{
			get; set;
		}
		DateTime LastWriteTime
		{
			get; set;
		}
		DateTime LastWriteTimeUtc
		{
			get; set;
		}
		
		string Name
		{
			get; set;
		}
		bool Exists
		{
			get;
		}

		/// <summary>
		/// Removes this item from storage; Exists tells whether it is still there.
		/// </summary>
		void Delete();

		// Moves the item into the container given
		void MoveTo(IBlobContainerInfo destination);
		/// <summary>
		/// Moves the item into the destination container, optionally renaming it there.
		/// </summary>
		void MoveTo(IBlobContainerInfo destination, string newName);
	}
}
