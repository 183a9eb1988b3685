/*
 * Supplies a folder description and icon, and returns a per-file extension description and icon
 * through out parameters.
 */
namespace LormeNix.Management.Common.UI
{
	using System.Windows.Media;

	public interface IExtensionInfoManager
	{
		string FolderTypeDescription { get; }
		ImageSource FolderIcon { get; }

		void GetExtensionInfo(string filePath, out string extensionDescription, out ImageSource extensionIcon);
	}
}
