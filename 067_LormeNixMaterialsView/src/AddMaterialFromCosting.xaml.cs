/*
 * Code-behind for a dialog that pushes the tree view's selected consider group into its view model
 * and makes a right-click select the tree item under the pointer. It also asks the view model to
 * re-evaluate command state when the material filter changes, and closes with a positive result on
 * OK. The view model is the window's DataContext and is injected through the Unity [Dependency]
 * property.
 */
namespace LormeNix.Materials.View
{
	using System.Collections.Generic;
	using DevExpress.Xpf.Grid;
	using Unity;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// Interaction logic for AddMaterialFromCosting.xaml
	/// </summary>
	public partial class AddMaterialFromCosting
	{
		#region C'tors

		/// <summary>
		/// Initializes a new instance of the <see cref="AddMaterialFromCosting"/> class.
		/// </summary>
		public AddMaterialFromCosting()
		{
			InitializeComponent();
		}

		#endregion

		#region view model

		/// <summary>
		///   Handle to the view model.
		/// </summary>
		[Dependency]
		public AddMaterialFromCostingViewModel ViewModel
		{
			get => (AddMaterialFromCostingViewModel)DataContext;
			set
			{
				// Assigning only when the instance differs avoids resetting DataContext, which
				// would rebind every binding in the dialog to the same object.
				if (value != DataContext)
				{
					DataContext = value;
				}
			}

		}

		public IList<GridColumn> AvailableMaterialColumns => _availableMaterialGrid.Columns;

		#endregion

		#region Event handlers

		private void OnMaterialListTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// A null new value leaves the view model's previous group selected, so clearing the
			// tree does not clear SelectedConsiderGroup.
			if (e.NewValue != null)
			{
				ViewModel.SelectedConsiderGroup = e.NewValue as ConsiderGroupNode;
			}
		}

		private void OnTreeViewMouseRightButton(object sender, MouseButtonEventArgs e)
		{
			// Clicks usually land on inner visuals such as text, so the search climbs to the
			// enclosing item. The event is marked handled only when an item is found.
			var treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);
			if (treeViewItem != null)
			{
				treeViewItem.IsSelected = true;
				e.Handled = true;
			}
		}
		private static TreeViewItem VisualUpwardSearch(DependencyObject source)
		{
			// Stops at the first TreeViewItem ancestor, or returns null at the visual root when
			// the click was outside any item.
			while (source != null && !(source is TreeViewItem))
			{
				source = VisualTreeHelper.GetParent(source);
			}

			return source as TreeViewItem;
		}

		private void OnAvailableMaterialFilterChanged(object sender, RoutedEventArgs e)
		{
			ViewModel.UpdateAvailableMaterialCommandState();
		}

		private void OnOk(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		#endregion
	}
}
