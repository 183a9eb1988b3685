#region Using Directives

using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace LormeNix.Reporting.Controls
{
	/// <summary>
	/// Interaction logic for ScrollingListBox.xaml
	/// </summary>
	public partial class ScrollingListBox
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ScrollingListBox class.
		/// </summary>
		public ScrollingListBox()
		{
			InitializeComponent();
		}

		#endregion

		#region Overriden Events
		/// <summary>
		/// Keeps the current selection visible when the list contents change, for example after
		/// items are inserted above it.
		/// </summary>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			if ( SelectedItem != null )
			{
				ScrollIntoView(SelectedItem);
			}
			base.OnItemsChanged(e);
		}

		/// <summary>
		/// Brings each newly selected item into view before selection listeners run.
		/// </summary>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			ScrollIntoView(SelectedItem);
			base.OnSelectionChanged(e);
		}
		#endregion
	}
}
