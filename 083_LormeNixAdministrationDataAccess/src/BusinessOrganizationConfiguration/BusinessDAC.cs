using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    /// <summary>
    /// BusinessDAC provides support for all the CRUD operations associated
    /// with a <see cref="Business"/> entity.
    /// </summary>
    public sealed class BusinessDAC : RootEntityDAC<Business>
    {
        /// <summary>Name of a column.</summary>
        private const string _idColumnName = "BusinessesID";

        /// <summary>SQL Select statement to retrieve ID(s).</summary>
        private const string _selectOperatingCompanyIdSql = @"
         SELECT [BusinessesID]
         FROM [BusinessMgmt].[Businesses]
         WHERE [ParentBusinessesID] IS NULL";

        /// <summary>SQL Select statement to retrieve ID(s).</summary>
        private const string _selectIdsByParentSql = @"
         SELECT [BusinessesID]
         FROM [BusinessMgmt].[Businesses]
         WHERE [ParentBusinessesID] = @p_ParentBusinessesID";

        /// <summary>SQL Select statement to retrieve an entity.</summary>
        private const string _selectSql = @"
         SELECT 
            [BusinessesID],
            [BusinessName],
            [TaxID],
            [URL],
            [FiscalMonth],
            [FiscalDay],
            [Note],
            [OriginalLogo],
            [DiscountGroupID],
            [MarkupGroupID],
            [TaxGroupID],
            [Active],
            [IsOperatingCompany],
            [RecordVersion],
            [BusinessAlias],
            [ParentBusinessesID],
            [Type]
         FROM [BusinessMgmt].[Businesses]
         WHERE [BusinessesID] = @p_BusinessesID";

        /// <summary>SQL Select statement to retrieve an entity.</summary>
        private const string _selectLogoSql = @"
         SELECT [OriginalLogo]
         FROM [BusinessMgmt].[Businesses]
         WHERE [BusinessesID] = @p_BusinessesID";

        /// <summary>Stored procedure to retrieve all Business.</summary>
        private const string _getAllBusinessesSproc = "[LormeNix].[Get_AllBusinesses]";

        /// <summary>SQL Insert statement.</summary>
        private const string _insertSql = @"
         INSERT [BusinessMgmt].[Businesses]
         (
            [BusinessesID],
            [BusinessName],
            [TaxID],
            [URL],
            [FiscalMonth],
            [FiscalDay],
            [Note],
            [OriginalLogo],
            [Active],
            [IsOperatingCompany],
            [DiscountGroupID],
            [MarkupGroupID],
            [TaxGroupID],
            [BusinessAlias],
            [ParentBusinessesID],
            [Type]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_BusinessesID,
            @p_BusinessName,
            @p_TaxID,
            @p_URL,
            @p_FiscalMonth,
            @p_FiscalDay,
            @p_Note,
            @p_OriginalLogo,
            @p_IsActive,
            @p_IsOperatingCompany,
            @p_DiscountGroupID,
            @p_MarkupGroupID,
            @p_TaxGroupID,
            @p_BusinessAlias,
            @p_ParentBusinessesID,
            @p_Type
         )";

        /// <summary>SQL Update statement.</summary>
        private const string _updateSql = @"
         UPDATE [BusinessMgmt].[Businesses]
         SET
            [BusinessName] = @p_BusinessName,
            [TaxID] = @p_TaxID,
            [URL] = @p_URL,
            [FiscalMonth] = @p_FiscalMonth,
            [FiscalDay] = @p_FiscalDay,
            [Note] = @p_Note,
            [OriginalLogo] = @p_OriginalLogo,
            [Active] = @p_IsActive,
            [IsOperatingCompany] = @p_IsOperatingCompany,
            [DiscountGroupID] = @p_DiscountGroupID,
            [MarkupGroupID] = @p_MarkupGroupID,
            [TaxGroupID] = @p_TaxGroupID,
            [BusinessAlias]= @p_BusinessAlias,
            [ParentBusinessesID]= @p_ParentBusinessesID,
            [Type] = @p_Type
         OUTPUT INSERTED.RecordVersion
         WHERE
            [BusinessesID] = @p_BusinessesID
            AND [RecordVersion] = @p_TimeStamp";

        /// <summary>SQL Delete statement.</summary>
        private const string _deleteStoredProcedureSql = "[LormeNix].[Del_Businesses]";

        /// <summary>SQL statement to Generate BusinessID.</summary>
        private const string _generateBusinessIdSql = @"       
         SELECT COUNT(1)
         FROM [BusinessMgmt].[Businesses]";

        /// <summary>SQL to check Business Id is unique.</summary>
        private const string _checkBusinessIdUniqueSql = @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[Businesses]
            WHERE
               [BusinessAlias] = @p_BusinessAlias
               AND [BusinessesID] != @p_BusinessesID
         )
            SET @p_Unique = 0
         ELSE
            SET @p_Unique = 1";

        /// <summary>SQL to check Business Name is unique.</summary>
        private const string _checkBusinessNameUniqueSql = @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[Businesses]
            WHERE
               [BusinessName] = @p_BusinessName
               AND [BusinessesID] != @p_BusinessesID
         )
            SET @p_Unique = 0
         ELSE
            SET @p_Unique = 1";

        /// <summary>Stored procedure to Verify if Business is last Active.</summary>
        private const string _checkBusinessActiveRequiredStoredProc = "[LormeNix].[Check_IsBusinessActiveRequired]";

        /// <summary>
        /// DeleteStoredProcedureName
        /// </summary>
        /// <value>Name of the delete stored procedure.</value>
        protected override string DeleteStoredProcedureName
        {
            get { return _deleteStoredProcedureSql; }
        }

        /// <summary>Creates a Business entity.</summary>
        /// <param name="dataReader">A <see cref="TypedDataReader"/> instance.</param>
        /// <returns>A <see cref="Business"/> instance.</returns>
        protected override Business CreateEntity(TypedDataReader dataReader)
        {
            Guid id = dataReader.GetGuid(_idColumnName);
            Guid parentId = dataReader.GetGuid("ParentBusinessesID");
            string name = dataReader.GetString("BusinessName");
            string taxId = dataReader.GetString("TaxID");
            string note = dataReader.GetString("Note");
            string url = dataReader.GetString("URL");
            byte fiscalDay = dataReader.GetByte("FiscalDay");
            byte fiscalMonth = dataReader.GetByte("FiscalMonth");
            ActiveStatus active = dataReader.GetEnum<ActiveStatus>("Active");
            bool isOperatingCompany = dataReader.GetBoolean("IsOperatingCompany");
            Guid? discountGroupId = dataReader.GetNullableGuid("DiscountGroupID");
            Guid? markupGroupId = dataReader.GetNullableGuid("MarkupGroupID");
            Guid? taxGroupId = dataReader.GetNullableGuid("TaxGroupID");
            SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");
            string businessId = dataReader.GetString("BusinessAlias");
            BusinessType type = dataReader.GetEnum<BusinessType>("Type");

            // The logo is never read here even though the select returns OriginalLogo, so every
            // entity built by this class has a null logo; the image is fetched separately through
            // GetLogo.
            object logo = null;
            return new Business(id, name, taxId, url, note, logo, fiscalDay, fiscalMonth, active, isOperatingCompany,
                                    discountGroupId, markupGroupId, taxGroupId, parentId, timeStamp, businessId, type);
        }

        /// <summary>
        /// Gets the name of the ID column of the database table.</summary>
        /// <returns>The ID column name.</returns>
        protected override string GetIdColumnName()
        {
            return _idColumnName;
        }

        /// <summary>
        ///  Gets the ID query SQL statement.
        /// </summary>
        /// <param name="parentType">Parent type.</param>
        /// <returns>The SQL statement.</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // With no parent type, the top-level records are listed, which are those with a NULL
            // parent. With any parent type, only the direct children of the given parent Id are
            // returned.
            return (parentType == null) ? _selectOperatingCompanyIdSql : _selectIdsByParentSql;
        }

        /// <summary>
        /// Gets the entity query statement.
        /// </summary>
        /// <returns>The SQL statement.</returns>
        protected override string GetEntityQueryStatement()
        {
            return _selectSql;
        }

        /// <summary>
        /// Gets the update statement.
        /// </summary>
        /// <returns>The SQL statement.</returns>
        protected override string GetUpdateStatement()
        {
            return _updateSql;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <returns>The SQL statement.</returns>
        protected override string GetInsertStatement()
        {
            return _insertSql;
        }

        /// <summary>Fills the parameters of the <see cref="DbCommand"/>.</summary>
        /// <param name="db">A <see cref="Database"/> instance.</param>
        /// <param name="dbCommand">A <see cref="DbCommand"/> instance.</param>
        /// <param name="parentType">The parent type</param>
        /// <param name="parentId">parent Id </param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand,
                                                          Type parentType, Guid parentId)
        {
            // The parent Id is always added, even when the operating-company statement is chosen;
            // that query has no placeholder for it, so it goes unused there.
            DACHelper.AddCommandParameter(dbCommand, "@p_ParentBusinessesID", DbType.Guid, parentId);
        }

        /// <summary>Fills the parameters of the <see cref="DbCommand"/>.</summary>
        /// <param name="db">A <see cref="Database"/> instance.</param>
        /// <param name="dbCommand">A <see cref="DbCommand"/> instance.</param>
        /// <param name="id">ID of the entity.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_BusinessesID", DbType.Guid, id);
        }

        /// <summary>Fills the parameters of the <see cref="DbCommand"/>.</summary>
        /// <param name="db">A <see cref="Database"/> instance.</param>
        /// <param name="dbCommand">A <see cref="DbCommand"/> instance.</param>
        /// <param name="entity">A <see cref="Business"/> instacne.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Business entity)
        {
            // The same entity Id identifies the row to change in the update and supplies the new
            // key in the insert, so the caller must set it before an insert.
            DACHelper.AddCommandParameter(dbCommand, "@p_BusinessesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_BusinessName", DbType.String, entity.Name);
            // Null text values are sent as empty strings rather than NULL, so a record saved
            // without a tax ID, URL or note reads back with an empty string.
            DACHelper.AddCommandParameter(dbCommand, "@p_TaxID", DbType.String, (entity.TaxId != null ? entity.TaxId : string.Empty));
            DACHelper.AddCommandParameter(dbCommand, "@p_URL", DbType.String, (entity.Url != null ? entity.Url.ToString() : string.Empty));
            DACHelper.AddCommandParameter(dbCommand, "@p_Note", DbType.String, (entity.Note != null ? entity.Note : string.Empty));
            // Active and Type are enums stored as byte columns; Convert.ToByte throws
            // OverflowException for an underlying value outside 0 to 255.
            DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Byte, Convert.ToByte(entity.Active));
            DACHelper.AddCommandParameter(dbCommand, "@p_FiscalMonth", DbType.Byte, entity.FiscalMonth);
            DACHelper.AddCommandParameter(dbCommand, "@p_FiscalDay", DbType.Byte, entity.FiscalDay);
            DACHelper.AddCommandParameter(dbCommand, "@p_DiscountGroupID", DbType.Guid, entity.DiscountGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@p_MarkupGroupID", DbType.Guid, entity.MarkupGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@p_TaxGroupID", DbType.Guid, entity.TaxGroupId);
            // The update only matches when RecordVersion still equals this value. If another
            // writer changed the row first, no row is updated and the OUTPUT clause returns
            // nothing, which is how a concurrent change shows up.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
            DACHelper.AddCommandParameter(dbCommand, "@p_BusinessAlias", DbType.String, entity.BusinessID);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsOperatingCompany", DbType.Boolean, entity.IsOperatingCompany);
            DACHelper.AddCommandParameter(dbCommand, "@p_Type", DbType.Byte, Convert.ToByte(entity.Type));

            // An empty Guid marks a record with no parent, and is stored as NULL. That NULL is
            // what the operating-company ID query matches with "ParentBusinessesID IS NULL", so
            // storing Guid.Empty instead would hide a top-level record from that list.
            if (entity.ParentId != Guid.Empty)
            {
                DACHelper.AddCommandParameter(dbCommand, "@p_ParentBusinessesID", DbType.Guid, entity.ParentId);
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@p_ParentBusinessesID", DbType.Guid, DBNull.Value);
            }

            // A missing logo is sent as DBNull.Value, because a null parameter value would not be
            // sent as a database NULL.
            if (entity.BinaryOriginalLogo != null)
            {
                DACHelper.AddCommandParameter(dbCommand, "@p_OriginalLogo", DbType.Binary, entity.BinaryOriginalLogo);
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@p_OriginalLogo", DbType.Binary, DBNull.Value);
            }

        }

        /// <summary>Fills the parameters of the <see cref="DbCommand"/>.</summary>
        /// <param name="db">A <see cref="Database"/> instance.</param>
        /// <param name="dbCommand">A <see cref="DbCommand"/> instance.</param>
        /// <param name="entity">A <see cref="Business"/> instacne.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Business entity)
        {
            // Insert and update share one parameter set. The insert statement never references
            // @p_TimeStamp, but adding it is harmless; any new column must be added to both SQL
            // statements and to this one fill method.
            FillUpdateCommandParams(ref db, ref dbCommand, entity);
        }

        /// <summary>Fills the parameters of the <see cref="DbCommand"/>.</summary>
        /// <param name="db">A <see cref="Database"/> instance.</param>
        /// <param name="dbCommand">A <see cref="DbCommand"/> instance.</param>
        /// <param name="id">The ID of the entity to delete.</param>
        /// <param name="timeStamp">The timestamp associated with the entity.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand,
            Guid id, SqlBinary timeStamp)
        {
            // The delete procedure takes its own parameter names, without the p_ prefix used by
            // the inline SQL, and checks the row version through @PrimaryKeyTimeStamp.
            DACHelper.AddCommandParameter(dbCommand, "@BusinessesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Returns the All Items Statement.
        /// </summary>
        /// <param name="parentType">Item Type</param>
        /// <returns>All Items Statement</returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            // Cuts the single-entity query just before its WHERE keyword, so every row of the
            // table is selected with the same column list that CreateEntity reads. The minus one
            // drops the line break before WHERE; if a column name or alias ever contained "WHERE",
            // the cut would land there instead.
            return _selectSql.Substring(0, _selectSql.IndexOf(
                "WHERE") - 1);
        }

        /// <summary>Gets organization logo.</summary>
        /// <param name="id">Business id.</param>
        /// <returns>The logo object.</returns>
        internal object GetLogo(Guid id)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _selectLogoSql,
                                                                     false, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@p_BusinessesID", DbType.Guid, id);
                    object logo = ExecuteScalar(db, dbCommand);
                    // A row with no logo returns DBNull.Value, and a missing row returns null from
                    // the scalar call; both end as a null result.
                    if (logo != DBNull.Value)
                    {
                        return logo;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every public data call here runs the exception through the shared handler and
                // then rethrows the original exception, so callers still see the failure.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return null;
        }

        /// <summary>
        ///  Check if BusinessName is Unique
        /// </summary>
        /// <param name="name">Name of Business</param>
        /// <param name="businessId">Business Id</param>
        /// <returns>Return Boolean</returns>
        public bool IsBusinessNameUnique(string name, Guid businessId)
        {
            bool isUnique = false;
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkBusinessNameUniqueSql,
                                                                     false, (byte)CommandTimeout.Default))
                {
                    // Passing the record's own Id excludes that row, so renaming a record to the
                    // name it already has still counts as unique. For a new record, any Id not yet
                    // in the table lets all rows be compared.
                    DACHelper.AddCommandParameter(dbCommand, "@p_BusinessesID", DbType.Guid, businessId);
                    DACHelper.AddCommandParameter(dbCommand, "@p_BusinessName", DbType.String, name);
                    DbParameter param = DACHelper.AddCommandParameter(dbCommand, "@p_Unique",
                        DbType.Boolean);
                    param.Direction = ParameterDirection.Output;

                    ExecuteNonQuery(db, dbCommand);
                    // The output parameter comes back as a boolean value; its text form, "True" or
                    // "False", is parsed back into a bool.
                    isUnique = bool.Parse((db.GetParameterValue(dbCommand, "@p_Unique")).ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return isUnique;
        }

        /// <summary>
        /// Checks if Business is required to be active
        /// </summary>
        /// <param name="businessId">BusinessId</param>
        /// <returns>Returns True if required to be active</returns>
        public bool IsBusinessRequiredToBeActive(Guid businessId)
        {
            bool isRequired = false;
            try
            {
                Database db = CreateDatabase();
                // The true argument marks this command as a stored procedure call, unlike the
                // inline SQL checks above.
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkBusinessActiveRequiredStoredProc,
                                                                     true, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@BusinessesId", DbType.Guid, businessId);
                    DbParameter param = DACHelper.AddCommandParameter(dbCommand, "@IsRequired", DbType.Boolean);
                    param.Direction = ParameterDirection.Output;

                    ExecuteNonQuery(db, dbCommand);
                    // The direct cast assumes the procedure always sets @IsRequired; a DBNull
                    // result would throw InvalidCastException.
                    isRequired = (bool)db.GetParameterValue(dbCommand, "@IsRequired");
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return isRequired;
        }

        /// <summary>
        /// Returns the count to be assigned to the next generated BusinessID
        /// </summary>
        /// <returns>Returns count for BusinessID</returns>
        public int CountAutoGenerateBusinessId()
        {
            int generatedCount = 0;
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _generateBusinessIdSql))
                {
                    // COUNT(1) comes back as a SQL int, so the unboxing cast to int holds. The
                    // value is the current number of rows, e.g. 41 existing records gives 41; two
                    // callers counting at the same moment both get the same number, so uniqueness
                    // of the resulting code rests on the alias check.
                    generatedCount = (int)ExecuteScalar(db, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return generatedCount;
        }

        /// <summary>
        /// Checks if the Business Id and Business Alias are unique
        /// </summary>
        /// <param name="businessIdString">Business Id String</param>
        /// <param name="businessId">Guid Business Id</param>
        /// <returns>Returns Boolean depending on Id is unique or not</returns>
        public bool AreAliasAndBusinessIdUnique(string businessIdString, Guid businessId)
        {
            bool isUnique = false;
            try
            {
                Database db = CreateDatabase();
                // This command is created with the default type and timeout, while the name check
                // passes them explicitly.
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkBusinessIdUniqueSql))
                {
                    // The alias check works like the name check: the record's own row is excluded,
                    // so an unchanged alias is reported as unique.
                    DACHelper.AddCommandParameter(dbCommand, "@p_BusinessesID", DbType.Guid, businessId);
                    DACHelper.AddCommandParameter(dbCommand, "@p_BusinessAlias", DbType.String,
                                                  businessIdString);
                    DbParameter param = DACHelper.AddCommandParameter(dbCommand, "@p_Unique",
                        DbType.Boolean);
                    param.Direction = ParameterDirection.Output;

                    ExecuteNonQuery(db, dbCommand);
                    isUnique = bool.Parse((db.GetParameterValue(dbCommand, "@p_Unique")).ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return isUnique;
        }

        /// <summary>
        /// Get all businesses from businesses table and corresponding organizations table
        /// </summary>
        /// <returns>Returns list of Business</returns>
        public List<Business> GetAllBusinesses()
        {
            List<Business> businesses = new List<Business>();
            
            try
            {
                Database db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, _getAllBusinessesSproc, true, (byte)CommandTimeout.Default))
                {
                    // The false argument is passed on to TypedDataReader's constructor; the outer
                    // using disposes the reader before the command.
                    using (var rdr = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (rdr.Read())
                        {
                            // Each row goes through CreateEntity, so the procedure must return
                            // every column that method reads, under the same names.
                            businesses.Add(CreateEntity(rdr));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            
            return businesses;
        }
    }
}
