/*
 * Maps SalesDeliveryArea entities to SQL Server stored procedures: the overridden members name the
 * procedure for each operation and fill its parameters, and CreateEntity turns a result row into
 * an entity. Insert and update share one save procedure and one parameter set, and the area's
 * shipping restrictions travel with the save as a table-valued parameter. Restrictions are not
 * part of the entity row, so FillDeliveryAreaExceptions loads them in a separate call. The class
 * also returns the query text used to list areas under a facility and the associate query for a
 * block, whose parameters FillParameters supplies.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.ConfigurationBlockComponent.DataAccess;
using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Data Access Layer object for SalesDeliveryArea object.
    /// </summary>
    public sealed class SalesDeliveryAreaDAC : ConfigurationBlockItemDAC<SalesDeliveryArea>, IChildrenOfMasterContainerDAC, IAssociatesProviderDAC
    {
        #region Private Fields

        // Column Name constants
        private const string _salesDeliveryAreaIdColumnName     = "SalesDeliveryAreasID";        

        // Stored Procedures
        private const string GetSalesDeliveryAreaByFacilityStoredProc   = "EXEC [LormeNix].[Get_SalesDeliveryAreasByFacility] @p_FacilityId";
        private const string GetSalesDeliveryAreaByBlockStoredProc      = "EXEC [LormeNix].[Get_SalesDeliveryAreasProjects] @BlockId, @tvpSystemSelectionListIds";
        /// <summary>
        /// The constants from here down are bare procedure names without EXEC, so each command that
        /// uses one sets CommandType.StoredProcedure or is built through DACHelper.CreateCommand.
        /// </summary>
        private const string DeleteStoredProc                           = "[LormeNix].[Del_SalesDeliveryAreas]";
        private const string CopySalesDeliveryAreaStoredProc            = "[LormeNix].[ConfigBlock_CopySalesDeliveryAreas]";
        private const string GetSalesDeliveryAreaByBlockIdStoredProc    = "[LormeNix].[Get_SalesDeliveryAreasByBlocksId]";
        private const string CheckSalesDeliveryAreaNameUniqueStoredProc = "[LormeNix].[Check_SalesDeliveryAreaNameUnique]";
        private const string GetSalesDeliveryAreaByEmployeeIdStoredProc = "[LormeNix].[Get_SalesDeliveryAreasByEmployeesId]";
        private const string GetSalesDeliveryAreaByIdStoredProc         = "[LormeNix].[Get_SalesDeliveryAreas]";
        private const string GetShippingRestrictionsStoredProc          = "[LormeNix].[Get_ShippingRestrictions]";
        /// <summary>
        /// Used by both GetInsertStatement and GetUpdateStatement, and both fill the same
        /// parameters.
        /// </summary>
        private const string SaveSalesDeliveryAreasStoredProc           = "[LormeNix].[Save_SalesDeliveryAreas]";
        private const string GetSalesDeliveryAreaByStructureIdStoredProc = "[LormeNix].[Get_SalesDeliveryAreaByStructuresId]";
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Name of the Delete Stored Procedure
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            get
            {
                // Its parameters, the area id and its timestamp, are added in
                // FillDeleteStoredProcedureParameters.
                return DeleteStoredProc;
            }
        }

        /// <summary>
        /// Gets the entity query statement.
        /// </summary>
        /// <returns></returns>
        protected override string GetEntityQueryStatement()
        {
            return GetSalesDeliveryAreaByIdStoredProc;
        }

        /// <summary>
        /// Gets the ids query SQL.
        /// </summary>
        /// <param name="parentType">Type of the parent.</param>
        /// <returns></returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Employee gets its own procedure; every other parent type, null included, falls
            // through to the block query. FillIdsQueryCommandParams uses the same test, so the two
            // must change together.
            if (parentType == typeof(Employee))
            {
                return GetSalesDeliveryAreaByEmployeeIdStoredProc;
            }
            else
            {
                return GetSalesDeliveryAreaByBlockIdStoredProc;
            }
        }

        /// <summary>
        /// Gets the name of the id column.
        /// </summary>
        /// <returns></returns>
        protected override string GetIdColumnName()
        {
            // The same constant is read in CreateEntity, so renaming the column affects both
            // places.
            return _salesDeliveryAreaIdColumnName;
        }

        /// <summary>
        /// Gets the update statement.
        /// </summary>
        /// <returns></returns>
        protected override string GetUpdateStatement()
        {
            // Returns the same procedure as GetInsertStatement.
            return SaveSalesDeliveryAreasStoredProc;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <returns></returns>
        protected override string GetInsertStatement()
        {
            return SaveSalesDeliveryAreasStoredProc;
        }

        /// <summary>
        /// Fills the entity query command params.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            // Needed because the statement is a bare procedure name rather than an EXEC text.
            dbCommand.CommandType = CommandType.StoredProcedure;
            DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasId", DbType.Guid, id);
        }

        /// <summary>
        /// Fills the ids query command params.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="parentType">Type of the parent.</param>
        /// <param name="parentId">The parent id.</param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            dbCommand.CommandType = CommandType.StoredProcedure;
            // Mirrors GetIdsQueryStatement: the Employee procedure takes @EmployeesID, and the
            // block procedure takes @BlocksID for any other parent type.
            if (parentType == typeof(Employee))
            {
                DACHelper.AddCommandParameter(dbCommand, "@EmployeesID", DbType.Guid, parentId);
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@BlocksID",DbType.Guid, parentId);                    
            }
        }

        /// <summary>
        /// Fills the insert command params.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, SalesDeliveryArea entity)
        {
            // Insert sends exactly the update parameter list, timestamp and shipping restrictions
            // included, to the shared save procedure.
            FillUpdateCommandParams(ref db, ref dbCommand, entity);
        }

        /// <summary>
        /// Fills the update command params.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, SalesDeliveryArea entity)
        {
            // Sets stored-procedure mode here, since both insert and update pass through this
            // method.
            dbCommand.CommandType = CommandType.StoredProcedure;
            DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@SaleDeliveryAreaName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(dbCommand, "@SystemSelectionListsId", DbType.Guid, entity.TypeId);
            DACHelper.AddCommandParameter(dbCommand, "@BlocksId", DbType.Guid, entity.ConfigurationBlockId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
            // ShippingDays is sent as a single byte and read back with GetByte in CreateEntity, so
            // its values must stay within 0 to 255.
            DACHelper.AddCommandParameter(dbCommand, "@ValidDeliveryDays", DbType.Byte, entity.ShippingDays);

            // Builds the rows of the @ShippingRestrictions table-valued parameter. SqlClient
            // matches DataTable columns to the server table type by position, so this column order
            // and these types must match it. An empty restriction collection still sends a table,
            // with zero rows.
            DataTable dt = new DataTable("ShippingRestrictionTypes");

            dt.Columns.Add("CalendarDate", typeof(DateTime));
            dt.Columns.Add("Rules", typeof(string));
            dt.Columns.Add("BusinessObjectLevel", typeof(short));
            dt.Columns.Add("Description", typeof(string));
            foreach (var shippingRestriction in entity.ShippingRestrictions)
            {
                DataRow row = dt.NewRow();
                row["CalendarDate"] = shippingRestriction.Date;
                row["Rules"] = shippingRestriction.Rules;
                row["BusinessObjectLevel"] = shippingRestriction.BusinessObjectLevel;
                row["Description"] = shippingRestriction.Description;
                dt.Rows.Add(row);
            }

            // Adding a SqlParameter directly relies on dbCommand being a SQL Server command;
            // Structured marks it as a table-valued parameter.
            var tvpParam = new SqlParameter("@ShippingRestrictions", dt);
            tvpParam.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(tvpParam);
        }  

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The id.</param>
        /// <param name="timeStamp">The timeStamp.</param>
        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // The delete procedure receives the id together with the timestamp the caller last
            // read.
            dbCommand.CommandType = CommandType.StoredProcedure;
            DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasId", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Creates an entity from in memory data formed using <paramref name="dataReader"/>.
        /// </summary>
        /// <param name="dataReader">Initialized data reader</param>
        /// <returns></returns>
        protected override SalesDeliveryArea CreateEntity(TypedDataReader dataReader)
        {
            // Columns are read by name, so every procedure whose rows go through here, the
            // block-id and structure-id queries among them, must return all eight columns,
            // MatrixSequence included.
            var salesDeliveryAreaId = dataReader.GetGuid(_salesDeliveryAreaIdColumnName);
            var name = dataReader.GetString("SaleDeliveryAreaName");
            var description = dataReader.GetString("Description");
            var systemSelectionID = dataReader.GetGuid("SystemSelectionListsID");
            var blockId = dataReader.GetGuid("BlocksID");
            var timestamp = dataReader.GetTimeStamp("RecordVersion");
            // Reverses the byte written for @ValidDeliveryDays in FillUpdateCommandParams.
            var shippingDays = (ShippingDays)dataReader.GetByte("ValidDeliveryDays");
            var matrixSequence = dataReader.GetInt16("MatrixSequence");
            // ShippingRestrictions are not read here; call FillDeliveryAreaExceptions to load
            // them.
            return new SalesDeliveryArea(salesDeliveryAreaId, name, description, systemSelectionID, blockId, shippingDays, timestamp, matrixSequence);
        }

        /// <summary>
        /// Inserts the entity and reads back its time stamp and, when returned, its matrix sequence.
        /// </summary>
        internal override void Insert(SalesDeliveryArea entity, Type parentType, Guid parentId, long? parentDatabaseId = null)
        {
            // Overrides insert so the values the save procedure returns are written back onto the
            // entity passed in.
            DbCommand dbCommand = null;
            try
            {
                // A null or empty statement ends the call without opening a database or command.
                var command = GetInsertStatement(entity);
                if (string.IsNullOrEmpty(command))
                    return;

                var db = CreateDatabase();
                dbCommand = GetDbCommand(db, command);

                // When a database id is supplied, it is passed as the parent key instead of the
                // Guid parentId.
                if (parentDatabaseId != null)
                {
                    FillInsertCommandParams(ref db, ref dbCommand, entity, parentType, parentDatabaseId.Value);
                }
                else
                {
                    FillInsertCommandParams(ref db, ref dbCommand, entity, parentType, parentId);
                }

                // Only the first row is used: column 0 becomes the new TimeStamp, and column 1, if
                // present, the MatrixSequence. For example, a row holding only RecordVersion has
                // FieldCount 1, so MatrixSequence keeps its old value. If no row comes back,
                // neither value changes.
                using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                {
                    if (dataReader.Read())
                    {
                        entity.TimeStamp = dataReader.GetTimeStamp(0);
                        if (dataReader.FieldCount > 1)
                            entity.MatrixSequence = dataReader.GetInt16(1);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception goes to the shared handler first, then the bare throw rethrows it
                // with its original stack trace.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            finally
            {
                // The null check covers failures that happen before the command is created.
                dbCommand?.Dispose();
            }
        }

        /// <summary>
        /// Asks the check procedure whether the name is unique within the block, passing the area's
        /// own id along with the name.
        /// </summary>
        public bool IsUniqueSalesDeliveryAreaName(Guid salesDeliveryAreaId, string salesDeliveryName, Guid blockId)
        {
            try
            {
                var db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, CheckSalesDeliveryAreaNameUniqueStoredProc, true, 1))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasID", DbType.Guid, salesDeliveryAreaId);
                    DACHelper.AddCommandParameter(dbCommand, "@SaleDeliveryAreaName", DbType.String, salesDeliveryName);
                    DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, blockId);

                    // The scalar is cast directly to bool, so the procedure must return a bit
                    // value; a null or DBNull result would make the cast throw.
                    return (bool)ExecuteScalar(db, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        #endregion Overridden Methods

        #region Copy Entity Method

        /// <summary>
        /// The stored procedure name of CopyItem 
        /// </summary>
        protected override string CopyItemStoredProcedureStatement
        {
            // Names the copy procedure; FillCopyItemStoredProcedureParams supplies its parameters.
            get { return CopySalesDeliveryAreaStoredProc; }
        }

        /// <summary>
        /// Fills the stored procedure params.
        /// </summary>
        /// <param name="db">The DB.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="guidsToCopy">The guids to copy.</param>
        /// <param name="dependentGuidsToCopy">The dependent guids to copy.</param>
        /// <param name="targetBlocksId">The target blocks id.</param>
        protected override void FillCopyItemStoredProcedureParams(
            Database db, DbCommand dbCommand, string guidsToCopy, string dependentGuidsToCopy, Guid targetBlocksId)
        {
            dbCommand.CommandType = CommandType.StoredProcedure;
            DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, targetBlocksId);
            // The ids to copy arrive as one string and are passed through unchanged; the dependent
            // ids argument is not sent.
            DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasIDs", DbType.String, guidsToCopy);
        }

        #endregion        

        #region ISalesDeliveryAreaDAC Methods

        /// <summary>
        /// Gets the sales delivery area by configuration block.
        /// </summary>
        /// <param name="blockId">The block id.</param>
        /// <returns></returns>
        public List<SalesDeliveryArea> GetSalesDeliveryAreasByConfigurationBlock(Guid blockId)
        {
            // An empty list, not null, is returned when the block has no areas.
            var results = new List<SalesDeliveryArea>();
            try
            {
                var db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetSalesDeliveryAreaByBlockIdStoredProc, true, 1))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, blockId);

                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        SalesDeliveryArea salesDeliveryArea = null;

                        while (dataReader.Read())
                        {
                            // Each row goes through CreateEntity, so the entities come back
                            // without their shipping restrictions.
                            salesDeliveryArea = CreateEntity(dataReader);
                            results.Add(salesDeliveryArea);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return results;
        }

        /// <summary>
        /// Gets the sales delivery area by structure id.
        /// </summary>
        /// <param name="structureDbId">The structure database id.</param>
        public SalesDeliveryArea GetSalesDeliveryAreaByStructureId(long structureDbId)
        {
            // Stays null when the structure has no area, and only the first row is used if several
            // come back.
            SalesDeliveryArea salesDeliveryArea = null;
            try
            {
                var db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetSalesDeliveryAreaByStructureIdStoredProc, true, 1))
                {
                    // This lookup uses the numeric database id as Int64, not a Guid.
                    DACHelper.AddCommandParameter(dbCommand, "@Structures_Id", DbType.Int64, structureDbId);

                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        if (dataReader.Read())
                        {
                            salesDeliveryArea = CreateEntity(dataReader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return salesDeliveryArea;
        }

        /// <summary>
        /// Loads the area's shipping restrictions from their own procedure and replaces the
        /// entity's collection with them.
        /// </summary>
        public void FillDeliveryAreaExceptions(SalesDeliveryArea deliveryArea)
        {
            try
            {
                var db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetShippingRestrictionsStoredProc, true, 1))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasId", DbType.Guid, deliveryArea.Id);
                    var results = new List<ShippingRestriction>();
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            // The date column is RestrictionDate here, while the save table uses
                            // CalendarDate, so the read and write column names differ.
                            var date = dataReader.GetDateTime("RestrictionDate");
                            var rules = dataReader.GetString("Rules");
                            // The level is read as a BusinessObjectType enum, matching the short
                            // value written in the BusinessObjectLevel column on save.
                            var level = dataReader.GetEnum<BusinessObjectType>("BusinessObjectLevel");
                            var description = dataReader.GetString("Description");
                            results.Add(new ShippingRestriction(deliveryArea.Id, date, level, rules, description));
                        }
                    }
                    // Reset runs only after every row has been read; if reading throws, the
                    // existing collection is left untouched.
                    deliveryArea.ShippingRestrictions.Reset(results);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }
        #endregion
        
        #region BlockItemDAC Methods

        /// <summary>
        /// Get the salesdeliveryarea of facility
        /// </summary>
        /// <param name="masterContainerType"></param>
        /// <exception cref="ArgumentNullException">Thrown when call with null argument</exception>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // A null type is rejected, yet any non-null type gets the same facility query text.
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }
            return GetSalesDeliveryAreaByFacilityStoredProc;
        }
        #endregion

        #region IAssociatesProviderDAC

        /// <summary>
        /// ownerType is ignored, and the same block query is returned for any owner.
        /// </summary>
        public string GetAssociateSqlStatement(Type ownerType)
        {
            return GetSalesDeliveryAreaByBlockStoredProc;
        }

        public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
        {
            // The block id comes from the CompaniesBlocksId of the business-level parameter.
            DACHelper.AddCommandParameter(command, "@BlockId", DbType.Guid, associatesParameter.BusinessLevelParameter.CompaniesBlocksId);

            //pass a table valued parameter. Create a table and fill it with the system selection list id's.
            DataTable dtSystemSelectionListIds = DACHelper.CreateDataTableForIdList(associatesParameter.BusinessLevelParameter.SystemSelectionListIds);
            // The list of ids becomes a table-valued parameter; TypeName names the server table
            // type it must match.
            SqlParameter tvpParam = new SqlParameter("@tvpSystemSelectionListIds", dtSystemSelectionListIds);
            tvpParam.TypeName = "[LormeNix].[Generic_GuidType]";
            tvpParam.SqlDbType = SqlDbType.Structured;
            command.Parameters.Add(tvpParam);
        }

        /// <summary>
        /// Reads every remaining row of a reader the caller supplies and keeps only the id and name
        /// columns. The reader is not disposed here.
        /// </summary>
        public IEnumerable<IdValuePair> GetSalesAreaIdAndName(TypedDataReader dataReader)
        {
            var results = new List<IdValuePair>();

            while (dataReader.Read())
            {
                results.Add(new IdValuePair(dataReader.GetGuid("SalesDeliveryAreasId"), dataReader.GetString("SaleDeliveryAreaName")));
            }
            return results;
        }
        #endregion
    }
}
