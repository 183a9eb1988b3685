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

		public DialogResult ShowDialog()
		{
			using (var dialog = new FolderBrowserDialog())
			{
				dialog.SelectedPath = RootFolder ?? string.Empty;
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
