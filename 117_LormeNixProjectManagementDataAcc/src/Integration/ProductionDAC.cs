using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProjectManagement.BusinessEntities.Integration;
using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;

namespace LormeNix.ProjectManagement.DataAccess.Integration
{
    /// <summary>
    /// Reads the production jobs (groups) that production takes, and writes back their third party
    /// and production references and production status, through stored procedures on the
    /// configured data context, as the group activities DAC does.
    /// </summary>
    public class ProductionDAC : ISupportsDataContext
    {
        #region Constants
        private const string GetAvailableProductionJobsSql = "[LormeNix].[Get_AvailableProductionJobs]";
        private const string GetProductionJobDetailsSql = "[LormeNix].[Get_ProductionJobDetails]";
        private const string GetProductionJobActualsSql = "[LormeNix].[Get_ProductionJobActuals]";
        private const string InsertThirdPartyReferenceSql = "[LormeNix].[Insert_ThirdPartyReference]";
        private const string GetThirdPartyReferenceSql = "[LormeNix].[Get_ThirdPartyReference]";
        private const string InsertProductionReferencesSql = "[LormeNix].[Insert_ProductionReferences]";
        private const string UpdateProductionStatusSql = "[LormeNix].[Update_ProductionStatus]";
        #endregion

        private IDataContext _context = DataContextBuilder.DefaultContext;

        public ProductionDAC(IDataContext dataContext)
        {
            DataContext = dataContext;
        }

        public IDataContext DataContext
        {
            get { return _context; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("DataContext");
                }

                _context = value;
            }
        }

        public virtual void Initialize()
        {
        }

        public IEnumerable<JobData> GetAvailableProductionJobs(string reference, GroupType groupType, bool includeAllGroups)
        {
            var jobs = new List<JobData>();
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetAvailableProductionJobsSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Reference", DbType.String, reference);
                    DACHelper.AddCommandParameter(dbCommand, "@GroupType", DbType.Byte, (byte)groupType);
                    DACHelper.AddCommandParameter(dbCommand, "@IncludeAllGroups", DbType.Boolean, includeAllGroups);
                    using (var dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            jobs.Add(new JobData
                            {
                                Id = dataReader.GetInt64("Id"),
                                Reference = dataReader.GetString("Reference"),
                                ParentId = dataReader.GetInt64("ParentId"),
                                ParentReference = dataReader.GetString("ParentReference"),
                                ParentName = dataReader.GetString("ParentName")
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }

            return jobs;
        }

        public JobContainer GetProductionJobDetails(GroupType groupType, IEnumerable<long> groupIds, bool includeAllItems, bool includePieces, bool includeCalendars, ExportDataType exportType)
        {
            return GetJobContainer(GetProductionJobDetailsSql, groupType, groupIds, exportType, dbCommand =>
            {
                DACHelper.AddCommandParameter(dbCommand, "@IncludeAllItems", DbType.Boolean, includeAllItems);
                DACHelper.AddCommandParameter(dbCommand, "@IncludePieces", DbType.Boolean, includePieces);
                DACHelper.AddCommandParameter(dbCommand, "@IncludeCalendars", DbType.Boolean, includeCalendars);
                DACHelper.AddCommandParameter(dbCommand, "@ExportDataType", DbType.Byte, (byte)exportType);
            });
        }

        public JobContainer GetProductionJobActuals(GroupType groupType, IEnumerable<long> groupIds)
        {
            return GetJobContainer(GetProductionJobActualsSql, groupType, groupIds, default(ExportDataType), dbCommand => { });
        }

        public bool InsertThirdPartyReference(long structureDbId, string reference)
        {
            ExecuteNonQuery(InsertThirdPartyReferenceSql, dbCommand =>
            {
                DACHelper.AddCommandParameter(dbCommand, "@Structures_ID", DbType.Int64, structureDbId);
                DACHelper.AddCommandParameter(dbCommand, "@ThirdPartyReference", DbType.String, reference);
            });
            return true;
        }

        public string GetThirdPartyReference(long structureDbId)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetThirdPartyReferenceSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Structures_ID", DbType.Int64, structureDbId);
                    object value = DACHelper.ExecuteScalar(DataContext, db, dbCommand);
                    return value == null || value == DBNull.Value ? null : (string)value;
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        /// <summary>
        /// Each group's production reference goes in one row of the table-valued parameter, with the
        /// production project's reference and id beside them.
        /// </summary>
        public bool InsertProductionReferences(Dictionary<long, string> productionReferences, string productionProjectReference, long? productionProjectId)
        {
            ExecuteNonQuery(InsertProductionReferencesSql, dbCommand =>
            {
                var table = new DataTable();
                table.Columns.Add("ID", typeof(long));
                table.Columns.Add("Reference", typeof(string));
                foreach (var reference in productionReferences)
                {
                    table.Rows.Add(reference.Key, reference.Value);
                }

                dbCommand.Parameters.Add(new SqlParameter("@tvpProductionReferences", table) { SqlDbType = SqlDbType.Structured });
                DACHelper.AddCommandParameter(dbCommand, "@ProductionProjectReference", DbType.String, productionProjectReference);
                DACHelper.AddCommandParameter(dbCommand, "@ProductionProjectId", DbType.Int64, productionProjectId);
            });
            return true;
        }

        public bool SetProductionStatus(IEnumerable<long> groupIds, ProductionStatus productionStatus)
        {
            ExecuteNonQuery(UpdateProductionStatusSql, dbCommand =>
            {
                dbCommand.Parameters.Add(new SqlParameter("@tvpGroupIds", DACHelper.CreateDataTableForIdList(groupIds, "ID")) { SqlDbType = SqlDbType.Structured });
                DACHelper.AddCommandParameter(dbCommand, "@ProductionStatus", DbType.Byte, (byte)productionStatus);
            });
            return true;
        }

        private void ExecuteNonQuery(string storedProcedure, Action<DbCommand> fillParameters)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, storedProcedure, true))
                {
                    fillParameters(dbCommand);
                    DACHelper.ExecuteNonQuery(DataContext, db, dbCommand);
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        /// <summary>
        /// One group a row: the group and its parent (the structure or project) with the job's
        /// number, status, category, customer and references.
        /// </summary>
        private JobContainer GetJobContainer(string storedProcedure, GroupType groupType, IEnumerable<long> groupIds, ExportDataType exportType, Action<DbCommand> fillParameters)
        {
            var container = new JobContainer(groupType);
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, storedProcedure, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@GroupType", DbType.Byte, (byte)groupType);
                    dbCommand.Parameters.Add(new SqlParameter("@tvpGroupIds", DACHelper.CreateDataTableForIdList(groupIds, "ID")) { SqlDbType = SqlDbType.Structured });
                    fillParameters(dbCommand);
                    using (var dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            container.AddGroup(new GroupData
                            {
                                Id = dataReader.GetInt64("Id"),
                                Reference = dataReader.GetString("Reference"),
                                ParentId = dataReader.GetInt64("ParentId"),
                                ParentReference = dataReader.GetString("ParentReference"),
                                ParentName = dataReader.GetString("ParentName"),
                                Type = groupType,
                                ExportDataType = exportType,
                                JobNumber = dataReader.GetString("JobNumber"),
                                JobStatus = dataReader.GetString("JobStatus"),
                                JobCategory = dataReader.GetString("JobCategory"),
                                CustomerName = dataReader.GetString("CustomerName"),
                                ThirdPartyReference = dataReader.GetString("ThirdPartyReference"),
                                FacilityId = dataReader.GetGuid("FacilityId")
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }

            return container;
        }
    }
}
