/*
 * Reads and writes pieces and their component members through stored procedures. Most writes pass
 * rows as table-valued parameters, then copy the keys and row versions the database returns back
 * onto the same in-memory entities. Piece inserts run in two steps: the piece rows first, then the
 * outline points of pieces that have a NonComponentMember, keyed by the database ids the first
 * step assigned. Component members are read in three result sets (members, plate geometry, member
 * geometry) and then get their polygons from a separate points query. Piece and component polygons
 * are both stored as rows with a PointOrder and sorted by it when read back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Settings;
using LormeNix.Materials.Common;
using LormeNix.Pieces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Piece = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    /// <summary>
    /// Supplies the base child-entity data access class with the procedure names and parameter
    /// builders for pieces, and adds separate entry points for component members and polygon
    /// points.
    /// </summary>
    public sealed class PieceDAC : ChildEntitySPDAC<Piece>, IChildrenOfMasterContainerDAC, IEntityCreator, ISaveBulkChangesDAC<Piece>
    {
        /// <summary>
        /// Column holding the piece Guid. Both the insert result reader and CreateEntity use it to
        /// match rows to entities.
        /// </summary>
        private const string IdColumnName = "PiecesID";

        private const string GetPiecesStoredProc = "EXEC [LormeNix].[Get_Pieces_for_Transactions] @Transactions_Id";
        /// <summary>
        /// Chosen when GetComponentMembersByStructureOrTransactionsID is called with
        /// BusinessObjectType.Structure; the next procedure is used for every other type.
        /// </summary>
        private const string GetComponentMembersByStructuresIdSql = "[LormeNix].[Get_ComponentPiecesByStructuresId]";
        private const string GetComponentMembersByTransactionsIdSql = "[LormeNix].[Get_ComponentPiecesByTransactionsId]";
        private const string GetComponentMembersByItemIdsSql = "[LormeNix].[Get_ComponentPiecesByItemIds]";
        private const string GetPiecesByItemsIdSql = "[LormeNix].[Get_PiecesByItemsId]";

        /// <summary>
        /// The piece delete procedure, exposed through DeleteStoredProcedureName. Component pieces
        /// are deleted by a separate procedure in DeleteComponentMembers.
        /// </summary>
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Pieces]";
        private const string DeleteComponentPiecesStoredProcedureSql = "[LormeNix].[Del_ComponentPieces]";

        /// <summary>
        /// The piece insert procedure returns one row per stored piece, which Insert reads back for
        /// timestamps and database ids.
        /// </summary>
        private const string InsertPieceStoredProc = "[LormeNix].[Insert_Pieces]";
        private const string InsertComponentMembersStoredProc = "[LormeNix].[Insert_ComponentPieces]";
        private const string InsertComponentMemberPiecesStoredProc = "[LormeNix].[Insert_ComponentPiecePoints]";
        private const string InsertNonComponentMemberPiecesStoredProc = "[LormeNix].[Insert_NonComponentPiecePoints]";
        /// <summary>
        /// GetPolygonPoints picks this procedure or the next one based on its isComponentMember
        /// flag. Each takes a list of bigint ids.
        /// </summary>
        private const string GetComponentPiecePointsByIdsSql = "[LormeNix].[Get_ComponentPiecePointsByIdList]";
        private const string GetNonComponentPiecePointsByPieceIdsSql = "[LormeNix].[Get_NonComponentPiecePointsByPieceIdList]";

        /// <summary>
        /// Update procedures for pieces and component pieces. Both take the same table-valued
        /// parameter shapes as the matching inserts.
        /// </summary>
        private const string UpdateStoredProc = "[LormeNix].[Update_Pieces]";
        private const string UpdateComponentMembersStoredProc = "[LormeNix].[Update_ComponentPieces]";

        /// <summary>
        /// Scaling factor passed to TimeoutHelper, together with the row count, so that command
        /// timeouts grow with the size of the batch.
        /// </summary>
        private readonly double _pieceQuantityFactor = 10000;

        /// <summary>
        /// Base-class hook that names the procedure used when pieces are deleted in bulk. Its
        /// parameters are built in FillDeleteStoredProcedureParameters.
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return GetPiecesByItemsIdSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateStoredProc;
        }

        protected override string GetInsertStatement()
        {
            return InsertPieceStoredProc;
        }

        /// <summary>
        /// Reads the reader to its end and builds one Piece per row with CreateEntity. An empty
        /// reader gives an empty array.
        /// </summary>
        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            var pieces = new List<Piece>();
            while (dataReader.Read())
            {
                pieces.Add(CreateEntity(dataReader));
            }
            return pieces.ToArray();
        }

        ///<summary>This method returns query statements for getting the child entities for any master.
        ///</summary>
        ///<param name="masterContainerType">The master container type we want to get the leafs for.</param>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // Any non-null type gets the same transaction-scoped statement. Only null is rejected.
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }
            return GetPiecesStoredProc;
        }

        public void Insert(Piece[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The set rejects a repeated Id. Catching it here, before any database work, means a
            // duplicate never reaches the server, and it also protects the ToDictionary call
            // further down, which would throw on a repeated key.
            var uniquePieces = new HashSet<Guid>();
            if (!entities.Select(x => x.Id).All(x => uniquePieces.Add(x)))
            {
                throw new ArgumentOutOfRangeException("Duplicate pieces attempted to be inserted");
            }

            // Declared outside the try so that the finally block can dispose whichever command is
            // current when the method leaves, whether that is the piece command or the points
            // command.
            DbCommand dbCommand = null;
            // sqlStatement is reassigned before the second command, so a failure is reported with
            // the procedure that was running at the time.
            string sqlStatement = GetInsertStatement(entities);
            try
            {
                if (string.IsNullOrEmpty(sqlStatement))
                {
                    return;
                }

                var db = CreateDatabase();
                dbCommand = DACHelper.CreateCommand(db, sqlStatement, true);
                // Adds the @tvpPieces table and sets a timeout scaled to the number of entities;
                // see FillInsertCommandParams.
                FillInsertCommandParams(ref db, ref dbCommand, entities, entityParentInfoCollection);

                // This reader is consumed by the using block below. dbCommand is then disposed and
                // reassigned for the points insert, and the finally block disposes the second
                // command.
                var reader = ExecuteReader(db, dbCommand);
                // Holds the version of the row being read. Rows whose version is null are skipped
                // entirely, so those pieces keep their previous values.
                SqlBinary lastRecordVersion = null;
                // Lets each returned row find its entity by Guid in constant time. Rows whose Guid
                // matches no input piece are ignored.
                var entityDictionary = entities.ToDictionary(piece => piece.Id);

                using (var dataReader = new TypedDataReader(reader))
                {
                    while (dataReader.Read())
                    {
                        lastRecordVersion = dataReader.GetTimeStamp("RecordVersion");
                        // A null RecordVersion marks a row with nothing to copy back, so the loop
                        // moves on to the next row.
                        if (lastRecordVersion.IsNull)
                        {
                            continue;
                        }

                        Piece piece;
                        // Copies the server-assigned keys onto the matching piece. The points
                        // insert below depends on DatabaseId being set here.
                        if (entityDictionary.TryGetValue(dataReader.GetGuid(IdColumnName), out piece))
                        {
                            piece.TimeStamp = lastRecordVersion;
                            piece.DatabaseId = dataReader.GetInt64("Pieces_Id");
                            // The parent piece and component piece links can be null in the
                            // result, so the nullable getters are used.
                            piece.ParentPiecesDbID = dataReader.GetNullableInt64("ParentPieces_Id");
                            piece.ComponentMemberDbId = dataReader.GetNullableInt64("ComponentPieces_Id");
                        }
                    }
                }

                // Second step: stores the outline points of pieces that have a NonComponentMember.
                // It must run after the reader loop, because each point row carries the piece's
                // new DatabaseId.
                sqlStatement = InsertNonComponentMemberPiecesStoredProc;
                // Disposes the piece command before the variable is reused, because the finally
                // block only disposes the command the variable holds last.
                dbCommand.Dispose();
                dbCommand = DACHelper.CreateCommand(db, sqlStatement, true);
                // Only pieces with a NonComponentMember contribute rows. If none do, an empty
                // table is still sent and the procedure still runs.
                using (var dataTable = CreateNonComponentPiecePointsTable(entities.Where(p => p.NonComponentMember != null)))
                {
                    var nonComponentPiecePointsParam = new SqlParameter("@NonComponentPiecePointsType", dataTable);
                    nonComponentPiecePointsParam.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(nonComponentPiecePointsParam);

                    ExecuteNonQuery(db, dbCommand);
                }
            }
            catch (Exception exception)
            {
                // Hands the error to the shared exception handler first, then rethrows it as a
                // DACTransactionException that names this class and the failing statement.
                ExceptionHelper.Instance.ProcessException(exception);
                throw new DACTransactionException(GetType().Name, sqlStatement, exception.Message, exception);
            }
            finally
            {
                dbCommand?.Dispose();
            }
        }

        /// <summary>
        /// Delegates to the inherited bulk update, which reports through conflictingEntities any
        /// pieces it could not update.
        /// </summary>
        public bool Update(Piece[] entities, out IList<Piece> conflictingEntities)
        {
            return UpdateBulkChanges(entities, out conflictingEntities);
        }

        /// <summary>
        /// Delegates to the inherited bulk delete. Its id parameter is filled by
        /// FillDeleteStoredProcedureParameters.
        /// </summary>
        public bool Delete(Piece[] entities)
        {
            return DeleteBulkChanges(entities);
        }

        /// <summary>
        /// Advances the reader by one row and returns that row's PieceType, or null when no row is
        /// left. Calling it again reads the next row.
        /// </summary>
        public ItemAndPieceType? GetPieceType(TypedDataReader dataReader)
        {
            if (!dataReader.Read())
            {
                return null;
            }

            return dataReader.GetEnum<ItemAndPieceType>("PieceType");
        }

        /// <summary>
        /// Public wrapper around the protected CreateEntity, so batch loaders can build a piece
        /// from the current row of a reader they already hold.
        /// </summary>
        public Piece CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            return CreateEntity(dataReader);
        }

        /// <summary>
        /// Deletes component pieces by database id and returns true only when the procedure's
        /// return value is zero.
        /// </summary>
        internal bool DeleteComponentMembers(ComponentMember[] componentMembers)
        {
            string sqlStatement = DeleteComponentPiecesStoredProcedureSql;

            try
            {
                if (string.IsNullOrEmpty(sqlStatement))
                {
                    return true;
                }

                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(db, sqlStatement, true))
                {
                    // Every member must have a DatabaseId, because .Value throws when it is null.
                    // Repeated ids are sent once.
                    var dataTable = DACHelper.CreateDataTableForIdList(
                        componentMembers.Select(e => e.DatabaseId!.Value).Distinct());
                    var idsParam = new SqlParameter("@tvpComponentPiecesIdList", dataTable);
                    idsParam.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(idsParam);

                    // Declares the procedure's return code as a ReturnValue parameter so it can be
                    // read after execution.
                    DACHelper.AddCommandParameter(
                        dbCommand, "@ReturnValue", DbType.Int16).Direction = ParameterDirection.ReturnValue;

                    ExecuteNonQuery(db, dbCommand);
                    // Example: a return code of 0 gives true; any other code gives false without
                    // throwing.
                    return (int)db.GetParameterValue(dbCommand, "@ReturnValue") == 0;
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw new DACTransactionException(GetType().Name, sqlStatement, exception.Message, exception);
            }
        }

        /// <summary>
        /// Inserts component pieces together with their plate and member geometry in one call. It
        /// then copies the returned timestamps and database ids onto the same ComponentMember
        /// objects.
        /// </summary>
        internal void InsertComponentMembers(IEnumerable<ComponentMember> componentMembers,
            EntityParentInfo[] entityParentInfoCollection)
        {
            // The tables are declared outside the try so that the finally block disposes them even
            // when building or executing the command fails.
            DataTable componentPiecesTable = null;
            DataTable plateGeometryTable = null;
            DataTable memberGeometryTable = null;

            try
            {
                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(db, InsertComponentMembersStoredProc, true))
                {
                    // componentMembers is enumerated several times here and below (count, table
                    // build, dictionary). The sequence must yield the same objects each time, or
                    // the returned keys land on copies.
                    TimeoutHelper.SetDbCommandTimeoutValue(dbCommand, componentMembers.Count(), _pieceQuantityFactor);
                    // Fills one row per member in the pieces table, plus a plate or member
                    // geometry row depending on the type of the member's Geometry. Parent info
                    // sets each member's ComponentDbId first.
                    CreateComponentPieceTables(
                        componentMembers,
                        entityParentInfoCollection,
                        out componentPiecesTable,
                        out plateGeometryTable,
                        out memberGeometryTable);

                    // The three tables go to the procedure as @tvpComponentPieces,
                    // @tvpGeometryPlates and @tvpGeometryMembers; the names must match the
                    // procedure's parameters.
                    var componentPiecesTableParam = new SqlParameter("@tvpComponentPieces", componentPiecesTable);
                    componentPiecesTableParam.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(componentPiecesTableParam);

                    componentPiecesTableParam = new SqlParameter("@tvpGeometryPlates", plateGeometryTable);
                    componentPiecesTableParam.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(componentPiecesTableParam);

                    componentPiecesTableParam = new SqlParameter("@tvpGeometryMembers", memberGeometryTable);
                    componentPiecesTableParam.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(componentPiecesTableParam);

                    // The result rows are read by position: column 0 is the row version, column 1
                    // the component piece Guid and column 2 the new database id.
                    var reader = ExecuteReader(db, dbCommand);
                    // ToDictionary throws on a repeated Id. The catch block turns that into a
                    // DACTransactionException.
                    var entityDictionary = componentMembers.ToDictionary(item => item.Id);
                    using (var dataReader = new TypedDataReader(reader))
                    {
                        while (dataReader.Read())
                        {
                            SqlBinary timeStamp = dataReader.GetTimeStamp(0);

                            ComponentMember componentMember;
                            // A row updates a member only when its version is not null and its
                            // Guid matches an input member.
                            if (!timeStamp.IsNull && entityDictionary.TryGetValue(dataReader.GetGuid(1), out componentMember))
                            {
                                componentMember.TimeStamp = timeStamp;
                                componentMember.DatabaseId = dataReader.GetInt64(2);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw new DACTransactionException(GetType().Name,
                    InsertComponentMembersStoredProc, exception.Message, exception);
            }
            finally
            {
                // The tables are disposed whether the insert succeeded or not.
                componentPiecesTable?.Dispose();
                plateGeometryTable?.Dispose();
                memberGeometryTable?.Dispose();
            }
        }

        /// <summary>
        /// Same table building and parameters as InsertComponentMembers, but against the update
        /// procedure. Only the row versions are copied back.
        /// </summary>
        internal void UpdateComponentMembers(IEnumerable<ComponentMember> componentMembers)
        {
            DataTable componentPiecesTable = null;
            DataTable plateGeometryTable = null;
            DataTable memberGeometryTable = null;

            try
            {
                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(db, UpdateComponentMembersStoredProc, true))
                {
                    // An empty parent-info array means no ComponentDbId is reassigned, so each
                    // member keeps the value it already holds.
                    CreateComponentPieceTables(
                        componentMembers,
                        new EntityParentInfo[0],
                        out componentPiecesTable,
                        out plateGeometryTable,
                        out memberGeometryTable);

                    var componentPiecesTableParam = new SqlParameter("@tvpComponentPieces", componentPiecesTable);
                    componentPiecesTableParam.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(componentPiecesTableParam);

                    componentPiecesTableParam = new SqlParameter("@tvpGeometryPlates", plateGeometryTable);
                    componentPiecesTableParam.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(componentPiecesTableParam);

                    componentPiecesTableParam = new SqlParameter("@tvpGeometryMembers", memberGeometryTable);
                    componentPiecesTableParam.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(componentPiecesTableParam);

                    var reader = ExecuteReader(db, dbCommand);
                    // Duplicate Ids throw here as they do in the insert, and the error is wrapped
                    // the same way.
                    var entityDictionary = componentMembers.ToDictionary(item => item.Id);
                    using (var dataReader = new TypedDataReader(reader))
                    {
                        while (dataReader.Read())
                        {
                            // Column 0 is the new row version. Column 1 identifies the member, as
                            // in the insert.
                            SqlBinary timeStamp = dataReader.GetTimeStamp(0);

                            ComponentMember componentMember;
                            if (!timeStamp.IsNull && entityDictionary.TryGetValue(dataReader.GetGuid(1), out componentMember))
                            {
                                // DatabaseId is not read back here, because an update keeps the
                                // existing key.
                                componentMember.TimeStamp = timeStamp;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw new DACTransactionException(GetType().Name,
                    UpdateComponentMembersStoredProc, exception.Message, exception);
            }
            finally
            {
                componentPiecesTable?.Dispose();
                plateGeometryTable?.Dispose();
                memberGeometryTable?.Dispose();
            }
        }

        /// <summary>
        /// Writes each member's polygon as point rows keyed by its DatabaseId, so it must run after
        /// InsertComponentMembers has assigned those ids.
        /// </summary>
        internal void InsertComponentPiecePoints(IEnumerable<ComponentMember> componentMembers)
        {
            try
            {
                var db = CreateDatabase();

                // comp pieces points
                using (var dbCommand = DACHelper.CreateCommand(db, InsertComponentMemberPiecesStoredProc, true))
                {
                    // One row per polygon vertex. Members with an empty polygon add no rows.
                    using (var dataTable = CreateComponentPiecePointsTable(componentMembers))
                    {
                        var idsParam = new SqlParameter("@ComponentPiecePointsType", dataTable);
                        idsParam.SqlDbType = SqlDbType.Structured;
                        dbCommand.Parameters.Add(idsParam);

                        ExecuteNonQuery(db, dbCommand);
                    }
                }

            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw new DACTransactionException(GetType().Name,
                    InsertComponentMemberPiecesStoredProc, exception.Message, exception);
            }
        }

        /// <summary>
        /// Loads every component member of a structure or a transaction and groups them by
        /// ComponentDbId. Any type other than Structure is treated as a transaction.
        /// </summary>
        internal MultiMap<long, ComponentMember> GetComponentMembersByStructureOrTransactionsID(
            long structureorOTDbId, BusinessObjectType businessObjectType)
        {
            var result = new MultiMap<long, ComponentMember>();
            try
            {
                string storedProcName;
                string storedProcParam;
                // The procedure and its parameter name are chosen together, because each procedure
                // expects its own parameter name.
                if (businessObjectType == BusinessObjectType.Structure)
                {
                    storedProcName = GetComponentMembersByStructuresIdSql;
                    storedProcParam = "@Structures_Id";
                }
                else
                {
                    storedProcName = GetComponentMembersByTransactionsIdSql;
                    storedProcParam = "@Transactions_Id";
                }

                var db = CreateDatabase();
                IEnumerable<ComponentMember> componentMembers;
                // The command is disposed here, which is only possible because
                // ReadComponentMembers finishes reading, including the polygon query, before it
                // returns.
                using (var dbCommand = GetDbCommand(db, storedProcName))
                {
                    db.AddInParameter(dbCommand, storedProcParam, DbType.Int64, structureorOTDbId);
                    componentMembers = ReadComponentMembers(db, dbCommand);
                }

                // Several members can share one ComponentDbId; the MultiMap keeps them all under
                // that key.
                foreach (var componentMember in componentMembers)
                {
                    result.Add(componentMember.ComponentDbId, componentMember);
                }
            }
            catch (Exception exception)
            {
                // Read failures go through the shared handler and are rethrown unchanged rather
                // than wrapped.
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            
            return result;
        }

        /// <summary>
        /// Loads the component members of the given items. The ids travel as a bigint table-valued
        /// parameter.
        /// </summary>
        internal IEnumerable<ComponentMember> GetComponentMembers(IEnumerable<long> itemIds)
        {
            try
            {
                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(db, GetComponentMembersByItemIdsSql, true))
                {
                    using (var dataTable = DACHelper.CreateDataTableForIdList(itemIds))
                    {
                        var idsParam = new SqlParameter("@tvpItemsIdList", dataTable);
                        // Names the server-side table type explicitly, the same type
                        // GetPolygonPoints uses.
                        idsParam.TypeName = "[LormeNix].[Generic_BigintType]";
                        idsParam.SqlDbType = SqlDbType.Structured;
                        dbCommand.Parameters.Add(idsParam);
                        // Returning inside the using blocks is safe here because
                        // ReadComponentMembers returns an already built collection, not a lazy
                        // query.
                        return ReadComponentMembers(db, dbCommand);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Attaches outline polygons, read from the non-component points table, to pieces that have
        /// stored points. A null or empty input returns without querying.
        /// </summary>
        internal void PopulateNonComponentMemberForPieces(IEnumerable<Piece> pieces)
        {
            // The pieces sequence is enumerated again below, so it must give the same Piece
            // objects each time.
            if (pieces == null || !pieces.Any())
            {
                return;
            }

            // Every piece must have a DatabaseId, because .Value throws otherwise.
            var nonComponentMemberPoints = GetPolygonPoints(pieces.Select(x => x.DatabaseId.Value), false);
            Tuple<List<Tuple<short, Point2D>>, int> tuple;

            foreach (var piece in pieces)
            {
                // Pieces without stored points are left as they are; their NonComponentMember is
                // neither created nor cleared.
                if (nonComponentMemberPoints.TryGetValue(piece.DatabaseId!.Value, out tuple))
                {
                    piece.NonComponentMember = new NonComponentMember();
                    // Rows arrive in any order and are sorted by PointOrder here. Example: rows
                    // with orders 2, 0, 1 become the polygon points 0, 1, 2. For non-component
                    // pieces the second tuple value is always 2.
                    piece.NonComponentMember.Polygon.AddRange(tuple.Item1.OrderBy(x => x.Item1).Select(x => x.Item2));
                    piece.NonComponentMember.NumPointsOnFirstEnd = tuple.Item2;
                }
            }
        }

        /// <summary>
        /// Reads member rows from the first result set, then geometry from the next two, and
        /// finally loads polygons with a separate query. The procedure must return its result sets
        /// in exactly that order.
        /// </summary>
        private IEnumerable<ComponentMember> ReadComponentMembers(Database db, DbCommand dbCommand)
        {
            // Keyed by ComponentPieces_ID. Only the first row for each id builds a member, so
            // repeated rows in the result are ignored.
            var result = new Dictionary<long, ComponentMember>();
            
            using (var reader = new TypedDataReader(ExecuteReader(db, dbCommand)))
            {
                while (reader.Read())
                {
                    // Quantity is read as a decimal and narrowed to float, and the material key is
                    // built from three columns.
                    long componentDbId = reader.GetInt64("ComponentPieces_ID");

                    if (!result.ContainsKey(componentDbId))
                    {
                        var componentMember = new ComponentMember(
                            reader.GetGuid("ComponentPiecesID"),
                            componentDbId,
                            reader.GetInt64("ComponentItems_ID"),
                            reader.GetString("ExternalLabel"),
                            reader.GetString("InternalLabel"),
                            reader.GetEnum<ComponentPieceType>("ComponentPieceType"),
                            reader.GetEnum<PosiStyle>("PosiStyle"),
                            (float)reader.GetDecimal("Quantity"),
                            MaterialKey.Create(reader.GetInt32("Materials_Id"), reader.GetGuid("MaterialsId"), reader.GetGuid("MaterialCategoriesId")),
                            reader.GetTimeStamp("RecordVersion"));
                        result.Add(componentDbId, componentMember);
                    }
                }

                // Must be called while the reader still sits on the first result set, because it
                // advances through the second and third.
                var piecesGeometry = ReadComponentPieceGeometry(reader);
                foreach (var kvp in result)
                {
                    // Members with no geometry row keep whatever Geometry their constructor gave
                    // them.
                    if (piecesGeometry.TryGetValue(kvp.Key, out ComponentPieceGeometry geometry))
                    {
                        kvp.Value.Geometry = geometry;
                    }
                }
            }

            // The values come out of the dictionary. The polygons are filled on these same objects
            // before they are returned.
            IEnumerable<ComponentMember> orderedComponentMembers = result.Values;
            FillComponentMemberPolygons(orderedComponentMembers);

            return orderedComponentMembers;
        }

        /// <summary>
        /// Reads the geometry of the ComponentPieces
        /// </summary>
        /// <param name="reader">The <see cref="TypedDataReader"/> we're currently enumerating.</param>
        /// <returns>Dictionary, Key is ComponentPiece ID, Value is the <see cref="ComponentPieceGeometry"/>.</returns>
        public static Dictionary<long, ComponentPieceGeometry> ReadComponentPieceGeometry(TypedDataReader reader)
        {
            // Keyed by component piece id. A later row with the same id replaces an earlier one.
            var componentPieceGeometry = new Dictionary<long, ComponentPieceGeometry>();
            // Moves from the member result set to the plate geometry set. The caller must already
            // have read the first set to its end.
            reader.NextResult();
            while (reader.Read())
            {
                long componentPieceId = reader.GetInt64("ComponentPieces_Id");
                componentPieceGeometry[componentPieceId] = CreateComponentPiecePlateGeometry(reader);
            }
            // The member geometry set comes third. If an id has both a plate row and a member row,
            // the member geometry overwrites the plate geometry.
            reader.NextResult();
            while (reader.Read())
            {
                long componentPieceId = reader.GetInt64("ComponentPieces_Id");
                componentPieceGeometry[componentPieceId] = CreateComponentPieceMemberGeometry(reader);
            }
            return componentPieceGeometry;
        }

        /// <summary>
        /// Maps one plate geometry row. The column names must match what the read procedures
        /// return.
        /// </summary>
        private static ComponentPiecePlateGeometry CreateComponentPiecePlateGeometry(TypedDataReader reader)
        {
            return new ComponentPiecePlateGeometry
            {
                PlateNumber = reader.GetInt16("PlateNumber"),
                Angle = reader.GetFloat("AngleDim"),
                Acronym = reader.GetString("Acronym"),
                Orientation = reader.GetEnum<PlateOrientation>("OrientationFg"),
                Plies = reader.GetString("Plies")
            };
        }

        /// <summary>
        /// Maps one member geometry row. Several dimensions are read as double while OverallLength
        /// is read as float, matching the types used in CreateComponentPieceTables.
        /// </summary>
        private static ComponentPieceMemberGeometry CreateComponentPieceMemberGeometry(TypedDataReader reader)
        {
            var componentPieceMemberGeometry = new ComponentPieceMemberGeometry
            {
                PieceGrade = reader.GetString("PieceGrade"),
                PieceWidth = reader.GetDouble("PieceWidthDim"),
                PieceDepth = reader.GetDouble("PieceDepthDim"),
                NominalPieceWidth = reader.GetDouble("NominalPieceWidthDim"),
                NominalPieceDepth = reader.GetDouble("NominalPieceDepthDim"),
                BevelEnd1Angle1 = reader.GetDouble("BevelEnd1Angle1Dim"),
                BevelEnd1Angle2 = reader.GetDouble("BevelEnd1Angle2Dim"),
                BevelEnd2Angle1 = reader.GetDouble("BevelEnd2Angle1Dim"),
                BevelEnd2Angle2 = reader.GetDouble("BevelEnd2Angle2Dim"),
                BevelEnd1Offset1 = reader.GetDouble("BevelEnd1Offset1Dim"),
                BevelEnd1Offset2 = reader.GetDouble("BevelEnd1Offset2Dim"),
                BevelEnd2Offset1 = reader.GetDouble("BevelEnd2Offset1Dim"),
                BevelEnd2Offset2 = reader.GetDouble("BevelEnd2Offset2Dim"),
                OverallLength = reader.GetFloat("OverallLengthDim"),
                CenterLineLength = reader.GetDouble("CenterLineLengthDim"),
                SequentialNumber = reader.GetByte("SequentialNumber"),
                MemberType = reader.GetEnum<EntityTypeMember>("MemberType"),
                Orientation = reader.GetBoolean("OrientationFg"),
                BevelEnd1Type = reader.GetEnum<BevelType>("BevelEnd1Type"),
                BevelEnd2Type = reader.GetEnum<BevelType>("BevelEnd2Type"),
                VerticesTotalQty = reader.GetByte("VerticesTotalQty"),
                VerticesFirstEnd = reader.GetByte("VerticesFirstEnd"),
                PieceQty = reader.GetDouble("PieceQty"),
                Structural = reader.GetBoolean("StructuralFg"),
                Existing = reader.GetBoolean("ExistingFg"),
                Scab = reader.GetInt16("ScabFg"),
                TurboLeft = reader.GetBoolean("TurboLeftFg"),
                TurboRight = reader.GetBoolean("TurboRightFg"),
                HasReductions = reader.GetBoolean("HasReductionsFg"),
                Plies = reader.GetString("Plies"),
                IsManualMember = reader.GetBoolean("IsManualMember")
            };

            return componentPieceMemberGeometry;
        }

        /// <summary>
        /// Loads points for all members in one query and copies each member's sorted polygon and
        /// first-end count onto it.
        /// </summary>
        private void FillComponentMemberPolygons(IEnumerable<ComponentMember> componentMembers)
        {
            // Lazy projection. GetPolygonPoints enumerates it once to build its id table, and
            // every member must have a DatabaseId.
            var databaseIds = componentMembers.Select(x => x.DatabaseId.Value);
            var componentPiecePoints = GetPolygonPoints(databaseIds, true);

            Tuple<List<Tuple<short, Point2D>>, int> tuple;

            foreach (var componentMember in componentMembers)
            {
                // Members without point rows keep an empty polygon and their existing
                // NumPointsOnFirstEnd.
                if (componentPiecePoints.TryGetValue(componentMember.DatabaseId!.Value, out tuple))
                {
                    componentMember.Polygon.AddRange(tuple.Item1.OrderBy(x => x.Item1).Select(x => x.Item2));
                    componentMember.NumPointsOnFirstEnd = tuple.Item2;
                }
            }
        }

        /// <summary>
        /// Runs one points query for the ids and groups the rows by id into (order, point) pairs
        /// plus a first-end vertex count. The flag selects the procedure, the parameter name and
        /// the id column.
        /// </summary>
        private Dictionary<long, Tuple<List<Tuple<short, Point2D>>, int>> GetPolygonPoints(IEnumerable<long> databaseIds,
                                                                                           bool isComponentMember)
        {
            // Result shape: id → (unsorted list of (PointOrder, point), number of points on the
            // first end). Ids with no rows are absent.
            var result = new Dictionary<long, Tuple<List<Tuple<short, Point2D>>, int>>();
            try
            {
                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(
                    db, isComponentMember ? GetComponentPiecePointsByIdsSql : GetNonComponentPiecePointsByPieceIdsSql,
                    true))
                {
                    using (var dataTable = DACHelper.CreateDataTableForIdList(databaseIds))
                    {
                        var idsParam =
                            new SqlParameter(isComponentMember ? "@ComponentPiecesIdList" : "@PiecesIdList", dataTable)
                            {
                                TypeName = "[LormeNix].[Generic_BigintType]",
                                SqlDbType = SqlDbType.Structured
                            };
                        dbCommand.Parameters.Add(idsParam);

                        using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                        {
                            // The id column name differs between the two procedures and must match
                            // the one being run.
                            var idColumnName = isComponentMember ? "ComponentPieces_Id" : "Pieces_Id";
                            while (dataReader.Read())
                            {
                                var dbId = dataReader.GetInt64(idColumnName);
                                var order = dataReader.GetInt16("PointOrder");
                                var point2D = new Point2D(dataReader.GetFloat("XDim"), dataReader.GetFloat("YDim"));
                                // Non-component pieces always get 2. Component rows take
                                // VerticesFirstEnd instead.
                                int numPointsOnFirstEnd = 2;
                                if (isComponentMember)
                                {
                                    numPointsOnFirstEnd = dataReader.GetByte("VerticesFirstEnd");
                                    // Example: a stored VerticesFirstEnd of 0 becomes 2; a stored
                                    // 3 is kept as 3.
                                    if (numPointsOnFirstEnd == 0)
                                    {
                                        numPointsOnFirstEnd = 2;
                                    }
                                }

                                var tuple = Tuple.Create(order, point2D);

                                // Later rows for the same id only append points. The first-end
                                // count is taken from the first row seen for that id.
                                if (result.TryGetValue(dbId, out var valueTuple))
                                {
                                    valueTuple.Item1.Add(tuple);
                                }
                                else
                                {
                                    var polygonPoints = new List<Tuple<short, Point2D>> { tuple };
                                    // The first row for an id creates the entry with its count.
                                    // Sorting by PointOrder is left to the callers.
                                    result.Add(dbId, new Tuple<List<Tuple<short, Point2D>>, int>(polygonPoints, numPointsOnFirstEnd));
                                }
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

            return result;
        }

        /// <summary>
        /// Maps one piece row. The costing flags and the component piece links come from columns in
        /// the same row.
        /// </summary>
        protected override Piece CreateEntity(TypedDataReader dataReader)
        {
            var pieceCostingFactors = dataReader.GetEnum<PieceCostingFactors>("CostingFactor");
            // Tests single bits of the flags value. Example: flags containing IsClamp but not
            // ShowPieceAsPartListItem give isClamp true and showAsPartList false.
            var isClamp = (pieceCostingFactors & PieceCostingFactors.IsClamp) == PieceCostingFactors.IsClamp;
            var showAsPartList = (pieceCostingFactors & PieceCostingFactors.ShowPieceAsPartListItem) ==
                                 PieceCostingFactors.ShowPieceAsPartListItem;

            // The arguments are positional, so their order must follow the Piece constructor. The
            // byte BasedUnitsType column is cast to the enum through int.
            var piece = new Piece(
                dataReader.GetGuid(IdColumnName),
                dataReader.GetInt64("Pieces_ID"),
                dataReader.GetInt64("Items_ID"),
                dataReader.GetGuid("ItemsID"),
                MaterialKey.Create(dataReader.GetNullableInt32("Materials_ID"), dataReader.GetNullableGuid("MaterialsID"), dataReader.GetNullableGuid("BaseMaterialCategoriesId")),
                dataReader.GetNullableGuid("MaterialCategoriesID"),
                (CostingUnitBaseType)(int)dataReader.GetByte("BasedUnitsType"),
                dataReader.GetDecimal("Cost"),
                dataReader.GetString("Usage"),
                dataReader.GetFloat("StockLength"),
                dataReader.GetFloat("ActualMeasurement"),
                dataReader.GetNullableFloat("Width"),
                dataReader.GetNullableFloat("Depth"),
                dataReader.GetDecimal("UnitCost"),
                dataReader.GetEnum<ItemAndPieceType>("PieceType"),
                dataReader.GetNullableInt64("ParentPieces_ID"),
                null,
                (float)dataReader.GetDecimal("Quantity"),
                isClamp, showAsPartList,
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetNullableGuid("ModelEntityPieceId")
                , dataReader.GetFloat("ActualVolume")
                , dataReader.GetFloat("NominalVolume")
                , dataReader.GetFloat("Weight")
                )
            {
                // Ply count and the component piece Guid and id can be null, so the nullable
                // getters are used.
                PlyCount = dataReader.GetNullableByte("PlyCount"),
                ComponentMemberId = dataReader.GetNullableGuid("ComponentPiecesID"),
                ComponentMemberDbId = dataReader.GetNullableInt64("ComponentPieces_ID"),
            };

            return piece;
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Items_Id", DbType.Int64, parentDbId);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Piece[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // dynamic timeout based on count
            TimeoutHelper.SetDbCommandTimeoutValue(dbCommand, entities.Count(), _pieceQuantityFactor);

            var pieceTable = PieceTableDataFactory.CreatePieceTable(entities, entityParentInfoCollection);
            var pieceTableParam = new SqlParameter("@tvpPieces", pieceTable);
            pieceTableParam.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(pieceTableParam);
        }

        /// <summary>
        /// Update sends the same table shape but passes null parent info to the factory.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Piece[] entities)
        {
            var pieceTable = PieceTableDataFactory.CreatePieceTable(entities, null);
            var pieceTableParam = new SqlParameter("@tvpPieces", pieceTable);
            pieceTableParam.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(pieceTableParam);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Piece[] entities)
        {
            // As in DeleteComponentMembers, every piece needs a DatabaseId, and repeated ids are
            // sent once.
            var idTable = DACHelper.CreateDataTableForIdList(entities.Select(e => e.DatabaseId!.Value).Distinct());
            var idsParam = new SqlParameter("@tvpPiecesIdList", idTable);
            idsParam.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(idsParam);
        }

        // creates 3 tv params one for: Pieces, ComponentGeometryPlates, and ComponentGeometryMembers tables
        private void CreateComponentPieceTables(
            IEnumerable<ComponentMember> entities,
            EntityParentInfo[] entityParentInfoCollection,
            out DataTable componentPiecesTable,
            out DataTable plateGeometryTable,
            out DataTable memberGeometryTable)
        {
            // Columns are added in a fixed order, and the rows below are filled by position, so
            // the values in each Rows.Add call must follow this order.
            componentPiecesTable = new DataTable();
            componentPiecesTable.Columns.Add("ComponentPieces_Id", typeof(long));
            componentPiecesTable.Columns.Add("ComponentPiecesId", typeof(Guid));
            componentPiecesTable.Columns.Add("ComponentItems_Id", typeof(long));
            componentPiecesTable.Columns.Add("ComponentPieceType", typeof(byte));
            componentPiecesTable.Columns.Add("ExternalLabel", typeof(string));
            componentPiecesTable.Columns.Add("InternalLabel", typeof(string));
            componentPiecesTable.Columns.Add("PosiStyle", typeof(byte));
            componentPiecesTable.Columns.Add("MaterialsID", typeof(Guid));
            componentPiecesTable.Columns.Add("Quantity", typeof(float));

            // Plate rows carry both the Guid and the database id of their component piece so the
            // procedure can join them.
            plateGeometryTable = new DataTable();
            plateGeometryTable.Columns.Add("ComponentPiecesId", typeof(Guid));
            plateGeometryTable.Columns.Add("ComponentPieces_Id", typeof(long));
            plateGeometryTable.Columns.Add("PlateNumber", typeof(short));
            plateGeometryTable.Columns.Add("AngleDim", typeof(float));
            plateGeometryTable.Columns.Add("Acronym", typeof(string));
            plateGeometryTable.Columns.Add("OrientationFg", typeof(short));
            plateGeometryTable.Columns.Add("Plies", typeof(string));

            // Member geometry columns are added in the same order as the values in the member
            // Rows.Add call further down.
            memberGeometryTable = new DataTable();
            memberGeometryTable.Columns.Add("ComponentPiecesId", typeof(Guid));
            memberGeometryTable.Columns.Add("ComponentPieces_Id", typeof(long));
            memberGeometryTable.Columns.Add("PieceGrade", typeof(string));
            memberGeometryTable.Columns.Add("PieceWidthDim", typeof(double));
            memberGeometryTable.Columns.Add("PieceDepthDim", typeof(double));
            memberGeometryTable.Columns.Add("NominalPieceWidthDim", typeof(double));
            memberGeometryTable.Columns.Add("NominalPieceDepthDim", typeof(double));
            memberGeometryTable.Columns.Add("BevelEnd1Angle1Dim", typeof(double));
            memberGeometryTable.Columns.Add("BevelEnd1Angle2Dim", typeof(double));
            memberGeometryTable.Columns.Add("BevelEnd2Angle1Dim", typeof(double));
            memberGeometryTable.Columns.Add("BevelEnd2Angle2Dim", typeof(double));
            memberGeometryTable.Columns.Add("BevelEnd1Offset1Dim", typeof(double));
            memberGeometryTable.Columns.Add("BevelEnd1Offset2Dim", typeof(double));
            memberGeometryTable.Columns.Add("BevelEnd2Offset1Dim", typeof(double));
            memberGeometryTable.Columns.Add("BevelEnd2Offset2Dim", typeof(double));
            memberGeometryTable.Columns.Add("OverallLengthDim", typeof(float));
            memberGeometryTable.Columns.Add("CenterLineLengthDim", typeof(double));
            memberGeometryTable.Columns.Add("SequentialNumber", typeof(byte));
            memberGeometryTable.Columns.Add("MemberType", typeof(Int16));
            memberGeometryTable.Columns.Add("OrientationFg", typeof(bool));
            memberGeometryTable.Columns.Add("BevelEnd1Type", typeof(byte));
            memberGeometryTable.Columns.Add("BevelEnd2Type", typeof(byte));
            memberGeometryTable.Columns.Add("VerticesTotalQty", typeof(byte));
            memberGeometryTable.Columns.Add("VerticesFirstEnd", typeof(byte));
            memberGeometryTable.Columns.Add("PieceQty", typeof(double));
            memberGeometryTable.Columns.Add("StructuralFg", typeof(bool));
            memberGeometryTable.Columns.Add("ExistingFg", typeof(bool));
            memberGeometryTable.Columns.Add("ScabFg", typeof(Int16));
            memberGeometryTable.Columns.Add("TurboLeftFg", typeof(bool));
            memberGeometryTable.Columns.Add("TurboRightFg", typeof(bool));
            memberGeometryTable.Columns.Add("HasReductionsFg", typeof(bool));
            memberGeometryTable.Columns.Add("Plies", typeof(string));
            memberGeometryTable.Columns.Add("IsManualMember", typeof(bool));

            // A null parent collection becomes an empty lookup, which the Any() check below then
            // skips.
            var entityParentLookup = entityParentInfoCollection != null ? entityParentInfoCollection.ToLookup(e => e.EntityId) : Enumerable.Empty<EntityParentInfo>().ToLookup(x => default(Guid));

            foreach (var entity in entities)
            {
                // get parent (item) database Id
                if (entityParentLookup.Any())
                {
                    // Only the first parent entry for an entity Id is used. ComponentDbId changes
                    // only when that entry has a ParentDbId, and the new value is also written
                    // into this row.
                    var parentInfo = entityParentLookup[entity.Id].FirstOrDefault();
                    if (parentInfo != null)
                    {
                        if (parentInfo.ParentDbId.HasValue)
                        {
                            entity.ComponentDbId = parentInfo.ParentDbId.Value;
                        }
                    }
                }

                // ComponentPieces table
                componentPiecesTable.Rows.Add(
                    entity.DatabaseId, // ComponentPieces_ID
                    entity.Id, // ComponentPiecesID
                    entity.ComponentDbId, // ComponentItems_ID
                    entity.ComponentPieceType, // ComponentPieceType
                    entity.ExternalLabel, // ExternalLabel
                    entity.InternalLabel, // InternalLabel
                    entity.PosiStyle, // PosiStyle
                    entity.MaterialId, //MaterialsID
                    entity.Quantity //Quantity
                    );

                // A member with plate geometry adds a plate row, and one with member geometry adds
                // a member row. Any other geometry adds neither.
                if (entity.Geometry is ComponentPiecePlateGeometry plateGeometry)
                {
                    plateGeometryTable.Rows.Add(
                        entity.Id,                      // ComponentPiecesId
                        entity.DatabaseId,         // ComponentPieces_Id
                        plateGeometry.PlateNumber,      // PlateNumber
                        plateGeometry.Angle,            // AngleDim
                        plateGeometry.Acronym,          // Acronym
                        plateGeometry.Orientation,      // OrientationFg
                        plateGeometry.Plies            // Plies
                        );
                }

                // This tuple must match the 33 member geometry columns in number and order; a
                // mismatch throws when the row is added.
                if (entity.Geometry is ComponentPieceMemberGeometry memberGeometry)
                {
                    memberGeometryTable.Rows.Add(
                        entity.Id,    //ComponentPiecesId
                        entity.DatabaseId,    //ComponentPieces_Id
                        memberGeometry.PieceGrade, //PieceGrade
                        memberGeometry.PieceWidth, //PieceWidthDim
                        memberGeometry.PieceDepth, //PieceDepthDim
                        memberGeometry.NominalPieceWidth, //NominalPieceWidthDim
                        memberGeometry.NominalPieceDepth, //NominalPieceDepthDim
                        memberGeometry.BevelEnd1Angle1, //BevelEnd1Angle1Dim
                        memberGeometry.BevelEnd1Angle2, //BevelEnd1Angle2Dim,
                        memberGeometry.BevelEnd2Angle1, //BevelEnd2Angle1Dim,
                        memberGeometry.BevelEnd2Angle2, //BevelEnd2Angle2Dim
                        memberGeometry.BevelEnd1Offset1, //BevelEnd1Offset1Dim
                        memberGeometry.BevelEnd1Offset2, //BevelEnd1Offset2Dim
                        memberGeometry.BevelEnd2Offset1, //BevelEnd2Offset1Dim
                        memberGeometry.BevelEnd2Offset2, //BevelEnd2Offset2Dim
                        memberGeometry.OverallLength, //OverallLengthDim
                        memberGeometry.CenterLineLength, //CenterLineLengthDim
                        memberGeometry.SequentialNumber, //SequentialNumber
                        memberGeometry.MemberType, //MemberType
                        memberGeometry.Orientation, //OrientationFg
                        memberGeometry.BevelEnd1Type, //BevelEnd1Type
                        memberGeometry.BevelEnd2Type, //BevelEnd2Type
                        memberGeometry.VerticesTotalQty, //VerticesTotalQty
                        memberGeometry.VerticesFirstEnd, //VerticesFirstEnd
                        memberGeometry.PieceQty, //PieceQty
                        memberGeometry.Structural, //StructuralFg
                        memberGeometry.Existing, //ExistingFg
                        memberGeometry.Scab, //ScabFg
                        memberGeometry.TurboLeft, //TurboLeftFg
                        memberGeometry.TurboRight, //TurboRightFg
                        memberGeometry.HasReductions, //HasReductionsFg
                        memberGeometry.Plies, //Plies
                        memberGeometry.IsManualMember); //IsManualMember
                }
            }
        }

        /// <summary>
        /// PointOrder is the vertex's index in Polygon. Example: a four-point polygon gives rows
        /// with orders 0 to 3 under the member's DatabaseId.
        /// </summary>
        private DataTable CreateComponentPiecePointsTable(IEnumerable<ComponentMember> entities)
        {
            var pointsTable = new DataTable();
            pointsTable.Columns.Add("ComponentPieces_Id", typeof(long));
            pointsTable.Columns.Add("PointOrder", typeof(int));
            pointsTable.Columns.Add("XDim", typeof(float));
            pointsTable.Columns.Add("YDim", typeof(float));

            foreach (var entity in entities)
            {
                for (int iPointOrder = 0; iPointOrder < entity.Polygon.Count; iPointOrder++)
                {
                    var point = entity.Polygon[iPointOrder];
                    pointsTable.Rows.Add(
                        entity.DatabaseId,
                        iPointOrder,
                        point.X,
                        point.Y);
                }
            }

            return pointsTable;
        }

        /// <summary>
        /// Same layout as the component points table but keyed by Pieces_Id. Every piece passed in
        /// must have a non-null NonComponentMember.
        /// </summary>
        private DataTable CreateNonComponentPiecePointsTable(IEnumerable<Piece> pieces)
        {
            var pointsTable = new DataTable();
            pointsTable.Columns.Add("Pieces_Id", typeof(long));
            pointsTable.Columns.Add("PointOrder", typeof(int));
            pointsTable.Columns.Add("XDim", typeof(float));
            pointsTable.Columns.Add("YDim", typeof(float));

            foreach (var entity in pieces)
            {
                // Orders start at 0 in polygon order, so PopulateNonComponentMemberForPieces
                // restores the same sequence when it sorts.
                for (int iPointOrder = 0; iPointOrder < entity.NonComponentMember.Polygon.Count; iPointOrder++)
                {
                    var point = entity.NonComponentMember.Polygon[iPointOrder];
                    pointsTable.Rows.Add(
                        entity.DatabaseId,
                        iPointOrder,
                        point.X,
                        point.Y);
                }
            }

            return pointsTable;
        }
    }
}
