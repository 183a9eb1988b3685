/*
 * View model for a tract master project. It lists the master project's option models, each wrapped
 * in a TractMasterOptionModelResource. Add and edit both open the tract option dialog, and remove
 * deletes the option and saves immediately. After each of these, ReloadView reloads the unit of
 * work and rebuilds the list from the service. The master project id is captured once in the
 * constructor and used for every query.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Tract;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using LormeNix.Projects.UI.Dialogs.TractBuilder.Resources;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessManagers.Tract;
using Prism.Commands;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// View model for the tract master project view.
    /// </summary>
    public class TractMasterViewModel : SavableBaseViewModel, ITractProject
    {
        #region Fields
        private readonly ITractDialogService _tractDialogService;
        private readonly ITractService _tractService;
        private readonly ITractUnitOfWork _tractUnitOfWork;

        /// <summary>
        /// Taken from the projects controller's cached current project when the view model is
        /// built, so later changes to the current project do not affect this instance.
        /// </summary>
        private readonly long _masterProjectId;

        private readonly DelegateCommand _addOptionConfigurationCommand;
        private readonly DelegateCommand<TractMasterOptionModelResource> _removeOptionConfigurationCommand;
        private readonly ICommand _editCommand;

        private ObservableCollection<TractMasterOptionModelResource> _tractModels;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TractMasterViewModel"/> class.
        /// </summary>
        /// <param name="dependencies">The ViewModel dependencies.</param>
        /// <param name="tractDialogService">The tract dialog service.</param>
        /// <param name="tractService">The tract service.</param>
        /// <param name="tractUnitOfWork">The tract unit of work.</param>
        /// <param name="projectsController">The project controller.</param>
        public TractMasterViewModel(
            SavableViewModelDependencies dependencies,
            ITractDialogService tractDialogService,
            ITractService tractService,
            ITractUnitOfWork tractUnitOfWork,
            IProjectsController projectsController) : base(dependencies)
        {
            _tractDialogService = tractDialogService;
            _tractService = tractService;
            _tractUnitOfWork = tractUnitOfWork;
            _masterProjectId = projectsController.CachedCurrentProject.DatabaseId.Value;

            // The same query and wrapping as ReloadView, run once to fill the initial list.
            _tractModels = new ObservableCollection<TractMasterOptionModelResource>(
                tractService
                    .GetMasterOptionModels(_masterProjectId)
                    .Select(x => new TractMasterOptionModelResource(x))
            );

            // Add reuses the edit path with a new, empty model. The model is never inserted into
            // TractOptionModels here; it appears only if the reload after the dialog returns it
            // from the service.
            _addOptionConfigurationCommand = new DelegateCommand(() =>
                EditOption(new TractMasterOptionModelResource(new TractMasterOptionModel()))
            );

            _removeOptionConfigurationCommand = new DelegateCommand<TractMasterOptionModelResource>(RemoveOption);
            _editCommand = new DelegateCommand<TractMasterOptionModelResource>(EditOption);
        }
        #endregion

        #region Properties

        public ObservableCollection<TractMasterOptionModelResource> TractOptionModels
        {
            get => _tractModels;
            private set => Set(ref _tractModels, value);
        }

        public DelegateCommand AddOptionConfigurationCommand => _addOptionConfigurationCommand;

        public ICommand EditCommand => _editCommand;

        public ICommand RemoveOptionConfigurationCommand => _removeOptionConfigurationCommand;

        #endregion

        #region ITractProject
        /// <summary>
        /// Always returns true. The null-conditional call skips saving when there is no unit of
        /// work, although the command handlers below use it without that check.
        /// </summary>
        public bool AcceptChanges()
        {
            _tractUnitOfWork?.SaveChanges();
            return true;
        }
        #endregion

        #region Command Handlers

        private void RemoveOption(TractMasterOptionModelResource tractMasterOption)
        {
            // Removal is saved at once, unlike edits, which this class saves only in
            // AcceptChanges.
            _tractService.RemoveOption(tractMasterOption.TractMasterOption);
            _tractUnitOfWork.SaveChanges();
            ReloadView();
        }

        private void EditOption(TractMasterOptionModelResource masterOptionModel)
        {
            _tractDialogService.EditTractOptionCombination(masterOptionModel.TractMasterOption);
            // The dialog's outcome is not checked, so the list is rebuilt even when nothing was
            // changed.
            ReloadView();
        }

        private void ReloadView()
        {
            // The reload runs before the query so the rebuilt list is read after it.
            _tractUnitOfWork.Reload();
            // A new collection is assigned through Set rather than refilling the old one. If the
            // grid's ItemsSource is bound to this property, the change triggers the view's
            // group-state restore.
            TractOptionModels = new ObservableCollection<TractMasterOptionModelResource>(
                _tractService
                    .GetMasterOptionModels(_masterProjectId)
                    .Select(x => new TractMasterOptionModelResource(x))
            );
        }

        #endregion
    }
}
