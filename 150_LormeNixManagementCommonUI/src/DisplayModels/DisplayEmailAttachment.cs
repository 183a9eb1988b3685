using System.IO;
using System.Windows.Media;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// A file attached to an e-mail being written: its path, the description of its kind and its
	/// icon.
	/// </summary>
	public class DisplayEmailAttachment
	{
		public string FilePath { get; }
		public string FileName => Path.GetFileName(FilePath);
		public string ExtensionDescription { get; }
		public ImageSource Icon { get; }

		public DisplayEmailAttachment(string filePath, string extensionDescription, ImageSource icon)
		{
			FilePath = filePath;
			ExtensionDescription = extensionDescription;
			Icon = icon;
		}
	}
}
