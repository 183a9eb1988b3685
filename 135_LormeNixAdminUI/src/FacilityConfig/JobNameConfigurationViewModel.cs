/*
 * Backs an admin screen where, for each project category of the current facility, the user picks
 * which job name properties form a job name, in what order, and with what delimiter. Stored
 * settings are loaded into a dictionary of per-category observable configurations keyed by
 * category id. Selecting a category swaps the assigned list and delimiter shown, and rebuilds the
 * available list from every property not yet assigned. Add, remove and move commands edit the
 * selected configuration in place and set HasChanges, which enables save and cancel. Cancel
 * reloads everything from storage; save writes all categories, updates existing structures with
 * the new job names and regenerates their engineering job files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using DevExpress.Mvvm;
using Prism.Commands;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public class JobNameConfigurationViewModel : EmptyViewModel, ISavableViewModel
    {
        /// <summary>
        /// The instance from the latest load; the same object is later passed to SaveSettings and
        /// UpdateAllStructuresWithCurrentJobNames.
        /// </summary>
        private JobNameConfigurationSettings _jobNameConfigurationSettings;
        /// <summary>
        /// Every JobNameProperty enum value, sorted by name; used as the full pool when rebuilding
        /// the available list.
        /// </summary>
        private List<JobNameProperty> _allJobNameProperties;
        private ApplicationSelectionListItem _projectCategory;

        private readonly DevExpress.Mvvm.DelegateCommand<IList> _addJobNamePropertiesCommand;
        private readonly Prism.Commands.DelegateCommand _addAllJobNamePropertiesCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<IList> _removeJobNamePropertiesCommand;
        private readonly Prism.Commands.DelegateCommand _removeAllJobNamePropertiesCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<IList> _moveUpCommand;
        private readonly DevExpress.Mvvm.DelegateCommand<IList> _moveDownCommand;
        private readonly AsyncCommand _asyncSaveCommand;
        private ObservableJobNameConfiguration _selectedObservableJobNameConfiguration;

        private readonly ICommonDialogService _commonDialogService;
        private readonly Prism.Commands.DelegateCommand _cancelChangesCommand;

        private bool _hasChanges;

        /// <summary>
        /// True only while SelectedProjectCategory's setter runs, so NameDelimiter writes made
        /// during a category switch are not counted as user edits.
        /// </summary>
        private bool _selectedProjectCategoryChanging;

        private readonly Facility _currentFacility;

        private List<ApplicationSelectionListItem> _projectCategories;
        private EnhancedObservableCollection<JobNameProperty> _availableJobNameProperties;
        /// <summary>
        /// One entry per project category id; a category with no stored settings gets an empty
        /// configuration the first time it is selected.
        /// </summary>
        private Dictionary<Guid, ObservableJobNameConfiguration> _jobNameConfigurations;

        public JobNameConfigurationViewModel(ICommonDialogService commonDialogService, IAdminController adminController)
        {
            // The current organization must be a Facility, because its Id is read during loading
            // and a failed cast leaves this null.
            _currentFacility = adminController.CurrentOrganization as Facility;

            // Runs before the commands exist. It ends with HasChanges = false while _hasChanges is
            // already false, so the setter does nothing and never touches the still-null commands.
            InitializeConfigurations();

            _addJobNamePropertiesCommand = new DevExpress.Mvvm.DelegateCommand<IList>(AddJobNameProperties);
            _addAllJobNamePropertiesCommand = new Prism.Commands.DelegateCommand(AddAllJobNameProperties);
            _removeJobNamePropertiesCommand = new DevExpress.Mvvm.DelegateCommand<IList>(RemoveJobNameProperties);
            _removeAllJobNamePropertiesCommand = new Prism.Commands.DelegateCommand(RemoveAllJobNameProperties);
            _moveUpCommand = new DevExpress.Mvvm.DelegateCommand<IList>(MoveUp);
            _moveDownCommand = new DevExpress.Mvvm.DelegateCommand<IList>(MoveDown);

            _commonDialogService = commonDialogService;
            // Save and cancel can only run while there are unsaved edits; the HasChanges setter
            // refreshes their CanExecute.
            _asyncSaveCommand = new AsyncCommand(SaveAsync, () => HasChanges);
            // Cancelling re-runs the full load, discarding in-memory edits and reselecting the
            // first category.
            _cancelChangesCommand = new Prism.Commands.DelegateCommand(InitializeConfigurations, () => HasChanges);
        }

        public Dictionary<Guid, ObservableJobNameConfiguration> JobNameConfigurations
        {
            get => _jobNameConfigurations;
            set => _jobNameConfigurations = value;
        }

        /// <summary>
        /// The selected configuration's own collection, so edits through it change the dictionary
        /// entry directly.
        /// </summary>
        public EnhancedObservableCollection<JobNameProperty> AssignedJobNameProperties => SelectedObservableJobNameConfiguration.JobNameProperties;

        public string NameDelimiter
        {
            get => SelectedObservableJobNameConfiguration.NameDelimiter;
            set
            {
                if (SelectedObservableJobNameConfiguration.NameDelimiter != value)
                {
                    SelectedObservableJobNameConfiguration.NameDelimiter = value;
                    if (!_selectedProjectCategoryChanging)
                    {
                        HasChanges = true;
                    }

                    OnPropertyChanged(() => NameDelimiter);
                }
            }
        }

        /// <summary>
        /// The equality check means reselecting the same configuration raises no notification.
        /// </summary>
        public ObservableJobNameConfiguration SelectedObservableJobNameConfiguration
        {
            get => _selectedObservableJobNameConfiguration;
            set
            {
                if (_selectedObservableJobNameConfiguration == value) return;

                _selectedObservableJobNameConfiguration = value;
                OnPropertyChanged(() => SelectedObservableJobNameConfiguration);
            }
        }

        public EnhancedObservableCollection<JobNameProperty> AvailableJobNameProperties
        {
            get => _availableJobNameProperties;
            set
            {
                _availableJobNameProperties = value;
            }
        }

        public List<ApplicationSelectionListItem> ProjectCategories => _projectCategories;

        public ApplicationSelectionListItem SelectedProjectCategory
        {
            get => _projectCategory;
            set
            {
                // Held for the whole switch so any NameDelimiter write made while the new
                // configuration is being shown does not set HasChanges.
                _selectedProjectCategoryChanging = true;
                _projectCategory = value;
                OnPropertyChanged(() => SelectedProjectCategory);

                // Add the project category to the dict if it doesn't exist
                if (!JobNameConfigurations.ContainsKey(SelectedProjectCategory.Id))
                {
                    JobNameConfigurations.Add(SelectedProjectCategory.Id, new ObservableJobNameConfiguration(SelectedProjectCategory.Id));
                }

                SelectedObservableJobNameConfiguration = JobNameConfigurations[SelectedProjectCategory.Id];
                OnPropertyChanged(() => AssignedJobNameProperties);
                OnPropertyChanged(() => NameDelimiter);
                // The available list becomes every property the new configuration does not use,
                // kept alphabetical because Except preserves the order of _allJobNameProperties; a
                // null property list counts as empty.
                AvailableJobNameProperties.Reset(_allJobNameProperties.Except(SelectedObservableJobNameConfiguration.JobNameProperties ?? Enumerable.Empty<JobNameProperty>()));
                _selectedProjectCategoryChanging = false;
            }
        }

        public ICommand AddJobNamePropertiesCommand => _addJobNamePropertiesCommand;

        public ICommand AddAllJobNamePropertiesCommand => _addAllJobNamePropertiesCommand;

        public ICommand RemoveJobNamePropertiesCommand => _removeJobNamePropertiesCommand;

        public ICommand RemoveAllJobNamePropertiesCommand => _removeAllJobNamePropertiesCommand;

        public ICommand MoveUpCommand => _moveUpCommand;

        public ICommand MoveDownCommand => _moveDownCommand;

        public ICommand SaveCommand => _asyncSaveCommand;

        public ICommand CancelChangesCommand => _cancelChangesCommand;

        /// <summary>
        /// Only an actual change raises the notification and refreshes both commands; setting the
        /// same value does nothing.
        /// </summary>
        public bool HasChanges
        {
            get => _hasChanges;
            set
            {
                if (_hasChanges != value)
                {
                    _hasChanges = value;
                    OnPropertyChanged("HasChanges");
                    _asyncSaveCommand.RaiseCanExecuteChanged();
                    _cancelChangesCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Populate the available and assigned job name columns and order
        /// </summary>
        private void InitializeConfigurations()
        {
            _jobNameConfigurationSettings = JobNameConfigurationSettingsManager.GetSettings(_currentFacility.Id);

            // ToDictionary throws if two stored configurations share a ProjectCategoryId; no
            // stored configurations gives an empty dictionary.
            _jobNameConfigurations = _jobNameConfigurationSettings.JobNameConfigurations != null && _jobNameConfigurationSettings.JobNameConfigurations.Any() ?
                _jobNameConfigurationSettings.JobNameConfigurations.ToDictionary(c => c.ProjectCategoryId, c => new ObservableJobNameConfiguration(c)) :
                new Dictionary<Guid, ObservableJobNameConfiguration>();

            // Ordered by enum name rather than numeric value, so the lists read alphabetically.
            _allJobNameProperties = Enum.GetValues(typeof(JobNameProperty)).Cast<JobNameProperty>().OrderBy(p => p.ToString()).ToList();

            // Wall panel categories are left out and cannot be configured here; the rest follow
            // ItemOrder.
            _projectCategories =
                ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                    ApplicationSelectionListCategoryType.ProjectCategory)
                    .Where(x => x.ApplicationSelectionListItemType != ApplicationSelectionListItemType.ProjectCategory_WallPanel)
                    .OrderBy(x => x.ItemOrder)
                    .ToList();

            // The existing collection is kept across reloads and only refilled through Reset when
            // a category is selected, so anything bound to it stays attached.
            _availableJobNameProperties = _availableJobNameProperties ?? new EnhancedObservableCollection<JobNameProperty>();

            // With no categories, nothing is selected.
            if (_projectCategories != null && _projectCategories.Count > 0)
            {
                SelectedProjectCategory = _projectCategories.First();
            }

            // A fresh load or a cancel always ends with no pending edits, which disables save and
            // cancel.
            HasChanges = false;
        }

        /// <summary>
        /// Save the job name configuration settings.
        /// </summary>
        private async Task SaveAsync()
        {
            string question = Resource.Structure_JobName_SaveConfirmation;

            // Any answer but Yes abandons the save with HasChanges still set.
            if (MessageBoxEx.ShowInformationMessage(question, MessageBoxEx.MessageBoxExButton.YesNo, null) != MessageBoxEx.ResultValue.Yes)
                return;

            var saveTask = SaveTask();
            // SaveTask returns an unstarted task, which is handed to the progress dialog before it
            // is awaited here.
            _commonDialogService.ShowProgressDialog(saveTask, Resource.Structure_JobName_SaveProgressDialogHeader, Resource.Structure_JobName_SaveProgressDialogMessage, 200);
            List<LormeNix.Foundation.Validation.BrokenRule> faultedList = await saveTask;

            // Only the first broken rule is shown; on failure HasChanges stays true so the user
            // can retry or cancel.
            if (faultedList.Any())
            {
                _commonDialogService.ShowWarningMessage(faultedList.First().ErrorMessage);
            }
            else
            {
                _commonDialogService.ShowWarningMessage(Resource.Structure_JobName_SaveSuccess);
                HasChanges = false;
            }
        }

        private Task<List<LormeNix.Foundation.Validation.BrokenRule>> SaveTask()
        {
            // The steps run in order: read the old file properties, save settings, update
            // structure job names, read the new file properties, then replace the files.
            return new Task<List<LormeNix.Foundation.Validation.BrokenRule>>(() =>
                {
                    // Get a list of the engineering job file names before any changes that might impact the name
                    StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
                    // These originals are what DeleteEngineeringJobFiles receives later, after the
                    // names have changed.
                    List<EngineeringFileProperties> originalSettings = structureManagerBC.GetEngineeringFilePropertiesForAllStructures(_currentFacility.Id);

                    // Save the settings
                    JobNameConfigurationSettingsManager.SaveSettings(_jobNameConfigurationSettings, JobNameConfigurations, _currentFacility.Id);

                    // Update the current structures with the new job names
                    try
                    {
                        // A failure here becomes a single broken rule; the settings saved just
                        // before remain saved.
                        structureManagerBC.UpdateAllStructuresWithCurrentJobNames(_jobNameConfigurationSettings,
                                                                                  _currentFacility.Id);
                    }
                    catch (Exception)
                    {
                        return new List<LormeNix.Foundation.Validation.BrokenRule>()
                            {
                                new LormeNix.Foundation.Validation.BrokenRule(Resource.Structure_JobName_ErrorUpdatingJobNames)
                            };
                    }

                    // Update the engineering job files with the updated structures
                    List<EngineeringFileProperties> updatedSettings = structureManagerBC.GetEngineeringFilePropertiesForAllStructures(_currentFacility.Id);

                    // Old files are deleted before new ones are created. Failure in either step
                    // yields one broken rule; exceptions from the earlier reads and from
                    // SaveSettings are not caught in this task.
                    try
                    {
                        structureManagerBC.DeleteEngineeringJobFiles(originalSettings);
                        structureManagerBC.CreateEngineeringJobFiles(updatedSettings);
                    }
                    catch (Exception)
                    {
                        return new List<LormeNix.Foundation.Validation.BrokenRule>()
                        {
                            new LormeNix.Foundation.Validation.BrokenRule(Resource.Structure_JobName_ErrorUpdatingEngineeringFiles)
                        };
                    }

                    // An empty list is what SaveAsync treats as success.
                    return new List<LormeNix.Foundation.Validation.BrokenRule>();
                });
        }

        private void RemoveAllJobNameProperties()
        {
            // Skipped when nothing is assigned, so HasChanges is not set for a no-op.
            if (!AssignedJobNameProperties.Any()) return;

            // Available returns to the full alphabetical list instead of merging, since every
            // property becomes unassigned.
            AvailableJobNameProperties.Reset(_allJobNameProperties);
            AssignedJobNameProperties.RemoveAll();
            HasChanges = true;
        }

        private void RemoveJobNameProperties(IList properties)
        {
            if (properties == null || properties.Count == 0) return;

            // Removed properties are merged with the available ones and re-sorted by name, e.g.
            // removing J while available is [A, M] gives [J, A, M], then [A, J, M].
            List<JobNameProperty> props = properties.Cast<JobNameProperty>().ToList();
            props.AddRange(AvailableJobNameProperties);
            props = props.OrderBy(p => p.ToString()).ToList();
            AvailableJobNameProperties.Reset(props);
            AssignedJobNameProperties.RemoveRange(properties.Cast<JobNameProperty>());
            HasChanges = true;
        }

        private void AddAllJobNameProperties()
        {
            if (!AvailableJobNameProperties.Any()) return;

            // Assigned becomes all properties in alphabetical order, replacing any custom order of
            // those already assigned.
            AssignedJobNameProperties.Reset(_allJobNameProperties);
            AvailableJobNameProperties.RemoveAll();
            HasChanges = true;
        }

        private void AddJobNameProperties(IList properties)
        {
            if (properties == null || properties.Count == 0) return;

            // New properties are appended after the current ones, in selection order.
            AssignedJobNameProperties.AddRange(properties.Cast<JobNameProperty>());
            AvailableJobNameProperties.RemoveRange(properties.Cast<JobNameProperty>());
            HasChanges = true;
        }

        private void MoveUp(IList properties)
        {
            if (properties == null || properties.Count == 0) return;

            // Processing top-first lets adjacent selections move as a block: in [A, B, C, D],
            // moving B and C puts B at 0, then C at 1, giving [B, C, A, D].
            var propertiesToBeMoved = properties.Cast<JobNameProperty>().OrderBy(p => AssignedJobNameProperties.IndexOf(p)).ToList();

            // Don't move anything if the topmost selected property is already first
            if (AssignedJobNameProperties.IndexOf(propertiesToBeMoved.First()) == 0) return;

            foreach (var property in propertiesToBeMoved)
            {
                var insertionIndex = AssignedJobNameProperties.IndexOf(property);

                // Reaching a property at index 0 ends the method without setting HasChanges.
                if (insertionIndex > 0)
                {
                    AssignedJobNameProperties.Move(insertionIndex, insertionIndex - 1);
                }
                else
                {
                    return;
                }
            }

            HasChanges = true;
        }

        private void MoveDown(IList properties)
        {
            if (properties == null || properties.Count == 0) return;

            // Computed once; Move does not change the count.
            var lastIndex = AssignedJobNameProperties.Count - 1;

            // Processing bottom-first mirrors MoveUp: in [A, B, C, D], moving A and B sends B to
            // 2, then A to 1, giving [C, A, B, D].
            foreach (var property in properties.Cast<JobNameProperty>().OrderByDescending(p => AssignedJobNameProperties.IndexOf(p)).ToList())
            {
                var insertionIndex = AssignedJobNameProperties.IndexOf(property);

                if (insertionIndex < lastIndex)
                {
                    AssignedJobNameProperties.Move(insertionIndex, insertionIndex + 1);
                }
                else
                {
                    // If the lowest selected property is already last, nothing moves and
                    // HasChanges is left as it was.
                    return;
                }
            }

            HasChanges = true;
        }
    }
}
