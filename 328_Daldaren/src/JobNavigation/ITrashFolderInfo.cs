namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Summary description for ITrashFolderInfo.
	/// </summary>
	public interface ITrashFolderInfo : IFolderInfo, IDBObjectInfo
	{
		/// <summary>
		/// Permanently removes everything in the trash folder.
		/// </summary>
		void Empty();

	}
}
