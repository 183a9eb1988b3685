using System.Windows.Forms;

namespace LormeNix.Foundation.UI.Controls
{
	/// <summary>
	/// Lets the user pick a folder, starting at the folder named by RootFolder (a path, not a
	/// special folder); the choice is in SelectedPath after OK.
	/// </summary>
	public class DirectoryBrowser
	{
		public string RootFolder { get; set; }

		public string SelectedPath { get; set; }

		/// <summary>The text shown above the folder tree.</summary>
		public string Description { get; set; }

		/// <summary>Whether the dialog offers to make a new folder.</summary>
		public bool ShowNewFolderButton { get; set; } = true;

		public DialogResult ShowDialog()
		{
			using (var dialog = new FolderBrowserDialog())
			{
				dialog.SelectedPath = RootFolder ?? string.Empty;
				dialog.ShowNewFolderButton = ShowNewFolderButton;
				dialog.Description = Description ?? string.Empty;
				DialogResult result = dialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					SelectedPath = dialog.SelectedPath;
				}
				return result;
			}
		}
	}
}
