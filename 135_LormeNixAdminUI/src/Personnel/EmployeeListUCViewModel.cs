/*
 * Keeps an unfiltered list of employees and facilities and exposes a filtered ObservableCollection
 * for the grid. When the current organization is a facility, the list can be narrowed to that
 * facility's employees. Refresh loads facilities and then employees, and every add, edit or
 * successful delete reloads employees and filters again. Selecting a row loads the fully realized
 * employee, which edit and delete then work on. The class also reports entity types for sync and
 * carries an admin locking id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.Resources;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Foundation.Validation;
using Prism.Commands;

namespace LormeNix.Admin.UI.Personnel
{
  public class EmployeeListUCViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
  {
    private readonly AdminLockingInfo _lockingInfo;
    private readonly IAdminController _controller;
    private readonly UserManagementService _userManagementService;
    private readonly IEmployeeManagerBC _employeeManagerBC;
    private readonly IFacilityManagerBC _facilityManagerBC;
    private readonly DelegateCommand _editEmployeeCommand;
    private readonly DelegateCommand _newEmployeeCommand;
    private readonly Facility _facility;
    private readonly Organization _organization;
    private readonly bool _isFacilityBoxShown;
    /// <summary>
    /// Filled only by Refresh and used to attach a Facility to each displayed employee.
    /// </summary>
    private readonly List<Facility> _allFacilities = new List<Facility>();
    /// <summary>
    /// Every employee from the manager, unfiltered; it is also passed to the add and edit dialogs.
    /// </summary>
    private readonly List<Employee> _allEmployees = new List<Employee>();
    /// <summary>
    /// The displayed subset, holding the same Employee instances as _allEmployees.
    /// </summary>
    private readonly ObservableCollection<Employee> _employees = new ObservableCollection<Employee>();
    private Employee _selectedEmployee;
    /// <summary>
    /// Loaded by Id on each selection change; it is null when nothing is selected or the manager
    /// returns nothing, and edit and delete treat that as a deleted employee.
    /// </summary>
    private Employee _fullyRealizedEmployee;
    private bool _isDisplayFacilityOnly;
    private string _facilityBoxDescription;

    public EmployeeListUCViewModel(IAdminController controller, UserManagementService userManagementService,
                                   IEmployeeManagerBC employeeManagerBC, IFacilityManagerBC facilityManagerBC, SavableViewModelDependencies dependencies)
      : base(dependencies)
    {
      _controller = controller;
      _userManagementService = userManagementService;
      _employeeManagerBC = employeeManagerBC;
      _facilityManagerBC = facilityManagerBC;
      _editEmployeeCommand = new DelegateCommand(EditEmployee, CanEditEmployee);
      _newEmployeeCommand = new DelegateCommand(NewEmployee);

      _organization = _controller.CurrentOrganization;

      // A facility organization starts filtered to its own employees, while any other organization
      // uses the home facility as the default for new employees.
      if (_organization.IsFacility)
      {
        // If the cache has no facility for this id, the filter stays off and the facility box
        // stays hidden.
        _facility = EntityCacheFactory.Instance.GetCache<Facility>().GetValue(_organization.Id);

        if (_facility != null)
        {
          _isDisplayFacilityOnly = true;

          // if there are more than one facility, then we need to show what facility that the user is seeing
          if (_facilityManagerBC.GetAllFacilities(ApplicationModel.OperatingCompany, new List<Facility>(), false).Count > 1)
          {
            // The box is shown only when the operating company has more than one facility.
            _isFacilityBoxShown = true;
          }
        }
      }
      else
      {
        _facility = _facilityManagerBC.GetHomeFacility();
      }
      _lockingInfo = new AdminLockingInfo(AdminLockingInfo.EmployeeListLockingId);
    }

    /// <summary>
    /// A new array is built on every read.
    /// </summary>
    public Type[] EntityTypes
    {
      get
      {
        List<Type> entityTypes = new List<Type> { typeof(IConfigurationBlock),
                                                  typeof(IOrganization),
                                                  typeof(LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.LaborCostSchemeFacility),
                                                  typeof(MaterialCostCategoryFacility),
                                                  typeof(DeliveryCostToArea),
                                                  typeof(PricingSetting),
                                                  typeof(FacilityProduct),
                                                  typeof(LormeNix.Administration.BusinessEntities.ProductServices.FacilityService),
                                                  typeof(LormeNix.Administration.BusinessEntities.ProductServices.Service),
                                                  typeof(LormeNix.Administration.BusinessEntities.TrackingPoints.TrackingPointFacility)};

        return entityTypes.ToArray();
      }
    }

    public bool InclusiveIndication => false;

    public AdminLockingInfo LockingInfo => _lockingInfo;

    public ObservableCollection<Employee> Employees => _employees;

    public Employee SelectedEmployee
    {
      get => _selectedEmployee;
      set
      {
        // SetObject returns true only when the value actually changes, so an unchanged selection
        // does not reload the employee.
        if (SetObject(ref _selectedEmployee, value, nameof(SelectedEmployee)))
        {
          if(_selectedEmployee != null)
          {
            // The grid row is not used directly; the complete employee is fetched by Id.
            _fullyRealizedEmployee = _employeeManagerBC.GetFullyRealizedEmployee(_selectedEmployee.Id);
            if(_fullyRealizedEmployee != null)
            {
              _controller.RefreshModels(new Employee[] { _fullyRealizedEmployee }, this);
            }
          }
          else
          {
            _fullyRealizedEmployee = null;
          }

          // Both commands depend on the selection, so they are queried again.
          _editEmployeeCommand.RaiseCanExecuteChanged();
          _deleteCommand.RaiseCanExecuteChanged();
        }
      }
    }

    public bool IsDisplayFacilityOnly
    {
      get => _isDisplayFacilityOnly;
      set
      {
        // Toggling only filters the cached list again and does not reload from the manager.
        if (Set(ref _isDisplayFacilityOnly, value, nameof(IsDisplayFacilityOnly)))
        {
          FilterEmployeesForDisplay();
        }
      }
    }

    public bool IsFacilityBoxShown => _isFacilityBoxShown;

    public string FacilityBoxDescription
    {
      get => _facilityBoxDescription;
      // Set only by SetFacilityBoxDescription.
      private set => Set(ref _facilityBoxDescription, value, nameof(FacilityBoxDescription));
    }

    public ICommand EditEmployeeCommand => _editEmployeeCommand;

    public ICommand NewEmployeeCommand => _newEmployeeCommand;

    /// <summary>
    /// Facilities must load before employees, because FilterEmployeesForDisplay looks up each shown
    /// employee's facility in _allFacilities.
    /// </summary>
    public void Refresh()
    {
      _allFacilities.Clear();
      _allFacilities.AddRange(_facilityManagerBC.GetAllFacilities());
      RefreshEmployeesForAllFacilities();

      SetFacilityBoxDescription();
    }

    protected override bool CanDelete()
    {
      // Delete needs the base condition and a selected row.
      return base.CanDelete() && SelectedEmployee != null;
    }

    /// <summary>
    /// This may be null; DoDelete handles that case before the base delete runs.
    /// </summary>
    protected override object GetModel()
    {
      return _fullyRealizedEmployee;
    }

    protected override ResultInfo DoDelete()
    {
      // A selected employee that could not be loaded gets the deleted-entity message and a failing
      // result carrying that message as a broken rule, and the base delete is skipped.
      if (_fullyRealizedEmployee == null)
      {
        var message = string.Format(LormeNix.Fusion.Resources.Resource.DeletedEntity_Message, LormeNix.Fusion.Resources.Resource.Employee_DisplayName);
        MessageBoxEx.ShowInformationMessage(message);

        return new ResultInfo(new[] { new BrokenRule(message) });
      }

      return base.DoDelete();
    }

    protected override void PostDelete(ResultInfo resultInfo)
    {
      // The list is reloaded only when the delete succeeded.
      if (!resultInfo.HasError)
      {
        RefreshEmployeesForAllFacilities();
      }

      base.PostDelete(resultInfo);
    }

    private void EditEmployee()
    {
      if (_selectedEmployee != null)
      {
        // Same deleted-employee case as DoDelete: the message is shown and no dialog opens.
        if (_fullyRealizedEmployee == null)
        {
          MessageBoxEx.ShowInformationMessage(string.Format(LormeNix.Fusion.Resources.Resource.DeletedEntity_Message, LormeNix.Fusion.Resources.Resource.Employee_DisplayName));
          return;
        }

        // The list is reloaded once the dialog returns, whatever the dialog's outcome.
        _userManagementService.ShowEditEmployeeDialog(_fullyRealizedEmployee, _controller.ShellId, _allEmployees);

        RefreshEmployeesForAllFacilities();
      }
    }

    private bool CanEditEmployee()
    {
      return (_selectedEmployee != null);
    }

    private void NewEmployee()
    {
      // The default facility is the one chosen in the constructor, which can be null for a
      // facility organization missing from the cache.
      _userManagementService.ShowAddEmployeeDialog(_facility, _controller.ShellId, _allEmployees);

      RefreshEmployeesForAllFacilities();
    }

    private void RefreshEmployeesForAllFacilities()
    {
      _allEmployees.Clear();
      _allEmployees.AddRange(_employeeManagerBC.GetAllEmployees());
      FilterEmployeesForDisplay();
    }

    private void FilterEmployeesForDisplay()
    {
      // The collection is cleared and rebuilt on every call. When IsDisplayFacilityOnly is set,
      // only employees whose FacilityId equals the organization id are kept; for example, with
      // organization id 7, an employee with FacilityId 3 is skipped.
      _employees.Clear();

      foreach (Employee employee in _allEmployees)
      {
        if (_isDisplayFacilityOnly && employee.FacilityId != _organization.Id)
        {
          continue;
        }

        _employees.Add(employee);
      }

      foreach (Employee employee in _employees)
      {
        // Single throws if an employee's facility is missing from _allFacilities or appears twice,
        // so every reload path relies on Refresh having filled that list first; an empty result
        // needs no lookup.
        employee.Facility = _allFacilities.Single(f => f.Id == employee.FacilityId);
      }
    }

    private void SetFacilityBoxDescription()
    {
      // For any other organization the description stays null. For a facility named Main, it
      // becomes the resource text followed by Main in double quotes.
      if (_organization.IsFacility)
      {
        FacilityBoxDescription = LormeNix.Administration.Resources.Resource.Employee_Facility_Description + "\"" + _organization.Name + "\"";
      }
    }
  }
}
