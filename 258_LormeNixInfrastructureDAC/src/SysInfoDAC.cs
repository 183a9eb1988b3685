/*
 * Reads and writes the database's system information through three stored procedures, building a
 * new Database from the injected IDataContext on every call. GetSysInfo maps the first result row
 * into a SysInfo, UpdateSysInfo sends two values, and IsDatasetCompatible returns a boolean output
 * parameter. The context is the only shared state and never changes after construction, so the
 * methods can be called in any order. Each method hands any exception to ExceptionHelper and then
 * rethrows it.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Globalization;

namespace LormeNix.Infrastructure.DAC
{
    internal sealed class SysInfoDAC
    {
        #region Dependencies

        /// <summary>
        /// Set once in the constructor; each method builds its own Database from it instead of
        /// keeping one.
        /// </summary>
        private readonly IDataContext _context;
        #endregion

        #region Store Procedure Names

        private const string GetDBVersionSproc = "[LormeNix].[Get_DBVersion]";
        private const string GetIsDatasetCompatibleSproc = "[LormeNix].[Get_IsDatasetCompatible]";

        private const string UpdateDBVersionSproc = "[LormeNix].[Update_DBVersion]";
        #endregion

        #region Constructors

        public SysInfoDAC(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            _context = context;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Only the first row is used and any others are ignored; an empty result throws
        /// NotSupportedException, which passes through the catch below like any other failure.
        /// </summary>
        public SysInfo GetSysInfo()
        {
            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
                // The nested usings dispose the reader before the command, even when an exception
                // leaves the method.
                using (DbCommand command = DACHelper.CreateCommand(database, GetDBVersionSproc, isStoredProc: true))
                using (TypedDataReader dataReader = new TypedDataReader(database.ExecuteReader(command)))
                {
                    if (dataReader.Read())
                    {
                        SysInfo sysInfo = new SysInfo();
                        // GetValue turns NULL into null and Convert.ToString turns null into an
                        // empty string, so unlike PrevDBVersion this value is never skipped.
                        sysInfo.DBVersion = new SchemaVersion(Convert.ToString(dataReader.GetValue("DBVersion"), CultureInfo.InvariantCulture));

                        object prevVal = dataReader.GetValue("PrevDBVersion");
                        if (prevVal != null)
                        {
                            sysInfo.PrevDBVersion = new SchemaVersion(Convert.ToString(prevVal, CultureInfo.InvariantCulture));
                        }

                        // GetEnum throws on NULL or on a number that is not a defined member, so
                        // these three enum columns must hold valid values.
                        sysInfo.Region = dataReader.GetEnum<RegionType>("Region");
                        sysInfo.InternalUnits = dataReader.GetEnum<Foundation.Units.InternalUnits>("InternalUnitsType");
                        sysInfo.LormeNixCompany = dataReader.GetString("LormeNixCompany");
                        sysInfo.Dataset = dataReader.GetEnum<DatasetType>("DataInstalled");
                        sysInfo.AreBlobVersionsCurrent = dataReader.GetBoolean("AreBlobVersionsCurrent");
                        sysInfo.LastFullyUpgradedVersion = new SchemaVersion(dataReader.GetString("LastFullyUpgradedVersion"));
                        // GetInt32 turns NULL into 0, and the cast does no range check, so an
                        // undefined mode number passes through.
                        sysInfo.DBMode = (DBMode)dataReader.GetInt32("Mode");
                        // A missing column makes GetOrdinal throw IndexOutOfRangeException, which
                        // is logged. The partly filled SysInfo is still returned, keeping the
                        // values set before the missing column and defaults after it.
                        try
                        {
                            sysInfo.SQLVersionProp = dataReader.GetString("SQLServerProductVersion");
                            sysInfo.SQLProductLevel = dataReader.GetString("SQLServerProductLevel");
                            sysInfo.SQLServerEdition = dataReader.GetString("SQLServerEdition");
                            // Values longer than 25 characters are cut to 25; shorter or NULL
                            // values are kept as they are.
                            string sqlVersion = dataReader.GetString("SQLServerVersion");
                            // For example, a 30-character version string keeps its first 25
                            // characters.
                            sysInfo.SQLVersion = sqlVersion != null && sqlVersion.Length > 25 ? sqlVersion.Substring(0, 25) : sqlVersion;
                            // NULL sizes count as 0. For example, 1500 MB data plus 36 MB log
                            // gives 1536 / 1024 = 1.5, and 1000 plus 0 gives 0.9765625, which
                            // rounds to 0.98.
                            var temp = dataReader.GetDecimal("DataSizeMb") + dataReader.GetDecimal("LogSizeMb");
                            sysInfo.DatabaseSize = (float)Math.Round(temp / 1024, 2);
                            // A NULL time comes back as DateTime.MinValue marked as UTC.
                            sysInfo.LastSyncTimeUtc = dataReader.GetUtcDateTime("LastSyncTimeUtc");
                        }
                        catch (IndexOutOfRangeException ex)
                        {
                            SuiteLogger.Instance.WriteError(ex.ToString());
                        }

                        return sysInfo;
                    }

                    throw new NotSupportedException("Getting system information returned no results");
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                // The bare throw rethrows the same exception with its stack trace after
                // ExceptionHelper has seen it.
                throw;
            }
        }

        public void UpdateSysInfo(SysInfo.Updates updates)
        {
            // The null check sits outside the try, so this ArgumentNullException does not go
            // through ExceptionHelper.
            if (updates == null)
            {
                throw new ArgumentNullException(nameof(updates));
            }

            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase(_context);

                // Stored proc doesn't update based on the null-ness of the parameters, so we always need to pass them
                // in, rather than using a parameter commands generated by Database.CreateCommand(sprocName, ...)
                using (DbCommand command = DACHelper.CreateCommand(database, UpdateDBVersionSproc, isStoredProc: true))
                {
                    DACHelper.AddCommandParameter(command, "@AreBlobVersionsCurrent", DbType.Boolean, updates.AreBlobVersionsCurrent);
                    DACHelper.AddCommandParameter(command, "@LastSyncTimeUtc", DbType.DateTime, updates.LastSyncTimeUtc);

                    database.ExecuteNonQuery(command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        public bool IsDatasetCompatible(SchemaVersion dbVersion, DatasetType dataset)
        {
            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase(_context);

                using (DbCommand command = DACHelper.CreateCommand(database, GetIsDatasetCompatibleSproc, isStoredProc: true))
                {
                    // A null dbVersion fails here with NullReferenceException, which goes through
                    // the catch below.
                    DACHelper.AddCommandParameter(command, "@Version", DbType.String, dbVersion.ToString());
                    DACHelper.AddCommandParameter(command, "@SourceDataset", DbType.Int16, dataset);

                    var compatibleParameter = DACHelper.AddCommandParameter(command, "@Compatible", DbType.Boolean);
                    compatibleParameter.Direction = ParameterDirection.Output;

                    database.ExecuteNonQuery(command);

                    // The output value is read only after ExecuteNonQuery. The unboxing cast
                    // throws InvalidCastException when the value is not a boxed bool.
                    return (bool) database.GetParameterValue(command, "@Compatible");
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }
        #endregion
    }
}
