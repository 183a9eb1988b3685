/*
 * Gives ScheduledEvent entities two lookups through a custom-function dispatch. The Enum overload
 * checks the value against this class's CustomFunction type, then the typed overload checks the
 * parameter array. That overload casts this.DAC to ScheduledEventDAC and calls either the lookup
 * by name or the facility employee-id query.
 */
using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using Error = LormeNix.Foundation.Core.ErrorManager;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Class that represents the business logic layer methods for ScheduledEvent entity.
	/// </summary>
	public class ScheduledEventBC : RootEntityBC<ScheduledEvent>
	{
		/// <summary>
		/// Member 0 takes a string argument and member 1 takes a Guid, as checked in the typed
		/// overload.
		/// </summary>
		public enum CustomFunction
        {
			GetScheduledEventByName = 0,
			GetEmployeeIdsForFacility = 1
        }
		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

		public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object methodResult = null;
            switch (customFunction)
            {
				case CustomFunction.GetScheduledEventByName:
					// Expects one argument, the event name as a string, at index 0.
					VerifyParameters<string>(customFunction, parameters);
					methodResult = ((ScheduledEventDAC)(this.DAC)).GetScheduledEventByName((string)parameters[0]);
					break;
				case CustomFunction.GetEmployeeIdsForFacility:
					// Expects one argument, a Guid facility id, at index 0.
					VerifyParameters<Guid>(customFunction, parameters);
					methodResult = ((ScheduledEventDAC)(this.DAC)).GetEmployeeIdsForFacility((Guid)parameters[0]);
					break;
				default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            // Stays null for a value with no case, unless VerifyNotImplementedFunction throws.
            return methodResult;
        }

	}
}
