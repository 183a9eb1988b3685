/*
 * Hosts the split-quantity dialog. Unity injects the view model through the Dependency-marked
 * property, which stores it as the DataContext, and on load focus moves to the quantity spinner so
 * the user can type at once.
 */
using System.Windows;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
	public partial class SplitQuantitiesWindow : Window
	{
		public SplitQuantitiesWindow()
		{
			InitializeComponent();
			Loaded += SplitQuantitiesWindow_Loaded;
		}

		[Dependency]
		public SplitQuantitiesViewModel ViewModel
		{
			get => (SplitQuantitiesViewModel)DataContext;
			set
			{
				if (!ReferenceEquals(value, DataContext))
				{
					DataContext = value;
				}
			}
		}

		#region Event Handlers - Window
		
		private void SplitQuantitiesWindow_Loaded(object sender, RoutedEventArgs e)
		{
			_splitQtySpinner.Focus();
		}
		
		#endregion
	}
}
