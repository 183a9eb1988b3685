using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Enum;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	public partial class MultipleStructureMaterialsDialog : Window
	{
		#region Fields

		private bool _processingEndEditingCommand;
		private AlmedexTextBox _editingTextBox;
		private string _originalNodeText;
		private MultipleStructureMaterialDisplayModel _previousSelectedNode;

		#endregion Fields

		#region Properties

		public MultipleStructureMaterialsViewModel ViewModel
		{
			get
			{
				return (MultipleStructureMaterialsViewModel)DataContext;
			}
			set
			{
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}

		#endregion Properties

		#region Ctor

		public MultipleStructureMaterialsDialog() : base()
		{
			InitializeComponent();
			_processingEndEditingCommand = false;
			_previousSelectedNode = null;
		}

		#endregion Ctor

		#region TreeList Events

		/// <summary>
		/// Project Tree: Handles when the selected item in the tree changes.  Updates the ViewModel.
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">the event</param>
		private void ProjectTree_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
		{
			// Selection was cleared, so there is no node to fall back to later.
			if (e.NewItem == null)
			{
				_previousSelectedNode = null;
				return;
			}

			// if we were editing a tree node, and it wasn't valid, then keep us on the previous selected node
			if (ViewModel.IsEditingNodeName())
			{
				if (sender is TreeListControl treeList)
				{
					// Ignores the re-selection made below, which would otherwise schedule another
					// revert.
					if (treeList.SelectedItem != _previousSelectedNode)
					{
						// Deferred to idle so the tree finishes its own selection change before
						// being reverted.
						Dispatcher.BeginInvoke(new System.Action(()=>
						{
							treeList.SelectedItem = _previousSelectedNode;
							if (_editingTextBox is null)
							{
								ViewModel.TurnOnNodeNameEditing();
							}
							else
							{
								_editingTextBox.Focus();
							}

							// Re-runs end-editing with Return, which keeps editing and refocuses
							// if the binding still has an error.
							EndNodeEditing(_editingTextBox, System.Windows.Input.Key.Return);
						}), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
					}
					return;
				}
			}

			ViewModel.ProjectTreeSelectionChangedCommand.Execute(e.NewItem);
			// Remembered only for accepted selections so it can be restored when an invalid name
			// blocks leaving.
			_previousSelectedNode = (MultipleStructureMaterialDisplayModel)e.NewItem;
		}	
		
		
		/// <summary>
		/// Is called when Visibility of the label textbox changes.  When visible we don't
		/// want the whole content selected.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ProjectTreeLabelTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// NOTE; this is trigger when the visibility changes, "collapsed" or otherwise

			// if the property change is for objects becoming visible
			if ((bool)e.NewValue == true)
			{
				// if the newly visible object is a AlmedexTextBox (Label)
				if (sender is AlmedexTextBox textBox)
				{
					// remember the text box and its original text so editing can be ended or cancelled
					_editingTextBox = textBox;
					// Saved so Escape can restore the name as it was before editing.
					_originalNodeText = textBox.Text;
					// Selects the whole name so typing replaces it.
					textBox.SelectAll();
				}
			}
		}


		/// <summary>
		/// Project Tree: Handles the Label TextBox overlay in the tree on Key Up.  If we have the ESC or RETURN keys,
		/// we will terminate the editing of the name.
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">the KeyEventArgs to determine which key was pressed</param>
		private void ProjectTreeLabelTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (ViewModel.IsEditingNodeName())
			{
				if (e.Key == Key.Return ||
					e.Key == Key.Escape)
				{
					EndNodeEditing(sender, e.Key);
					// Marks the key as handled so the grid does not also act on Return or Escape.
					e.Handled = true;
				}
			}
		}
		/// <summary>
		/// Project Tree: Handle when the Label TextBox loses focus.  If the ViewModel is in editing mode
		/// (i.e. we are showing the label textbox), then we call EndNodeEditing() with the return key.
		/// This will terminate all editing of names for the project tree.
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">the event that lost focus</param>
		private void ProjectTreeLabelTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// there are some bizarre cases where the code to end editing would loop causing problems.
			// this only happens rarely, but we will prevent infinite loop recursion by skipping 'end editing'
			// if we are already in 'end editing' mode
			if (_processingEndEditingCommand)
			{
				return;
			}

			if (ViewModel.IsEditingNodeName())
			{
				EndNodeEditing(sender, System.Windows.Input.Key.Return);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Cleanup after the node stops being edited.
		/// </summary>
		private void EndNodeEditing(object sender, System.Windows.Input.Key keyPressed)
		{
			// if we aren't a text box, then don't touch anything.
			if (!(sender is AlmedexTextBox textBox))
			{
				return;
			}

			// prevent patholigical cases from re-calling this function
			_processingEndEditingCommand = true;

			// if the escape key was pressed, then reset the string back to the way it was.
			if (keyPressed == System.Windows.Input.Key.Escape)
			{
				textBox.Text = _originalNodeText;
			}

			//if the return key was pressed, then tab to the next control.
			else if (keyPressed == System.Windows.Input.Key.Return)
			{
				if (textBox.IsFocused)
				{
					// Moving focus away triggers the LostFocus update of the binding, which is
					// what commits the name.
					textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				}
			}

			// if the node is not still in edit mode ( i.e. an error occurred )
			// then turn off node name editing and release the edit text box.
			var bindingExpression = textBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
			// Editing stays on while the name fails validation; Return puts focus back into the
			// box.
			if (bindingExpression != null && bindingExpression.HasError)
			{
				if (keyPressed == System.Windows.Input.Key.Return)
				{
					textBox.Focus();
				}
			}
			else
			{
				ViewModel.TurnOffNodeNameEditing();
				_editingTextBox = null;
				// Reset only on success, so LostFocus handling stays suppressed while the name is
				// invalid.
				_processingEndEditingCommand = false;
			}

		}		
		#endregion TreeList Events
	}
}
