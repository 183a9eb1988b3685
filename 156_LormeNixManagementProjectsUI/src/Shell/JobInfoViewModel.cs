/*
 * Backs the job information screen by exposing the job info service and three commands whose
 * handlers are shown here. Viewing customer details takes the first selected project node, loads
 * its facility through the shared manager mapper and opens the company profile dialog for the
 * job's customer within the controller's shell. Searching for a sales person starts the dedicated
 * search with a callback. That callback replaces the job's sales person with the matching entry
 * from the service's own sales people list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Services;

namespace LormeNix.Management.Projects.UI.Shell
{
public sealed class JobInfoViewModel : ObservableObject
{
  private readonly ICommonDialogService _commonDialogService;
  private readonly CommonFunctionService _commonFunctionService;
  private readonly IProjectsController _controller;
  private readonly DedicatedSearchService _dedicatedSearchService;
  private readonly INavigationSelectionService _selectionService;

  public IJobInfoService JobInfoService { get; }

  #region COMMANDS

  public ICommand SearchSalesPersonCommand { get; }

  public ICommand SendEmailCommand { get; }

  public ICommand ViewCustomerDetailsCommand { get; }

  #endregion

  #region COMMAND HANDLERS

  private void OnViewCustomerDetails()
  {
    // Only the first selected project node is used; with no selection the handler does nothing.
    IProjectNavigationNode? project = _selectionService.ProjectNavigationNodes.FirstOrDefault();

    if (project is not null)
    {
      FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

      Facility? facility = _facilityManagerBC.Get(project.FacilityId);

      // The customer id comes from the job info, but the facility comes from the selected project,
      // and it is passed on even when Get returns null.
      _commonFunctionService.OpenEditCompanyProfileDialog(JobInfoService.JobInfo.Customer.Id,
                                                          facility,
                                                          _controller.ShellId);
    }
  }

  private void SearchSalesPersonHandler(List<Employee> selectedSalesPeople)
  {
    if (selectedSalesPeople is not null)
    {
      Employee? salesPerson = selectedSalesPeople.FirstOrDefault();

      if (salesPerson is not null)
      {
        // The entry is looked up by Id in the service's SalesPeople list rather than the search
        // result object being stored, so it points at the list's own instance; if no Id matches,
        // SalesPerson becomes null. Any selections after the first are ignored.
        JobInfoService.JobInfo.SalesPerson = JobInfoService.SalesPeople.FirstOrDefault(x => x.Id == salesPerson.Id);
      }
    }
  }

  private void OnSearchSalesPerson()
  {
    // The search runs SearchSalesPersonHandler with the chosen employees as its callback.
    _dedicatedSearchService.SearchSalesPersons(SearchSalesPersonHandler);
  }
  #endregion
}
}
