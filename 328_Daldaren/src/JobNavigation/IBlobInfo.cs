using System.IO;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Summary description for IBlobInfo.
	/// </summary>
	public interface IBlobInfo : IBlobStorageInfo
	{
		/// <summary>
		/// Fetches the parent container; use DirectoryName when only the name is needed, since that
		/// avoids the fetch.
		/// </summary>
		IBlobContainerInfo  Directory{  get;   }
		// When we don't care about the directory, we can save we
		// some processing time by not having to go fetch it.
		string DirectoryName{  get; }
		long Length{  get;  }

		// Copy to a different container
		// Returns a new blob storage that contains the copy.
		IBlobInfo CopyTo(IBlobContainerInfo container);
		/// <summary>
		/// Overloads take a new name and an overwrite flag; each returns the new copy, leaving this
		/// blob as it was.
		/// </summary>
		IBlobInfo CopyTo(IBlobContainerInfo container, bool overwrite);
		IBlobInfo CopyTo(IBlobContainerInfo container, string newName);
		IBlobInfo CopyTo(IBlobContainerInfo container, string newName, bool overwrite);

		/// <summary>
		/// Streams for reading and writing the blob's data.
		/// </summary>
		Stream OpenRead();
		Stream OpenWrite();
		void Create();
	}
}
