namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Allows access to a container, or a subdiretory, of data that is stored
	/// as blobs in the database.
	/// </summary>
	public interface IBlobContainerInfo : IBlobStorageInfo
	{
		/// <summary>
		/// Creates a new blob that can be filled with data.
		/// </summary>
		/// <param name="blobName">Name to store the data under</param>
		/// <param name="data">Blob data to store</param>
		/// <returns>An IBlobInfo allowing for access to the data.</returns>
		IBlobInfo CreateBlob(string blobName, byte[] data);
		/// <summary>
		/// Parent object of this container.
		/// </summary>
		IBlobContainerInfo  Parent{  get; }
		/// <summary>
		/// Root object that contains all other objects in the database
		/// Each node in the tree can use this to traverse to the top and
		/// get a firm grip on everything in the database.
		/// </summary>
		IBlobContainerInfo  Root{  get; }

		/// <summary>
		/// Creates a subpath/container of blobs under the current container.
		/// </summary> 
		IBlobContainerInfo CreateSubContainer(string path);

		/// <summary>
		/// Lists the containers directly under this one; the overload filters them by name pattern.
		/// </summary>
		IBlobContainerInfo[] GetContainers();
		IBlobContainerInfo[] GetContainers(string searchPattern);

		/// <summary>
		/// Lists the blobs directly under this container; the overload filters them by name
		/// pattern.
		/// </summary>
		IBlobInfo[] GetBlobs();
		IBlobInfo[] GetBlobs(string searchPattern);

		/// <summary>
		/// Gets the list of both blobs and containers that are stored in this
		/// container object.
		/// This provides an IBlobStorage object that we can downcast to the
		/// correct type, depending on its kind.
		/// </summary>
		IBlobStorageInfo[] GetBlobStorageInfos();
		/// <summary>
		/// Same as GetBlobStorageInfos above, filtered by name pattern.
		/// </summary>
		IBlobStorageInfo[] GetBlobStorageInfos(string searchPattern);
		
		
		/// <summary>
		/// True if the given name exists under this container.
		/// </summary>
		/// <param name="objectName"></param>
		/// <returns></returns>
		bool Contains(string objectName);
	}
}
