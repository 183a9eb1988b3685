/*
 * Validates incoming data for one user-defined value and stores it. There are three branches:
 * fields with a selection list category are checked against that category's active items, Employee
 * fields against a freshly loaded employee, and every other type through the verification helper.
 * Each branch assigns the value only when its check passes. The value is persisted through
 * UpdateUserDefinedValue, with an optional history record, only after a successful check. On null
 * input or a failed check it returns false and leaves the value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Management.Integration.JobCreation.DataProviders;
using LormeNix.Management.Integration.JobCreation.DataVerificationServices;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Management.Integration.JobCreation.DataSetters
{    
    public class UserDefinedValueSetter : IUserDefinedValueSetter
    {
        #region Private Fields

        private readonly IApplicationSelectionListItemDataProvider _applicationSelectionListItemProvider;
        private readonly IEmployeeDataProvider _employeeDataProvider;
        private readonly IEmployeeDataVerificationService _employeeDataVerificationService;
        private readonly IUserDefinedValueVerificationHelper _userDefinedValueVerificationHelper;
        private readonly IUserDefinedValueManagerBC _userDefinedValueManagerBC;

        #endregion

        #region Construction

        public UserDefinedValueSetter(
            IApplicationSelectionListItemDataProvider applicationSelectionListItemProvider,
            IEmployeeDataProvider employeeDataProvider,
            IEmployeeDataVerificationService employeeDataVerificationService,
            IUserDefinedValueVerificationHelper userDefinedValueVerificationHelper,
            IUserDefinedValueManagerBC userDefinedValueManagerBC)
        {
            _userDefinedValueManagerBC = userDefinedValueManagerBC;
            _applicationSelectionListItemProvider = applicationSelectionListItemProvider;
            _employeeDataProvider = employeeDataProvider;
            _employeeDataVerificationService = employeeDataVerificationService;
            _userDefinedValueVerificationHelper = userDefinedValueVerificationHelper;
        }

        #endregion

        public bool SetUserDefinedValue(UserDefinedValue udv, UserDefinedValueData udvData)
        {
            // Delegates with a null history record.
            return SetUserDefinedValue(udv, udvData, null);
        }

        public bool SetUserDefinedValue(UserDefinedValue udv, UserDefinedValueData udvData, HistoryRecord historyRecord)
        {
            bool isSuccess = false;
            // This guard comes before any access to udv.UserDefinedField; the field itself is
            // assumed to be non-null.
            if (udv == null || udvData == null)
                return false;

            // A selection list category takes precedence over DataType, so a field with a category
            // is handled here whatever its data type.
            if (udv.UserDefinedField.SelectionListCategoryId.HasValue)
            {
                ApplicationSelectionListItem applicationSelectionListItem = null;
                // Passes forceRefresh false so the cached list is used unless stale, in contrast
                // to the provider's default of true.
                IEnumerable<ApplicationSelectionListItem> applicationSelectionListItems = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(udv.UserDefinedField.SelectionListCategoryId.Value, false);

                if (applicationSelectionListItems != null)
                {
                    if (udvData.ValueId.HasValue)
                    {
                        applicationSelectionListItem = applicationSelectionListItems.FirstOrDefault(appSelectionListItem => appSelectionListItem.Id == udvData.ValueId);
                    }
                }
                // Fails when the list is null, ValueId is missing, or no active item has that id;
                // for example, a ValueId pointing at an item missing from the active list gives
                // false.
                isSuccess = applicationSelectionListItem != null;
                if (isSuccess)
                {
                    udv.ValueId = applicationSelectionListItem.Id;
                }
            }
            else if (udv.UserDefinedField.DataType == LormeNix.Common.BusinessEntities.DataType.Employee)
            {
                Employee employeeToValidate = null;
                // Without a ValueId, a null employee is passed to IsEmployeeValid, which decides
                // whether that is acceptable.
                if (udvData.ValueId.HasValue)
                {
                    // Uses the refreshed employee so validity is judged on current data rather
                    // than a cached entry.
                    employeeToValidate = _employeeDataProvider.GetRefreshedEmployee(udvData.ValueId.Value);
                }
                isSuccess = _employeeDataVerificationService.IsEmployeeValid(employeeToValidate, udv.UserDefinedField.SelectionLists);

                if (isSuccess)
                {
                    // ValueId is copied from udvData, so if validation accepted a missing employee
                    // this stores a null ValueId.
                    udv.ValueId = udvData.ValueId;
                }

            }
            else
            {
                // Other types are checked against the field's data type and range bounds before
                // any assignment.
                isSuccess = _userDefinedValueVerificationHelper.VerifyUserDefinedValue(udv.UserDefinedField, udvData.Value);
                if (isSuccess)
                {
                    if (udv.UserDefinedField.DataType == LormeNix.Common.BusinessEntities.DataType.Date)
                    {
                        DateTime dtValue;
                        // Dates arrive in invariant yyyy-MM-dd form and are stored in the current
                        // culture's short date pattern "d".
                        if (DateTime.TryParseExact(udvData.Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtValue))
                        {
                            udv.FieldValue = dtValue.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            // A value that passed verification but is not yyyy-MM-dd can only be
                            // blank (a blank Date value passes when the field has no bounds), so
                            // the raw blank string is stored.
                            udv.FieldValue = udvData.Value;
                        }
                    }
                    else
                    {
                        udv.FieldValue = udvData.Value;
                    }
                }
            }

            if (isSuccess)
            {
                // Persistence happens only after the value has been assigned; historyRecord may be
                // null.
                _userDefinedValueManagerBC.UpdateUserDefinedValue(udv, historyRecord);
            }

            return isSuccess;
        }
    }
}
