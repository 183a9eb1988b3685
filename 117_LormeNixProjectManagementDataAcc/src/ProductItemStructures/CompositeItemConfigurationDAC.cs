/*
 * Reads and writes the category/value selections attached to composite items through two stored
 * procedures. A read passes one item database id and turns each returned row into a
 * CompositeItemConfiguration. A write packs any number of configurations into one table-valued
 * parameter, so a single procedure call stores them all. Both paths hand any exception to
 * ExceptionHelper and then rethrow it, so callers still see the failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    public class CompositeItemConfigurationDAC
    {
        /// <summary>
        /// Supplied once by the constructor and passed to every DACHelper call; it is never
        /// replaced.
        /// </summary>
        private readonly IDataContext _context;
        private const string GetItemCompositeConfigurationsByItemsIdStoredProcSql = @"[LormeNix].[Get_ItemCompositeConfigurationsByItemsId]";
        private const string InsertItemCompositeConfigurationStoredProcSql = @"[LormeNix].[Insert_ItemCompositeConfiguration]";

        public CompositeItemConfigurationDAC(IDataContext context)
        {
            _context = context;
        }

        #region Public Methods
        internal void Insert(IEnumerable<CompositeItemConfiguration> entities)
        {
            try
            {
                // The lambda waits until DACHelper has created the command, then hands that
                // command and its database object to FillInsertCommandParams.
                DACHelper.ExecuteStoredProcedure(_context, InsertItemCompositeConfigurationStoredProcSql, (db, dbCommand) => FillInsertCommandParams(db, dbCommand, entities));
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                // A bare throw keeps the original stack trace after the exception has been
                // processed.
                throw;
            }
        }
        #endregion

        #region Internal Methods
        internal IEnumerable<CompositeItemConfiguration> GetCompositeConfigurationsByItemsId(long itemsDbId)
        {
            // Created before the try, so an item with no rows yields an empty list rather than
            // null.
            List<CompositeItemConfiguration> configurations = new List<CompositeItemConfiguration>();
            try
            {
                using (var dataReader = new TypedDataReader(
                    DACHelper.ExecuteStoredProcedureWithOutput(
                        _context,
                        GetItemCompositeConfigurationsByItemsIdStoredProcSql,
                        (db, cmd) =>
                        {
                            DACHelper.AddCommandParameter(cmd, "@Items_Id", DbType.Int64, itemsDbId);
                        }),
                    false))
                {
                    CreateCompositeConfigurations(configurations, dataReader);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return configurations;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Appends to the caller's list instead of returning a new one, adding one configuration
        /// per row until the reader is exhausted.
        /// </summary>
        private void CreateCompositeConfigurations(List<CompositeItemConfiguration> configurations, TypedDataReader dataReader)
        {
            while (dataReader.Read())
            {
                configurations.Add(new CompositeItemConfiguration(
                    dataReader.GetInt64("Items_Id"),
                    dataReader.GetString("ApplicationSelectionListCategory"),
                    dataReader.GetString("ApplicationSelectionListValue")));
            }
        }

        private void FillInsertCommandParams(Microsoft.Practices.EnterpriseLibrary.Data.Database db, DbCommand dbCommand, IEnumerable<CompositeItemConfiguration> entities)
        {
            // If any argument is null, no parameter is added at all. An empty entities sequence,
            // by contrast, still sends a zero-row table.
            if (db == null || dbCommand == null || entities == null) return;

            DataTable table = new DataTable();
            table.Columns.Add("Items_Id", typeof(long));
            table.Columns.Add("ApplicationSelectionListCategory", typeof(string));
            table.Columns.Add("ApplicationSelectionListValue", typeof(string));

            // Rows.Add assigns values by position. A configuration with ItemsDbId 42 becomes the
            // row (42, category, value), in the column order declared above.
            foreach (CompositeItemConfiguration conf in entities)
            {
                table.Rows.Add(
                    conf.ItemsDbId,
                    conf.ApplicationSelectionListCategory,
                    conf.ApplicationSelectionListValue);
            }
            SqlParameter param = new SqlParameter("@ItemCompositeConfiguration",table);
            // A structured parameter must name its SQL table type, and that type's columns are
            // matched to the DataTable's columns by ordinal.
            param.TypeName = "[LormeNix].[ItemCompositeConfigurationType]";
            param.SqlDbType = SqlDbType.Structured;

            dbCommand.Parameters.Add(param);
        }
        #endregion
    }
}
