/*
 * Backs a dynamic margins dialog. The constructor builds a new DynamicMarginsController from the
 * one passed in, so edits land on that new instance, exposed as MarginsController, and not on the
 * caller's object.
 */
using System.Windows.Input;

using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ViewModel.Commands;


namespace LormeNix.Reporting.ViewModel.Composer
{
	#region ConfigureDynamicMarginsViewModel

	public class ConfigureDynamicMarginsViewModel : BaseViewModel
	{
		#region Class Data

		DynamicMarginsController _dynamicMargins;

		#endregion

		#region Public Methods

		public ConfigureDynamicMarginsViewModel(DynamicMarginsController dynamicMargins)
		{
			_dynamicMargins = new DynamicMarginsController(dynamicMargins);
			OkCommand = new LormeNix.Reporting.Controls.DelegateCommand(OnOK);
		}

		#endregion

		#region Public Properties

		public DynamicMarginsController MarginsController
		{
			get { return _dynamicMargins; }
		}

		public ICommand OkCommand
		{
			get;
			private set;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Closes with true; no values are copied back here.
		/// </summary>
		private void OnOK(object parameter)
		{
			Close(true);
		}

		#endregion
	}

	#endregion
}
