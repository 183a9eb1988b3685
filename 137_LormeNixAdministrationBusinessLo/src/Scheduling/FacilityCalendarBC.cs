/*
 * Business component for facility calendars: it routes five named operations to the
 * FacilityCalendarDAC and creates new calendars with defaults. The overriding
 * ExecuteCustomFunction checks that the enum value belongs to this component's CustomFunction,
 * then hands off to a typed overload. The typed overload checks a single parameter and calls a
 * private wrapper. Each wrapper only casts the inherited DAC and forwards its argument, so the
 * operations' logic sits in the DAC.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.DataAccess.Scheduling;
using System;
using LormeNix.Foundation.Validation;
using System.Collections.Generic;
using LormeNix.Infrastructure.BC;
using LormeNix.Common.DataAccess;

namespace LormeNix.Administration.BusinessLogic.Scheduling
{
    public class FacilityCalendarBC : RootEntityBC<FacilityCalendar>
    {
        #region Custom Function
        /// <summary>
        /// The explicit values keep each member's number fixed even if members are reordered.
        /// </summary>
        public enum CustomFunction : int
        {
            GetFacilityCalendarsIdSyncWSWithPG = 0,
            CheckFacilityCalendarInUse = 1,
            PopulateProductionCalendarMappings = 2,
            PopulateWorkStationAutoAssignmentConditions = 3,
            SaveWorkStationAutoAssignmentConditions = 4,
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)(customFunction), parameters);
        }

        /// <summary>
        /// This overload is public, so a caller holding this CustomFunction type skips the
        /// enum-type check done by the override. Each case checks one parameter of the expected
        /// type before casting parameters[0]. The two Populate cases fill the passed entity in
        /// place and leave the result null; the other cases return the DAC's answer.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            switch (customFunction)
            {
                case CustomFunction.GetFacilityCalendarsIdSyncWSWithPG:
                    VerifyParameters<Guid>(customFunction, parameters);
                    // A Guid? with no value boxes to null, so the caller receives null rather than
                    // an empty Guid.
                    result = GetFacilityCalendarsIdSyncWSWithPG((Guid)(parameters[0]));
                    break;
                case CustomFunction.CheckFacilityCalendarInUse:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = CheckFacilityCalendarInUse((Guid)(parameters[0]));
                    break;
                case CustomFunction.PopulateProductionCalendarMappings:
                    VerifyParameters<FacilityCalendar>(customFunction, parameters);
                    PopulateProductionCalendarMappings((FacilityCalendar)parameters[0]);
                    break;
                case CustomFunction.PopulateWorkStationAutoAssignmentConditions:
                    VerifyParameters<FacilityCalendar>(customFunction, parameters);
                    PopulateWorkStationAutoAssignmentConditions((FacilityCalendar)parameters[0]);
                    break;
                case CustomFunction.SaveWorkStationAutoAssignmentConditions:
                    VerifyParameters<FacilityCalendar>(customFunction, parameters);
                    result = SaveWorkStationAutoAssignmentConditions((FacilityCalendar)parameters[0]);
                    break;
                default:
                    // Reached only for a value of the right enum type that has no case here.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }
        #endregion

        #region Private constants
        private const byte DefaultAttributeCountForViews = 1;
        #endregion

        #region Public Static Methods

        public static FacilityCalendar CreateNewFacilityCalendar()
        {
            FacilityCalendar newFacilityCalendar = new FacilityCalendar { IsActive = true };
            SetDefaultValueForAttributeCounts(newFacilityCalendar);

            return newFacilityCalendar;
        }

        #endregion

        #region Private Methods

        private static void SetDefaultValueForAttributeCounts(FacilityCalendar newFacilityCalendar)
        {
            // Sets the week, two-week and month view attribute counts to 1 in a single chained
            // assignment.
            newFacilityCalendar.WeekViewAttributeCount = newFacilityCalendar.TwoWeekViewAttributeCount = newFacilityCalendar.MonthViewAttributeCount = DefaultAttributeCountForViews;
        }
        #endregion

        private Guid? GetFacilityCalendarsIdSyncWSWithPG(Guid facilitiesId)
        {
            // Each wrapper casts DAC on every call, and the cast throws InvalidCastException if a
            // DAC of another type is assigned.
            return ((FacilityCalendarDAC)DAC).GetFacilityCalendarsIdSyncWSWithPG(facilitiesId);
        }

        private List<BrokenRule> CheckFacilityCalendarInUse(Guid facilityConfigureCalendarId)
        {
            // The in-use answer comes back as a list of broken rules rather than as a bool.
            return ((FacilityCalendarDAC)DAC).CheckFacilityCalendarInUse(facilityConfigureCalendarId);
        }

        private void PopulateProductionCalendarMappings(FacilityCalendar entity)
        {
            ((FacilityCalendarDAC)DAC).PopulateProductionCalendarMappings(entity);
        }

        private void PopulateWorkStationAutoAssignmentConditions(FacilityCalendar entity)
        {
            ((FacilityCalendarDAC)DAC).PopulateWorkStationAutoAssignmentConditions(entity);
        }

        private List<BrokenRule> SaveWorkStationAutoAssignmentConditions(FacilityCalendar entity)
        {
            return ((FacilityCalendarDAC)DAC).SaveWorkStationAutoAssignmentConditions(entity);
        }
    }
}
