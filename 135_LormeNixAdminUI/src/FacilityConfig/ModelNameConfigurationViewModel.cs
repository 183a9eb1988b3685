/*
 * Drives the screen that sets, for each project category of the current facility, which model name
 * properties make up a name, in what order, and with which delimiter. InitializeConfigurations
 * loads the saved settings into a dictionary of per-category observable configurations, builds the
 * full property list from the enum and selects the first category. Selecting a category points
 * AssignedModelNameProperties and NameDelimiter at that category's configuration and rebuilds
 * AvailableModelNameProperties as its complement. The add, remove and move commands edit both
 * lists in place and set HasChanges, which enables Save and Cancel. Save writes the whole
 * dictionary back after a confirmation, and Cancel reloads everything through
 * InitializeConfigurations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Administration.BusinessManagers.JobNameConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Fusion.Resources;
using LormeNix.Management.Settings;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Admin.UI.FacilityConfig
{
  public class ModelNameConfigurationViewModel : EmptyViewModel, ISavableViewModel
  {
    #region Class variables

    private JobNameConfigurationSettings _jobNameConfigurationSettings;
    /// <summary>
    /// Holds every ModelNameProperty value; the available list is rebuilt from it as the complement
    /// of the assigned list.
    /// </summary>
    private List<ModelNameProperty> _allModelNameProperties;
    private ApplicationSelectionListItem _projectCategory;
    private readonly DevExpress.Mvvm.DelegateCommand<IList> _addModelNamePropertiesCommand;
    private readonly Prism.Commands.DelegateCommand _addAllModelNamePropertiesCommand;
    private readonly DevExpress.Mvvm.DelegateCommand<IList> _removeModelNamePropertiesCommand;
    private readonly Prism.Commands.DelegateCommand _removeAllModelNamePropertiesCommand;
    private readonly DevExpress.Mvvm.DelegateCommand<IList> _moveUpCommand;
    private readonly DevExpress.Mvvm.DelegateCommand<IList> _moveDownCommand;
    private readonly AsyncCommand _asyncSaveCommand;
    private ObservableJobNameConfiguration _selectedObservableJobNameConfiguration;
    private readonly ICommonDialogService _commonDialogService;
    private readonly Prism.Commands.DelegateCommand _cancelChangesCommand;
    private bool _hasChanges;
    /// <summary>
    /// True only while SelectedProjectCategory is switching configurations, so a NameDelimiter
    /// write that arrives during the switch does not count as a user change.
    /// </summary>
    private bool _selectedProjectCategoryChanging;
    private readonly Facility _currentFacility;
    private List<ApplicationSelectionListItem> _projectCategories;
    private EnhancedObservableCollection<ModelNameProperty> _availableModelNameProperties;
    /// <summary>
    /// Keyed by project category id. Entries are added lazily for categories with no saved
    /// configuration, and the whole dictionary is what Save writes.
    /// </summary>
    private Dictionary<Guid, ObservableJobNameConfiguration> _jobNameConfigurations;
    #endregion

    #region Constructors
    public ModelNameConfigurationViewModel(ICommonDialogService commonDialogService, IAdminController adminController)
    {
      _currentFacility = adminController.CurrentOrganization as Facility;

      // Runs before the commands are created. This works because HasChanges starts false, so the
      // closing HasChanges = false returns early and never touches the still-null save and cancel
      // commands.
      InitializeConfigurations();

      //Commands
      _addModelNamePropertiesCommand = new DevExpress.Mvvm.DelegateCommand<IList>(AddModelNameProperties);
      _addAllModelNamePropertiesCommand = new Prism.Commands.DelegateCommand(AddAllModelNameProperties);
      _removeModelNamePropertiesCommand = new DevExpress.Mvvm.DelegateCommand<IList>(RemoveModelNameProperties);
      _removeAllModelNamePropertiesCommand = new Prism.Commands.DelegateCommand(RemoveAllModelNameProperties);
      _moveUpCommand = new DevExpress.Mvvm.DelegateCommand<IList>(MoveUp);
      _moveDownCommand = new DevExpress.Mvvm.DelegateCommand<IList>(MoveDown);

      _commonDialogService = commonDialogService;
      // Save and Cancel are enabled only while HasChanges is true; the HasChanges setter raises
      // CanExecuteChanged on both.
      _asyncSaveCommand = new AsyncCommand(SaveAsync, (() => HasChanges));
      // Cancel reuses the initial load: it rereads the saved settings, discards the edits in every
      // category and reselects the first category.
      _cancelChangesCommand = new Prism.Commands.DelegateCommand(InitializeConfigurations, () => HasChanges);
    }
    #endregion

    #region Properties
    public Dictionary<Guid, ObservableJobNameConfiguration> JobNameConfigurations
    {
      get { return _jobNameConfigurations; }
      set
      {
        _jobNameConfigurations = value;
      }
    }

    /// <summary>
    /// Reads through to the selected configuration, so its contents follow the category.
    /// SelectedProjectCategory raises its change notification by hand.
    /// </summary>
    public EnhancedObservableCollection<ModelNameProperty> AssignedModelNameProperties
    {
      get
      {
        return SelectedObservableJobNameConfiguration.ModelNameProperties;
      }
    }

    /// <summary>
    /// Writes straight into the selected category's configuration. Only a real change marks the
    /// screen dirty, and not while a category switch is in progress.
    /// </summary>
    public string NameDelimiter
    {
      get { return SelectedObservableJobNameConfiguration.NameDelimiter; }
      set
      {
        if (SelectedObservableJobNameConfiguration.NameDelimiter != value)
        {
          SelectedObservableJobNameConfiguration.NameDelimiter = value;
          if (_selectedProjectCategoryChanging == false)
            HasChanges = true;
          OnPropertyChanged(() => NameDelimiter);
        }
      }
    }

    public ObservableJobNameConfiguration SelectedObservableJobNameConfiguration
    {
      get { return _selectedObservableJobNameConfiguration; }
      set
      {
        if (_selectedObservableJobNameConfiguration != value)
        {
          _selectedObservableJobNameConfiguration = value;
          OnPropertyChanged(() => SelectedObservableJobNameConfiguration);
        }
      }
    }
    
    /// <summary>
    /// The setter raises no notification, so InitializeConfigurations raises it after replacing the
    /// collection.
    /// </summary>
    public EnhancedObservableCollection<ModelNameProperty> AvailableModelNameProperties
    {
      get { return _availableModelNameProperties; }
      set { _availableModelNameProperties = value; }
    }

    public List<ApplicationSelectionListItem> ProjectCategories
    {
      get { return _projectCategories; }
    }

    public ApplicationSelectionListItem SelectedProjectCategory
    {
      get { return _projectCategory; }
      set
      {
        _selectedProjectCategoryChanging = true;
        _projectCategory = value;
        OnPropertyChanged(() => SelectedProjectCategory);

        // A category that has never been configured gets an empty configuration on first
        // selection. This is not counted as a change, but the new entry is still saved with the
        // rest.
        if (!JobNameConfigurations.ContainsKey(SelectedProjectCategory.Id))
          JobNameConfigurations.Add(SelectedProjectCategory.Id, new ObservableJobNameConfiguration(SelectedProjectCategory.Id));
        SelectedObservableJobNameConfiguration = JobNameConfigurations[SelectedProjectCategory.Id];

        // Both properties read through the selected configuration, so their bindings must be told
        // to re-read after the switch.
        OnPropertyChanged(() => AssignedModelNameProperties);
        OnPropertyChanged(() => NameDelimiter);
        // Available becomes every enum value not assigned, in enum order. A null property list
        // counts as empty, so a new configuration shows every property as available.
        AvailableModelNameProperties.Reset(_allModelNameProperties.Except(SelectedObservableJobNameConfiguration.ModelNameProperties ?? Enumerable.Empty<ModelNameProperty>()));
        _selectedProjectCategoryChanging = false;
      }
    }

    public ICommand AddModelNamePropertiesCommand
    {
      get { return _addModelNamePropertiesCommand; }
    }

    public ICommand AddAllModelNamePropertiesCommand
    {
      get { return _addAllModelNamePropertiesCommand; }
    }

    public ICommand RemoveModelNamePropertiesCommand
    {
      get { return _removeModelNamePropertiesCommand; }
    }

    public ICommand RemoveAllModelNamePropertiesCommand
    {
      get { return _removeAllModelNamePropertiesCommand; }
    }

    public ICommand MoveUpCommand
    {
      get { return _moveUpCommand; }
    }

    public ICommand MoveDownCommand
    {
      get { return _moveDownCommand; }
    }

    public ICommand SaveCommand
    {
      get { return _asyncSaveCommand; }
    }

    public ICommand CancelChangesCommand
    {
      get { return _cancelChangesCommand; }
    }

    public bool HasChanges
    {
      get { return _hasChanges; }
      set
      {
        // Skipping equal values stops the commands from being re-queried on every edit once the
        // screen is already dirty.
        if (_hasChanges == value) return;

        _hasChanges = value;
        OnPropertyChanged(() => HasChanges);
        _asyncSaveCommand.RaiseCanExecuteChanged();
        _cancelChangesCommand.RaiseCanExecuteChanged();
      }
    }
    #endregion Properties

    #region Methods

    private void InitializeConfigurations()
    {
      _jobNameConfigurationSettings = JobNameConfigurationSettingsManager.GetSettings(_currentFacility.Id);
      // ToDictionary throws if two saved configurations share a ProjectCategoryId. With no saved
      // configurations an empty dictionary is used, and each category gets an entry when it is
      // first selected.
      JobNameConfigurations = (_jobNameConfigurationSettings.JobNameConfigurations != null && _jobNameConfigurationSettings.JobNameConfigurations.Any()) ? _jobNameConfigurationSettings.JobNameConfigurations.ToDictionary(c => c.ProjectCategoryId, c => new ObservableJobNameConfiguration(c)) : new Dictionary<Guid, ObservableJobNameConfiguration>();

      // Enum.GetValues yields the values sorted by their underlying numbers. Reset gives the
      // available list this order, and AddAll gives it to the assigned list.
      _allModelNameProperties = Enum.GetValues(typeof(ModelNameProperty)).Cast<ModelNameProperty>().ToList();

      // Keeps only project category items whose type is not Undefined, sorted by ItemOrder, so the
      // category selected below has the lowest ItemOrder.
      _projectCategories = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProjectCategory, false).Where(x => x.ApplicationSelectionListItemType != ApplicationSelectionListItemType.Undefined).OrderBy(x => x.ItemOrder).ToList();

      // A fresh collection each load; the explicit notification rebinds the view, because the
      // setter raises none.
      AvailableModelNameProperties = new EnhancedObservableCollection<ModelNameProperty>();
      OnPropertyChanged(() => AvailableModelNameProperties);

      // With no categories, nothing is selected and the available list stays empty.
      if (_projectCategories != null && _projectCategories.Count > 0)
        SelectedProjectCategory = _projectCategories.First();

      HasChanges = false;
    }

    private async Task SaveAsync()
    {
      // Only an explicit Yes proceeds; any other answer leaves the edits in place and HasChanges
      // unchanged.
      if (MessageBoxEx.ShowInformationMessage(Resource.Structure_ModelName_SaveConfirmation, MessageBoxEx.MessageBoxExButton.YesNo) != MessageBoxEx.ResultValue.Yes)
        return;

      // SaveTask builds the task with new Task, which does not start it; it is handed to the
      // progress dialog before it is awaited.
      var task = SaveTask();
      _commonDialogService.ShowProgressDialog(task, Resource.Structure_ModelName_SaveProgressDialogHeader, Resource.Structure_ModelName_SaveProgressDialogMessage);
      var brokenRules = await task;

      // SaveTask as shown always returns an empty list, so the success branch follows any save
      // that does not throw. Only the first broken rule's message would be shown.
      if (brokenRules.Any())
      {
        // An error occurred; show the first broken rule
        _commonDialogService.ShowWarningMessage(brokenRules.First().ErrorMessage);
      }
      else
      {
        // Success; warn the user and reset the changed flag
        _commonDialogService.ShowWarningMessage(Resource.Structure_ModelName_SaveSuccess);
        // Clearing HasChanges disables Save and Cancel until the next edit.
        HasChanges = false;
      }
    }

    private Task<List<BrokenRule>> SaveTask()
    {
      return new Task<List<BrokenRule>>(() =>
      {
        var manager = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

        // The lambda reads JobNameConfigurations when the task runs, so every category's
        // configuration is saved in one call, including ones created by selection.
        JobNameConfigurationSettingsManager.SaveSettings(_jobNameConfigurationSettings, JobNameConfigurations, _currentFacility.Id);
        return new List<BrokenRule>();
      });
    }

    private void RemoveAllModelNameProperties()
    {
      // With nothing assigned there is nothing to move, so the screen is not marked dirty.
      if (!AssignedModelNameProperties.Any())
        return;

      // The available list goes back to every value in enum order.
      AvailableModelNameProperties.Reset(_allModelNameProperties);
      AssignedModelNameProperties.RemoveAll();
      HasChanges = true;
    }

    private void RemoveModelNameProperties(IList properties)
    {
      if (properties == null || properties.Count == 0)
        return;

      // Merges the removed items with those already available, so the available list is rebuilt
      // rather than appended to.
      var allProperties = properties.Cast<ModelNameProperty>().ToList();
      allProperties.AddRange(AvailableModelNameProperties);

      // Sorted by enum name, not value. For example, a returned property whose name starts with B
      // lands between names starting with A and C. This order can differ from the value order that
      // Reset uses elsewhere.
      allProperties = allProperties.OrderBy(p => p.ToString()).ToList();

      AvailableModelNameProperties.Reset(allProperties);
      AssignedModelNameProperties.RemoveRange(properties.Cast<ModelNameProperty>());
      HasChanges = true;
    }

    private void AddAllModelNameProperties()
    {
      if (!AvailableModelNameProperties.Any())
        return;

      // Replaces the assigned list with every value in enum order, so any order the user had set
      // is lost.
      AssignedModelNameProperties.Reset(_allModelNameProperties);
      AvailableModelNameProperties.RemoveAll();
      HasChanges = true;
    }

    private void AddModelNameProperties(IList properties)
    {
      if (properties == null || properties.Count == 0)
        return;

      // Selected items are appended to the end of the assigned list, in the order the passed list
      // supplies them.
      AssignedModelNameProperties.AddRange(properties.Cast<ModelNameProperty>());
      AvailableModelNameProperties.RemoveRange(properties.Cast<ModelNameProperty>());
      HasChanges = true;
    }

    private void MoveUp(IList properties)
    {
      if (properties == null || properties.Count == 0)
        return;

      // Sorting the selection by current position moves the topmost item first, so adjacent
      // selected items shift together as a block.
      var orderedProperties = properties.Cast<ModelNameProperty>().OrderBy(p => AssignedModelNameProperties.IndexOf(p)).ToList();

      // If the topmost selected item is already first, nothing moves, which keeps the selection's
      // relative order intact.
      if (AssignedModelNameProperties.IndexOf(orderedProperties.First()) == 0)
        return; // Can't go up anymore

      // Example: with [A,B,C,D] and C, D selected, C goes from 2 to 1, giving [A,C,B,D], then D
      // goes from 3 to 2, giving [A,C,D,B].
      foreach (var selectedProperty in orderedProperties)
      {
        int index = AssignedModelNameProperties.IndexOf(selectedProperty);
        // A selected item that is not in the assigned list has index -1, sorts first and ends the
        // loop here without marking changes.
        if (index > 0) // Don't move if we're at the top of the list
          AssignedModelNameProperties.Move(index, index - 1);
        else
          return;
      }

      HasChanges = true;
    }

    private void MoveDown(IList properties)
    {
      if (properties == null || properties.Count == 0)
        return;

      // This is -1 when the assigned list is empty.
      int maxIndex = AssignedModelNameProperties.Count - 1;

      // Descending order moves the bottom-most item first, so a block shifts down without its
      // items overtaking each other.
      var orderedProperties = properties.Cast<ModelNameProperty>().OrderByDescending(p => AssignedModelNameProperties.IndexOf(p)).ToList();

      foreach (var selectedProperty in orderedProperties)
      {
        int index = AssignedModelNameProperties.IndexOf(selectedProperty);
        // If the bottom-most selected item is already last, the first pass returns, nothing moves
        // and HasChanges stays as it was. Example: with [A,B,C,D] and A, B selected, B goes from 1
        // to 2, giving [A,C,B,D], then A goes from 0 to 1, giving [C,A,B,D].
        if (index < maxIndex)// Don't move if we're at the bottom of the list
          AssignedModelNameProperties.Move(index, index + 1);
        else
          return;
      }

      HasChanges = true;
    }

    #endregion Methods
  }
}
