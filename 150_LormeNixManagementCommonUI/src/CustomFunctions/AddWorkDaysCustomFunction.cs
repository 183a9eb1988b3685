/*
 * Adds an "AddWorkDays" function for DevExpress criteria expressions. It takes a start date, a
 * work-day count, a facility and an optional work-day schedule, and returns the start date shifted
 * by that many work days. Evaluate turns the facility and schedule operands into ids. A facility
 * can be a Guid, the home-facility token or a facility name looked up case-insensitively. A
 * schedule can be a Guid or a name, and without either the top schedule is used. AddWorkDays then
 * asks DateResolutionUtilities for the target day and keeps the start value's time of day.
 */
using DevExpress.Data.Filtering;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Management.Common.UI.CustomFunctions
{
    /// <summary>
    /// Custom function to add work days to a date.
    /// </summary>
    public class AddWorkDaysCustomFunction : ICustomFunctionOperatorBrowsable
    {
        #region Fields
        /// <summary>
        /// Three operands are required (date, day count, facility); a fourth, the work-day
        /// schedule, is optional.
        /// </summary>
        private const int _minOperandCount = 3;
        private const int _maxOperandCount = 4;
        #endregion

        #region Properties

        ///<inheritdoc />
        public int MinOperandCount
        {
            get { return _minOperandCount; }
        }

        ///<inheritdoc />
        public int MaxOperandCount
        {
            get { return _maxOperandCount; }
        }

        ///<inheritdoc />
        public string Description
        {
            get { return Resource.AddWorkDaysCustomFunction_Description; }
        }

        ///<inheritdoc />
        public FunctionCategory Category
        {
            get { return FunctionCategory.DateTime; }
        }
        #endregion

        ///<inheritdoc />
        public bool IsValidOperandCount(int count)
        {
            // For example, 2 or 5 operands are rejected, while 3 or 4 are accepted.
            return count >= _minOperandCount && count <= _maxOperandCount;
        }

        ///<inheritdoc />
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            // Checks operand types when the expression is parsed. Facility and schedule must be
            // typed as string here, although Evaluate also accepts Guid values at run time.
            bool isValid = false;

            // First operand must be a date
            if (operandIndex == 0)
            {
                if (type == typeof(object) || type == typeof(DateTime) || type == typeof(DateTime?))
                    isValid = true;
            }

            // Second operand is the number of work days to add
            else if(operandIndex == 1)
            {
                if (type == typeof(object) || type == typeof(int))
                    isValid = true;
            }

            // Third operand is the facilityId
            else if(operandIndex == 2)
            {
                if (type == typeof(string))
                    isValid = true;
            }

            else if(operandIndex == 3 && operandCount == 4)
            {
                // The schedule operand is accepted only when the call actually has four operands.
                if (type == typeof(string))
                    isValid = true;   
            } 

            // Any index outside 0 to 3 falls through and reports the type as invalid.
            return isValid;
        }

        ///<inheritdoc />
        public object Evaluate(params object[] operands)
        {
            // Convert.ToInt32 turns a null operand into 0, so the count is never null past this
            // point; a non-numeric string throws.
            int? numberOfWorkDays = Convert.ToInt32(operands[1]);
            // A facility operand that is already a Guid is used directly; otherwise the cast gives
            // null and the name path below runs.
            Guid? facilityId = operands[2] as Guid?;
            Guid? workDaySheduleId = operands.Length >= 4 ? operands[3] as Guid? : null;
            if ( !facilityId.HasValue)
            {
                if (operands[2] is string facilityName)
                {
                    // Cuts the name at the FacilityNameValue_Differs marker, dropping the marker
                    // and everything after it, so only the bare facility name is looked up.
                    var suffixStart = facilityName.IndexOf(LormeNix.Common.Resources.Resource.FacilityNameValue_Differs);

                    if (suffixStart != -1)
                    {
                        facilityName = facilityName.Remove(suffixStart);
                    }
                    // If the name maps to the HomeFacility query token, the current home
                    // facility's id is used instead of a name match.
                    if (MetadataParser.QueryResourceToTokenMap.TryGetValue(facilityName, out var resourceToken) &&
                         resourceToken == QueryFilterToken.HomeFacility)
                    {
                        facilityId = ((Organization)ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetHomeFacility()).Id;
                    }
                    else
                    {
                        // Otherwise it loads the operating company's facilities and matches by
                        // name ignoring case. With no match, or when the operand is neither Guid
                        // nor string, facilityId stays null and the result is null.
                        var facilities = new List<Facility>();
                        ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC,Facility>().GetAllFacilities(ApplicationModel.OperatingCompany, facilities, false);
                        facilityId = ((Organization)facilities.FirstOrDefault(f => string.Equals(f.Name, facilityName, StringComparison.InvariantCultureIgnoreCase)))?.Id;
                    }
                }
            }

            // The schedule is looked up by name when a fourth string operand exists, and otherwise
            // the top schedule id is taken.
            if (!workDaySheduleId.HasValue)
            {
                if (operands.Length >= 4 && operands[3] is string workDayScheduleName)
                {
                    workDaySheduleId = ManagerBCMapper.Instance
                        .GetManagerBC<WorkDayScheduleManagerBC, LormeNix.Common.BusinessEntities.SystemConfiguration.WorkDaySchedule>()
                        .GetWorkDayScheduleIdByName(workDayScheduleName);
                }
                else
                {
                    workDaySheduleId = ManagerBCMapper.Instance
                        .GetManagerBC<WorkDayScheduleManagerBC, LormeNix.Common.BusinessEntities.SystemConfiguration.WorkDaySchedule>()
                        .GetTopWorkDayScheduleId();
                }
            }

            // A start operand that is not a DateTime becomes null through the as-cast, which makes
            // the result null.
            return this.AddWorkDays(operands[0] as DateTime?, numberOfWorkDays, facilityId, workDaySheduleId.Value);
        }

        ///<inheritdoc />
        public string Name
        {
            get { return "AddWorkDays"; }
        }

        ///<inheritdoc />
        public Type ResultType(params Type[] operands)
        {
            return typeof(DateTime);
        }

        private DateTime? AddWorkDays(DateTime? startDate, int? numberOfWorkDays, Guid? facilityId, Guid workDayScheduleId)
        {
            // Any missing start date, count or facility gives null rather than an exception.
            if (!startDate.HasValue || !numberOfWorkDays.HasValue || !facilityId.HasValue)
                return null;

            // GetNextWorkDay works on the midnight date, and subtracting the midnight start gives
            // a whole-day span. If the start is at 14:30 and the work day found is three days
            // later, the span is 3.0 and the result is three days later at 14:30.
            var nextWorkDayTimeSpan = DateResolutionUtilities.Instance.GetNextWorkDay(startDate.Value.Date, numberOfWorkDays.Value, facilityId, workDayScheduleId) - startDate.Value.Date;
            // The cast truncates, so any fraction in the span is dropped.
            int difference = (int) nextWorkDayTimeSpan.TotalDays;
            return startDate.Value.AddDays(difference);
        }
    }
}
