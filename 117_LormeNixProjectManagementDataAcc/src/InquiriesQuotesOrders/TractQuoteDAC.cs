/*
 * Reads and writes tract quotes through stored procedures, and runs several lookup procedures that
 * return plan names, project ids and structure links. Entity work goes through RootEntitySPDAC
 * overrides: tract quotes are fetched singly by Guid or listed by Project. Insert and update share
 * one parameter set, and update adds the row version. Each lookup method gets a database from the
 * base class, builds a command for its procedure, reads rows with a TypedDataReader and disposes
 * both. Any exception goes to ExceptionHelper and is then rethrown with its original stack trace.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.DAC;
using System.Data.Common;
using System.Data;
using LormeNix.Foundation.Core.Exceptions;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
	public sealed class TractQuoteDAC : RootEntitySPDAC<TractQuote>
    {
        /// <summary>
        /// These procedure names are used by the overrides and lookup methods below.
        /// </summary>
        private string UpdateTractQuoteSql = "[LormeNix].[Update_TractQuotes]";
        private string InsertTractQuoteSql = "[LormeNix].[Insert_TractQuotes]";
        private string GetTractQuoteByProjectSql = "[LormeNix].[Get_TractQuotesByProjectsId]";
        private string GetTractQuoteByIdSql = "[LormeNix].[Get_TractQuotesById]";
        private string GetQuoteProjectIdSql = "[LormeNix].[Get_TractQuoteProjectIdbyMasterProjectId]";
        private string GetOTPlanNamesSql = "[LormeNix].[Get_PlanNamesByProjects_Id]";
        private string GetLinkedStructureIdByIdAndLinkType = "[LormeNix].[Get_LinkedStructureByStructureIdAndType]";
        private string GetStructureIdByLinkedIdAndLinkType = "[LormeNix].[Get_StructureByLinkedStructureIdAndType]";

		public override string GetAllItemsStatement(System.Type parentType) {
            // Only a Project parent has a listing procedure; every other parent type gets an empty
            // statement.
            if (parentType == typeof(Project))
                return GetTractQuoteByProjectSql;
            return string.Empty;
        }

        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, System.Type type, Int64 parentDatabaseId)
        {
            // The parent id is bound as @Projects_Id whatever the type argument is, which matches
            // the by-project procedure that GetAllItemsStatement returns.
            database.AddInParameter(command, "@Projects_Id", DbType.Int64, parentDatabaseId);
        }
		protected override string GetIdsQueryStatement(System.Type parentType)
		{
			return string.Empty;
		}

		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, System.Type parentType, Guid parentId)
		{
		}

		protected override string GetEntityQueryStatement()
		{
			return GetTractQuoteByIdSql;
		}

        public IDictionary<Int64, PlanInformation> GetOTPlanInformationByProjectsID(Int64 projectsId)
        {
            // The dictionary is keyed by structure id. Dictionary.Add throws ArgumentException if
            // the procedure returns the same Structures_Id twice, and that exception goes through
            // ExceptionHelper and is rethrown like any other.
            Dictionary<Int64, PlanInformation> planInfo = new Dictionary<Int64, PlanInformation>();
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetOTPlanNamesSql))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Projects_Id", DbType.Int64, projectsId);
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            Int64 structures_Id = dataReader.GetInt64("Structures_Id");
                            string planName = dataReader.GetString("PlanName");
                            // Orientation can be null in the result, and PlanInformation receives
                            // it as a nullable value.
                            Int64? orientationId = dataReader.GetNullableInt64("Orientation_Id");
                            planInfo.Add(structures_Id, new PlanInformation(planName,  orientationId));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                // A bare throw keeps the original stack trace after ExceptionHelper has handled
                // the exception.
                throw;
            }
            return planInfo;
        }

        public Int64? GetTractQuoteProjectByMasterProjectId(Int64 tractMasterProjectId)
        {
            // The result stays null when the procedure returns no row.
            Int64? projectId = null;
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetQuoteProjectIdSql))
                {
                    // The master project id is bound under the name @Projects_Id.
                    DACHelper.AddCommandParameter(dbCommand, "@Projects_Id", DbType.Int64, tractMasterProjectId);
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false))
                    {
                        // Only the first row is read and any further rows are ignored. For
                        // example, rows holding 42 and then 57 yield 42.
                        if (dataReader.Read())
                        {
                            projectId = dataReader.GetInt64("Projects_Id");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return projectId;
        }

        public Int64? GetLinkedStructureIdFromStructureId(Int64? structureId, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.StructureLinkType linkType)
        {
            Int64? linkedStructureId = null;
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetLinkedStructureIdByIdAndLinkType))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Structures_Id", DbType.Int64, structureId);
                    // The link type enum value is bound with DbType.Byte.
                    DACHelper.AddCommandParameter(dbCommand, "@LinkType", DbType.Byte, linkType);
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false))
                    {
                        if (dataReader.Read())
                        {
                            // Only the first match is returned, or null when no link of that type
                            // exists.
                            linkedStructureId = dataReader.GetInt64("LinkedStructures_Id");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return linkedStructureId;
        }
        public List<Int64?> GetStructureIdsFromLinkedStructureId(Int64? linkedStructureId, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.StructureLinkType linkType)
        {
            // Every matching structure id is collected; no match gives an empty list, never null.
            List<Int64?> structureIds = new List<long?>();
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetStructureIdByLinkedIdAndLinkType))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@LinkedStructures_Id", DbType.Int64, linkedStructureId);
                    DACHelper.AddCommandParameter(dbCommand, "@LinkType", DbType.Byte, linkType);
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            structureIds.Add(dataReader.GetInt64("Structures_Id"));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return structureIds;
        }

		protected override string GetIdColumnName()
		{
			// Returns an empty column name. CreateEntity below reads the transaction's Int64 key
			// and no Int64 key of the tract quote itself.
			return string.Empty;
		}

		protected override string GetUpdateStatement()
		{
			return UpdateTractQuoteSql;
		}

		protected override string GetInsertStatement()
		{
			return InsertTractQuoteSql;
		}

		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TractQuote entity)
		{
			// Insert binds the same three values as update, but without a row version.
			CreateTractQuoteParams(dbCommand, entity);
		}

		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TractQuote entity)
		{
			CreateTractQuoteParams(dbCommand, entity);
			// Update appends the row version after the shared parameters.
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
		}

		private static void CreateTractQuoteParams(DbCommand dbCommand, TractQuote entity)
		{
			DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, entity.TransactionsId);
			DACHelper.AddCommandParameter(dbCommand, "@TractQuotesId", System.Data.DbType.Guid, entity.Id);
			// The entity's IsCurrent flag is written to the IsActive parameter, and CreateEntity
			// reads the IsActive column back.
			DACHelper.AddCommandParameter(dbCommand, "@IsActive", System.Data.DbType.Boolean, entity.IsCurrent);
		}

		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			// Binds the Guid for the by-id procedure that GetEntityQueryStatement returns.
			DACHelper.AddCommandParameter(dbCommand, "@TractQuotesId", System.Data.DbType.Guid, id);
		}

		protected override TractQuote CreateEntity(TypedDataReader dataReader)
		{
			// Builds the quote from the current row without advancing the reader. Transactions_Id
			// is the owning transaction's database id, and RecordVersion becomes the TimeStamp
			// that the update sends back.
			return new TractQuote(dataReader.GetGuid("TractQuotesId"), dataReader.GetInt64("Transactions_Id"), dataReader.GetBoolean("IsActive"), dataReader.GetTimeStamp("RecordVersion"));
		}
	}
}
