/*
 * Backs a dialog that lists the current user's saved query models for one filter type, with
 * commands to create, edit, delete and close. The list is loaded through QueryModelManagerBC at
 * construction and reloaded after each change, keeping the selection by id. Permission checks and
 * the create and edit dialogs go through IQueryBuilderService, while deletion goes straight to the
 * manager. OK and Cancel only report true or false through OnRequestClose.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Prism.Commands;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Common.UI.FilterConfiguration
{
    public class QuerySetupViewModel : EmptyViewModel
    {
        #region Private Members

        /// <summary>
        /// The same instance for the view model's lifetime: RefreshQueries clears and refills it
        /// rather than replacing it.
        /// </summary>
        private readonly ObservableCollection<QueryModel> _queryModels;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _deleteCommand;
        private readonly DelegateCommand _editQueryCommand;
        private readonly DelegateCommand _newQueryCommand;
        private readonly IQueryBuilderService _queryBuilder;
        private readonly FilterType _filterType;
        private QueryModel _selectedQueryModel;

        #endregion

        #region Public Constructors

        public QuerySetupViewModel(IQueryBuilderService queryBuilderService, FilterType filterType, Guid queryModelId)
        {
            _queryBuilder = queryBuilderService;
            _filterType = filterType;
            _queryModels = new ObservableCollection<QueryModel>(ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>().GetModelsByUser(LogonAPI.Instance.CurrentlyLoggedInUserId, filterType));
            _okCommand = new DelegateCommand(() => OnRequestClose(true));
            _cancelCommand = new DelegateCommand(() => OnRequestClose(false));
            _editQueryCommand = new DelegateCommand(EditQuery, CanEditQuery);
            _newQueryCommand = new DelegateCommand(NewQuery, CanAddQuery);
            _deleteCommand = new DelegateCommand(DeleteQuery, CanDeleteQuery);
            // Guid.Empty selects the first model. Otherwise the model with a matching id is
            // selected, or null when none matches or the list is empty.
            _selectedQueryModel = _queryModels.FirstOrDefault(x => queryModelId == Guid.Empty || x.Id == queryModelId);
        }

        #endregion 

        #region Public Properties

        public ObservableCollection<QueryModel> QueryModels
        {
            get { return _queryModels; }
        }

        /// <summary>
        /// Only a non-null value prompts the edit and delete commands to re-evaluate CanExecute.
        /// PropertyChanged is raised in every case.
        /// </summary>
        public QueryModel SelectedQueryModel
        {
            get { return _selectedQueryModel; }
            set
            {
                _selectedQueryModel = value;
                if (_selectedQueryModel != null)
                {
                    _editQueryCommand.RaiseCanExecuteChanged();
                    _deleteCommand.RaiseCanExecuteChanged();
                }
                OnPropertyChanged(() => SelectedQueryModel);
            }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public System.Windows.Input.ICommand DeleteCommand
        {
            get { return _deleteCommand; }
        }

        public System.Windows.Input.ICommand EditQueryCommand
        {
            get { return _editQueryCommand; }
        }

        public System.Windows.Input.ICommand NewQueryCommand
        {
            get { return _newQueryCommand; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Captures the selected id before Clear, since reselection matches by id, not by
        /// reference. With no prior selection the id is null, nothing matches, and the selection
        /// becomes null.
        /// </summary>
        private void RefreshQueries()
        {
            var id = _selectedQueryModel?.Id;
            _queryModels.Clear();
            foreach (var model in ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>().GetModelsByUser(LogonAPI.Instance.CurrentlyLoggedInUserId, _filterType))
            {
                _queryModels.Add(model);
            }
            SelectedQueryModel = _queryModels.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Deleting, like editing, needs a selection and HasPermission on that model.
        /// </summary>
        private bool CanDeleteQuery()
        {
            return _selectedQueryModel != null && _queryBuilder.HasPermission(_selectedQueryModel);
        }

        private void DeleteQuery()
        {
            if (_selectedQueryModel != null)
            {
                // The refresh afterwards reselects by the old id, so the selection is kept only if
                // a model with that id is still returned.
                ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>().DeleteQueryModelUse(_selectedQueryModel, _filterType);
                RefreshQueries();
            }
        }

        private bool CanAddQuery()
        {
            // Adding needs system or user permission and does not depend on the selection.
            return _queryBuilder.HasSystemPermission() || _queryBuilder.HasUserPermission();
        }

        private void NewQuery()
        {
            // A null result leaves the list and the selection unchanged.
            var model = _queryBuilder.AddNewQuery(_filterType);
            if (model != null)
            {
                RefreshQueries();
                // Replaces the selection that RefreshQueries restored with the newly added model.
                SelectedQueryModel = _queryModels.FirstOrDefault(x => x.Id == model.Id);
            }
        }

        private bool CanEditQuery()
        {
            return _selectedQueryModel != null && _queryBuilder.HasPermission(_selectedQueryModel);
        }

        private void EditQuery()
        {
            if (_selectedQueryModel != null)
            {
                // The service edits the model, then the list is reloaded so the edited version is
                // shown.
                _queryBuilder.EditQueryModel(_selectedQueryModel);
                RefreshQueries();
            }
        }

        #endregion
    }
}
