/*
 * Sets the units of a named production calendar on a group through the production API. On failure
 * it copies the API's error messages into the reply's Errors array.
 */
namespace LormeNix.Management.ProductionIntegration {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client;

    public class SetProductionJobCalendarUnitsHandler : BaseMessageHandler<SetProductionJobCalendarUnitsTask,
                                                                           SetProductionJobCalendarUnitsResult> {
        protected override SetProductionJobCalendarUnitsResult ProcessMessage(SetProductionJobCalendarUnitsTask task) {
            SetProductionJobCalendarUnitsResult result = new SetProductionJobCalendarUnitsResult();

            var api = ManagementAPIFactory.Create<IManagementProductionAPI>();

            IEnumerable<string> errors;

            // The errors come back through an out parameter and are read only when the call
            // returns false.
            result.Result = api.SetProductionJobCalendarUnits(task.GroupType, task.GroupId, task.ProductionCalendarName,
                                                               task.CalendarUnits, out errors);

            if (!result.Result) {
                // Count sizes the array, then the loop walks the sequence again to fill it. For
                // example, three errors give a three slot array filled at indexes 0, 1 and 2.
                result.Errors = new string[errors.Count()];

                int index = 0;

                foreach (string error in errors) {
                    result.Errors[index++] = error;
                }
            }

            return result;
        }
    }
}
