/*
 * Keeps employee parts that have at least one sales area among the areas chosen in configuration.
 * Prepare loads id/area pairs for transaction employees. IsValid matches a part's ContextValue
 * against the pair ids and checks each matched area against the configured list. EditConfiguration
 * shows a selection dialog listing the distinct sales/delivery area names and stores the ticked
 * names joined by commas, the same form IsValid splits apart. If Prepare has not run, the list is
 * null and every employee fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Administration.BusinessManagers;
using System.Windows;
using LormeNix.Management.Reporting.Entities;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
    /// <summary>
    /// Filter class for Employee Sales Area.
    /// </summary>
    public class EmployeeSalesAreaFilter : DataFilter
    {
        /// <summary>
        /// Employee id/area pairs. One employee may have several pairs, and any single matching
        /// area is enough to pass.
        /// </summary>
        private List<IdValuePair> _employeeSalesAreas;

        public EmployeeSalesAreaFilter()
            : base(new System.Guid("47BCCCEF-D962-4727-ABDE-97610C00F5FD"),
            ResourceHelper.GetResourceString("FilterName_EmployeeSalesArea"),
            DataContextType.DataSetOfEmployeesOnTransactions, DataFilterRelationship.Or, true)
        {
        }

        /// <summary>
        /// Passes when an area matched to the employee's id is one of the entries of the configured
        /// comma-joined text; "North" does not match within "Northeast".
        /// </summary>
        public override bool IsValid(DataContextPart employee, string configuredValue)
        {
            bool isValid = false; 
            // A null or empty list makes every employee fail rather than throw.
            if (employee.ContextType == base.SupportedContextType && _employeeSalesAreas != null && _employeeSalesAreas.Any())
            {
                _employeeSalesAreas.Where(e => e.Id.ToString() == employee.ContextValue).ToList().ForEach((emp) => {
                    // Entries are compared whole and case-sensitively, with no trimming.
                    // "North,South" passes "South", but "North, South" would yield " South", which
                    // does not match. EditConfiguration joins names without spaces, so its output
                    // splits cleanly.
                    if (configuredValue.Split(',').Contains(emp.Value))
                    {
                        isValid = true;
                    }
                });
            }
                  
            return isValid;
        }

        /// <summary>
        /// Edit configuration
        /// </summary>
        /// <returns>Returns configuration string</returns>
        public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
        {
            var configWindow = new SelectFilterConfiguration();
            var filterVm = new SelectFilterConfiguartionViewModel(configWindow, GetSalesDeliveryAreaList(),
                FilterType.EmployeeSalesArea, currentConfiguration, ResourceHelper.GetResourceString("FilterWindowTitle_EmployeeSalesArea"), ResourceHelper.GetResourceString("FilterHeader_EmployeeSalesArea"));
            configWindow.DataContext = filterVm;
            configWindow.Owner = ownerWindow;

            var res = configWindow.ShowDialog();

            // A dialog closed without a result (null) is treated like Cancel, and the old
            // configuration is returned.
            if (res.GetValueOrDefault(false))
            {
                var areaList = new List<string>();

                filterVm.FiltersValuesList.ForEach(i =>
                {
                    if (i.IsSelected)
                    {
                        areaList.Add(i.Name);
                    }
                });

                // If nothing is ticked, the previous configuration is kept. Example: with "North"
                // stored, unticking everything and pressing OK still returns "North".
                if (areaList.Any())
                {
                    currentConfiguration = string.Join(",", areaList.ToArray());
                }
            }
            return currentConfiguration;
        }

        /// <summary>
        /// Get data 
        /// </summary>
        /// <param name="itemsToBeFiltered"></param>
        /// <param name="configurationData"></param>
        public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeFiltered, string configurationData)
        {
            // Both parameters are ignored; the areas are loaded for all transactions, not only for
            // the items being filtered.
            _employeeSalesAreas = DataProviderManagerBC.Instance.GetEmployeeSalesAreaForTransactions();
        }

        /// <summary>
        /// Gets the list of sales/delivery areas 
        /// </summary>
        /// <returns>List of sales/delivery areas.</returns>
        private static List<FilterItem> GetSalesDeliveryAreaList()
        {
            List<FilterItem> salesAreas = new List<FilterItem>();
            List<string> areaList = DataProviderManagerBC.Instance.GetSalesDeliveryAreaList();
            // A null list from the manager gives an empty dialog list instead of an exception.
            if(areaList != null)
            {
                areaList.ForEach((s) => { 
                    // Duplicate names are dropped, keeping the first occurrence and its order, and
                    // every entry starts unselected.
                    if(salesAreas.Any(i => i.Name == s) == false)
                        salesAreas.Add(new FilterItem(s, false)); 
                });
            }        
            return salesAreas;
        }
    }
}
