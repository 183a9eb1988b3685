/*
 * Security settings are read and updated on top of the generic global settings business component.
 * Both Get and GetMostRecent pass their result through ValidateSettings, so an empty store gets a
 * default SecuritySettings record inserted on first read. If that insert reports broken rules,
 * null is returned instead. The custom-function dispatch exposes GetMostRecent and the scheduling
 * or clearing of maintenance mode, which edits the most recent record in place.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using System;
using System.Linq;

namespace LormeNix.Infrastructure.LogonComponent.BusinessLogic
{
    /// <summary>
    /// This class contains logic for setting security settings.
    /// </summary>
    public class SecuritySettingsBC : GlobalSettingsBC<SecuritySettings>
    {
        #region CustomFunctions
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Casts the general enum to this class's CustomFunction so the typed overload below
            // does the parameter checks and dispatch.
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public override BaseEntity Get(Guid id, long? databaseId = default(long?))
        {
            return ValidateSettings((SecuritySettings)base.Get(id, databaseId));
        }

        public override SecuritySettings GetMostRecent()
        {
            return ValidateSettings(base.GetMostRecent());
        }

        public enum CustomFunction
        {
            GetMostRecent,
            ScheduleMaintenanceMode,
            ClearMaintenanceMode
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            object returnValue = null;
            switch (customFunction)
            {
                case CustomFunction.GetMostRecent:
                    ParameterVerifier.VerifyNoParameters(customFunction, parameters);
                    returnValue = GetMostRecent();
                    break;

                case CustomFunction.ScheduleMaintenanceMode:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction>(customFunction, parameters, typeof(DateTime), typeof(string));
                    // The time is verified as a DateTime and unboxed here as a nullable DateTime.
                    ScheduleMaintenanceMode((DateTime?)parameters[0], (string)parameters[1]);
                    break;

                case CustomFunction.ClearMaintenanceMode:
                    ParameterVerifier.VerifyNoParameters(customFunction, parameters);
                    // Clearing reuses the scheduling path with nulls, which blanks both the entry
                    // time and the notification message.
                    ScheduleMaintenanceMode(null, null);
                    break;

                default: break;
            }

            return returnValue;
        }
        #endregion

        #region Private Methods
        private SecuritySettings ValidateSettings(SecuritySettings settings)
        {
            if (settings == null)
            {
                settings = new SecuritySettings();
                // Insert returns broken rules, so any result means the default record was not
                // stored.
                if (Insert(settings).Any())
                {
                    return null;
                }
            }
            return settings;
        }

        private void ScheduleMaintenanceMode(DateTime? kickTime, string message)
        {
            // Goes through the validating GetMostRecent, so a default record may be created before
            // these fields are set.
            SecuritySettings settings = GetMostRecent();
            settings.TimeToEnterMaintenanceMode = kickTime;
            settings.MaintenanceNotification = message;
            Update(settings);
        }
        #endregion
    }
}
