/*
 * Backs an employee-assignment panel. Initialize loads every facility, maps each facility id to
 * the id of its company configuration block, and builds collection views over the facilities, the
 * employee's skills and the employee's sales delivery areas. The skill commands either open the
 * add dialog or remove confirmed skills through the user management service, then raise change
 * notifications for HasSalesSkill and the skill view. The facility command compares the employee
 * with its cached copy. On a confirmed move into another company block, it clears the employee's
 * default flag if another employee in that block's sales set is already default. Initialize must
 * run first, because the commands rely on the employee, the map and the sales set it fills.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using Prism.Commands;
using LormeNix.Admin.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Fusion.Resources;

#endregion

namespace LormeNix.Admin.UI.Dialogs.Personnel
  {
  /// <summary>
  /// View model contain business logic from EmployeeEditViewModel 
  /// </summary>
  public sealed class EmployeeAssignmentUCViewModel : EmptyViewModel
    {
    #region "Private Fields"
    private Employee _employee;
    private IEnumerable<Employee> _allEmployees;
    /// <summary>
    /// Ids of the sales employees in the company block of the employee's facility. It is filled by
    /// Initialize and recomputed only when a facility change crosses into another block.
    /// </summary>
    private IEnumerable<Guid> _salesEmployeesInCompanyBlock;
    private ListCollectionView _facilitiesView;
    private ListCollectionView _employeeSkillsView;
    private ListCollectionView _salesDeliveryAreasView;
    private readonly UserManagementService _userManagementService;
    private readonly IFacilityManagerBC _facilityManagerBC;
    /// <summary>
    /// Maps each facility id to the id of its company configuration block. Comparing two
    /// facilities' entries tells whether they share a block.
    /// </summary>
    private readonly Dictionary<Guid, Guid> _facilitiesCompanyBlock;
    private readonly DelegateCommand<object> _addSkillCommand;
    private readonly DelegateCommand<object> _removeSkillCommand;
    private readonly DelegateCommand<object> _changedFacilityCommand;
    #endregion

    #region "Constructors"

    public EmployeeAssignmentUCViewModel(UserManagementService userManagementService, IFacilityManagerBC facilityManagerBC)
      {
      _userManagementService = userManagementService;
      _facilityManagerBC = facilityManagerBC;
      _facilitiesCompanyBlock = new Dictionary<Guid, Guid>();

      _addSkillCommand = new DelegateCommand<object>(OnAddSkillsCommand);
      _removeSkillCommand = new DelegateCommand<object>(OnRemoveSkillsCommand);
      _changedFacilityCommand = new DelegateCommand<object>(OnChangedFacilityCommand);
      }

    #endregion

    #region "Public Properties"

    /// <summary>
    /// Gets or sets the employee.
    /// </summary>
    /// <value>The employee.</value>
    public Employee Employee
      {
      get { return _employee; }
      private set { Set(ref _employee, value); }
      }

    /// <summary>
    /// Gets or sets the facilities view.
    /// </summary>
    /// <value>The facilities view.</value>
    public ListCollectionView FacilitiesView
      {
      get { return _facilitiesView; }
      set { Set(ref _facilitiesView, value); }
      }

    /// <summary>
    /// Gets or sets the employee skills view.
    /// </summary>
    public ListCollectionView EmployeeSkillsView
      {
      get { return _employeeSkillsView; }
      private set { Set(ref _employeeSkillsView, value); }
      }

    /// <summary>
    /// Gets or sets the sales delivery areas view.
    /// </summary>
    /// <value>The employee sales delivery areas.</value>
    public ListCollectionView SalesDeliveryAreasView
      {
      get { return _salesDeliveryAreasView; }
      private set { Set(ref _salesDeliveryAreasView, value); }
      }

    /// <summary>
    /// Gets a value indicating whether this instance has sales skill.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance has sales skill; otherwise, <c>false</c>.
    /// </value>
    public bool HasSalesSkill
      {
      get
        {
        if (_employee == null)
          {
          return false;
          }

        // True when any assigned skill's list item type is SkillsSales. An employee with no skills
        // yields false.
        return _employee.EmployeeSkills.Any(es => es.Skill.ApplicationSelectionListItemType == LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType.SkillsSales);
        }
      }

    public IEnumerable<Employee> AllEmployees
      {
      get { return _allEmployees; }
      }

    public IEnumerable<Guid> SalesEmployeesInCompanyBlock
      {
      get { return _salesEmployeesInCompanyBlock; }
      }

    public DelegateCommand<object> AddSkillCommand
      {
      get { return _addSkillCommand; }
      }

    public DelegateCommand<object> RemoveSkillCommand
      {
      get { return _removeSkillCommand; }
      }

    public DelegateCommand<object> ChangedFacilityCommand
      {
      get { return _changedFacilityCommand; }
      }
    #endregion

    #region "Public Methods"

    public void Initialize(Employee employee, IEnumerable<Employee> allEmployees)
      {
      // A null employee leaves every field unset, so the three views stay null.
      if (employee != null)
        {
        Employee = employee;
        _allEmployees = allEmployees;
        IList allFacilities = _facilityManagerBC.GetAllFacilities().ToList();

        foreach (Facility allFacility in allFacilities)
          {
          // The indexer assignment means a repeated Initialize overwrites existing entries instead
          // of throwing on a duplicate key.
          _facilitiesCompanyBlock[allFacility.Id] = ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(allFacility.Id).Id;
          }
        
        // The employee's facility must be among the loaded facilities, since the dictionary
        // indexer throws KeyNotFoundException for a missing key.
        _salesEmployeesInCompanyBlock = _userManagementService.GetSalesEmployeesInCompanyBlock(_facilitiesCompanyBlock[Employee.FacilityId], _facilitiesCompanyBlock);
        // The fields are set directly, so no property-change notification is raised for these
        // three views.
        _facilitiesView = new ListCollectionView(allFacilities);
        // The cast requires the employee's skill collection to implement the non-generic IList.
        _employeeSkillsView = new ListCollectionView((IList)Employee.EmployeeSkills);
        _salesDeliveryAreasView = new ListCollectionView((IList)_userManagementService.GetSaleDeliveryAreasByEmployee(Employee));
        }
      }

    private void OnAddSkillsCommand(object parameter)
      {
      // Notifications are raised only when the dialog reports that skills were added.
      if (_userManagementService.ShowAddSkillsToEmployeeDialog(Employee))
        {
        OnPropertyChanged(() => HasSalesSkill);
        OnPropertyChanged("EmployeeSkillsView");
        }
      }

    private void OnRemoveSkillsCommand(object parameter)
      {
      // Any answer other than OK aborts before the parameter is even inspected.
      if (MessageBoxEx.ShowInformationMessage(Resource.Employee_RemoveSkill_ConfirmMessage, MessageBoxEx.MessageBoxExButton.OKCancel) != MessageBoxEx.ResultValue.OK)
        {
        return;
        }

      // The parameter is expected to be the selected-items collection of the skill list. Any other
      // type makes the command do nothing after confirmation.
      var skillsToRemove = parameter as System.Collections.ObjectModel.ObservableCollection<object>;
      if (skillsToRemove != null)
        {
        var hasRemovingSkill = false;
        var employeeSkillsToRemove = new List<EmployeeSkill>();
        foreach (EmployeeSkill employeeSkill in skillsToRemove)
          {
          // A sales skill is held back while the employee still has at least one sales delivery
          // area. For example, selecting a sales skill and one other skill with two delivery areas
          // removes only the other skill and then shows the error.
          if (employeeSkill.Skill.ApplicationSelectionListItemType == LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType.SkillsSales && SalesDeliveryAreasView.Count > 0)
            {
            hasRemovingSkill = true;
            }
          else
            {
            employeeSkillsToRemove.Add(employeeSkill);
            }
          }

        // This is called even with an empty list, which happens when only a held-back sales skill
        // was selected.
        _userManagementService.RemoveSkillsFromEmployee(Employee, employeeSkillsToRemove);

        if (hasRemovingSkill)
          {
          MessageBoxEx.ShowErrorMessage(Resource.Employee_RemoveSkill_CanNotRemoveSaleSkill);
          }

        // Once no sales skill remains, the employee's default flag is cleared.
        if (!HasSalesSkill)
          {
          if (_employee.IsDefault)
            {
            _employee.IsDefault = false;
            }
          }

        OnPropertyChanged(() => HasSalesSkill);
        OnPropertyChanged("EmployeeSkillsView");
        }
      }

    private void OnChangedFacilityCommand(object parameter)
      {
      // The cached copy holds the facility the employee had before editing. Without a cached copy,
      // or with an unchanged facility id, nothing happens.
      var originalEmployee = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetEmployeeFromCache(Employee);
      if (originalEmployee != null && Employee.FacilityId != originalEmployee.FacilityId)
        {
        if (MessageBoxEx.ShowWarningMessage(Resource.Employee_ChangedFacility_ConfirmMessage) != MessageBoxEx.ResultValue.OK)
          {
          // Declining the warning puts the cached facility id back on the employee.
          Employee.FacilityId = originalEmployee.FacilityId;
          }
        else
          {
          // The Facility entity is reloaded so it matches the newly chosen id.
          Employee.Facility = _facilityManagerBC.Get(Employee.FacilityId);
          Guid facilityCompanyBlockId = _facilitiesCompanyBlock[Employee.FacilityId];
          // The sales set is recomputed only when the new facility lies in a different company
          // block. Moving between two facilities of the same block keeps the existing set and the
          // default flag.
          if (facilityCompanyBlockId != _facilitiesCompanyBlock[originalEmployee.FacilityId])
            {
            _salesEmployeesInCompanyBlock = _userManagementService.GetSalesEmployeesInCompanyBlock(facilityCompanyBlockId, _facilitiesCompanyBlock);
            // Only other employees are checked. The first one that is both in the new block's
            // sales set and default clears this employee's default flag, and the loop ends there.
            foreach (Employee otherEmployee in _allEmployees.Where(e => e.Id != Employee.Id))
              {
              if (_salesEmployeesInCompanyBlock.Contains(otherEmployee.Id) && otherEmployee.IsDefault)
                {
                Employee.IsDefault = false;
                break;
                }
              }
            }
          }
        }
      }
    #endregion
    }
  }
