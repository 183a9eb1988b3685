using System.ComponentModel;

namespace LormeNix.Management.Common.UI
{
	/// <summary>
	/// The suite's grid, which asks before a click on a row makes it current: a
	/// <see cref="CurrentItemChanging"/> handler that sets Handled keeps the current row.
	/// </summary>
	public class AlmedexGridControl : LormeNix.Foundation.UI.Controls.AlmedexGridControl
	{
		public event CurrentItemChangingEventHandler CurrentItemChanging;

		public AlmedexGridControl()
		{
			SelectionChanging += OnSelectionChanging;
		}

		private void OnSelectionChanging(object sender, CancelEventArgs e)
		{
			var handler = CurrentItemChanging;
			if (handler == null)
			{
				return;
			}

			var args = new CurrentItemChangingEventArgs();
			handler(this, args);
			e.Cancel = args.Handled;
		}
	}
}
