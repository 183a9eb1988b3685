/*
 * Backs the composer's property grid: it builds a ComposerItemDataFactory over the main view
 * model's workspace and exposes it as an IDataFactory. RefreshPropertyStates asks each property
 * model that the factory holds to update its states.
 */
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using DevExpress.Xpf.Grid;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.Controls;

namespace LormeNix.Reporting.ViewModel.Composer
{
    public class PropertiesUCViewModel : BaseViewModel
	{
		#region Members

		private ComposerMainViewModel _composerMainViewModel = null;
		private ComposerItemDataFactory _dataFactory = null;

		#endregion

		#region Properties

		public ComposerMainViewModel MainViewModel
		{
			get
			{
				return _composerMainViewModel;
			}
		}

		public IDataFactory DataFactory 
		{
			get
			{
				return _dataFactory;
			}
		}
		#endregion

		public PropertiesUCViewModel(ComposerMainViewModel composerMainViewModel)
		{
			_composerMainViewModel = composerMainViewModel;
			// The factory is built once from the workspace present at construction, so
			// ComposerWorkspaceViewModel must already be set.
			_dataFactory = new ComposerItemDataFactory(_composerMainViewModel.ComposerWorkspaceViewModel);
        }

        #region Public Methods

        /// <summary>
        /// Raises a non-entity property change for the given name on this view model.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
		{
			OnNonEntityPropertyChanged(propertyName);
		}

		public void RefreshPropertyStates()
		{
			if (_dataFactory.ComposerItemDataModels != null)
			{
				// Models that are not ComposerItemPropertyModel are skipped; a null model
				// collection makes the refresh do nothing.
				foreach (IDataModel model in _dataFactory.ComposerItemDataModels)
				{
					ComposerItemPropertyModel composerItemModel = model as ComposerItemPropertyModel;
					if (composerItemModel != null)
					{
						composerItemModel.UpdateStates();
					}
				}
			}
        }

        #endregion
    }
}
