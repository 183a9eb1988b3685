using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
	/// <summary>
	/// Interaction logic for CopyFacilityWindow.xaml
	/// </summary>
	public partial class CopyFacilityWindow : Window
	{
		/// <summary>
		/// Creates an instance of CopyFacilityWindow.
		/// </summary>
		public CopyFacilityWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the ViewModel.
		/// </summary>
		[Unity.Dependency]
		public CopyFacilityViewModel ViewModel
		{
			get { return (CopyFacilityViewModel)DataContext; }
			set
			{
				// DataContext is typed object, so this compares references; only a different
				// instance replaces the current view model.
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}
	}
}
