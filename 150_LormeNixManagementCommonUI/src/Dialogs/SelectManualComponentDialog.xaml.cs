/*
 * Dialog code-behind whose view model is marked for Unity property injection. The setter keeps the
 * view model in a field and copies it to DataContext for binding, and the getter reads the field,
 * not DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Management.Common.UI.Dialogs
{
	public partial class SelectManualComponentDialog
	{
		#region Private Fields

		private SelectManualComponentViewModel _viewModel;
		#endregion

		public SelectManualComponentDialog()
		{
			InitializeComponent();
		}

		#region Public Properties

		[Unity.Dependency]
		public SelectManualComponentViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                // Assigning the same instance again is skipped, so DataContext is not reset.
                if (_viewModel != value)
                {
                    _viewModel = value;
                    DataContext = value;
                }
            }
        }
		#endregion
	}
}
