/*
 * Stores which applications may run against the secondary database for a facility, using four
 * stored procedures on a database built from the injected data context. Select reads the allowed
 * applications into a DualModeSettings. Insert adds one row per application, Delete removes every
 * row for a facility, and IsDualModeConfigured asks whether any facility has such settings. Insert
 * only adds rows and never calls Delete itself.
 */
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// Class that fetches and saves the dual mode settings to the database.
    /// </summary>
    internal sealed class DualModeSettingsDAC
    {
        /// <summary>
        /// The constructor rejects null, so every method can build a database from this without
        /// checking.
        /// </summary>
        private readonly IDataContext _dataContext;
        private readonly string _getSecondaryApplicationsSproc = "[LormeNix].[Get_SecondaryApplications]";
        private readonly string _insertSecondaryApplicationsSproc = "[LormeNix].[Insert_SecondaryApplications]";
        private readonly string _deleteSecondaryApplicationsSproc = "[LormeNix].[Del_SecondaryApplications]";
        private readonly string _checkIsDualModeConfiguredSproc = "[LormeNix].[Check_IsDualModeConfigured]";

        #region Public Members
        public DualModeSettingsDAC(IDataContext dataContext)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
        }

        /// <summary>
        /// Retrieves the settings for the specified facility.
        /// </summary>
        internal DualModeSettings Select(Guid facilityId)
        {
            // Guid.Empty is refused before any database work is done, and Insert and Delete apply
            // the same rule.
            if (facilityId == Guid.Empty)
            {
                throw new ArgumentException("Parameter not valid", "facilityId");
            }

            var secondaryApplications = new List<DualModeApplication>();
            var database = DatabaseFactoryWrapper.CreateDatabase(_dataContext);

            using (var command = DACHelper.CreateCommand(database, _getSecondaryApplicationsSproc, isStoredProc: true))
            {
                DACHelper.AddCommandParameter(command, "@FacilitiesId", DbType.Guid, facilityId);

                using (var reader = new TypedDataReader(database.ExecuteReader(command)))
                {
                    while (reader.Read())
                    {
                        // ApplicationType is stored as a byte and cast straight to the enum. A
                        // value with no matching member still yields an enum value rather than
                        // failing.
                        var application = (DualModeApplication)reader.GetByte("ApplicationType");
                        secondaryApplications.Add(application);
                    }
                }
            }

            // With no rows the result holds an empty set, which means no application may use the
            // secondary database.
            return new DualModeSettings(facilityId, secondaryApplications);
        }

        /// <summary>
        /// Inserts the application can run on secondary database setting for a facility.
        /// </summary>
        internal void Insert(DualModeSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            if (settings.FacilityId == Guid.Empty)
            {
                throw new ArgumentException(message: "Settings facility ID cannot be empty.", paramName: nameof(settings));
            }

            // An empty set makes Insert a no-op: no database is created and nothing is written.
            if (settings.ApplicationsRunningAgainstSecondary.Any())
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(_dataContext);

                // Each application gets its own command and execution, so N applications cost N
                // round trips. Because the source is a HashSet, each application value is sent at
                // most once.
                foreach (var application in settings.ApplicationsRunningAgainstSecondary)
                {
                    using (var command = DACHelper.CreateCommand(database, _insertSecondaryApplicationsSproc, isStoredProc: true))
                    {
                        DACHelper.AddCommandParameter(command, "@FacilitiesId", DbType.Guid, settings.FacilityId);
                        // The enum is passed as DbType.Byte, matching the byte column that Select
                        // reads back.
                        DACHelper.AddCommandParameter(command, "@ApplicationType", DbType.Byte, application);

                        database.ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all applications that are allowed to run against the secondary database for a facility.
        /// </summary>
        internal void Delete(Guid facilityId)
        {
            if (facilityId == Guid.Empty)
            {
                throw new ArgumentException(message: "Parameter not valid", paramName: nameof(facilityId));
            }

            var database = DatabaseFactoryWrapper.CreateDatabase(_dataContext);
            using (var command = DACHelper.CreateCommand(database, _deleteSecondaryApplicationsSproc, isStoredProc: true))
            {
                DACHelper.AddCommandParameter(command, "@FacilitiesId", DbType.Guid, facilityId);
                database.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Checks if dual mode is configured for any facility in the database.
        /// </summary>
        internal bool IsDualModeConfigured()
        {
            var database = DatabaseFactoryWrapper.CreateDatabase(_dataContext);

            using (var command = DACHelper.CreateCommand(database, _checkIsDualModeConfiguredSproc, isStoredProc: true))
            {
                // @Result is added without a value and switched to Output so the procedure can
                // fill it. It is read only after ExecuteNonQuery returns.
                var output = DACHelper.AddCommandParameter(command, "@Result", DbType.Boolean);
                output.Direction = ParameterDirection.Output;

                database.ExecuteNonQuery(command);

                return (bool)output.Value;
            }
        }

        #endregion Public Members
    }
}
