using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
	/// <summary>
	/// Interaction logic for BulkResetWorkDayExceptionsWindow.xaml
	/// </summary>
	public partial class BulkResetWorkDayExceptionsWindow : Window
	{
		/// <summary>
		/// Creates an instance of BulkResetWorkDayExceptionsWindow.
		/// </summary>
		public BulkResetWorkDayExceptionsWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the ViewModel.
		/// </summary>
		[Unity.Dependency]
		public BulkResetWorkDayExceptionsViewModel ViewModel
		{
			// Throws InvalidCastException if DataContext holds any other type, and returns null
			// until Unity injects the view model.
			get { return (BulkResetWorkDayExceptionsViewModel)DataContext; }
			set
			{
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}
	}
}
