/*
 * Makes sure a system settings record exists whenever one is read, and ties its default unit
 * scheme to the system unit scheme. Get and GetMostRecent pass their result through
 * ValidateSettings. When nothing is found, that method creates settings, fills in the scheme name
 * and inserts them, returning null if the insert reports broken rules. Converting a stored global
 * setting also fills in the scheme name. After an insert or update with no broken rules, the saved
 * scheme name is written back through UnitSchemeManagerBC. The custom-function entry point
 * dispatches GetMostRecent, which takes no parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    public class SystemSettingsBC : GlobalSettingsBC<SystemSettings>
    {
        #region Constants

        private const int LightBlueColor = 11393254;
        private const int TransparentValueDefault = 50;

        public enum CustomFunction
        {
            GetMostRecent,
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Casts straight to this class's enum, then the overload verifies the enum type.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public override BaseEntity Get(Guid id, long? databaseId)
        {
            return ValidateSettings((SystemSettings)base.Get(id, databaseId));
        }

        #endregion

        #region Virtual Methods

        public override SystemSettings GetMostRecent()
        {
            return ValidateSettings(base.GetMostRecent());
        }

        protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
        {
            // The base results are copied into a list so they can be counted. The unit scheme is
            // saved only when the base step reports no broken rules.
            List<BrokenRule> brokenRules = new List<BrokenRule>(base.AfterDatabaseInsert(entity));

            if (brokenRules.Count == 0)
            {
                this.SaveDefaultUnitSettings(entity);
            }
            return brokenRules;

        }

        protected override IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity entity)
        {
            // The same rule as after insert: the unit scheme is written only after an update with
            // no broken rules.
            List<BrokenRule> brokenRules = new List<BrokenRule>(base.AfterDatabaseUpdate(entity));

            if (brokenRules.Count == 0)
            {
                this.SaveDefaultUnitSettings(entity);
            }
            return brokenRules;
        }

        protected override SystemSettings ConvertFromGlobalSetting(GlobalSetting setting)
        {
            SystemSettings settings = base.ConvertFromGlobalSetting(setting);
            // The default scheme name is then set from the current system unit scheme.
            this.GetDefaultUnitSettings(settings);
            return settings;
        }
        #endregion

        #region Custom Function Methods

        public object ExecuteCustomFunction(SystemSettingsBC.CustomFunction customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<SystemSettingsBC.CustomFunction>(customFunction);
            object obj = null;
            // Any other value leaves obj null, so the method returns null.
            if (customFunction == SystemSettingsBC.CustomFunction.GetMostRecent)
            {
                ParameterVerifier.VerifyNoParameters<SystemSettingsBC.CustomFunction>(customFunction, parameters);
                obj = this.GetMostRecent();
            }
            return obj;
        }

        #endregion

        #region Private Methods

        private SystemSettings ValidateSettings(SystemSettings settings)
        {
            if (settings == null)
            {
                settings = new SystemSettings();
                this.GetDefaultUnitSettings(settings);
                // Insert returns broken rules, and any rule at all makes this method return null
                // instead of the new object.
                if (this.Insert(settings).Any())
                    return null;
            }
            return settings;
        }

        private void GetDefaultUnitSettings(SystemSettings settings)
        {
            UnitScheme systemScheme = UnitSchemeManagerBC.GetSystemUnitScheme(this.DataContext);
            // A missing system scheme, or one with no name, gives an empty string instead of null.
            settings.DefaultUnitScheme = systemScheme?.Name ?? string.Empty;
        }

        private void SaveDefaultUnitSettings(BaseEntity entity)
        {
            // A null entity casts to null and is skipped. The scheme name is passed on as it is,
            // even when empty.
            SystemSettings settings = (SystemSettings)entity;
            if (settings != null)
            {
                UnitSchemeManagerBC.SetSystemUnitScheme(this.DataContext, settings.DefaultUnitScheme);
            }
        }

        #endregion
    }
}
