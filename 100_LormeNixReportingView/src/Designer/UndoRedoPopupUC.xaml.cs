using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Media;
using RibbonButton = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for UndoRedoPopupUC.xaml
	/// </summary>
	public partial class UndoRedoPopupUC : UserControl
	{

		#region Initialization

		/// <summary>
		/// The UndoRedoPopupUC class initialization.
		/// </summary>
		public UndoRedoPopupUC()
		{
			// Required to initialize variables
			InitializeComponent();
		}

		#endregion
		
		#region Event Handlers
		
		/// <summary>
		/// The Mouse Move event handler.
		/// </summary> 
		/// <param name="sender">The event source.</param>
		/// <param name="e">Event arguments.</param>
		private void OnMouseMoveListBox(object sender, MouseEventArgs e)
		{
			ListBox listBox = sender as ListBox;
			Point mousePoint = e.GetPosition(listBox);
			// Hit testing finds the visual under the pointer, which is usually a child element
			// inside the item template rather than the item itself.
			var hitTestResult = VisualTreeHelper.HitTest(listBox, mousePoint);
			// Walks up from the hit element to its containing ListBoxItem; the result is null when
			// the pointer is over empty list space or the scroll bar.
			ListBoxItem listBoxItem = VisualTreeHelperExtended.GetAncestor(hitTestResult.VisualHit, typeof(ListBoxItem)) as ListBoxItem;

			// Moving over a gap between items leaves the current selection unchanged rather than
			// clearing it.
			if (listBoxItem != null)
			{
				// Selects the items in the children list based on the data bound object
				this.PerformSelection(listBoxItem.DataContext);
			}
		}

		/// <summary>
		/// The MouseLeave event handler.
		/// </summary> 
		/// <param name="sender">The event source.</param>
		/// <param name="e">Event arguments.</param>
		private void OnMouseLeaveListBox(object sender, MouseEventArgs e)
		{
			// Passing null clears the highlighted steps once the pointer leaves the list.
			this.PerformSelection(null);
		}

		/// <summary>
		/// The GotFocus event handler.
		/// </summary> 
		/// <param name="sender">The event source.</param>
		/// <param name="e">Event arguments.</param>
		private void ListBoxButtonGotFocus(object sender, RoutedEventArgs e)
		{
			// Keyboard focus on a step's button selects the same steps as hovering over it, so the
			// popup also works without a mouse.
			RibbonButton button = sender as RibbonButton;

			if (button != null)
			{
				// Selects the items in the children list based on the data bound object
				this.PerformSelection(button.DataContext);
			}
		}

		/// <summary>
		/// The LostFocus event handler.
		/// </summary> 
		/// <param name="sender">The event source.</param>
		/// <param name="e">Event arguments.</param>
		private void ListBoxButtonLostFocus(object sender, RoutedEventArgs e)
		{
			// Resets the selection of children items in the tree
			this.PerformSelection(null);
		}

		/// <summary>
		/// Executes the _selectItem command.
		/// </summary>
		/// <param name="parameter">The data bound object to select.</param>
		private void PerformSelection(object parameter)
		{
			// The command is looked up by resource key on each call, so a missing or renamed
			// resource makes selection silently do nothing.
			ICommand command = this.Resources["_selectItemsCommand"] as ICommand;

			if (command != null)
			{
				command.Execute(parameter);
			}
		}
		
		#endregion
		
	}
}
