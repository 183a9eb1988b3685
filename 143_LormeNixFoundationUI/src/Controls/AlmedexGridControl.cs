using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.Native;

namespace LormeNix.Foundation.UI.Controls
{
	/// <summary>
	/// A grid that lets subscribers veto a click on a data row before the grid acts on it.
	/// </summary>
	public class AlmedexGridControl : GridControl
	{
		public event CancelEventHandler SelectionChanging;

        // **************************** mouse down events ***************************************
        /// <summary>
        /// Fires when any part of the row (any cell) is clicked.
        /// 
        /// BUT, ALSO FIRES when clicking on row header, eg. expander expand/collapse button.
        /// </summary>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// Marking the preview event handled stops the grid from seeing the click, so the row
			// is not selected.
			if(Cancel(e))
			{
				e.Handled = true;
				return;
			}
			base.OnPreviewMouseLeftButtonDown(e);
		}


        // ***************************** helper methods ***********************************
        /// <summary>
        /// Check to see if a click event should fire
        /// </summary>
		private bool Cancel(MouseButtonEventArgs e)
		{
			// With no subscribers the click always goes through.
			if(SelectionChanging == null)
			{
				return false;
			}

			if(e.OriginalSource is DependencyObject == false)
			{
				return false;
			}

			// Clicks outside a row, such as on headers or empty space, find no GridRowContent and
			// are never vetoed.
			var rowContent = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<GridRowContent>((DependencyObject)e.OriginalSource);
			if(rowContent == null)
			{
				return false;
			}

			// Only rows bound to RowData raise the event; other row content passes through.
			if(rowContent.DataContext is RowData == false)
			{
				return false;
			}

			var args = new CancelEventArgs();
			SelectionChanging(this, args);
			return args.Cancel;
		}

	}
}
