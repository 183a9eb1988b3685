using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Project data access through stored procedures, in the site DAC's form: projects are looked
    /// up, updated and deleted by their Int64 database key, and the Guid is only sent on insert.
    /// </summary>
    public sealed class ProjectDAC : RootEntitySPDAC<Project>
    {
        #region Private members
        private const string SelectSql = "[LormeNix].[Get_Project]";
        private const string SelectAllSql = "[LormeNix].[Get_Projects]";
        private const string InsertSql = "[LormeNix].[Insert_Projects]";
        private const string UpdateSql = "[LormeNix].[Update_Projects]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Projects]";
        private const string GetIdsByFacilityIdSql = "[LormeNix].[Get_ProjectsIdByFacilitiesId]";
        private const string GetEntityChildsThatCanBeLockedStoredProcedure = "[LormeNix].[Get_EntityChildIdsThatCanBeLocked]";
        private const string UpdateProjectSortAndViewOptionsSql = "[LormeNix].[Update_ProjectSortAndViewOptions]";
        private const string GetCategoryIdByProjectDbIdSql = "[LormeNix].[Get_CategoriesIdByProjects_Id]";
        private const string GetProjectIdByProjectDbIdSql = "[LormeNix].[Get_ProjectsIdByProjects_Id]";
        private const string GetFacilityIdByProjectDbIdSql = "[LormeNix].[Get_FacilitiesIdByProjects_Id]";
        private const string GetTransactionSummaryGridSql = "[LormeNix].[Get_TransactionSummaryByProjects_Id]";
        private const string ChildIdColumn = "ChildId";
        #endregion

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        protected override Project CreateEntity(TypedDataReader dataReader)
        {
            return new Project(dataReader.GetGuid("ProjectsID"), dataReader.GetInt64(GetIdColumnName()), dataReader.GetString("Reference"),
                               dataReader.GetString("ProjectName"), dataReader.GetString("SiteName"), dataReader.GetNullableInt64("Sites_ID"),
                               dataReader.GetString("Note"), dataReader.GetGuid("CategoriesID"), dataReader.GetGuid("FacilitiesID"),
                               dataReader.GetBoolean("IsActive"), dataReader.GetDateTime("CreatedDate"), dataReader.GetNullableDateTime("LastUpdated"),
                               dataReader.GetString("RootPath"), dataReader.GetString("AttachmentPath"),
                               (SortType)dataReader.GetByte("ProjectTreeSortType"), dataReader.GetBoolean("ShowReportGroupsInProjectTree"),
                               dataReader.GetNullableInt64("LinkedProjects_ID"), dataReader.GetNullableGuid("BuildersID"),
                               dataReader.GetTimeStamp("RecordVersion"));
        }

        protected override string GetIdColumnName()
        {
            return "Projects_ID";
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            return SelectAllSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return String.Empty;
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Int64 databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Projects_ID", DbType.Int64, databaseId);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, System.Type parentType, Guid parentId)
        {
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Project entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ProjectsID", DbType.Guid, entity.Id);
            FillValues(dbCommand, entity);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Project entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Projects_ID", DbType.Int64, entity.DatabaseId.Value);
            FillValues(dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Int64 databaseId, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Projects_ID", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            var entities = new List<Project>();
            while (dataReader.Read())
            {
                entities.Add(CreateEntity(dataReader));
            }

            return entities.ToArray();
        }

        /// <summary>
        /// The Guid and database key of each project of the facility.
        /// </summary>
        internal KeyValuePair<Guid, long>[] GetIdsByFacilityId(Guid facilityId)
        {
            var result = new List<KeyValuePair<Guid, long>>();
            Read(GetIdsByFacilityIdSql, dbCommand => dbCommand.AddCommandParameter("@FacilitiesID", DbType.Guid, facilityId), dataReader =>
            {
                while (dataReader.Read())
                {
                    result.Add(new KeyValuePair<Guid, long>(dataReader.GetGuid("ProjectsID"), dataReader.GetInt64(GetIdColumnName())));
                }
            });
            return result.ToArray();
        }

        internal Guid[] GetChildIdsThatCanBeLocked(long projectDbId)
        {
            var result = new List<Guid>();
            Read(GetEntityChildsThatCanBeLockedStoredProcedure, dbCommand =>
            {
                dbCommand.AddCommandParameter("@Entity_Id", DbType.Int64, projectDbId);
                dbCommand.AddCommandParameter("@EntityType", DbType.String, typeof(Project).Name);
            }, dataReader =>
            {
                while (dataReader.Read())
                {
                    AppendIdFromDataReader(result, dataReader, ChildIdColumn);
                }
            });
            return result.ToArray();
        }

        internal bool SaveProjectSortAndViewOptions(Project project)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateProjectSortAndViewOptionsSql, true, CommandTimeout.Default))
                {
                    dbCommand.AddCommandParameter("@Projects_ID", DbType.Int64, project.DatabaseId.Value);
                    dbCommand.AddCommandParameter("@ProjectTreeSortType", DbType.Byte, (byte)project.ProjectTreeSortType);
                    dbCommand.AddCommandParameter("@ShowReportGroupsInProjectTree", DbType.Boolean, project.ShowReportGroupsInProjectTree);
                    return DACHelper.ExecuteNonQuery(DataContext, db, dbCommand) > 0;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        internal Guid GetProjectCategoryId(long projectDbId)
        {
            return GetGuidByProjectDbId(GetCategoryIdByProjectDbIdSql, projectDbId) ?? Guid.Empty;
        }

        internal Guid GetProjectId(long projectDbId)
        {
            return GetGuidByProjectDbId(GetProjectIdByProjectDbIdSql, projectDbId) ?? Guid.Empty;
        }

        internal Guid GetOwnerFacilityId(long? projectDbId)
        {
            return projectDbId.HasValue ? GetGuidByProjectDbId(GetFacilityIdByProjectDbIdSql, projectDbId.Value) ?? Guid.Empty : Guid.Empty;
        }

        /// <summary>
        /// One row a transaction of the project, as the organization sees it.
        /// </summary>
        internal DataTable GetTransactionSummaryGrid(long projectDbId, Guid organizationId)
        {
            var table = new DataTable();
            Read(GetTransactionSummaryGridSql, dbCommand =>
            {
                dbCommand.AddCommandParameter("@Projects_ID", DbType.Int64, projectDbId);
                dbCommand.AddCommandParameter("@OrganizationsID", DbType.Guid, organizationId);
            }, dataReader => table.Load(dataReader));
            return table;
        }

        private Guid? GetGuidByProjectDbId(string storedProcedure, long projectDbId)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, storedProcedure, true, CommandTimeout.Default))
                {
                    dbCommand.AddCommandParameter("@Projects_ID", DbType.Int64, projectDbId);
                    object value = ExecuteScalar(db, dbCommand);
                    return value == null || value == DBNull.Value ? (Guid?)null : (Guid)value;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        private void Read(string storedProcedure, Action<DbCommand> fillParameters, Action<TypedDataReader> read)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, storedProcedure, true, CommandTimeout.Default))
                {
                    fillParameters(dbCommand);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        read(dataReader);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        private static void FillValues(DbCommand dbCommand, Project entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Reference", DbType.String, entity.Reference);
            DACHelper.AddCommandParameter(dbCommand, "@ProjectName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@Sites_ID", DbType.Int64, entity.SiteDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String, entity.Note);
            DACHelper.AddCommandParameter(dbCommand, "@CategoriesID", DbType.Guid, entity.CategoryId);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
            DACHelper.AddCommandParameter(dbCommand, "@AttachmentPath", DbType.String, entity.AttachmentPath != null ? entity.AttachmentPath.RelativePath : null);
            DACHelper.AddCommandParameter(dbCommand, "@ProjectTreeSortType", DbType.Byte, (byte)entity.ProjectTreeSortType);
            DACHelper.AddCommandParameter(dbCommand, "@ShowReportGroupsInProjectTree", DbType.Boolean, entity.ShowReportGroupsInProjectTree);
            DACHelper.AddCommandParameter(dbCommand, "@LinkedProjects_ID", DbType.Int64, entity.MasterProjectDBId);
            DACHelper.AddCommandParameter(dbCommand, "@BuildersID", DbType.Guid, entity.BuilderId);
        }

        /// <summary>
        /// Renews the project row's record version (its timestamp), as the transaction DAC does for
        /// a transaction, and gives the new one.
        /// </summary>
        public System.Data.SqlTypes.SqlBinary UpdateProjectTimestamp(Guid projectId)
        {
            const string updateProjectTimeStamp = @"UPDATE [BusinessMgmt].[Projects]
                                                     SET ProjectsId = @ProjectsId
                                                     WHERE ProjectsId = @ProjectsId
                                                     SELECT RecordVersion
                                                     FROM [BusinessMgmt].[Projects]
                                                     WHERE ProjectsId = @ProjectsId";
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, updateProjectTimeStamp, false, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@ProjectsId", DbType.Guid, projectId);
                    return new System.Data.SqlTypes.SqlBinary(ExecuteScalar(db, dbCommand) as byte[]);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }
    }
}
