/*
 * Collects a closure of database records for export and assembles them into a DatabasePackage.
 * Callers pick records through ExportTopLevelItems or the protected ExportPrerequisites. Each
 * newly queued record is then expanded by GenerateDependencies into its child, prerequisite and
 * associated records, and ResolveDependantParents first pulls in the owning parents of child-table
 * records. Selection only stores identifiers and links in shared sets and multimaps. BuildPackage
 * later loads the row data table by table, attaches children, prerequisites and associations to
 * the loaded items, and adds the records no parent owns as top-level items. ExportDisplayItems
 * separately lists what can be offered for export.
 */
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.RawDataAccess
{
   /// <summary>
   /// Derived classes supply the two callbacks below. The export state lives in the instance, and
   /// _allExportRecords and the link multimaps are only ever added to.
   /// </summary>
   public abstract class ExportPackager
   {
      /// <summary>
      /// Orders records by table id only, so ExportRecords can sort the export set into runs of a
      /// single table each.
      /// </summary>
      private static readonly IComparer<RecordIdentifier> _compareByTable = new CompareRecordIdByTable();

      private DbPackageManager _manager;
      /// <summary>
      /// Both lookups hold the same TableContext instances, one per profile whose data accessor
      /// could be created. Records of tables missing here are skipped by most lookups, but the
      /// protected ExportPrerequisites throws for them.
      /// </summary>
      private Dictionary<Type, TableContext> _tablesByRuntimeType;
      private Dictionary<SqlIdentifier, TableContext> _tablesById;

      /// <summary>
      /// Cache for ExportDisplayItems, built on first read and never refreshed.
      /// </summary>
      private List<ExportItem> _exportItems;
      /// <summary>
      /// Every record queued for export. Adding to it is the test that a record is new, so each
      /// record reaches OnExportObject and dependency expansion once, apart from the re-run
      /// described at _prerequisiteParents.
      /// </summary>
      private HashSet<RecordIdentifier> _allExportRecords;
      /// <summary>
      /// Records exported with SurpressNonPrerequisiteChildren set whose children have not been
      /// resolved yet. If such a record is later exported without suppression, AddExportItems
      /// expands it again and GenerateDependencies removes it from here.
      /// </summary>
      private HashSet<RecordIdentifier> _prerequisiteParents;
      /// <summary>
      /// Maps a source record to (associated record, sequence) pairs. The sequence is the position
      /// in the list the association accessor returned, counted from zero per source.
      /// </summary>
      private MultiMap<RecordIdentifier, Tuple<RecordIdentifier, int>> _exportAssociations;
      /// <summary>
      /// Keyed by the record that needs the prerequisite, valued by the prerequisite record; read
      /// by ApplyPrerequisites.
      /// </summary>
      private MultiMap<RecordIdentifier, RecordIdentifier> _exportPrerequisites;
      /// <summary>
      /// Maps a parent record to its child records. ApplyChildren nests each child under its
      /// parent, which removes that child from the package's top level.
      /// </summary>
      private MultiMap<RecordIdentifier, RecordIdentifier> _exportChildren;

      /// <summary>
      /// Receives every id of a batch, including ids already exported, before OnExportObject runs
      /// for the new ones in that batch.
      /// </summary>
      public abstract void InitialiseObjectData(Type dataType, IList<object> ids);
      /// <summary>
      /// Called once per record, when it first enters _allExportRecords.
      /// </summary>
      public abstract void OnExportObject(Type dataType, object id);

      /// <summary>
      /// Queried once through GenerateExportItems, so later reads return the rows as they stood at
      /// the first read.
      /// </summary>
      public ICollection<ExportItem> ExportDisplayItems
      {
         get
         {
            if (_exportItems == null)
            {
               _exportItems = GenerateExportItems();
            }

            return _exportItems;
         }
      }

      /// <summary>
      /// Builds one TableContext per usable profile, then links parent tables to child tables from
      /// each profile's ChildDependencies. A dependency naming an unregistered table is ignored. A
      /// duplicated dependency adds the same parent twice.
      /// </summary>
      public ExportPackager(DbPackageManager manager, Dictionary<Type, DacProfile> tableProfiles)
      {
         _manager = manager;

         _allExportRecords = new HashSet<RecordIdentifier>();
         _prerequisiteParents = new HashSet<RecordIdentifier>();
         _exportPrerequisites = new MultiMap<RecordIdentifier, RecordIdentifier>();
         _exportAssociations = new MultiMap<RecordIdentifier, Tuple<RecordIdentifier, int>>();
         _exportChildren = new MultiMap<RecordIdentifier, RecordIdentifier>();

         _tablesById = new Dictionary<SqlIdentifier, TableContext>();
         _tablesByRuntimeType = new Dictionary<Type, TableContext>();
         foreach (KeyValuePair<Type, DacProfile> kvp in tableProfiles)
         {
            Type runtimeType = kvp.Key;
            DacProfile profile = kvp.Value;

            ItemDac dac = null;
            // Object schemas get their accessor by id alone. Other tables need their TableSchema
            // from the manager, and a table with no known schema gets no accessor and is left out.
            if (SchemaHelper.IsObjectSchema(profile.TableId))
            {
               dac = _manager.GetDataAccessor(profile.TableId);
            }
            else
            {
               TableSchema schema;
               if (_manager.TryGetSchema(profile.TableId, out schema))
               {
                  dac = _manager.GetDataAccessor(schema, profile);
               }
            }

            if (dac != null)
            {
               TableContext table = new TableContext(dac, runtimeType);
               // A later profile with the same table id or runtime type overwrites the earlier
               // entry.
               _tablesById[profile.TableId] = table;
               _tablesByRuntimeType[runtimeType] = table;
            }
         }

         // Parent links are made only after every table is registered, so a dependency can name a
         // table whose profile comes later in the dictionary.
         foreach (TableContext context in _tablesById.Values)
         {
            foreach (DependencyProfile dependency in context.Profile.ChildDependencies)
            {
               TableContext child;
               if (_tablesById.TryGetValue(dependency.ChildTableId, out child))
               {
                  child.AddParent(context);
               }
            }
         }
      }

      /// <summary>
      /// Works from everything selected so far, so the selection calls must come first. When
      /// makeLormeNixOwned is true, each profile's ownership values overwrite the matching columns
      /// of its records. A missing ownership column, child record or associated record throws and
      /// aborts the build.
      /// </summary>
      public DatabasePackage BuildPackage(bool makeLormeNixOwned)
      {
         DatabasePackage package = new DatabasePackage(new PackageHeader(_manager.DatabaseVersion));

         // Holds one PackageItem per selected record that the data accessors returned. Selected
         // records the database no longer has are simply absent.
         IDictionary<RecordIdentifier, PackageItem> exportedRecords = ExportRecords();
         // Starts with every loaded record. ApplyChildren removes each record that becomes a
         // child, leaving only unowned records at the top level.
         HashSet<RecordIdentifier> topLevelRecords = new HashSet<RecordIdentifier>(exportedRecords.Keys);

         foreach (RecordIdentifier id in _allExportRecords)
         {
            PackageItem targetItem;
            if (exportedRecords.TryGetValue(id, out targetItem))
            {
               // Only PackageEntity items take children, prerequisites and associations. Other
               // item kinds still receive the ownership values below.
               PackageEntity entity = targetItem as PackageEntity;
               if (entity != null)
               {
                  ApplyChildren(id, entity, exportedRecords, topLevelRecords);
                  ApplyPrerequisites(id, entity, exportedRecords);
                  ApplyAssociations(id, entity, exportedRecords);
               }

               TableContext table;
               if (makeLormeNixOwned && _tablesById.TryGetValue(id.TableId, out table))
               {
                  TableSchema schema = table.Schema;
                  DacProfile profile = table.Profile;

                  if (profile.HasLormeNixOwnershipValues)
                  {
                     foreach (Tuple<string, object> fieldValue in profile.LormeNixOwnershipValues)
                     {
                        int column;
                        // Ownership values are matched to columns by name. One value whose column
                        // the table's schema lacks throws an exception naming the field and the
                        // table.
                        if (schema.TryGetColumnIndexFromName(fieldValue.Item1, out column))
                        {
                           targetItem.FieldValues[column] = fieldValue.Item2;
                        }
                        else
                        {
                           string message = string.Format(Properties.Resources.ExportPackager_MissingLormeNixField, fieldValue.Item1, schema.Id);
                           throw new Exception(message);
                        }
                     }
                  }
               }
            }
         }

         // A record nested under any parent reaches the package only through that parent.
         foreach (KeyValuePair<RecordIdentifier, PackageItem> kvp in exportedRecords)
         {
            if (topLevelRecords.Contains(kvp.Key))
            {
               package.AddTopLevelItem(kvp.Value);
            }
         }

         return package;
      }

      /// <summary>
      /// Groups the keys by table so each table is processed as one batch. Empty keys and data
      /// types without a registered table are dropped without error. Export filters are refreshed
      /// once at the end with the whole accumulated export set.
      /// </summary>
      public void ExportTopLevelItems(IEnumerable<ExportKey> exportItemKeys)
      {
         if (exportItemKeys == null) throw new ArgumentNullException("exportItemKeys");

         MultiMap<SqlIdentifier, RecordIdentifier> idsByType = new MultiMap<SqlIdentifier, RecordIdentifier>();
         foreach (ExportKey key in exportItemKeys)
         {
            TableContext table;
            if (!key.IsEmpty && _tablesByRuntimeType.TryGetValue(key.DataType, out table))
            {
               idsByType.Add(table.Id, new RecordIdentifier(table.Id, key.Id));
            }
         }

         foreach (SqlIdentifier tableId in idsByType.Keys)
         {
            TableContext table;
            if (_tablesById.TryGetValue(tableId, out table))
            {
               IList<RecordIdentifier> ids = idsByType[tableId];
               // Owning parents are exported first. Any of these records that the parents'
               // expansion already queued is not exported a second time by the call below.
               if (table.IsChildTable)
               {
                  ResolveDependantParents(table, ids);
               }

               AddExportItems(table, ids, false);
            }
         }

         UpdateExportFilters();
      }

      /// <summary>
      /// Lets a derived class require prerequisiteIds of prerequisiteType for an already exported
      /// parent record. Either type without a registered table throws NotSupportedException. A
      /// parent not yet exported makes the private overload throw.
      /// </summary>
      protected void ExportPrerequisites(Type parentType, object parentId, Type prerequisiteType, IList<object> prerequisiteIds, bool surpressNonPrerequisiteChildren)
      {
         TableContext parentTable;
         TableContext prerequisiteTable = null;

         string errorMessage = null;
         if (!_tablesByRuntimeType.TryGetValue(parentType, out parentTable))
         {
            errorMessage = string.Format(Properties.Resources.ExportPackager_DataTypeNotSupported, parentType.Name);
         }
         else if (!_tablesByRuntimeType.TryGetValue(prerequisiteType, out prerequisiteTable))
         {
            errorMessage = string.Format(Properties.Resources.ExportPackager_DataTypeNotSupported, prerequisiteType.Name);
         }

         if (errorMessage != null)
         {
            throw new NotSupportedException(errorMessage);
         }

         // Keys are the prerequisite records and values the record that needs them, the
         // orientation the private overload expects.
         MultiMap<RecordIdentifier, RecordIdentifier> prerequisites = new MultiMap<RecordIdentifier, RecordIdentifier>();

         RecordIdentifier parentRecord = new RecordIdentifier(parentTable.Id, parentId);
         foreach (object prerequisiteId in prerequisiteIds)
         {
            RecordIdentifier prereqRecord = new RecordIdentifier(prerequisiteTable.Id, prerequisiteId);
            prerequisites.Add(prereqRecord, parentRecord);
         }

         // Prerequisites held in a child table bring their owning parents into the export first.
         if (prerequisiteTable.IsChildTable)
         {
            ResolveDependantParents(prerequisiteTable, prerequisites.Keys);
         }

         ExportPrerequisites(prerequisiteTable, prerequisites, surpressNonPrerequisiteChildren);
      }
      
      /// <summary>
      /// Queues a batch of records from one table. For example, with recordIds {A, B}, where A was
      /// already exported normally and B is new, InitialiseObjectData sees both. Only B reaches
      /// OnExportObject and GenerateDependencies.
      /// </summary>
      private void AddExportItems(TableContext table, IList<RecordIdentifier> recordIds, bool surpressChildren)
      {
         List<RecordIdentifier> newRecords = null;
         
         List<object> initIds = new List<object>(recordIds.Count);
         foreach (RecordIdentifier id in recordIds)
         {
            initIds.Add(id.RecordId);
         }
         InitialiseObjectData(table.RuntimeType, initIds);

         foreach (RecordIdentifier id in recordIds)
         {
            bool addToItem = false;

            // HashSet.Add returns false for a record already queued. That is what ends the
            // recursion through GenerateDependencies on repeated or cyclic links.
            if (_allExportRecords.Add(id))
            {
               addToItem = true;
               OnExportObject(table.RuntimeType, id.RecordId);
            }
            else if (!surpressChildren && _prerequisiteParents.Contains(id))
            {
               // record has been exported, exporting as parent to prerequisites to children, child relationship is not
               // surpressed. Need to resolve child records.
               addToItem = true;
            }

            if (addToItem)
            {
               if (newRecords == null)
               {
                  newRecords = new List<RecordIdentifier>();
               }

               newRecords.Add(id);
            }
         }

         if (newRecords != null && newRecords.Count > 0)
         {
            GenerateDependencies(table, newRecords, surpressChildren);
         }
      }

      /// <summary>
      /// Expands newly queued records of one table, with one batched query per dependency. With
      /// surpressChildren set, only prerequisites and associations are followed and the records are
      /// remembered in _prerequisiteParents. Otherwise children are followed too, recursing through
      /// AddExportItems.
      /// </summary>
      private void GenerateDependencies(TableContext table, IList<RecordIdentifier> recordIds, bool surpressChildren)
      {
         IList<object> allParentSqlIds = null;
         HashSet<RecordIdentifier> addedPrerequisiteGroupHeaders = new HashSet<RecordIdentifier>();
         // Children are not resolved in this mode. Marking the records lets a later unsuppressed
         // export of the same record come back for them.
         if (surpressChildren)
         {
            foreach (RecordIdentifier id in recordIds)
            {
               _prerequisiteParents.Add(id);
            }
         }
         else
         {
            // A record found in _prerequisiteParents was expanded before with children suppressed.
            // addedPrerequisiteGroupHeaders collects these records for the id lists built later.
            foreach (RecordIdentifier id in recordIds)
            {
               if (_prerequisiteParents.Remove(id))
               {
                  addedPrerequisiteGroupHeaders.Add(id);
               }
            }

            // resolve child records
            foreach (DependencyProfile children in table.Profile.ChildDependencies)
            {
               TableContext childTable;
               if (_tablesById.TryGetValue(children.ChildTableId, out childTable))
               {
                  // Built on the first registered child table, then shared by every child
                  // dependency.
                  if (allParentSqlIds == null)
                  {
                     allParentSqlIds = SchemaHelper.CreateSqlIdList(recordIds);
                  }

                  ItemDac childDac = childTable.Dac;
                  // Queries the child table for rows whose foreign key points to one of these
                  // parents. Each pair is (child id, parent id).
                  IList<Tuple<object, object>> childIds = childDac.GetForeignIds(table.Id, ParameterSource.ForeignKeyId, table.Id, allParentSqlIds);
                  if (childIds.Count > 0)
                  {
                     MultiMap<RecordIdentifier, RecordIdentifier> childrenByParent = new MultiMap<RecordIdentifier, RecordIdentifier>();
                     foreach (Tuple<object, object> pair in childIds)
                     {
                        object childSqlId = pair.Item1;
                        object parentSqlId = pair.Item2;

                        RecordIdentifier parentRecord = new RecordIdentifier(table.Id, parentSqlId);
                        RecordIdentifier childRecord = new RecordIdentifier(childTable.Id, childSqlId);

                        childrenByParent.Add(parentRecord, childRecord);
                     }

                     // Each parent's children are linked before they are queued. Linking throws
                     // for a parent outside _allExportRecords, but these parents all came from
                     // recordIds, which AddExportItems has just queued.
                     foreach (RecordIdentifier parentRecord in childrenByParent.Keys)
                     {
                        IList<RecordIdentifier> childRecords = childrenByParent[parentRecord];
                        ExportChildItems(parentRecord, childRecords);
                        AddExportItems(childTable, childRecords, false);
                     }
                  }
               }
            }

            // The children pass used every record. The later passes rebuild the list with
            // addedPrerequisiteGroupHeaders passed to CreateSqlIdList, so it is dropped here to
            // force that rebuild.
            allParentSqlIds = null;
         }

         // resolve prerequisite records
         foreach (DependencyProfile prerequisites in table.Profile.PrerequisiteDependencies)
         {
            // Prerequisite ids are read through this table's own accessor, selecting by primary
            // key. GroupByChildId then keys the result by prerequisite record.
            TableContext prereqTable;
            if (_tablesById.TryGetValue(prerequisites.ChildTableId, out prereqTable))
            {
               ItemDac thisDac = table.Dac;
               if (allParentSqlIds == null)
               {
                  // Built at most once across the prerequisite and association passes, so both use
                  // the same list.
                  allParentSqlIds = SchemaHelper.CreateSqlIdList(recordIds, addedPrerequisiteGroupHeaders);
               }
               IList<Tuple<object, object>> prerequisiteIds = thisDac.GetForeignIds(prereqTable.Id, ParameterSource.PrimaryKeyId, table.Id, allParentSqlIds);
               if (prerequisiteIds.Count > 0)
               {
                  MultiMap<RecordIdentifier, RecordIdentifier> prerequisitesByGroupHeader = SchemaHelper.GroupByChildId(table.Id, prereqTable.Id, prerequisiteIds);

                  if (prereqTable.IsChildTable)
                  {
                     ResolveDependantParents(prereqTable, prerequisitesByGroupHeader.Keys);
                  }

                  // Each dependency carries its own suppression flag, which decides whether the
                  // prerequisite records get their children exported.
                  ExportPrerequisites(prereqTable, prerequisitesByGroupHeader, prerequisites.SurpressNonPrerequisiteChildren);
               }
            }
         }

         // resolve associated objects
         foreach (DependencyProfile associations in table.Profile.AssociationDependencies)
         {
            AssociationDac associationDac;
            TableContext associatedTable;
            // An association is followed only when the manager has an association accessor for the
            // table pair and the associated table is registered.
            if (_manager.TryGetAssociationDac(table.Id, associations.ChildTableId, out associationDac) &&
                _tablesById.TryGetValue(associations.ChildTableId, out associatedTable))
            {
               if (allParentSqlIds == null)
               {
                  allParentSqlIds = SchemaHelper.CreateSqlIdList(recordIds, addedPrerequisiteGroupHeaders);
               }

               MultiMap<object, object> associatedBySource = associationDac.GetByParentId(allParentSqlIds);
               HashSet<RecordIdentifier> associatedRecords = new HashSet<RecordIdentifier>();
               foreach (object sourceSqlId in associatedBySource.Keys)
               {
                  IList<object> associatedIds = associatedBySource[sourceSqlId];

                  RecordIdentifier sourceRecord = new RecordIdentifier(table.Id, sourceSqlId);
                  // The sequence restarts at zero for every source and keeps the returned order.
                  // For example, associated ids [7, 3] for source 5 are stored as (7, 0) and (3,
                  // 1).
                  int sequence = 0;
                  foreach (object associatedSqlId in associatedIds)
                  {
                     RecordIdentifier associatedRecord = new RecordIdentifier(associations.ChildTableId, associatedSqlId);
                     _exportAssociations.Add(sourceRecord, new Tuple<RecordIdentifier, int>(associatedRecord, sequence++));

                     if (associatedRecords != null)
                     {
                        associatedRecords.Add(associatedRecord);
                     }
                  }
               }

               IEnumerable<RecordIdentifier> associated = associatedRecords;

               // The set merges associated records across sources, so a record associated with
               // several sources is queued once.
               RecordIdentifier[] associatedIdentifiers = associated.ToArray();
               if (associatedTable.IsChildTable)
               {
                  ResolveDependantParents(associatedTable, associatedIdentifiers);
               }

               // Associated records are exported with their children, whatever flags this table's
               // records were exported with.
               AddExportItems(associatedTable, associatedIdentifiers, false);
            }
         }
      }

      /// <summary>
      /// Ensures child-table records arrive with an owning parent. Each record not yet exported is
      /// matched against each parent table in turn, and the search stops once none remain. Parents
      /// are filtered by export query constraints where their profile has them, exported with the
      /// suppression flag of their dependency on this child table, and then linked to the matched
      /// children.
      /// </summary>
      private void ResolveDependantParents(TableContext childTable, IEnumerable<RecordIdentifier> recordIds)
      {
         // for every child-table item without a parent entry in the export list, identify its parent entity and add it to the export

         HashSet<RecordIdentifier> unresolvedParents = new HashSet<RecordIdentifier>();
         // Records already exported need no parent lookup; if every record is exported, nothing is
         // queried.
         foreach (RecordIdentifier record in recordIds)
         {
            if (!_allExportRecords.Contains(record))
            {
               unresolvedParents.Add(record);
            }
         }

         if (unresolvedParents.Count < 1)
         {
            return;
         }

         IList<object> sqlIds = null;
         ItemDac childTableDac = childTable.Dac;
         MultiMap<object, RecordIdentifier> childrenByParent = new MultiMap<object, RecordIdentifier>();
         foreach (TableContext parentTable in childTable.Parents)
         {
            // Rebuilt only after an earlier parent table matched some records, so each query
            // covers just the records still unmatched.
            if (sqlIds == null)
            {
               sqlIds = SchemaHelper.CreateSqlIdList(unresolvedParents);
            }
            // Returns (child id, parent id) pairs for the unmatched records, read through the
            // child table's foreign key to this parent table.
            IList<Tuple<object, object>> idsWithForeigns = childTableDac.GetForeignIds(parentTable.Id, ParameterSource.PrimaryKeyId, childTable.Id, sqlIds);

            HashSet<object> parentIds = new HashSet<object>();
            foreach (Tuple<object, object> parentChildResult in idsWithForeigns)
            {
               object childSqlId = parentChildResult.Item1;
               object parentSqlId = parentChildResult.Item2;

               RecordIdentifier childName = new RecordIdentifier(childTable.Id, childSqlId);
               // A matched record is removed whether or not its parent survives the constraint
               // filter below. Clearing sqlIds shrinks the next parent table's query.
               if (unresolvedParents.Remove(childName))
               {
                  sqlIds = null;
               }

               childrenByParent.Add(parentSqlId, childName);
               parentIds.Add(parentSqlId);
            }

            if (parentIds.Count > 0)
            {
               List<RecordIdentifier> parentRecords = new List<RecordIdentifier>();

               // With export query constraints, only the parents the accessor returns again for
               // these ids are kept. For example, if parents {1, 2} come back as {2}, only 2 is
               // exported, and the children of 1 are not linked to any parent here.
               if (parentTable.Profile.HasExportQueryConstraints)
               {
                  // query to detemine if the given parents meet the criteria
                  ItemDac parentDac = _manager.GetDataAccessor(parentTable.Id);
                  foreach (object id in parentDac.GetIds(ParameterSource.PrimaryKeyId, parentDac.Id, parentIds.ToArray()))
                  {
                     parentRecords.Add(new RecordIdentifier(parentTable.Id, id));
                  }
               }
               else
               {
                  foreach (object id in parentIds)
                  {
                     parentRecords.Add(new RecordIdentifier(parentTable.Id, id));
                  }
               }

               if (parentRecords.Count > 0)
               {
                  // Takes the suppression flag from the parent table's child dependency on this
                  // child table. Without a matching dependency, the parents are exported with
                  // their children.
                  bool surpressChildren = false;
                  foreach (DependencyProfile childProfile in parentTable.Profile.ChildDependencies)
                  {
                     if (childProfile.ChildTableId == childTable.Id)
                     {
                        surpressChildren = childProfile.SurpressNonPrerequisiteChildren;
                        break;
                     }
                  }

                  // Parents that are themselves in a child table resolve their own owners first,
                  // so the chain of ancestors is queued before these parents.
                  if (parentTable.IsChildTable)
                  {
                     ResolveDependantParents(parentTable, parentRecords);
                  }

                  AddExportItems(parentTable, parentRecords, surpressChildren);

                  // When children were suppressed, the parent's expansion did not look them up.
                  // This loop is what links the matched children to it.
                  foreach (RecordIdentifier id in parentRecords)
                  {
                     if (_allExportRecords.Contains(id) && childrenByParent.ContainsKey(id.RecordId))
                     {
                        foreach (RecordIdentifier child in childrenByParent[id.RecordId])
                        {
                           _exportChildren.Add(id, child);
                        }
                     }
                  }
               }
            }

            // Stops before querying further parent tables once every record is matched.
            if (unresolvedParents.Count == 0)
            {
               return;
            }
         }
      }

      /// <summary>
      /// Links children to a parent that must already be exported. A child equal to its parent
      /// throws.
      /// </summary>
      private void ExportChildItems(RecordIdentifier parentRecord, IList<RecordIdentifier> childRecords)
      {
         if (!_allExportRecords.Contains(parentRecord))
         {
            string message = string.Format(Properties.Resources.ExportPackager_NonExportedParent, parentRecord.RecordId, parentRecord.TableId);
            throw new Exception(message);
         }

         foreach (RecordIdentifier child in childRecords)
         {
            if (parentRecord.Equals(child))
            {
               string message = string.Format(Properties.Resources.ExportPacakger_ChildCannotBeOwnParent, child.RecordId, child.TableId);
               throw new Exception(message);
            }
         }

         _exportChildren.AddRange(parentRecord, childRecords);
      }

      /// <summary>
      /// Records each pair in the map, then queues every prerequisite record in one batch. An
      /// unexported parent, or a record listed as its own prerequisite, throws at that pair, and
      /// pairs recorded earlier in the loop stay recorded.
      /// </summary>
      private void ExportPrerequisites(TableContext prerequisiteTable, MultiMap<RecordIdentifier, RecordIdentifier> prerequisites, bool surpressNonPrerequisiteChildren)
      {
         HashSet<RecordIdentifier> additions = new HashSet<RecordIdentifier>();
         foreach (RecordIdentifier child in prerequisites.Keys)
         {
            foreach (RecordIdentifier parent in prerequisites[child])
            {
               if (!_allExportRecords.Contains(parent))
               {
                  string message = string.Format(Properties.Resources.ExportPackager_NonExportedPreresquiteParent, child.RecordId, child.TableId, parent.RecordId, parent.TableId);
                  throw new Exception(message);
               }
               else if (parent.Equals(child))
               {
                  string message = string.Format(Properties.Resources.ExportPackager_PrerequisiteOfSelf, child.RecordId, child.TableId);
                  throw new Exception(message);
               }

               _exportPrerequisites.Add(parent, child);
               additions.Add(child);
            }
         }

         // With an empty map, nothing is queued and no callbacks run.
         if (additions.Count > 0)
         {
            AddExportItems(prerequisiteTable, prerequisites.Keys.ToArray(), surpressNonPrerequisiteChildren);
         }
      }

      /// <summary>
      /// Records one association with a sequence supplied by the caller, identifying both records
      /// by table name. The parent must already be exported, otherwise this throws.
      /// </summary>
      private void ExportAssociatedItem(string parentType, object parentId, string associatedType, object associatedId, int sequence)
      {
         RecordIdentifier parentRecord = new RecordIdentifier(new SqlIdentifier(parentType), parentId);
         RecordIdentifier associatedRecord = new RecordIdentifier(new SqlIdentifier(associatedType), associatedId);

         if (ReferenceEquals(parentRecord, associatedRecord))
         {
            string message = string.Format(Properties.Resources.ExportPackager_AssociationCannotBeWithSelf, associatedRecord.RecordId, associatedRecord.TableId);
            throw new Exception(message);
         }
         else if (_allExportRecords.Contains(parentRecord))
         {
            _exportAssociations.Add(parentRecord, new Tuple<RecordIdentifier, int>(associatedRecord, sequence));
         }
         else
         {
            string message = string.Format(Properties.Resources.ExportPackager_NonExportedAssociationParent, associatedRecord.RecordId, associatedRecord.TableId, parentRecord.RecordId, parentRecord.TableId);
            throw new Exception(message);
         }
      }

      /// <summary>
      /// Turns one item's recorded associations into Association entries. Each carries the
      /// associated table's identifier, the key as formatted by the primary key column's formatter,
      /// and the sequence. An associated record that was not loaded, or whose table has no schema,
      /// throws.
      /// </summary>
      private void ApplyAssociations(RecordIdentifier itemId, PackageEntity item, IDictionary<RecordIdentifier, PackageItem> exportedRecords)
      {
         foreach (Tuple<RecordIdentifier, int> idPair in _exportAssociations[itemId])
         {
            PackageItem target;
            if (exportedRecords.TryGetValue(idPair.Item1, out target))
            {
               TableSchema schema;
               if (_manager.TryGetSchema(idPair.Item1.TableId, out schema))
               {
                  string packageId = schema.PrimaryKeyColumn.Formatter.GetString(idPair.Item1.RecordId);
                  Association association = new Association(idPair.Item1.TableId.Identifer, packageId, idPair.Item2);
                  item.AddAssociation(association);
               }
               else
               {
                  string message = string.Format(Properties.Resources.ExportPackager_UnknownObjectType, idPair.Item1);
                  throw new Exception(message);
               }
            }
            else
            {
               string message = string.Format(Properties.Resources.ExportPackager_MissingAssocitatedRecord, idPair.Item1.RecordId, idPair.Item1.TableId);
               throw new Exception(message);
            }
         }
      }

      /// <summary>
      /// Adds an entry for each recorded prerequisite that was loaded. Unlike children and
      /// associations, a prerequisite missing from exportedRecords is skipped without error.
      /// </summary>
      private void ApplyPrerequisites(RecordIdentifier itemId, PackageEntity item, IDictionary<RecordIdentifier, PackageItem> exportedRecords)
      {
         foreach (RecordIdentifier id in _exportPrerequisites[itemId])
         {
            PackageItem target;
            if (exportedRecords.TryGetValue(id, out target))
            {
               Prerequisite prerequisite = null;
               TableSchema prereqSchema = target.Schema;
               string packageId = prereqSchema.PrimaryKeyColumn.Formatter.GetString(id.RecordId);
               // Object schemas are referenced by object type name and other tables by table
               // identifier. Both use the key string from the primary key formatter.
               if (SchemaHelper.IsObjectSchema(prereqSchema.Id))
               {
                  prerequisite = Prerequisite.CreateObjectPrerequisite(SchemaHelper.GetObjectTypeName(id.TableId), packageId);
               }
               else
               {
                  prerequisite = Prerequisite.CreateTablePrerequisite(id.TableId.Identifer, packageId);
               }

               if (prerequisite != null)
               {
                  item.AddPrerequisite(prerequisite);
               }
            }
         }
      }

      /// <summary>
      /// Nests each recorded child item under its parent. A child record that was not loaded
      /// throws.
      /// </summary>
      private void ApplyChildren(RecordIdentifier itemId, PackageEntity item, IDictionary<RecordIdentifier, PackageItem> exportedRecords, HashSet<RecordIdentifier> topLevelRecords)
      {
         foreach (RecordIdentifier id in _exportChildren[itemId])
         {
            PackageItem target;
            if (exportedRecords.TryGetValue(id, out target))
            {
               item.AddChildItem(target);
               // Removing from the caller's set is what keeps nested records out of the package's
               // top level.
               topLevelRecords.Remove(id);
            }
            else
            {
               string message = string.Format(Properties.Resources.ExportPackager_MissingChildRecord, id.RecordId, id.TableId, itemId.RecordId, itemId.TableId);
               throw new Exception(message);
            }
         }
      }
      
      /// <summary>
      /// Loads every selected record with one query per table. For example, records A:1, B:2 and
      /// A:3 sort to A:1, A:3, B:2, which becomes a query on A for {1, 3} and then a query on B for
      /// {2}.
      /// </summary>
      private IDictionary<RecordIdentifier, PackageItem> ExportRecords()
      {
         Dictionary<RecordIdentifier, PackageItem> itemsById = new Dictionary<RecordIdentifier, PackageItem>();

         List<RecordIdentifier> workingList = new List<RecordIdentifier>(_allExportRecords);
         workingList.Sort(_compareByTable);

         // Nullable because no table is current before the first record. A change of table flushes
         // the ids gathered so far.
         SqlIdentifier? currentTable = null;
         HashSet<object> idsToLookup = new HashSet<object>();
         foreach (RecordIdentifier id in workingList)
         {
            if (currentTable == null || !currentTable.Value.Equals(id.TableId))
            {
               if (idsToLookup.Count > 0)
               {
                  QueryTable(currentTable.Value, idsToLookup, itemsById);
                  idsToLookup.Clear();
               }

               currentTable = id.TableId;
            }

            idsToLookup.Add(id.RecordId);
         }

         // Flushes the last table's batch, which no table change inside the loop reaches.
         if (idsToLookup.Count > 0 && currentTable != null)
         {
            QueryTable(currentTable.Value, idsToLookup, itemsById);
         }

         return itemsById;
      }

      /// <summary>
      /// Unregistered tables yield nothing. Each item is keyed by its own schema id and key, which
      /// must equal the identifier built during selection for BuildPackage to find it.
      /// Dictionary.Add throws if the same item comes back twice.
      /// </summary>
      private void QueryTable(SqlIdentifier tableId, ICollection<object> ids, IDictionary<RecordIdentifier, PackageItem> itemsById)
      {
         TableContext table;
         if (_tablesById.TryGetValue(tableId, out table))
         {
            ItemDac dac = table.Dac;
            IList<PackageItem> items = dac.GetItemsById(ids.ToArray());
            foreach (PackageItem item in items)
            {
               RecordIdentifier itemId = new RecordIdentifier(item.Schema.Id, item.Key);
               itemsById.Add(itemId, item);
            }
         }
      }

      /// <summary>
      /// Lists the rows of every displayable table that SchemaHelper reports as a top-level export
      /// entity, each table's rows followed by their display-as-child rows.
      /// </summary>
      private List<ExportItem> GenerateExportItems()
      {
         List<ExportItem> exportItems = new List<ExportItem>();         
         List<DacProfile> profiles = new List<DacProfile>(_tablesById.Count);
         foreach (TableContext table in _tablesById.Values)
         {
            profiles.Add(table.Profile);
         }

         HashSet<SqlIdentifier> exportTops = SchemaHelper.CalculateTopLevelExportEntities(profiles);
         foreach (TableContext entityTable in _tablesById.Values)
         {
            if (exportTops.Contains(entityTable.Id) && entityTable.Profile.IsDisplayable)
            {
               ItemDac entityDac = entityTable.Dac;
               IList<ExportItem> entityItems = null;
               // Self-referential tables pass their own runtime type as the parent type and select
               // by foreign key. Other tables pass no parent type and select by primary key. Both
               // pass a null id list.
               if (entityTable.Schema.IsSelfReferential)
               {
                  entityItems = entityDac.GetExportItems(entityTable.RuntimeType, entityTable.RuntimeType, ParameterSource.ForeignKeyId, entityTable.Id, null);
               }
               else
               {
                  entityItems = entityDac.GetExportItems(entityTable.RuntimeType, null, ParameterSource.PrimaryKeyId, entityTable.Id, null);
               }

               // Children are looked up only when the table produced rows.
               if (entityItems.Count > 0)
               {
                  exportItems.AddRange(entityItems);
                  exportItems.AddRange(GenerateExportChildren(entityTable, entityItems));
               }
            }
         }

         return exportItems;
      }

      /// <summary>
      /// Finds display children of the given top-level rows through child and association
      /// dependencies flagged DisplayAsChild. Results are grouped by parent key, so all children of
      /// one parent sit together in the returned list.
      /// </summary>
      private IEnumerable<ExportItem> GenerateExportChildren(TableContext parentTable, IList<ExportItem> topLevelItems)
      {
         MultiMap<ExportKey, ExportItem> childrenByParent = new MultiMap<ExportKey, ExportItem>();
         object[] sqlIds = new object[topLevelItems.Count];
         for (int i = 0; i < topLevelItems.Count; i++)
         {
            sqlIds[i] = topLevelItems[i].Id.Id;
         }

         foreach (DependencyProfile childProfile in parentTable.Profile.ChildDependencies)
         {
            TableContext childTable;
            if (childProfile.DisplayAsChild &&
               _tablesById.TryGetValue(childProfile.ChildTableId, out childTable))
            {
               ItemDac childDac = childTable.Dac;
               IList<ExportItem> parentedChildren = childDac.GetExportItems(childTable.RuntimeType, parentTable.RuntimeType, ParameterSource.ForeignKeyId, parentTable.Id, sqlIds);
               foreach (ExportItem child in parentedChildren)
               {
                  // Only child rows that came back with a parent are kept.
                  if (!child.ParentId.IsEmpty)
                  {
                     childrenByParent.Add(child.ParentId, child);
                  }
               }
            }
         }

         foreach (DependencyProfile associationProfile in parentTable.Profile.AssociationDependencies)
         {
            TableContext associatedTable;
            AssociationDac associationDac;
            if (associationProfile.DisplayAsChild &&
               _manager.TryGetAssociationDac(parentTable.Id, associationProfile.ChildTableId, out associationDac) &&
               _tablesById.TryGetValue(associationProfile.ChildTableId, out associatedTable))
            {
               ItemDac associatedDac = associatedTable.Dac;
               // Associated rows are queried per source, and each is stamped with the key of the
               // source row it was found through.
               MultiMap<object, object> associatedBySource = associationDac.GetByParentId(sqlIds);
               foreach (object parentSqlId in associatedBySource.Keys)
               {
                  ExportKey parentKey = new ExportKey(parentTable.RuntimeType, parentSqlId);

                  IList<object> associatedIds = associatedBySource[parentSqlId];
                  IList<ExportItem> associatedWithParent = associatedDac.GetExportItems(associatedTable.RuntimeType, null, ParameterSource.PrimaryKeyId, associatedTable.Id, associatedIds);
                  foreach (ExportItem associated in associatedWithParent)
                  {
                     associated.ParentId = parentKey;
                  }

                  childrenByParent.AddRange(parentKey, associatedWithParent);
               }
            }
         }

         List<ExportItem> children = new List<ExportItem>();
         foreach (ExportKey parent in childrenByParent.Keys)
         {
            children.AddRange(childrenByParent[parent]);
         }

         return children;
      }

      /// <summary>
      /// Gives each export-filtering accessor among the tables with selected records the full set
      /// of selected keys across all tables, not only its own table's keys.
      /// </summary>
      private void UpdateExportFilters()
      {
         // create a map of tables to export ids to share with filter dacs
         HashSet<ExportKey> exportKeys = new HashSet<ExportKey>();
         HashSet<ItemDac> filterDacs = new HashSet<ItemDac>();
         foreach (RecordIdentifier record in _allExportRecords)
         {
            TableContext table;
            if (_tablesById.TryGetValue(record.TableId, out table))
            {
               filterDacs.Add(table.Dac);
               exportKeys.Add(new ExportKey(table.RuntimeType, record.RecordId));
            }
         }

         // Accessors that do not implement IExportFilteredDataDac are passed over.
         foreach (ItemDac tableDac in filterDacs)
         {
            IExportFilteredDataDac filterDac = tableDac as IExportFilteredDataDac;
            if (filterDac != null)
            {
               filterDac.SupplyExportKeys(exportKeys);
            }
         }
      }

      /// <summary>
      /// Pairs a table's data accessor with the runtime type it is exported as. Id, schema and
      /// profile are read through the accessor, and parents are added by the ExportPackager
      /// constructor.
      /// </summary>
      class TableContext
      {
         /// <summary>
         /// A shared empty result for Parents, so tables without parents allocate no list.
         /// </summary>
         private static readonly TableContext[] _noParents = new TableContext[0];

         private ItemDac _dac;
         private Type _runtimeType;

         private List<TableContext> _parents;

         public SqlIdentifier Id
         {
            get
            {
               return _dac.Id;
            }
         }

         public ItemDac Dac
         {
            get
            {
               return _dac;
            }
         }

         public TableSchema Schema
         {
            get
            {
               return _dac.Schema;
            }
         }

         public DacProfile Profile
         {
            get
            {
               return _dac.Profile;
            }
         }

         public Type RuntimeType
         {
            get
            {
               return _runtimeType;
            }
         }

         /// <summary>
         /// True once any parent table is linked, which makes callers look up owning parents for
         /// this table's records.
         /// </summary>
         public bool IsChildTable
         {
            get
            {
               return _parents != null && _parents.Count > 0;
            }
         }

         public IList<TableContext> Parents
         {
            get
            {
               if (_parents == null)
               {
                  return _noParents;
               }
               else
               {
                  return _parents;
               }
            }
         }

         public TableContext(ItemDac dac, Type runtimeType)
         {
            _dac = dac;
            _runtimeType = runtimeType;
         }

         public void AddParent(TableContext parentTable)
         {
            if (_parents == null)
            {
               _parents = new List<TableContext>();
            }

            _parents.Add(parentTable);
         }

         public override string ToString()
         {
            return _dac.Id.Identifer;
         }
      }

      /// <summary>
      /// Compares table ids only, so records of one table compare equal and their order within the
      /// table after List.Sort is not defined.
      /// </summary>
      class CompareRecordIdByTable : IComparer<RecordIdentifier>
      {
         public int Compare(RecordIdentifier lhs, RecordIdentifier rhs)
         {
            return lhs.TableId.CompareTo(rhs.TableId);
         }
      }
   }
}
