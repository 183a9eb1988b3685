/*
 * Saves a change of authentication system through SecuritySettingsManagerBC and then copies each
 * modified user's TimeStamp onto its matching Employee. The two public overloads differ only in
 * whether a password flag or a SecureString goes to the update, and both wrap the returned broken
 * rules in a ResultInfo.
 */
using System.Security;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.UserManagement;


namespace LormeNix.Admin.UI.Services
{
  public class SecuritySettingsService
  {
    public ResultInfo AuthenticationSystemChangedSave(SecuritySettings settings, IEnumerable<User> modifiedUsers, bool isPasswordSpecified)
    {
      List<BrokenRule> brokenRules = ManagerBCMapper.Instance.GetManagerBC<SecuritySettingsManagerBC, SecuritySettings>().AuthenticationSystemChangedUpdate(settings, modifiedUsers, isPasswordSpecified);
      // Runs after the update, so the timestamps copied are the ones the users carry once
      // AuthenticationSystemChangedUpdate has returned.
      SetEmployeeTimeStamps(modifiedUsers);
      return new ResultInfo(brokenRules);
    }

    public ResultInfo AuthenticationSystemChangedSave(SecuritySettings settings, IEnumerable<User> modifiedUsers, SecureString password)
    {
      List<BrokenRule> brokenRules = ManagerBCMapper.Instance.GetManagerBC<SecuritySettingsManagerBC, SecuritySettings>().AuthenticationSystemChangedUpdate(settings, modifiedUsers, password);
      SetEmployeeTimeStamps(modifiedUsers);
      return new ResultInfo(brokenRules);
    }

    private void SetEmployeeTimeStamps(IEnumerable<User> modifiedUsers)
    {
      EmployeeManagerBC employeeManagerBc = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
      foreach (User modifiedUser in modifiedUsers)
      {
        // Users are matched to employees by UserId; a user with no employee is logged at info
        // level and skipped rather than treated as an error.
        Employee employee = employeeManagerBc.GetEmployeeByUserId(modifiedUser.UserId);
        if (employee is not null)
        {
          employee.TimeStamp = modifiedUser.TimeStamp;
        }
        else
        {
          SuiteLogger.Instance.WriteInfo("The user " + modifiedUser.Alias + " does not appear in the BusinessMgmt.Employees table.");
        }
      }
    }
  }
}
