using System.Windows.Forms;

namespace LormeNix.Libraries.UI.Utilities
{
	/// <summary>Shows the wait cursor over the application's windows while Enabled is true.</summary>
	internal static class WaitCursor
	{
		public static bool Enabled
		{
			get { return Application.UseWaitCursor; }
			set
			{
				Application.UseWaitCursor = value;
				Cursor.Current = value ? Cursors.WaitCursor : Cursors.Default;
			}
		}
	}
}
