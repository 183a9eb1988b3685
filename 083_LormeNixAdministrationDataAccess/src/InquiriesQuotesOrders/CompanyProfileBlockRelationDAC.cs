/*
 * Maps rows of the CompanyProfileBlocks table, which links a company profile to a configuration
 * block, to CompanyProfileBlockRelation entities. Most work uses inline SQL, while deleting all of
 * a block's relations and copying them between blocks use stored procedures. The base
 * ConfigurationBlockItemDAC calls the overrides to get statements and bind parameters. Insert and
 * update return the row's new RecordVersion through an OUTPUT clause. Update and delete also match
 * the caller's version, so a row changed since it was loaded is left untouched. Two public helpers
 * handle reading a customer's sales person and clearing every relation in one block.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.DataAccess;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Handles database access for CompanyProfileBlocks records.
    /// </summary>
    public sealed class CompanyProfileBlockRelationDAC : ConfigurationBlockItemDAC<CompanyProfileBlockRelation>
    {
        #region Constants

        /// <summary>
        /// Key column name, used both by CreateEntity and by the base class through
        /// GetIdColumnName.
        /// </summary>
        private const string IdColumnName = "CompanyProfileBlocksId";

        /// <summary>
        /// Shared column list for every full-row select, so CreateEntity can always read the same
        /// five named columns whichever query ran.
        /// </summary>
        private const string SelectFields = "[CompanyProfileBlocksId],\r\n" +
                                            "\t            [CompanyProfilesId],\r\n" +
                                            "\t            [BlocksId],\r\n" +
                                            "\t            [IsActive],\r\n" +
                                            "\t            [RecordVersion]";

        /// <summary>
        /// Single-row select by key; the parameter name must match the one bound in
        /// FillEntityQueryCommandParams.
        /// </summary>
        private const string SelectSql = "SELECT " + SelectFields + " FROM [BusinessMgmt].[CompanyProfileBlocks]\r\n" +
                                          "            WHERE [CompanyProfileBlocksId] = @p_CompanyProfileBlocksID";

        /// <summary>
        /// Full rows for all relations in one configuration block, chosen by GetAllItemsStatement
        /// for a ConfigurationBlock parent.
        /// </summary>
        private const string SelectCompanyProfileBlocksByBlocksIdSql = "SELECT " + SelectFields + " FROM [BusinessMgmt].[CompanyProfileBlocks] \r\n" +
                                          "            WHERE [BlocksID] = @p_BlocksId";

        /// <summary>
        /// Returns only keys, not full rows; used for the base class ID lookup by block.
        /// </summary>
        private const string SelectCompanyProfileBlocksIDByBlocksIdSql = "SELECT CompanyProfileBlocksId\r\n" +
                                                                         "            FROM [BusinessMgmt].[CompanyProfileBlocks] \r\n" +
                                                                         "            WHERE [BlocksID] = @p_BlocksId";

        /// <summary>
        /// Full rows for all blocks linked to one company profile, chosen for a CompanyProfile
        /// parent.
        /// </summary>
        private const string SelectCompanyProfileBlocksByCompanyProfilesIdSql = "SELECT " + SelectFields + " FROM [BusinessMgmt].[CompanyProfileBlocks]\r\n" +
                                                                                       "               WHERE [CompanyProfilesID] = @p_CompanyProfilesID";

        /// <summary>
        /// Joins block links to the company profile and to the block details, keeping only detail
        /// rows that have a sales person, so every block of the company is searched. There is no
        /// ORDER BY, so when several rows match their order is left to the database.
        /// </summary>
        private const string GetSalesPersonForCustomer = "SELECT CPBD.[EmployeesId] \r\n" +
                                                         "         FROM [BusinessMgmt].[CompanyProfileBlocks] CPB\r\n" +
                                                         "         INNER JOIN [BusinessMgmt].[CompanyProfiles] CP\r\n" +
                                                         "         ON CPB.[CompanyProfilesId] = CP.[CompanyProfilesId]\r\n" +
                                                         "         INNER JOIN [BusinessMgmt].[CompanyProfileBlockDetails] CPBD\r\n" +
                                                         "         ON CPBD.[CompanyProfileBlocksId] = CPB.[CompanyProfileBlocksId] \r\n" +
                                                         "         WHERE CP.[CompanyProfilesId] = @p_CompanyProfilesId\r\n" +
                                                         "         AND CPBD.[EmployeesId] IS NOT NULL";

        /// <summary>
        /// OUTPUT INSERTED.RecordVersion returns the version value the database assigns to the new
        /// row, so the caller gets the value it needs for a later update or delete.
        /// </summary>
        private const string InsertSql = "\r\n" +
                                         "            INSERT [BusinessMgmt].[CompanyProfileBlocks]( \r\n" +
                                         "               [CompanyProfileBlocksId],\r\n" +
                                         "\t            [CompanyProfilesId],\r\n" +
                                         "\t            [BlocksId],\r\n" +
                                         "\t            [IsActive]\r\n" +
                                         "\t            )\r\n" +
                                         "            OUTPUT INSERTED.RecordVersion\r\n" +
                                         "            VALUES (\r\n" +
                                         "               @p_CompanyProfileBlocksId,\r\n" +
                                         "\t            @p_CompanyProfilesId,\r\n" +
                                         "\t            @p_BlocksId,\r\n" +
                                         "\t            @p_IsActive\r\n" +
                                         "\t            )";

        /// <summary>
        /// The RecordVersion match in the WHERE clause means a row changed since it was loaded is
        /// not updated and OUTPUT returns no row; the new version is returned on success.
        /// </summary>
        private const string UpdateSql = "\r\n" +
                                         "            UPDATE [BusinessMgmt].[CompanyProfileBlocks] \r\n" +
                                         "            SET \r\n" +
                                         "\t            [CompanyProfilesId] = @p_CompanyProfilesId,\r\n" +
                                         "\t            [BlocksId] = @p_BlocksId,\r\n" +
                                         "\t            [IsActive] = @p_IsActive\r\n" +
                                         "            OUTPUT INSERTED.RecordVersion\r\n" +
                                         "            WHERE \t[CompanyProfileBlocksId] = @p_CompanyProfileBlocksId\r\n" +
                                         "            AND [RecordVersion] = @p_TimeStamp";

        /// <summary>
        /// Deletes only when both the key and the loaded version match, so a row changed since it
        /// was read stays in place.
        /// </summary>
        private const string DeleteSql = "\r\n" +
                                         "            DELETE FROM [BusinessMgmt].[CompanyProfileBlocks]\r\n" +
                                         "            WHERE \t[CompanyProfileBlocksId] = @p_CompanyProfileBlocksId\r\n" +
                                         "            AND      [RecordVersion] = @p_TimeStamp";

        /// <summary>
        /// Stored procedures for clearing a block's relations and copying relations to another
        /// block, run by DeleteAllRelationsInBlock and the base copy logic.
        /// </summary>
        private const string DeleteBlockItemsSql = "[LormeNix].[ConfigBlock_DelCompanyProfileBlockDetails]";
        private const string CopyCompanyProfileBlockRelationsSPSql = "[LormeNix].[ConfigBlock_CopyCompanyProfileBlockDetails]";

        #endregion


        #region Overrides

        /// <summary>
        /// Tells the base class which procedure to run when relations are copied to another block;
        /// FillCopyItemStoredProcedureParams binds its arguments.
        /// </summary>
        protected override String CopyItemStoredProcedureStatement
        {
            get
            {
                return CopyCompanyProfileBlockRelationsSPSql;
            }
        }

        #region RootEntitySPDAC Methods Override

        /// <summary>
        /// Binds the key used by SelectSql.
        /// </summary>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_CompanyProfileBlocksId", DbType.Guid, id);
        }

        /// <summary>
        /// Binds parentId as a block ID whatever parentType is, which matches the block-only key
        /// query from GetIdsQueryStatement.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_BlocksId", DbType.Guid, parentId);
        }

        /// <summary>
        /// Binds the columns shared by InsertSql and UpdateSql; update calls this and then adds the
        /// version.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompanyProfileBlockRelation entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_CompanyProfileBlocksID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_CompanyProfilesID", DbType.Guid, entity.CompanyProfileId);
            DACHelper.AddCommandParameter(dbCommand, "@p_BlocksId", DbType.Guid, entity.ConfigurationBlockId);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
        }

        protected override String GetEntityQueryStatement()
        {
            return SelectSql;
        }

        protected override String GetIdColumnName()
        {
            return IdColumnName;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return SelectCompanyProfileBlocksIDByBlocksIdSql;
        }

        /// <summary>
        /// Constructor argument order here is key, block, company profile, flag, version; BlocksId
        /// comes before CompanyProfilesId, unlike the column order in SelectFields.
        /// </summary>
        protected override CompanyProfileBlockRelation CreateEntity(TypedDataReader dataReader)
        {
            return new CompanyProfileBlockRelation(dataReader.GetGuid(IdColumnName),
                                                dataReader.GetGuid("BlocksId"),
                                                dataReader.GetGuid("CompanyProfilesId"),
                                                dataReader.GetBoolean("IsActive"),
                                                dataReader.GetTimeStamp("RecordVersion"));
        }

        /// <summary>
        /// Reuses the insert binding, because UpdateSql uses the same column parameters plus the
        /// version check.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CompanyProfileBlockRelation entity)
        {
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            // The version value the entity was loaded with; UpdateSql only writes when it still
            // equals the stored RecordVersion.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override String GetInsertStatement()
        {
            return InsertSql;
        }

        protected override String GetUpdateStatement()
        {
            return UpdateSql;
        }

        /// <summary>
        /// Picks the full-row query by parent type and must stay in step with
        /// FillParentIdsQueryCommandParams, which binds the matching parameter.
        /// </summary>
        public override String GetAllItemsStatement(Type parentType)
        {
            if (parentType == typeof(ConfigurationBlock))
            {
                return SelectCompanyProfileBlocksByBlocksIdSql;
            }
            else if (parentType == typeof(CompanyProfile))
            {
                return SelectCompanyProfileBlocksByCompanyProfilesIdSql;
            }

            // Any other parent type gives null, with no base-class fallback.
            return null;

        }
        /// <summary>
        /// Binds the parameter name the chosen query uses; an unmatched parent type binds nothing.
        /// </summary>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type parentType, Guid parentId)
        {
            if (parentType == typeof(ConfigurationBlock))
            {
                DACHelper.AddCommandParameter(command, "@p_BlocksId", DbType.Guid, parentId);
            }
            else if (parentType == typeof(CompanyProfile))
            {
                DACHelper.AddCommandParameter(command, "@p_CompanyProfilesID", DbType.Guid, parentId);
            }
        }
        /// <summary>
        /// The relations to copy arrive as one string and are bound as a String parameter next to
        /// the target block ID.
        /// </summary>
        protected override void FillCopyItemStoredProcedureParams(Database db, DbCommand dbCommand, String guidsToCopy, String dependentGuidsToCopy, Guid targetBlocksId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, targetBlocksId);
            DACHelper.AddCommandParameter(dbCommand, "@CompanyProfileBlocksId", DbType.String, guidsToCopy);
        }

        /// <summary>
        /// Binds the key and the caller's timestamp for the delete procedure.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@CompanyProfileBlocksID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        #endregion RootEntitySPDAC Methods Override


        #endregion Overrides


        #region Public Methods
        /// <summary>
        /// Finds the sales person assigned in any block detail of the given company profile.
        /// </summary>
        public Guid? GetSalesPersonIdForCustomer(Guid companyProfilesId)
        {
            // Stays null when no detail row has a sales person, which is what the caller then
            // receives.
            Guid? salesPerson = null;
            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand command = DACHelper.CreateCommand(database, GetSalesPersonForCustomer, false))
                {
                    DACHelper.AddCommandParameter(command, "@p_CompanyProfilesId", DbType.Guid, companyProfilesId);
                    // The reader is disposed with the using block, which also releases the
                    // underlying result set.
                    using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, database, command), false))
                    {
                        // Reads every row instead of stopping at the first, so the last row read
                        // decides the result.
                        while (dataReader.Read())
                        {
                            // The query already filters out NULL EmployeesId, so a matching row
                            // normally gives a value here.
                            salesPerson = dataReader.GetNullableGuid("EmployeesId");
                        }
                    }
                }               
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            // Returned after the using blocks close, so the reader and command are already
            // disposed.
            return salesPerson;
        }

        /// <summary>
        /// Removes every company-profile relation in one block through a stored procedure and
        /// reports success from the procedure's return code.
        /// </summary>
        internal bool DeleteAllRelationsInBlock(Guid blockId)
        {
            try
            {
                var database = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(database, DeleteBlockItemsSql, true))
                {
                    DACHelper.AddCommandParameter(command, "@BlocksID", DbType.Guid, blockId);
                    // Declared as a return-value parameter so the procedure's RETURN code can be
                    // read once the command has run.
                    var dbParameter = DACHelper.AddCommandParameter(command, "@ReturnValue", DbType.Int16);
                    dbParameter.Direction = ParameterDirection.ReturnValue;
                    ExecuteNonQuery(database, command);
                    // The value can only be read after ExecuteNonQuery has completed.
                    int returnValue = (int)database.GetParameterValue(command, "@ReturnValue");
                    // A return code of zero gives true, and any other code gives false.
                    return returnValue == 0;
                }
            }
            catch (Exception ex)
            {
                // Errors go through the shared handler and are rethrown unchanged, so a failure
                // raises an exception instead of returning false.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        #endregion Public Methods
    }
}
