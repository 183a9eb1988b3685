/*
 * Maps ApplicationSelectionListCategory entities to rows of
 * BusinessMgmt.ApplicationSelectionListCategories by giving the RootEntityDAC base the SQL text,
 * the command parameters and a row-to-entity mapper through overrides. Single reads use the by-Id
 * select, and the all-items read uses the same text with its WHERE clause cut off. Inserts and
 * updates return the row's new RecordVersion through OUTPUT. Updates also match on the old
 * RecordVersion, so they only hit a row nobody has changed since it was read. Deletes go through a
 * stored procedure that takes the id and the timestamp. IsCategoryNameUnique runs its own command,
 * apart from these overrides.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Text;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace LormeNix.Common.DataAccess.SystemConfiguration
{
    /// <summary>
    /// A class that performs database CRUD operation on the ApplicationSelectionListCategory
    /// business entity.
    /// </summary>
    public sealed class ApplicationSelectionListCategoryDAC : RootEntityDAC<ApplicationSelectionListCategory>
    {
        #region Fields

        /// <summary>
        /// The IdColumnName of Entity
        /// </summary>
        const String _idColumnName = "ApplicationSelectionListCategoriesID";

        /// <summary>
        /// Select category Ids SQL.
        /// </summary>
        const String _selectCategoryIdsSql =
            @"
         SELECT [ApplicationSelectionListCategoriesID]
         FROM [BusinessMgmt].[ApplicationSelectionListCategories]";

        /// <summary>
        /// Select category by Id SQL.
        /// </summary>
        const String _selectCategoryByIdSql =
            @"
         SELECT
            [ApplicationSelectionListCategoriesID],
            [CategoryName],
            [IsPredefined],
            [Note],
            [IsUserExtensible],
            [DataType],
            [PrecisionOfDecimal],
            [ScaleOfDecimal],
            [RecordVersion],
            [AllowAlias]
         FROM [BusinessMgmt].[ApplicationSelectionListCategories]
         WHERE [ApplicationSelectionListCategoriesID] = @p_ApplicationSelectionListCategoriesID";

        /// <summary>
        /// Insert category SQL.
        /// </summary>
        const String _insertSql =
            @"
         INSERT [BusinessMgmt].[ApplicationSelectionListCategories]
         (
            [ApplicationSelectionListCategoriesID],
            [CategoryName],
            [IsPreDefined],
            [IsUserExtensible],
            [DataType],
            [PrecisionOfDecimal],
            [ScaleOfDecimal],
            [AllowAlias]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ApplicationSelectionListCategoriesID,
            @p_CategoryName,
            0,
            1,
            @p_DataType,
            @p_PrecisionOfDecimal,
            @p_ScaleOfDecimal,
            @p_AllowAlias
         )";

        /// <summary>
        /// Update category SQL.
        /// </summary>
        const String _updateSql =
            @"
         UPDATE [BusinessMgmt].[ApplicationSelectionListCategories]
         SET
            [CategoryName] = @p_CategoryName,
            [DataType] = @p_DataType,
            [PrecisionOfDecimal] = @p_PrecisionOfDecimal,
            [ScaleOfDecimal] = @p_ScaleOfDecimal,
            [AllowAlias] = @p_AllowAlias
         OUTPUT INSERTED.RecordVersion
         WHERE
            [ApplicationSelectionListCategoriesID] = @p_ApplicationSelectionListCategoriesID
            AND [RecordVersion] = @p_TimeStamp";

        /// <summary>
        /// Delete category SQL.
        /// </summary>
        const String _deleteStoredProcedureSql =
            "[LormeNix].[Del_ApplicationSelectionListCategories]";

        /// <summary>
        /// Is category name unique SQL.
        /// </summary>
        const String _checkUniqueCategoryNameSql =
            @"
         IF EXISTS
         (
            SELECT TOP 1 1 
            FROM [BusinessMgmt].[ApplicationSelectionListCategories]
            WHERE
               [CategoryName] = @p_CategoryName
               AND [ApplicationSelectionListCategoriesID] != @p_ApplicationSelectionListCategoriesID
         )
            SET @p_Unique = 0
         ELSE
            SET @p_Unique = 1";

        #endregion

        #region Properties

        /// <summary>
        /// Delete SP name, which implementing class must define.
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            // The base class gets a stored procedure name here rather than SQL text, so the
            // parameters in FillDeleteStoredProcedureParameters must match that procedure's own
            // parameter names.
            get { return _deleteStoredProcedureSql; }
        }

        #endregion

        #region Method Override

        /// <summary>
        /// Gets all items.
        /// </summary>
        /// <param name="parentType">Parent type.</param>
        /// <returns>Retrieves all item statement.</returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            //Exclude the where clause.
            return _selectCategoryByIdSql.Substring(0, _selectCategoryByIdSql.IndexOf("WHERE") - 1);
        }

        /// <summary>
        /// The constructor arguments are positional, so this order must follow the constructor's
        /// parameter order; note that ScaleOfDecimal is read before PrecisionOfDecimal. Note and
        /// IsPredefined are read here but never written by this class: the insert fixes
        /// IsPreDefined to 0 and IsUserExtensible to 1, and the update touches neither.
        /// </summary>
        protected override ApplicationSelectionListCategory CreateEntity(TypedDataReader dataReader)
        {
            return new ApplicationSelectionListCategory(
                dataReader.GetGuid(_idColumnName),
                dataReader.GetString("CategoryName"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetString("Note"),
                dataReader.GetBoolean("IsPredefined"),
                dataReader.GetBoolean("IsUserExtensible"),
                dataReader.GetEnum<DataType>("DataType"),
                dataReader.GetByte("ScaleOfDecimal"),
                dataReader.GetByte("PrecisionOfDecimal"),
                dataReader.GetBoolean("AllowAlias"));
        }

        protected override string GetEntityQueryStatement()
        {
            // GetAllItemsStatement builds its SQL by cutting this same string at its first "WHERE"
            // and dropping one more character before it. An edit that puts "WHERE" earlier in this
            // text, for example in a column name, changes the all-items query too.
            return _selectCategoryByIdSql;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            // This query has no parameters and ignores parentType, because categories are root
            // entities with no parent filter.
            return _selectCategoryIdsSql;
        }

        protected override string GetIdColumnName()
        {
            return _idColumnName;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            // The name must match the placeholder in _selectCategoryByIdSql exactly.
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListCategoriesID",
                DbType.Guid, id);
        }

        /// <summary>
        /// Nothing is added because _selectCategoryIdsSql has no placeholders.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId) { }

        /// <summary>
        /// IsPreDefined and IsUserExtensible are literals in _insertSql, so they are not bound
        /// here. RecordVersion is not bound either, because the database supplies it and the
        /// statement returns it through OUTPUT.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ApplicationSelectionListCategory entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListCategoriesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_CategoryName", DbType.String, entity.CategoryName);
            // The DataType enum value is passed as is, typed as Byte to match the column.
            DACHelper.AddCommandParameter(dbCommand, "@p_DataType", DbType.Byte, entity.DataType);
            // Precision and scale are bound as Int32, although CreateEntity reads both columns
            // back with GetByte.
            DACHelper.AddCommandParameter(dbCommand, "@p_PrecisionOfDecimal", DbType.Int32, entity.Precision);
            DACHelper.AddCommandParameter(dbCommand, "@p_ScaleOfDecimal", DbType.Int32, entity.Scale);
            DACHelper.AddCommandParameter(dbCommand, "@p_AllowAlias", DbType.Boolean, entity.AllowAlias);
        }

        protected override string GetInsertStatement()
        {
            return _insertSql;
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
            ApplicationSelectionListCategory entity)
        {
            // The update reuses every insert parameter, and each of them has a matching
            // placeholder in _updateSql. Any parameter added to FillInsertCommandParams is
            // therefore sent on updates as well.
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            // The old RecordVersion feeds the WHERE clause. If another write changed the row after
            // it was read, no row matches and OUTPUT returns no version.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override string GetUpdateStatement()
        {
            return _updateSql;
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // These names have no "p_" prefix because they bind to the stored procedure's declared
            // parameters, not to inline SQL placeholders.
            DACHelper.AddCommandParameter(dbCommand, "@ApplicationSelectionListCategoriesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        #endregion

        /// <summary>
        /// Checks whether the given name is unique.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <param name="categoryId">The category name to check.</param>
        /// <returns>true if unique, otherwise false.</returns>
        public bool IsCategoryNameUnique(String name, Guid categoryId)
        {
            // This command runs its own SQL through ExecuteNonQuery, and the result comes back
            // only through the output parameter.
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkUniqueCategoryNameSql, false))
            {
                // The category's own id is excluded from the check, so saving a category under its
                // current name still counts as unique. If the name "Sizes" belongs to a different
                // id, @p_Unique is set to 0 and the method returns false.
                DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationSelectionListCategoriesID", DbType.Guid, categoryId);
                DACHelper.AddCommandParameter(dbCommand, "@p_CategoryName", DbType.String, name);
                // The SQL sets this output to 0 or 1 on both branches of the IF, so it always has
                // a value after execution.
                DbParameter paramUnique = DACHelper.AddCommandParameter(dbCommand, "@p_Unique", DbType.Boolean);
                paramUnique.Direction = ParameterDirection.Output;

                ExecuteNonQuery(db, dbCommand);

                // The value is turned into text and then parsed back into a bool.
                return Boolean.Parse((db.GetParameterValue(dbCommand, "@p_Unique")).ToString());
            }
        }
    }
}
