using DevExpress.Data.Filtering;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Dashboard.UI
{
    /// <summary>
    /// Custom function for DateDiffWorkDay
    /// </summary>
    public class DateDiffWorkDayCustomFunction : ICustomFunctionOperatorBrowsable
    {
        private const int _minOperandCount = 3;
        private const int _maxOperandCount = 4;

        /// <summary>Gets the minimum count of operands that are accepted by the function.</summary>
        /// <value>The minimum count of operands that are accepted by the function.</value>
        public int MinOperandCount => _minOperandCount;

        /// <summary>Gets the maximum count of operands that the function can have.</summary>
        /// <value>The maximum count of operands that the function can have.</value>
        public int MaxOperandCount => _maxOperandCount;

        public string Description => Resource.DateDiffWorkDayCustomFunction_Description;

        /// <summary>Gets the category of the custom function.</summary>
        /// <value>The category of the custom function.</value>
        public DevExpress.Data.Filtering.FunctionCategory Category => FunctionCategory.DateTime;

        /// <summary>Determines whether the specified count is a valid means of operands count.</summary>
        public bool IsValidOperandCount(int count)
        {
            return count >= _minOperandCount && count <= _maxOperandCount;
        }

        /// <summary>Determines whether the specified operand type is valid for the specified operand.</summary>
        /// <param name="operandIndex">Index of the operand.</param>
        /// <param name="operandCount">The operand count.</param>
        /// <param name="type">The operand type.</param>
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            // The third operand takes any type because Evaluate reads it as either a Guid or a
            // facility name.
            if ( (operandIndex == 0 || operandIndex == 1) && (type == typeof(DateTime?) || type == typeof(DateTime))) return true;
            if (operandIndex == 2 || operandIndex == 3)
            {
                return true;
            }
            return false;
        }

        /// <summary>Evaluates results using the passed operands.</summary>
        /// <param name="operands">Operands to be processed.</param>
        public object Evaluate(params object[] operands)
        {
            // Values that are not dates become null, and WorkdayDiff then returns 0.
            DateTime? startDate = operands[0] as DateTime?;
            DateTime? endDate = operands[1] as DateTime?;
            
            //facilityId can be passed in as a guid or as a string - determine if it was a guid
            Guid? facilityId = operands[2] as Guid?;
            // A Guid is used as is; only a string goes through the lookup below, and any other
            // type leaves the facility null.
            if (!facilityId.HasValue)
            {
                string facilityName = operands[2] as string;
                if (facilityName != null)
                {
                    QueryFilterToken token;
                    // A name that maps to the CurrentFacility token means the home facility, not a
                    // facility of that name.
                    if (MetadataParser.QueryResourceToTokenMap.TryGetValue(facilityName, out token) && token == QueryFilterToken.HomeFacility)
                    {
                        facilityId = ((Organization)ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetHomeFacility()).Id;
                    }
                    else //resolve the facility using the name
                    {
                        List<Facility> oFacilitysList = new List<Facility>();
                        ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetAllFacilities(LormeNix.Fusion.Model.ApplicationModel.OperatingCompany, oFacilitysList, false);
                        // The first facility whose name matches, ignoring case, is taken; with no
                        // match the facility stays null and the result is 0.
                        facilityId = ((Organization)oFacilitysList.FirstOrDefault(f => String.Equals(((Organization)f).Name, facilityName, StringComparison.InvariantCultureIgnoreCase)))?.Id;
                    }
                }
            }

            //watch out for a workday schedule name being passed in
            Guid? workDayScheduleId = operands.Length >= 4 ? operands[3] as Guid? : null;
            // The optional fourth operand follows the same pattern: Guid first, then name.
            if (!workDayScheduleId.HasValue)
            {
                // With only three operands, or a fourth that is neither Guid nor string, the name
                // is null and the default schedule is used.
                string workDayScheduleName = operands.Length >= 4 ? operands[3] as string : null;
                if (workDayScheduleName != null)
                {
                    // The id from a name lookup is passed on unchecked, even if null.
                    workDayScheduleId = ManagerBCMapper.Instance.GetManagerBC<WorkDayScheduleManagerBC, WorkDaySchedule>().GetWorkDayScheduleIdByName(workDayScheduleName);
                }
                else
                {
                    workDayScheduleId = ManagerBCMapper.Instance.GetManagerBC<WorkDayScheduleManagerBC, WorkDaySchedule>().GetTopWorkDayScheduleId();
                }
            }

            return WorkdayDiff(startDate, endDate, facilityId, workDayScheduleId);
        }  

        /// <summary>Gets the custom function behavior name.</summary>
        /// <value>The custom function behavior name.</value>
        public string Name => "DateDiffWorkDay";

        /// <summary>When implemented in a derived class, returns the type of the result value based on the parameters.</summary>
        public Type ResultType(params Type[] operands)
        {
            return typeof(int);
        }

        private int WorkdayDiff(DateTime? startDate, DateTime? endDate, Guid? facilityId, Guid? workDayScheduleId)
        {
            // Missing dates or facility give 0, not null, because the result type is int; a null
            // schedule is still passed on.
            if (startDate == null || endDate == null || facilityId == null) return 0;

            // Times are dropped before counting, so 5 Jan 23:00 to 6 Jan 01:00 is one day. Monday
            // to the next Monday is 7 days; with 2 off days, the result is 5. End before start
            // gives a negative count.
            return (int)(endDate.Value.Date - startDate.Value.Date).TotalDays
                   - DateResolutionUtilities.Instance.CalculateWorkOffDaysInPeriod(startDate, endDate, facilityId, workDayScheduleId);
        }


    }
}
