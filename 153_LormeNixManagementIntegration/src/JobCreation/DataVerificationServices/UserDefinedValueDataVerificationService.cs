/*
 * Validates user-defined values supplied for job creation, in two styles.
 * VerifyUserDefinedValueData matches every value gathered from a ProjectData against the field
 * definitions refreshed for its facility. It rejects unknown, inactive and formula fields, passes
 * the value itself to CheckUserDefinedValue, and stops at the first failure. CheckUserDefinedValue
 * chooses a selection-list, employee or general check from the field definition. The three
 * Validate methods instead load the values already stored for a project, order transaction or
 * structure, hand each supplied value to the setter, and collect one error per failure instead of
 * stopping. Every path words its errors the same way: fields with a selection list or employee
 * type report ValueId, and all other fields report Value.
 */
using LormeNix.Administration.Resources;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Management.Integration.JobCreation.DataProviders;
using LormeNix.Management.Integration.JobCreation.DataSetters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    public class UserDefinedValueDataVerificationService : IUserDefinedValueDataVerificationService
    {
        private readonly IUserDefinedValueDataProvider _userDefinedValueDataProvider;
        private readonly IApplicationSelectionListItemDataProvider _applicationSelectionListItemProvider;
        private readonly IEmployeeDataProvider _employeeDataProvider;
        private readonly IEmployeeDataVerificationService _employeeDataVerificationService;
        private readonly IUserDefinedValueSetter _userDefinedValueSetter;
        private readonly IUserDefinedValueVerificationHelper _userDefinedValueVerificationHelper;
        private readonly IUserDefinedValueManagerBC _userDefinedValueManagerBC;

        public UserDefinedValueDataVerificationService(IUserDefinedValueDataProvider userDefinedValueDataProvider, IApplicationSelectionListItemDataProvider applicationSelectionListItemProvider, IEmployeeDataProvider employeeDataProvider, IEmployeeDataVerificationService employeeDataVerificationService, IUserDefinedValueSetter userDefinedValueSetter, IUserDefinedValueVerificationHelper userDefinedValueVerificationHelper, IUserDefinedValueManagerBC userDefinedValueManagerBC)
        {
            _userDefinedValueDataProvider = userDefinedValueDataProvider;
            _applicationSelectionListItemProvider = applicationSelectionListItemProvider;
            _employeeDataProvider = employeeDataProvider;
            _employeeDataVerificationService = employeeDataVerificationService;
            _userDefinedValueSetter = userDefinedValueSetter;
            _userDefinedValueVerificationHelper = userDefinedValueVerificationHelper;
            _userDefinedValueManagerBC = userDefinedValueManagerBC;
        }

        public Result VerifyUserDefinedValueData(ProjectData projectData)
        {
            // The field definitions come from the project's facility, so the same field id can be
            // valid in one facility and rejected in another.
            var refreshedUserDefinedFields = _userDefinedValueDataProvider.GetRefreshUserDefinedFields(projectData.Facility.FacilityId);
            var udvLevelToValuesMap = _userDefinedValueDataProvider.GetUserDefinedValues(projectData);

            // If the facility has no fields, any supplied value is an error. When the map holds no
            // values, the loops below have nothing to enumerate, so a null field list is never
            // read there.
            if (refreshedUserDefinedFields == null || !refreshedUserDefinedFields.Any())
            {
                if (udvLevelToValuesMap.Values.Any(v => v.Any()))
                {
                    return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_NoUDFInFacility, projectData.Facility.FacilityName));
                }
            }

            foreach (var udvLevelValues in udvLevelToValuesMap)
            {
                foreach (var udvData in udvLevelValues.Value)
                {
                    // The field must be active for the facility as well as matching the id. An
                    // inactive field therefore gets the same unknown-field error as a missing one.
                    var refreshUDF = refreshedUserDefinedFields.FirstOrDefault(u => u.IsActiveForFacility && u.UserDefinedFieldId == udvData.UDFId);
                    if (refreshUDF?.UserDefinedField == null)
                    {
                        // The level in the message is the map key's enum name, so the caller can
                        // see which level the value came from.
                        return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_UDFId, "CreateJob", Enum.GetName(typeof(UserDefinedFieldLevel), udvLevelValues.Key), udvData.UDFId, udvData.UDFName));
                    }

                    // Formula fields are rejected whatever value is supplied.
                    if (refreshUDF.UserDefinedField.DataType == DataType.Formula)
                    {
                        return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_UDFDataTypeFormula, udvData.Value, refreshUDF.UserDefinedField.FieldName));

                    }

                    if (!CheckUserDefinedValue(refreshUDF.UserDefinedField, udvData, out var doesEmployeeExist))
                    {
                        // An employee that was found but failed IsEmployeeValid gets its own
                        // message. If no employee was found, the code falls through to the general
                        // id message.
                        if (doesEmployeeExist && refreshUDF.UserDefinedField.DataType == DataType.Employee)
                        {
                            return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_UDFValueIdEmployee, udvData.ValueId.ToString(), refreshUDF.UserDefinedField.FieldName));
                        }
                        else
                        {
                            // For selection-list or employee fields the message shows ValueId, or
                            // an empty string when none was given. Other fields show the raw Value
                            // text.
                            var errorMessage = refreshUDF.UserDefinedField.SelectionListCategoryId.HasValue || refreshUDF.UserDefinedField.DataType == DataType.Employee
                                ? string.Format(Resource.CreateJobPrototype_Error_UDFValueId, udvData.ValueId.HasValue ? udvData.ValueId.ToString() : string.Empty, refreshUDF.UserDefinedField.FieldName)
                                : string.Format(Resource.CreateJobPrototype_Error_UDFValue, udvData.Value, refreshUDF.UserDefinedField.FieldName);

                            return ResultHelper.CreateErrorMessage(errorMessage);
                        }
                    }
                }
            }

            return new Result();
        }

        /// <summary>
        /// SelectionListCategoryId is checked first, so a field with a category is treated as a
        /// selection list even if its DataType is Employee. doesEmployeeExist is set to true only
        /// on the employee path, and only when a lookup returned an employee.
        /// </summary>
        public bool CheckUserDefinedValue(UserDefinedField udf, UserDefinedValueData udvData, out bool doesEmployeeExist)
        {
            doesEmployeeExist = false;
            bool isValid = false;

            if (udf.SelectionListCategoryId.HasValue)
            {
                // A selection-list value is valid only if the list is not null, a ValueId is
                // given, and that id matches one of the items. Otherwise isValid stays false.
                var items = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory((Guid)udf.SelectionListCategoryId, false);
                if (items != null)
                {
                    if (udvData.ValueId.HasValue)
                    {
                        isValid = items.Any(a => a.Id == udvData.ValueId);
                    }
                }
            }
            else if (udf.DataType == DataType.Employee)
            {
                Employee employee = null;
                if (udvData.ValueId.HasValue)
                {
                    // With no ValueId, no lookup is made. A null employee is then passed on, and
                    // IsEmployeeValid alone decides the result.
                    employee = _employeeDataProvider.GetRefreshedEmployee((Guid)udvData.ValueId);
                }
                doesEmployeeExist = employee != null;
                isValid = _employeeDataVerificationService.IsEmployeeValid(employee, udf.SelectionLists);
            }
            else
            {
                // For fields that are neither selection lists nor employees, only the text Value
                // is passed to the helper, and ValueId is ignored.
                isValid = _userDefinedValueVerificationHelper.VerifyUserDefinedValue(udf, udvData.Value);
            }
            return isValid;
        }

        /// <summary>
        /// Returns an empty list when no values are supplied or all of them pass. Otherwise the
        /// list holds one error for each failing value, in input order.
        /// </summary>
        public List<Result> ValidateProjectUserDefinedValues(ProjectData projectData)
        {
            List<Result> results = new List<Result>();
            if (projectData.UserDefinedValues != null && projectData.UserDefinedValues.Any())
            {
                // Stored project values are loaded only when there is something to check, which
                // avoids a lookup for an empty input.
                var udValuesInProject = _userDefinedValueManagerBC.GetUserDefinedValuesByOwner(projectData.ProjectId, UserDefinedValueOwnerType.Project);

                foreach (var udvData in projectData.UserDefinedValues)
                {
                    // Values are matched by field id. If two stored values share a field id, the
                    // first is used. Duplicate ids in the input are each checked against that same
                    // stored value.
                    var udv = udValuesInProject.FirstOrDefault(u => u.UserDefinedField.Id == udvData.UDFId);
                    
                    if (udv == null)
                    {
                        // The message carries this method's name and the owner label "Project" so
                        // the failing context can be told apart.
                        results.Add(ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_UDFId, "ValidateProjectUserDefinedValues", "Project", udvData.UDFId, udvData.UDFName)));
                    }
                    else if (!_userDefinedValueSetter.SetUserDefinedValue(udv, udvData))
                    {
                        string errorMessage = udv.UserDefinedField.SelectionListCategoryId.HasValue || udv.UserDefinedField.DataType == DataType.Employee
                                ? string.Format(Resource.CreateJobPrototype_Error_UDFValueId, udvData.ValueId.HasValue ? udvData.ValueId.ToString() : string.Empty, udv.UserDefinedField.FieldName)
                                : string.Format(Resource.CreateJobPrototype_Error_UDFValue, udvData.Value, udv.UserDefinedField.FieldName);
                        
                        results.Add(ResultHelper.CreateErrorMessage(errorMessage));
                    }
                }
            }
            return results;
        }

        public List<Result> ValidateOrderTransactionUserDefinedValues(OrderTransactionData orderTransactionData)
        {
            List<Result> results = new List<Result>();
            if (orderTransactionData.UserDefinedValues != null && orderTransactionData.UserDefinedValues.Any())
            {
                // This method follows the project rules, but the stored values are looked up by
                // TransactionId with the OrderTransaction owner type.
                var udValuesInOT = _userDefinedValueManagerBC.GetUserDefinedValuesByOwner(orderTransactionData.TransactionId, UserDefinedValueOwnerType.OrderTransaction);

                foreach (var udvData in orderTransactionData.UserDefinedValues)
                {
                    var udv = udValuesInOT.FirstOrDefault(u => u.UserDefinedField.Id == udvData.UDFId);

                    if (udv == null)
                    {
                        results.Add(ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_UDFId, "ValidateOrderTransactionUserDefinedValues", "OrderTransaction", udvData.UDFId, udvData.UDFName)));
                    }
                    else if (!_userDefinedValueSetter.SetUserDefinedValue(udv, udvData))
                    {
                        string errorMessage = udv.UserDefinedField.SelectionListCategoryId.HasValue || udv.UserDefinedField.DataType == DataType.Employee
                                ? string.Format(Resource.CreateJobPrototype_Error_UDFValueId, udvData.ValueId.HasValue ? udvData.ValueId.ToString() : string.Empty, udv.UserDefinedField.FieldName)
                                : string.Format(Resource.CreateJobPrototype_Error_UDFValue, udvData.Value, udv.UserDefinedField.FieldName);

                        results.Add(ResultHelper.CreateErrorMessage(errorMessage));
                    }
                }
            }
            
            return results;
        }

        /// <summary>
        /// Each dictionary key is used as the owner id for that structure's stored values.
        /// Structures with no supplied values are skipped without a lookup, and errors from all
        /// structures are gathered into one list.
        /// </summary>
        public List<Result> ValidateStructureUserDefinedValues(Dictionary<long, StructureData> strData)
        {
            List<Result> results = new List<Result>();

            foreach(var sData in strData)
            {
                if(sData.Value.UserDefinedValues != null && sData.Value.UserDefinedValues.Any())
                {
                    var udValuesInStr = _userDefinedValueManagerBC.GetUserDefinedValuesByOwner(sData.Key, UserDefinedValueOwnerType.Structure);

                    foreach (var udvData in sData.Value.UserDefinedValues)
                    {
                        var udv = udValuesInStr.FirstOrDefault(u => u.UserDefinedField.Id == udvData.UDFId);

                        if (udv == null)
                        {
                            // The message carries this method's name and the owner label
                            // "Structure", but not the dictionary key, so it does not say which
                            // structure failed.
                            results.Add(ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_UDFId, "ValidateStructureUserDefinedValues", "Structure", udvData.UDFId, udvData.UDFName)));
                        }
                        else if (!_userDefinedValueSetter.SetUserDefinedValue(udv, udvData))
                        {
                            string errorMessage = udv.UserDefinedField.SelectionListCategoryId.HasValue || udv.UserDefinedField.DataType == DataType.Employee
                                    ? string.Format(Resource.CreateJobPrototype_Error_UDFValueId, udvData.ValueId.HasValue ? udvData.ValueId.ToString() : string.Empty, udv.UserDefinedField.FieldName)
                                    : string.Format(Resource.CreateJobPrototype_Error_UDFValue, udvData.Value, udv.UserDefinedField.FieldName);

                            results.Add(ResultHelper.CreateErrorMessage(errorMessage));
                        }
                    }
                }
            }

            return results;
        }
    }
}
