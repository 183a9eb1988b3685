/*
 * Backs a dialog for choosing one query model from a list. The constructor sorts the given filters
 * by Name with IntelligentStringComparer into QueryModels and preselects the first one. The two
 * commands end the dialog by calling OnRequestClose, with true for copy and false for cancel.
 * SelectedQueryModel holds whichever item the view has chosen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using Prism.Commands;

using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.UI.Utility;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Comparers;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
	public class ImportSettingsViewModel : EmptyViewModel
	{
		#region Private Members
		
		private DelegateCommand _copyCommand;
		private DelegateCommand _cancelCommand;
		private ObservableCollection<QueryModel> _queryModels;
		private QueryModel _selectedQueryModel;
		#endregion

        #region Constructor
		public ImportSettingsViewModel (IEnumerable<QueryModel> filters)
		{
			_copyCommand = new DelegateCommand(() =>
			{
				OnRequestClose(true);
			});

			_cancelCommand = new DelegateCommand(() =>
			{
				OnRequestClose(false);
			});

			// A null filters argument makes OrderBy throw ArgumentNullException before any
			// collection is built.
			_queryModels = new ObservableCollection<QueryModel>(filters.OrderBy(x => x.Name, new IntelligentStringComparer()));
			// FirstOrDefault leaves the selection null when filters is empty.
			_selectedQueryModel = _queryModels.FirstOrDefault();
		}
        #endregion

		#region Public Properties

		public ObservableCollection<QueryModel> QueryModels
		{
			get { return _queryModels; }
		}

		public QueryModel SelectedQueryModel
		{
			get
			{
				return _selectedQueryModel;
			}
			set
			{
				Set(ref _selectedQueryModel, value);
			}
		}

		public ICommand CopyCommand
		{
			get { return _copyCommand; }
		}

		public ICommand CancelCommand
		{
			get { return _cancelCommand; }
		}
		#endregion
	}

}
