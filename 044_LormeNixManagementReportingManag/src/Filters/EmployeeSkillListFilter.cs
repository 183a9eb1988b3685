/*
 * Filters employee context parts by skill. Prepare loads the employee-skill pairs, and IsValid
 * then accepts an employee when any of its pairs carries a skill listed in the comma-joined
 * configuration. EditConfiguration builds the checklist from distinct skill names and seeds it
 * from the current configuration. It shows the selection dialog and, on OK, joins the checked
 * names with commas. Prepare must run before IsValid, because without the loaded list every
 * employee is rejected.
 */
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LormeNix.Common.BusinessEntities;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
  public class EmployeeSkillListFilter : DataFilter
  {
    #region private members
    /// <summary>
    /// Filled by Prepare; each pair links an employee Id to one skill value, and an employee may
    /// appear in several pairs.
    /// </summary>
    private List<IdValuePair> _employeeSkillList;
    #endregion

    #region constructors
    /// <summary>
    /// Constructs a DataFilter that filters Employees by the employee skills.
    /// </summary>
    public EmployeeSkillListFilter() : base(new Guid("CC744552-AE57-4635-9E88-039E6286814D"), ResourceHelper.GetResourceString("FilterName_EmployeeSkillList"), DataContextType.Employee, DataFilterRelationship.All, true)
    {
    }
    #endregion constructors

    #region overrides
    public override bool IsValid(DataContextPart employee, string configuredValue)
    {
      bool isValid = false;
      if (employee.ContextType == SupportedContextType && _employeeSkillList != null && _employeeSkillList.Any())
      {
        string Id = employee.ContextValue;

        // A context value that contains a comma is not a bare Id, so ContextHelper extracts the Id
        // before the comparison.
        if (Id.Contains(","))
        {
          Id = ContextHelper.GetIdFromContextPart(employee);
        }

        _employeeSkillList.Where(e => e.Id.ToString() == Id).ToList().ForEach(emp =>
        {
          // Example: configuration "Welding,Saw" accepts the skill "Saw" but not "saw" or " Saw",
          // because entries are compared untrimmed and case-sensitively.
          var skill = emp.Value;
          // Exact match against each entry of the comma-joined configuration.
          if (configuredValue.Split(',').Contains(skill))
          {
            isValid = true;
          }
        });
      }
      return isValid;
    }
    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
    {
      var selectFilterConfiguration = new SelectFilterConfiguration();
      var selectFilterConfigurationViewModel = new SelectFilterConfiguartionViewModel(selectFilterConfiguration, GetEmployeeSkillList(), FilterType.EmployeeSkillsList, currentConfiguration, ResourceHelper.GetResourceString("FilterWindowTitle_EmployeeSkillList"), ResourceHelper.GetResourceString("FilterHeader_EmployeeSkillList"));
      selectFilterConfiguration.DataContext = selectFilterConfigurationViewModel;
      selectFilterConfiguration.Owner = ownerWindow;
      if (selectFilterConfiguration.ShowDialog() == true)
      {
        List<string> selectedItems = new List<string>();

        selectFilterConfigurationViewModel.FiltersValuesList.ForEach(i =>
        {
          if (i.IsSelected == true)
          {
            selectedItems.Add(i.Name);
          }
        });
        // If nothing is checked, the previous configuration is kept rather than an empty string
        // being stored.
        if (selectedItems.Any())
        {
          currentConfiguration = string.Join(",", selectedItems.ToArray());
        }
      }
      return currentConfiguration;
    }
    public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeFiltered, string configurationData)
    {
      _employeeSkillList = DataProviderManagerBC.Instance.GetEmployeeSkillList();
    }
    private static List<FilterItem> GetEmployeeSkillList()
    {
      List<FilterItem> skills = new List<FilterItem>();
      var collectionSkills = DataProviderManagerBC.Instance.GetSkillList();
      if(collectionSkills != null)
      {
        collectionSkills.ForEach(s =>
        {
          // Duplicate skill names are skipped, so each name appears once in the checklist.
          if (!skills.Any(i => i.Name == s))
          {
            skills.Add(new FilterItem(s, false));
          }
        });
      }
      return skills;
    }
    #endregion
  }
}
