/*
 * Reads, writes and deletes production and delivery group activity settings through eight named
 * stored procedures, with one get, insert, update and delete for each group kind. Every public
 * method builds a Database from the current DataContext, creates a command, binds parameters keyed
 * by the configuration Id and runs it. Any exception goes to ExceptionHelper before being
 * rethrown. Production rows carry a group type, work station, labor cost scheme, cutting scheme,
 * and a size limit with its type; delivery rows carry only the group type. Reads map at most the
 * first returned row into a GroupActivityConfiguration, or yield null when none comes back.
 */
using System;
using System.Data;
using System.Data.Common;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Production;
using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;

namespace LormeNix.ProjectManagement.DataAccess.Integration
{
    /// <summary>
    /// Holds no state beyond the data context, so one instance can serve repeated calls.
    /// DataContext can be reassigned between calls to point later operations at another context.
    /// </summary>
    public class GroupActivitiesDAC : ISupportsDataContext
    {

        #region Constants
        private const string GetProductionGroupSql = "[LormeNix].[Get_ProductionSort]";
        private const string InsertProductionGroupSql = "[LormeNix].[Insert_ProductionSort]";
        private const string UpdateProductionGroupSql = "[LormeNix].[Update_ProductionSort]";
        private const string DeleteProductionGroupSql = "[LormeNix].[Del_ProductionSort]";
        private const string GetDeliveryGroupSql = "[LormeNix].[Get_DeliverySort]";
        private const string InsertDeliveryGroupSql = "[LormeNix].[Insert_DeliverySort]";
        private const string UpdateDeliveryGroupSql = "[LormeNix].[Update_DeliverySort]";
        private const string DeleteDeliveryGroupSql = "[LormeNix].[Del_DeliverySort]";
        #endregion

        /// <summary>
        /// Starts on the shared default context until a caller assigns another one through
        /// DataContext.
        /// </summary>
        private IDataContext _context = DataContextBuilder.DefaultContext;

        /// <summary>
        /// Data context used by the DAC
        /// </summary>
        public IDataContext DataContext
        {
            get { return _context; }
            set
            {
                // Rejecting null keeps _context usable by DatabaseFactoryWrapper.CreateDatabase in
                // every data method.
                if (value == null)
                {
                    throw new ArgumentNullException("DataContext");
                }

                _context = value;
            }
        }

        /// <summary>
        /// Does nothing here, and no method in this class needs it to be called first.
        /// </summary>
        public virtual void Initialize()
        {

        }

        /// <summary>
        /// Insert GroupConfig
        /// </summary>
        /// <param name="activityConfiguration">activity configuration</param>
        public void InsertProductionActivity(GroupActivityConfiguration activityConfiguration)
        {
            try
            {
                // An unset (default) Guid for an optional reference becomes null, so null is bound
                // instead of the empty Guid. For example, a configuration with no cost scheme
                // chosen passes null for @LaborCostSchemesId. The three following references get
                // the same mapping.
                Guid? costSchemeId = activityConfiguration.SelectedCostSchemeId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedCostSchemeId;

                Guid? cuttingSchemeId = activityConfiguration.SelectedCuttingSchemeId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedCuttingSchemeId;

                Guid? selectedWorkStationId = activityConfiguration.SelectedWorkStationId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedWorkStationId;

                Guid? selectedProductionGroupTypeId = activityConfiguration.SelectedProductionGroupTypeId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedProductionGroupTypeId;

                // A Database is created from DataContext on each call rather than cached, so a
                // change of DataContext applies to the next operation.
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, InsertProductionGroupSql, true))
                {

                    // Id is bound as is, without the empty-to-null mapping used for the optional
                    // references.
                    DACHelper.AddCommandParameter(dbCommand, "@ProductionSortId", DbType.Guid, activityConfiguration.Id);
                    DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemesId", DbType.Guid, costSchemeId);
                    DACHelper.AddCommandParameter(dbCommand, "@CuttingSortsId", DbType.Guid, cuttingSchemeId);
                    DACHelper.AddCommandParameter(dbCommand, "@WorkStationsId", DbType.Guid, selectedWorkStationId);
                    DACHelper.AddCommandParameter(dbCommand, "@GroupTypeId", DbType.Guid, selectedProductionGroupTypeId);
                    // GroupSizeLimit is sent unchanged, even when it is zero. GroupSizeLimitType
                    // is narrowed to a byte to match the DbType.Byte parameter, so the enum values
                    // must stay within 0 to 255 to survive the cast.
                    DACHelper.AddCommandParameter(dbCommand, "@GroupSizeLimit", DbType.Int32, activityConfiguration.GroupSizeLimit);
                    DACHelper.AddCommandParameter(dbCommand, "@GroupSizeLimitType", DbType.Byte, (byte)activityConfiguration.GroupSizeLimitType);

                    // ExecuteScalar only runs the procedure; its return value is ignored, so
                    // nothing from the insert reaches the caller.
                    DACHelper.ExecuteScalar(DataContext, db, dbCommand);
                }
            }
            catch (Exception e)
            {
                // ProcessException handles the error first. The bare throw then rethrows the same
                // exception with its original stack trace, so callers still see the failure.
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        /// <summary>
        /// Delivery settings need only the Id and an optional group type. No other field of the
        /// configuration is sent.
        /// </summary>
        public void InsertDeliveryActivity(GroupActivityConfiguration activityConfiguration)
        {
            try
            {
                // Same mapping as for production: an unset delivery group type is bound as null.
                Guid? selectedDeliveryGroupTypeId = activityConfiguration.SelectedDeliveryGroupTypeId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedDeliveryGroupTypeId;

                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, InsertDeliveryGroupSql, true))
                {

                    DACHelper.AddCommandParameter(dbCommand, "@DeliverySortId", DbType.Guid, activityConfiguration.Id);
                    DACHelper.AddCommandParameter(dbCommand, "@GroupTypeId", DbType.Guid, selectedDeliveryGroupTypeId);

                    DACHelper.ExecuteScalar(DataContext, db, dbCommand);
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        /// <summary>
        /// Uses the same seven parameters and mappings as InsertProductionActivity but calls the
        /// update procedure. GroupActivityConfigurationManager calls it only after a read by the
        /// same Id returned a row.
        /// </summary>
        public void UpdateProductionGroupActivity(GroupActivityConfiguration activityConfiguration)
        {
            try
            {
                Guid? costSchemeId = activityConfiguration.SelectedCostSchemeId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedCostSchemeId;

                Guid? cuttingSchemeId = activityConfiguration.SelectedCuttingSchemeId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedCuttingSchemeId;

                Guid? selectedWorkStationId = activityConfiguration.SelectedWorkStationId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedWorkStationId;

                Guid? selectedProductionGroupTypeId = activityConfiguration.SelectedProductionGroupTypeId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedProductionGroupTypeId;

                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateProductionGroupSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@ProductionSortId", DbType.Guid, activityConfiguration.Id);
                    DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemesId", DbType.Guid, costSchemeId);
                    DACHelper.AddCommandParameter(dbCommand, "@CuttingSortsId", DbType.Guid, cuttingSchemeId);
                    DACHelper.AddCommandParameter(dbCommand, "@WorkStationsId", DbType.Guid, selectedWorkStationId);
                    DACHelper.AddCommandParameter(dbCommand, "@GroupTypeId", DbType.Guid, selectedProductionGroupTypeId);
                    DACHelper.AddCommandParameter(dbCommand, "@GroupSizeLimit", DbType.Int32, activityConfiguration.GroupSizeLimit);
                    // The last parameter and the ExecuteScalar call share one line, so the
                    // procedure runs only after all seven parameters are bound.
                    DACHelper.AddCommandParameter(dbCommand, "@GroupSizeLimitType", DbType.Byte, (byte)activityConfiguration.GroupSizeLimitType); DACHelper.ExecuteScalar(DataContext, db, dbCommand);
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        /// <summary>
        /// Delivery counterpart of the update, sending the same two parameters as
        /// InsertDeliveryActivity.
        /// </summary>
        public void UpdateDeliveryGroupActivity(GroupActivityConfiguration activityConfiguration)
        {
            try
            {
                Guid? selectedDeliveryGroupTypeId = activityConfiguration.SelectedDeliveryGroupTypeId == default(Guid)
                    ? (Guid?)null
                    : activityConfiguration.SelectedDeliveryGroupTypeId;

                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateDeliveryGroupSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@DeliverySortId", DbType.Guid, activityConfiguration.Id);
                    DACHelper.AddCommandParameter(dbCommand, "@GroupTypeId", DbType.Guid, selectedDeliveryGroupTypeId);

                    DACHelper.ExecuteScalar(DataContext, db, dbCommand);
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        public GroupActivityConfiguration GetProductionGroupActivityConfiguration(Guid configurationId)
        {
            // Stays null when the procedure returns no row. GroupActivityConfigurationManager
            // relies on that null to choose insert over update.
            GroupActivityConfiguration activityConfiguration = null;
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetProductionGroupSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@ProductionSortId", DbType.Guid, configurationId);
                    // The entity is built inside this using block while the row is current; only
                    // the finished object outlives the reader.
                    using (var dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand), false))
                    {
                        // Only the first row is read; any further rows returned for the same Id
                        // are ignored.
                        if (dataReader.Read())
                        {
                            activityConfiguration = CreateProductionGroupActivityConfiguration(dataReader);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            return activityConfiguration;
        }

        public GroupActivityConfiguration GetDeliveryGroupActivityConfiguration(Guid configurationId)
        {
            // Follows the same rule as the production read: null when no row comes back.
            GroupActivityConfiguration activityConfiguration = null;
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetDeliveryGroupSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@DeliverySortId", DbType.Guid, configurationId);
                    using (var dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand), false))
                    {
                        if (dataReader.Read())
                        {
                            activityConfiguration = CreateDeliveryGroupActivityConfiguration(dataReader);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            return activityConfiguration;
        }

        /// <summary>
        /// Deletes by Id alone with no record version, and the ExecuteScalar result is discarded.
        /// </summary>
        public void DeleteProductionGroupActivityConfiguration(Guid configurationId)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, DeleteProductionGroupSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@ProductionSortId", DbType.Guid, configurationId);
                    DACHelper.ExecuteScalar(DataContext, db, dbCommand);
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        public void DeleteDeliveryGroupActivityConfiguration(Guid configurationId)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, DeleteDeliveryGroupSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@DeliverySortId", DbType.Guid, configurationId);
                    DACHelper.ExecuteScalar(DataContext, db, dbCommand);
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        /// <summary>
        /// Creates the GroupActivityConfiguration with the data reader provided.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>The created entity.</returns>
        private GroupActivityConfiguration CreateProductionGroupActivityConfiguration(TypedDataReader dataReader)
        {
            // Column names must match the result of the production get procedure, and GroupType is
            // fixed to Production rather than read from the row. The constructor takes group type,
            // work station, labor cost scheme and cutting scheme in an order that differs from the
            // insert parameters, so any constructor change must keep this mapping aligned.
            var entity = new GroupActivityConfiguration(dataReader.GetGuid("ProductionSortId"),
                GroupType.Production,
                dataReader.GetGuid("GroupTypeId"),
                dataReader.GetGuid("WorkStationsId"),
                dataReader.GetGuid("LaborCostSchemesId"),
                dataReader.GetGuid("CuttingSortsId"),
                dataReader.GetInt32("GroupSizeLimit"),
                dataReader.GetEnum<GroupActivitySizeLimitType>("GroupSizeLimitType"));

            return entity;
        }

        /// <summary>
        /// Creates the GroupActivityConfiguration with the data reader provided.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>The created entity.</returns>
        private GroupActivityConfiguration CreateDeliveryGroupActivityConfiguration(TypedDataReader dataReader)
        {
            // Uses the three-argument constructor with GroupType fixed to Delivery, so values used
            // only by production are left to whatever that constructor sets.
            var entity = new GroupActivityConfiguration(dataReader.GetGuid("DeliverySortId"),
                GroupType.Delivery,
                dataReader.GetGuid("GroupTypeId"));

            return entity;
        }

    }
}
