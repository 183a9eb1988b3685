/*
 * Reads and writes configuration block rows in the [Common].[Blocks] table, and finds blocks of
 * one type above or below a block or owner in the business and facility tree. Each operation
 * follows the same sequence: it gets a Database for the current DataContext, builds a command
 * through DACHelper, binds Guid parameters, and executes through DACHelper with that same context.
 * Result rows are read through a TypedDataReader and mapped by CreateEntity. Any failure is passed
 * to ExceptionHelper and then rethrown. The only shared state is the data context, which every
 * call reads afresh, so the context should be set before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.ConfigurationBlockComponent.DataAccess
{
    /// <summary>
    /// Implements the data access controller contract, and supports a swappable data context so
    /// that callers can run these commands under a context of their own.
    /// </summary>
    public class ConfigurationBlockDAC : IDataAccessController, ISupportsDataContext
    {
        /// <summary>
        /// Starts as the builder's default context. Every method reads it through DataContext at
        /// call time, so replacing it affects all later calls but not a call already in progress.
        /// </summary>
        private IDataContext _context = DataContextBuilder.DefaultContext;
        /// <summary>
        /// Used by CreateEntity to read the block's key. The other readers name the column with a
        /// literal instead.
        /// </summary>
        private const string IdColumnName = "BlocksID";

        private const string InsertSql = @"
                            INSERT [Common].[Blocks] (
                                [BlocksID]
                               ,[OwnerID]
                               ,[SystemSelectionListsID]
                            )
                            OUTPUT INSERTED.RecordVersion
                            VALUES (
                                @p_BlocksID
                               ,@p_OrganizationId
                               ,@p_BlockTypeId
                            )";

        private const string DeleteSql = @"
                            DELETE [Common].[Blocks]
                            WHERE [BlocksID] = @p_BlocksID ";

        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Blocks_Admin]";

        /// <summary>
        /// The inner join to ApplicationSelectionLists drops a block whose SystemSelectionListsID
        /// has no matching list row, so GetBlock returns null for such a block even though the
        /// block exists.
        /// </summary>
        private const string SelectSql = @"
                            SELECT 
                                  b.[BlocksID],
                                  s.[ListName] ,
                                  b.[SystemSelectionListsID],
                                  b.[OwnerID],
                                  b.[RecordVersion]  
                            FROM 
                                  [Common].[Blocks] as b
                                    INNER JOIN [BusinessMgmt].[ApplicationSelectionLists] as s ON s.[ApplicationSelectionListsID] = b.[SystemSelectionListsID] 
                            WHERE 
                                  b.[BlocksID] = @p_BlocksID
                                  ";

        /// <summary>
        /// The comma join with the id match in WHERE acts as an inner join, so the same rule
        /// applies: blocks whose type has no selection list row are left out.
        /// </summary>
        private const string SelectAllByOrganizationSql = @"
                            SELECT 
                                  b.[BlocksID],
                                  s.[ListName] ,
                                  b.[SystemSelectionListsID],
                                  b.[OwnerID],
                                  b.[RecordVersion]
                            FROM 
                                  [Common].[Blocks] as b, [BusinessMgmt].[ApplicationSelectionLists] as s
                            WHERE 
                                  b.[OwnerID] = @p_OrganizationID 
                                  AND s.[ApplicationSelectionListsID] = b.[SystemSelectionListsID] ";

        /// <summary>
        /// The recursive CTE holds only business ids. The anchor gives the owning facility's
        /// business in the first column or the owning business in the second, and each step adds
        /// the parent of a listed business. Facility-owned blocks never match the final join, but
        /// blocks on the start block's own business do match. DISTINCT collapses the repeats that
        /// the OR join creates.
        /// </summary>
        private const string SelectBlocksInHigherLevelSql =
            @"
                     WITH 
                     Business AS
                     (
	                     SELECT f.businessesid,bu.businessesid as businessid 
	                     FROM [Common].[Blocks] b 
	                     LEFT JOIN [BusinessMgmt].[Facilities] f 
	                     ON b.ownerid = f.facilitiesid
	                     LEFT JOIN [BusinessMgmt].[Businesses] bu
	                     ON bu.businessesid = b.ownerid
	                     WHERE b.blocksid = @p_BlocksID
                     	
	                     UNION ALL

	                     SELECT bu.parentbusinessesid,b.businessesid 
	                     FROM [BusinessMgmt].[Businesses] bu
	                     INNER JOIN Business b
	                     ON bu.businessesid = b.businessesid
	                     OR b.businessid = bu.businessesid
                     )

                     SELECT DISTINCT bl.blocksid 
                     FROM [Common].[Blocks] bl INNER JOIN Business b 
                     ON bl.ownerid = b.businessesid
                     OR bl.ownerid = b.businessid 
                     WHERE bl.systemselectionlistsid = @p_BlockTypeId";

        /// <summary>
        /// The anchor matches only when the block's owner is a business, so a facility-owned start
        /// block yields an empty list. The facility CTE right-joins so that businesses with no
        /// facilities still appear. The final select takes blocks owned by the start business, its
        /// descendants or their facilities. DISTINCT is needed because a business with several
        /// facilities matches once per facility row.
        /// </summary>
        private const string SelectBlocksInLowerLevelSql =
            @"                    
                     WITH 
                     Business as
                     (
	                     SELECT businessesid FROM [BusinessMgmt].[Businesses] bu
	                     INNER JOIN [Common].[Blocks] b
	                     ON bu.businessesid = b.ownerid
	                     WHERE b.blocksid = @p_BlocksID

	                     UNION ALL

	                     SELECT bu.businessesid FROM [BusinessMgmt].[Businesses] bu
	                     INNER JOIN business b 
	                     ON bu.parentbusinessesid = b.businessesid
                     )

                     , facility as
                     (
	                     SELECT f.facilitiesid,b.businessesid FROM [BusinessMgmt].[Facilities] f
	                     RIGHT JOIN business b ON f.businessesid = b.businessesid
                     )

                     SELECT distinct b.blocksid  FROM [Common].[Blocks] b
                     INNER JOIN Facility f
                     ON f.facilitiesid = b.ownerid
                     OR f.businessesid = b.ownerid
                     WHERE b.systemselectionlistsid = @p_BlockTypeId";

        /// <summary>
        /// Level 0 holds the owner itself plus, when the owner is a facility, its business, and
        /// each parent step adds one level. For example, facility F in business B1 under B0 gives
        /// (F,0), (B1,0), (B0,1), so blocks come back nearest first. The order within one level is
        /// not fixed.
        /// </summary>
        private const string SelectListOfBlockIdsInHigherLevelSql =
            @"                     
                        WITH IDs(IDs, level)
                        AS
                        (
	                        SELECT @p_OwnerId as IDs, 0 as level
                        	
	                        UNION ALL
	                        SELECT BusinessesID as IDs, 0 as level
	                        FROM [BusinessMgmt].[Facilities] f
	                        WHERE f.FacilitiesID = @p_OwnerId

	                        UNION ALL

	                        SELECT ParentBusinessesID as IDs, level + 1
	                        FROM [BusinessMgmt].[Businesses] b, IDs Id
	                        WHERE b.BusinessesId = Id.IDs and ParentBusinessesId IS NOT NULL
                        )
                        SELECT BlocksID 
                        FROM [Common].[Blocks], IDs
                        WHERE OwnerID = IDs 
                        AND SystemSelectionListsID = @p_BlockTypeId 
                        ORDER BY level
                       ";

        /// <summary>
        /// Collects the owner and every descendant business in a table variable, then appends the
        /// facilities of those businesses, and returns blocks of the given type owned by any
        /// collected id. No ORDER BY is applied.
        /// </summary>
        private const string SelectListOfBlockIdsInLowerLevelSql =
            @"        
                     DECLARE @BFs TABLE (id uniqueidentifier);
                     WITH Bs (ID)
                     AS
                     (
	                     SELECT @p_OwnerID
                     	
	                     UNION ALL

	                     SELECT B.BusinessesID
	                     FROM [BusinessMgmt].[Businesses] B, Bs Id
	                     WHERE B.ParentBusinessesID = Id.ID
                     )

                     INSERT INTO @BFs(id)
                     SELECT *
                     FROM Bs;

                     INSERT INTO @BFs(id)
                     SELECT FacilitiesID
                     FROM @BFs s, [BusinessMgmt].[Facilities]
                     WHERE s.ID=BusinessesID

                     SELECT BlocksID 
                     FROM [Common].[Blocks] 
                     WHERE OwnerID IN (SELECT * FROM @BFs) 
                     AND SystemSelectionListsID = @p_BlockTypeId
                       ";

        /// <summary>
        /// Stored procedure used by MoveConfigBlocksToOperatingCompany. Its integer return value
        /// reports the outcome.
        /// </summary>
        private const string MoveConfigBlocksToOCSql = "[LormeNix].[MoveConfigBlocksToOperatingCompany]";

        #region  CreateEntity
        /// <summary>
        /// CreateEntity takes a TypedDataReader and turns it
        /// into an ConfigurationBlock object    
        /// </summary>
        /// <param name="dataReader"></param>
        /// <returns></returns>
        private ConfigurationBlock CreateEntity(TypedDataReader dataReader)
        {
            Guid systemSelectionListsId = dataReader.GetGuid("SystemSelectionListsID");
            // Constructor arguments are id, block type (the SystemSelectionListsID column), owner
            // and record version, in that order.
            return new ConfigurationBlock(
                dataReader.GetGuid(IdColumnName),
                systemSelectionListsId,
                dataReader.GetGuid("OwnerID"),
                dataReader.GetTimeStamp("RecordVersion")
            );
        }
        #endregion



        #region Public Interface

        /// <summary>
        /// Creates a new ConfigurationBlock
        /// </summary>
        /// <param name="block">The ConfigurationBock to be created.</param>
        public void InsertBlock(IConfigurationBlock block)
        {
            try
            {
                // A Database is created for each call from the current DataContext, so no
                // connection object is held between calls.
                var database = DatabaseFactoryWrapper.CreateDatabase(DataContext);

                // Created without the third argument because this is inline SQL text. In this
                // class, only the two stored procedure names pass true.
                using (var command = DACHelper.CreateCommand(
                    database,
                    InsertSql))
                {
                    DACHelper.AddCommandParameter(command, "@p_BlocksID", System.Data.DbType.Guid, block.Id);
                    DACHelper.AddCommandParameter(command, "@p_OrganizationId", System.Data.DbType.Guid, block.OrganizationId);
                    DACHelper.AddCommandParameter(command, "@p_BlockTypeId", System.Data.DbType.Guid, block.BlockTypeId);

                    // Runs through DACHelper with the DataContext, so the insert takes part in
                    // whatever scope that context carries. The OUTPUT row version is not read back
                    // into the block.
                    DACHelper.ExecuteNonQuery(DataContext, database, command);
                }
            }
            catch (Exception exception)
            {
                // Lets ExceptionHelper handle the error first. The bare throw then rethrows the
                // same exception with its original stack trace, so callers still see the failure.
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Deletes a ConfigurationBlock
        /// </summary>
        /// <param name="block">the ConfigurationBlock to be deleted.</param>
        public void DeleteBlock(IConfigurationBlock block)
        {

            // Only the concrete ConfigurationBlock type is deleted. A null block or any other
            // implementation returns silently without touching the database.
            var castBlock = block as ConfigurationBlock;

            if (castBlock == null)
            {
                return;
            }

            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (var command = DACHelper.CreateCommand(
                    database,
                    DeleteStoredProcedureSql,
                    true))
                {
                    // Binds block.Id from the interface. The cast above only serves as the type
                    // check.
                    DACHelper.AddCommandParameter(command, "@BlocksID", System.Data.DbType.Guid, block.Id);

                    DACHelper.ExecuteNonQuery(DataContext, database, command);
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the configuration block based upon the blockId.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <returns></returns>
        public ConfigurationBlock GetBlock(Guid blockId)
        {
            // Stays null when no row matches, including the case where the block's type has no
            // selection list row.
            ConfigurationBlock result = null;

            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (var command = DACHelper.CreateCommand(
                    database,
                    SelectSql))
                {
                    DACHelper.AddCommandParameter(command, "@p_BlocksID", System.Data.DbType.Guid, blockId);
                    using (var reader = new TypedDataReader(
                        DACHelper.ExecuteReader(DataContext, database, command)))
                    {
                        // Only the first row is mapped. Any further rows are ignored.
                        if (reader.Read())
                        {
                            result = CreateEntity(reader);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return result;
        }

        internal List<Guid> GetConfigurationBlocks(Guid blockId, Guid blockTypeId, bool getHigherLevel)
        {
            // An exception is always rethrown, so a normal return always gives a list, which is
            // empty when nothing matches.
            List<Guid> result = null;

            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                // true picks the walk up through ancestor businesses, and false picks the walk
                // down through descendants and their facilities. Both queries bind the same two
                // parameters.
                using (var command = DACHelper.CreateCommand(database, getHigherLevel ? SelectBlocksInHigherLevelSql : SelectBlocksInLowerLevelSql))
                {
                    DACHelper.AddCommandParameter(command, "@p_BlocksID", System.Data.DbType.Guid, blockId);
                    DACHelper.AddCommandParameter(command, "@p_BlockTypeId", System.Data.DbType.Guid, blockTypeId);

                    using (var reader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, database, command)))
                    {
                        result = new List<Guid>();

                        while (reader.Read())
                        {
                            result.Add(reader.GetGuid("BlocksId"));

                        }
                    }
                }
            }
            catch (Exception exception)
            {
               ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Blocks of the given type on the start block's business and its ancestors. Facility-owned
        /// blocks are not included.
        /// </summary>
        internal List<Guid> GetConfigurationBlockIdsInHigherLevel(Guid blockId, Guid blockTypeId)
        {
            return GetConfigurationBlocks(blockId, blockTypeId, true);
        }

        /// <summary>
        /// Blocks of the given type at or below the start block's business. The list is empty when
        /// the start block is owned by a facility.
        /// </summary>
        internal List<Guid> GetConfigurationBlockIdsInLowerLevel(Guid blockId, Guid blockTypeId)
        {
            return GetConfigurationBlocks(blockId, blockTypeId, false);
        }

        /// <summary>
        /// Gets all configuration blocks for the given organization.
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <returns>Returns an array of ConfigurationBlock objects</returns>
        public ConfigurationBlock[] GetByOrganization(Guid organizationId)
        {
            // An empty organization id short-circuits to null, not an empty array, so callers must
            // handle both null and a zero-length result.
            if (organizationId == Guid.Empty)
            {
                return null;
            }
            List<ConfigurationBlock> results = null;
            ConfigurationBlock blockEntity = null;
            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (var command = DACHelper.CreateCommand(
                    database,
                    SelectAllByOrganizationSql))
                {
                    DACHelper.AddCommandParameter(command, "@p_OrganizationID", System.Data.DbType.Guid, organizationId);
                    using (var reader = new TypedDataReader(
                        DACHelper.ExecuteReader(DataContext, database, command)))
                    {
                        // The list is created only after the reader opens, so an organization with
                        // no blocks returns an empty array.
                        results = new List<ConfigurationBlock>();
                        while (reader.Read())
                        {
                            blockEntity = CreateEntity(reader);
                            if (blockEntity != null)
                            {
                                results.Add(blockEntity);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
               ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            // Converted to an array so the caller gets a fixed snapshot of the rows read.
            return results.ToArray();
        }

        /// <summary>
        /// Starts from an owner id rather than a block. The result keeps the query's nearest-first
        /// level order, which lets callers take the closest matching block first.
        /// </summary>
        internal List<Guid> GetListOfBlockIdsInHigherLevel(Guid ownerId, Guid blockTypeId)
        {
            List<Guid> result = null;

            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(DataContext);

                using (var command = DACHelper.CreateCommand(database, SelectListOfBlockIdsInHigherLevelSql))
                {
                    DACHelper.AddCommandParameter(command, "@p_OwnerID", System.Data.DbType.Guid, ownerId);
                    DACHelper.AddCommandParameter(command, "@p_BlockTypeId", System.Data.DbType.Guid, blockTypeId);

                    using (var reader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, database, command)))
                    {
                        // Rows are added in reader order, which preserves the ORDER BY level from
                        // the query.
                        result = new List<Guid>();

                        while (reader.Read())
                        {
                            result.Add(reader.GetGuid("BlocksId"));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Starts from an owner id. The result covers the owner, all descendant businesses and
        /// their facilities, in no fixed order.
        /// </summary>
        internal List<Guid> GetListOfBlockIdsInLowerLevel(Guid ownerId, Guid blockTypeId)
        {
            List<Guid> result = null;

            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(DataContext);

                using (var command = DACHelper.CreateCommand(database, SelectListOfBlockIdsInLowerLevelSql))
                {
                    DACHelper.AddCommandParameter(command, "@p_OwnerID", System.Data.DbType.Guid, ownerId);
                    DACHelper.AddCommandParameter(command, "@p_BlockTypeId", System.Data.DbType.Guid, blockTypeId);

                    using (var reader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, database, command)))
                    {
                        result = new List<Guid>();

                        while (reader.Read())
                        {
                            result.Add(reader.GetGuid("BlocksId"));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return result;
        }

        public bool MoveConfigBlocksToOperatingCompany(Guid existingOwnerId, Guid newOwnerId)
        {
            bool result = false;

            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(DataContext);

                using (var command = DACHelper.CreateCommand(database, MoveConfigBlocksToOCSql, true))
                {
                    DACHelper.AddCommandParameter(command, "@ExistingOwnerId", System.Data.DbType.Guid, existingOwnerId);
                    DACHelper.AddCommandParameter(command, "@NewOwnerId", System.Data.DbType.Guid, newOwnerId);
                    // Registered as a ReturnValue parameter so the procedure's RETURN code can be
                    // read after execution.
                    DACHelper.AddCommandParameter(command, "@ReturnValue", System.Data.DbType.Int16).Direction = System.Data.ParameterDirection.ReturnValue;
                    // The return value is filled in only once the command has run, so the read
                    // below must follow this call.
                    DACHelper.ExecuteNonQuery(DataContext, database, command);

                    // True only when the procedure returns 0. Any other return code, such as 1,
                    // gives false without throwing.
                    result = (Int32)database.GetParameterValue(command, "@ReturnValue") == 0;
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Every method reads the context through this property.
        /// </summary>
        public IDataContext DataContext
        {
            get { return _context; }
            set
            {
                // Null is rejected, so a null value never replaces the current context.
                if (value == null) throw new ArgumentNullException("DataContext");
                _context = value;
            }
        }

        #endregion
    }
}
