using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    /// <summary>
    /// view model for user defined employee lookup
    /// </summary>
    public class UserDefinedEmployeeLookUpViewModel : ObservableObject
    {
        /// <summary>
        /// Both lookups use the same query setup and differ only in the field whose value they set.
        /// </summary>
        private readonly DedicatedSearchLookupViewModel<Employee> _systemDefaultViewModel;
        private readonly DedicatedSearchLookupViewModel<Employee> _facilityDefaultViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedEmployeeLookUpViewModel"/> class.
        /// </summary>
        /// <param name="systemDefaultViewModel">The system level default view model.</param>
        /// <param name="facilityDefaultViewModel">The facility level default view model.</param>
        public UserDefinedEmployeeLookUpViewModel(DedicatedSearchLookupViewModel<Employee> systemDefaultViewModel, DedicatedSearchLookupViewModel<Employee> facilityDefaultViewModel)
        {
            _systemDefaultViewModel = systemDefaultViewModel;
            _facilityDefaultViewModel = facilityDefaultViewModel;
            // Both lookups reload their data source when a row is selected.
            _systemDefaultViewModel.RefreshDataSourceOnRowSelect = true;
            _facilityDefaultViewModel.RefreshDataSourceOnRowSelect = true;
        }
        /// <summary>
        /// The employee selected event, raised on selection.
        /// </summary>
        public event EventHandler EmployeeSelected = delegate { };

        /// <summary>
        ///  Gets the system default view model.
        /// </summary>
        public DedicatedSearchLookupViewModel<Employee> SystemDefaultViewModel
        {
            get
            {
                return _systemDefaultViewModel;
            }
        }

        /// <summary>
        /// Gets the facility default view model.
        /// </summary>
        public DedicatedSearchLookupViewModel<Employee> FacilityDefaultViewModel
        {
            get
            {
                return _facilityDefaultViewModel;
            }
        }

        private static string PopupHeader
        {
            get
            {
                return Resource.DedicatedSearch_ListOfEmployeesBySkill;
            }
        }

        /// <summary>
        /// Updates the queries using the given field.
        /// </summary>
        /// <param name="field">The display field.</param>
        public void UpdateQuery(DisplayUserDefinedField field)
        {
            // A null field clears both queries and leaves the stored values as they are.
            if (field == null)
            {
                SystemDefaultViewModel.ClearQuery();
                FacilityDefaultViewModel.ClearQuery();
                return;
            }

            DedicatedSearchQuery query = new DedicatedSearchQuery(DedicatedSearchType.ActiveEmployee, PopupHeader);
            // The search is limited to the selection-list ids of the user-defined field.
            query.FilterCriteria.Add(field.UserDefinedField.SelectionLists.Select(sl => sl.Id));
            SetQuery(SystemDefaultViewModel, query, field.UserDefinedField);
            // One query object is shared by both lookups; the system default writes to
            // UserDefinedField and the facility default to ConfigUDF.
            SetQuery(FacilityDefaultViewModel, query, field.ConfigUDF);
        }

        /// <summary>
        /// Sets the query and loads the given value.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="query">The query.</param>
        /// <param name="field">The data type entity value.</param>
        private void SetQuery(DedicatedSearchLookupViewModel<Employee> viewModel, DedicatedSearchQuery query, IDataTypeEntityValue field)
        {
            // The callback captures this field, so a selection writes back only to the field the
            // query was set for.
            viewModel.SetQuery(query, (e) => SelectEmployee(field, e));

            // A stored value is preselected only after the query is set, so the row can be found
            // in the new results.
            if (field.ValueId.HasValue)
            {
                viewModel.SelectRow(field.ValueId.Value);
            }
        }

        /// <summary>
        /// Selects the employee from the given dedicated search collection.
        /// </summary>
        /// <param name="field">The data type entity value.</param>
        /// <param name="employees">Employees returned from the search.</param>
        private void SelectEmployee(IDataTypeEntityValue field, IEnumerable<Employee> employees)
        {
            // Only the first employee returned is used; an empty result changes nothing.
            Employee selectedEmployee = employees.FirstOrDefault();
            if (selectedEmployee != null)
            {
                Guid employeeId = selectedEmployee.Id;
                // The event is raised only when the id actually changes, so reselecting the
                // current employee raises nothing.
                if (field.ValueId != employeeId)
                {
                    field.ValueId = selectedEmployee.Id;
                    EmployeeSelected(this, EventArgs.Empty);
                }
            }
        }
    }
}
