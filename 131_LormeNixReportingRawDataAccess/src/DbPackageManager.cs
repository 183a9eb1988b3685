/*
 * Reads, writes and imports database content stored as a package file with a header part and an
 * XML data part. It also runs diagnostic queries over report templates and foreign keys. An import
 * takes a loaded DatabasePackage and orders its tables so prerequisite tables come first. It then
 * deletes dependent child rows and stale associations, working in reverse order, and renames any
 * clashing names. Next it updates or inserts records in forward order, re-inserts associations,
 * and commits every cached accessor. Schemas, data accessors and table relations are cached per
 * SqlIdentifier and built lazily through TryGetSchema and GetDataAccessor. OnAddDac keeps the
 * relations registered on each accessor in step as new accessors appear.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.NameUpdateHelpers;

using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using LormeNix.Reporting.RawDataAccess.FrameImage;

namespace LormeNix.Reporting.RawDataAccess
{
   /// <summary>
   /// Cached schemas, accessors and relations persist across calls on one instance and are cleared
   /// only by Dispose(true), so later imports reuse what earlier calls resolved.
   /// </summary>
   public class DbPackageManager : IDisposable
   {
      /// <summary>
      /// Relative part name of the header inside the package; it is public so QueryPackage and
      /// callers can locate the header without loading the data part.
      /// </summary>
      public static readonly Uri PackageHeaderUri = new Uri("/Header.xml", UriKind.Relative);
      /// <summary>
      /// Relative part name of the XML data part holding every top-level item under a single
      /// DatabaseData root element.
      /// </summary>
      private static readonly Uri ReportingDataUri = new Uri("/ReportingData.xml", UriKind.Relative);
      private const string _xmlMimeType = "text/xml";
      /// <summary>
      /// Root element name of the data part: ExportPackage writes it, and LoadPackage reads items
      /// only when the first element has this local name.
      /// </summary>
      private const string _databaseDataTag = "DatabaseData";
      private const string _exportSchemaTag = "ExportSchema";
      /// <summary>
      /// Read once by the constructor; TOP 1 without ORDER BY returns whichever version row the
      /// server yields first.
      /// </summary>
      private const string _getDbVersionSql = "SELECT TOP 1 [Version] FROM [Common].[DBVersion]";
      /// <summary>
      /// Ordering by name makes FindFilterExpressions report templates in name order.
      /// </summary>
      private const string _getReportDefinitionsSql = "SELECT [Name], [RdlTemplate] FROM [dbo].[ReportDefinitions] ORDER BY [Name]";
      private const string _getReportBlocksSql = "SELECT [Name], [Template] FROM [ReportMgmt].[ReportBlocks] ORDER BY [Name]";

      /// <summary>
      /// The database version is queried here, so construction itself runs SQL and fails if that
      /// query throws; all caches start empty and fill on demand.
      /// </summary>
      public DbPackageManager(IDatabaseAccessor database)
      {
         if (database == null)
         {
            // A null accessor is rejected before any wrapper or cache is created.
            throw new ArgumentNullException("database");
         }

         _isDisposed = false;
         // Defaults to true, so Dispose disposes the wrapping DatabaseAccessor unless a caller
         // clears DisposeOfDatabase first.
         _disposeOfDatabase = true;
         _database = new DatabaseAccessor(database);

         _schemasById = new Dictionary<SqlIdentifier, TableSchema>();
         _dacsById = new Dictionary<SqlIdentifier, ItemDac>();
         _assocDacsByProfile = new Dictionary<AssociationProfile, AssociationDac>();
         _relationsByTable = new MultiMap<SqlIdentifier, TableRelation>();

         var versionCommand = _database.CreateCommandFromSql(_getDbVersionSql);
         var versionScalar = _database.ExecuteScalar(versionCommand);
         // Conversion uses the invariant culture so a numeric or date version column formats the
         // same on every machine.
         _databaseVersion = Convert.ToString(versionScalar, System.Globalization.CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// The finalizer passes false, so only the disposed flag and the database reference are
      /// reset; managed objects are not touched from the finalizer thread.
      /// </summary>
      ~DbPackageManager()
      {
         Dispose(false);
      }

      public string DatabaseVersion => _databaseVersion;

      /// <summary>
      /// Decides only whether Dispose(true) disposes the database wrapper; it has no effect on a
      /// finalizer run, which never disposes it.
      /// </summary>
      public bool DisposeOfDatabase
      {
         get { return _disposeOfDatabase; }
         set { _disposeOfDatabase = value; }
      }

      internal DatabaseAccessor Database => _database;

      /// <summary>
      /// Static, so a caller can inspect a package's header without a database connection or a
      /// manager instance; returns null when the header part contains no element.
      /// </summary>
      public static PackageHeader QueryPackage(string fileName)
      {
         PackageHeader header = null;

         using (var exportPackage = System.IO.Packaging.Package.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
         {
            // Unlike LoadPackage, there is no PartExists check here, so a package without a header
            // part makes GetPart throw.
            PackagePart part = exportPackage.GetPart(PackageHeaderUri);

            using (var partStream = part.GetStream(System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
               using (XmlReader reader = XmlReader.Create(partStream))
               {
                  if (XmlHelper.ReadToFirstElement(reader))
                  {
                     header = new PackageHeader(reader);
                  }
               }
            }
         }

         return header;
      }

      /// <summary>
      /// Clears the named tables and every child-dependency table reachable from them, children
      /// before parents so rows that reference a parent are gone before the parent is cleared.
      /// </summary>
      public void ClearTables(IList<string> tableNames)
      {
         // The set collapses duplicate names before ordering.
         var tableSet = new HashSet<SqlIdentifier>();

         foreach (string name in tableNames)
         {
            tableSet.Add(new SqlIdentifier(name));
         }

         // CalculateTableUpdateOrder yields parents first and adds child dependency tables, so
         // reversing it gives a children-first clearing order; a circular dependency throws before
         // anything is cleared.
         var tableOrder = new List<SqlIdentifier>(CalculateTableUpdateOrder(tableSet));
         tableOrder.Reverse();

         foreach (SqlIdentifier tableId in tableOrder)
         {
            // Object schemas get a fresh family of object accessors rather than cached ones, and
            // every member of that family is cleared.
            if (SchemaHelper.IsObjectSchema(tableId))
            {
               IList<ItemDac> dacs = SchemaHelper.CreateObjectDac(tableId, _database);

               foreach (ItemDac dac in dacs)
               {
                  // All members are cleared before any is committed, so the commits see the whole
                  // family emptied.
                  dac.Clear();
               }

               foreach (ItemDac dac in dacs)
               {
                  dac.CommitBulkChanges();
               }
            }
            else if (TryGetSchema(tableId, out TableSchema schema))
            {
               // A missing static profile leaves profile null, which GetDataAccessor passes on
               // only if it has to create a new TableDac.
               if (!SchemaHelper.TryGetStaticTableProfile(tableId, out DacProfile profile))
               {
                  profile = null;
               }

               ItemDac dac = GetDataAccessor(schema, profile);
               // Static table accessors are cleared but not committed here.
               dac.Clear();
            }
         }
      }

      /// <summary>
      /// Returns one formatted line per filtered grouping found in report definition templates,
      /// followed by those found in report block templates, each group in name order; the list is
      /// empty when no template has non-blank filter expressions.
      /// </summary>
      public List<string> FindFilterExpressions()
      {
         string format = Properties.Resources.FindFilters_ReportFormat;
         List<string> filteredObjectTypes = new List<string>();

         using (var getReportsCommand = _database.CreateCommandFromSql(_getReportDefinitionsSql))
         {
            using (var reader = _database.ExecuteReader(getReportsCommand))
            {
               while (reader.Read())
               {
                  string reportName = reader.GetString(0);
                  string template = reader.GetString(1);
                  List<string> filteredGroups;

                  // Template parse errors are also returned as lines through filteredGroups, so a
                  // broken template still appears in the results.
                  if (TemplateHasGroupFilterExpressions(template, out filteredGroups))
                  {
                     foreach (string group in filteredGroups)
                     {
                        filteredObjectTypes.Add(string.Format(format, reportName, group));
                     }
                  }
               }
            }
         }
         // Blocks use a separate message format so their lines can be told apart from report
         // lines.
         string blockFormat = Properties.Resources.FindFilters_BlockFormat;
         using (var getReportBlocksCommand = _database.CreateCommandFromSql(_getReportBlocksSql))
         {
            using (var reader = _database.ExecuteReader(getReportBlocksCommand))
            {
               while (reader.Read())
               {
                  string reportName = reader.GetString(0);
                  string template = reader.GetString(1);
                  List<string> filteredGroups;

                  if (TemplateHasGroupFilterExpressions(template, out filteredGroups))
                  {
                     foreach (string group in filteredGroups)
                     {
                        filteredObjectTypes.Add(string.Format(blockFormat, reportName, group));
                     }
                  }
               }
            }
         }
         return filteredObjectTypes;
      }
      /// <summary>
      /// Convenience overload that checks every row rather than a single entity.
      /// </summary>
      public List<string> FindNonReportingAssociations(IList<string> tableNames)
      {
         return FindNonReportingAssociations(tableNames, null);
      }

      /// <summary>
      /// Lists foreign keys from the given tables to child tables outside the list that actually
      /// have joined rows, optionally counting only rows linked to one entity, and omits disabled
      /// keys.
      /// </summary>
      public List<string> FindNonReportingAssociations(IList<string> tableNames, Guid? entityId)
      {
         // The set collapses duplicate names, so each table's relations are read once.
         var tableSet = new HashSet<SqlIdentifier>();

         foreach (string name in tableNames)
         {
            tableSet.Add(new SqlIdentifier(name));
         }

         var results = new Dictionary<SqlIdentifier, TableRelation>();

         foreach (SqlIdentifier tableId in tableSet)
         {
            // Relations are read directly from the database for each table rather than from the
            // relation cache.
            List<TableRelation> tableRelations = TableSchema.GetTableRelations(_database, tableId);

            foreach (TableRelation relation in tableRelations)
            {
               // A relation counts only when its child table is outside the requested set and the
               // join has rows, for example when a listed parent table is still referenced by an
               // unlisted child table.
               if (!tableSet.Contains(relation.ChildTableId) && IsRelationPopulated(relation, entityId))
               {
                  results.Add(relation.ForeignKeyId.Value, relation);
               }
            }
         }

         // The disabled-key query is skipped when nothing was found, because an empty IN () list
         // is not valid SQL.
         if (results.Count > 0)
         {
            RemoveDisabledForeignKeyRelations(results);
         }

         List<string> nonReportingRelations = new List<string>();

         foreach (TableRelation relation in results.Values)
         {
            // Each message is formatted with the child table first and the parent table second.
            nonReportingRelations.Add(string.Format(Properties.Resources.DbPackageManager_NonReportingAssociationFormat, relation.ChildTableId, relation.ParentTableId));
         }

         return nonReportingRelations;
      }

      /// <summary>
      /// Both parts are optional: a missing header yields a package with a null header, and the
      /// result is null only when neither part produces anything.
      /// </summary>
      public DatabasePackage LoadPackage(string fileName)
      {
         DatabasePackage package = null;

         using (var exportPackage = System.IO.Packaging.Package.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
         {
            // Extract the package header.
            if (exportPackage.PartExists(PackageHeaderUri))
            {
               PackagePart part = exportPackage.GetPart(PackageHeaderUri);

               using (var partStream = part.GetStream(System.IO.FileMode.Open, System.IO.FileAccess.Read))
               {
                  using (XmlReader reader = XmlReader.Create(partStream))
                  {
                     if (XmlHelper.ReadToFirstElement(reader))
                     {
                        // The header is built from the reader positioned on its first element.
                        var headerData = new PackageHeader(reader);
                        package = new DatabasePackage(headerData);
                     }
                  }
               }
            }

            // Extract the export data.
            if (exportPackage.PartExists(ReportingDataUri))
            {
               PackagePart part = exportPackage.GetPart(ReportingDataUri);

               using (var partStream = part.GetStream(System.IO.FileMode.Open, System.IO.FileAccess.Read))
               {
                  using (XmlReader reader = XmlReader.Create(partStream))
                  {
                     // Items are read only when the data part's first element is DatabaseData;
                     // otherwise the package keeps only its header.
                     if (XmlHelper.ReadToFirstElement(reader) && reader.LocalName == _databaseDataTag)
                     {
                        // Data without a header still produces a package, created with a null
                        // header.
                        if (package == null)
                        {
                           package = new DatabasePackage((PackageHeader)null);
                        }

                        // Reads the children of the root; text and whitespace nodes fall through
                        // both branches and are ignored.
                        while (reader.Read())
                        {
                           if (reader.NodeType == XmlNodeType.Element)
                           {
                              // Entity and Object elements are both parsed by
                              // PackageEntity.ReadXml, which receives this manager; a null result
                              // is dropped rather than added.
                              switch(reader.LocalName)
                              {
                                 case "Entity":
                                    {
                                       PackageEntity entity = PackageEntity.ReadXml(this, reader);

                                       if (entity != null)
                                       {
                                          package.AddTopLevelItem(entity);
                                       }
                                    }
                                    break;
                                 case "Object":
                                    {
                                       PackageEntity entity = PackageEntity.ReadXml(this, reader);

                                       if (entity != null)
                                       {
                                          package.AddTopLevelItem(entity);
                                       }
                                    }
                                    break;
                                 default:
                                    // Unknown tag - ignore.
                                    XmlHelper.SkipXmlElement(reader);
                                    break;
                              }
                           }
                           else if (reader.NodeType == XmlNodeType.EndElement)
                           {
                              // All Done
                              break;
                           }
                        }
                     }
                  }
               }
            }
         }

         return package;
      }

      /// <summary>
      /// Replaces database content with the package's items in several passes whose order matters:
      /// deletions run children first, imports run parents first, and associations go in only after
      /// all records exist.
      /// </summary>
      public void ImportPackage(DatabasePackage package)
      {
         MultiMap<SqlIdentifier, PackageItem> itemsByType = package.ItemsByType;
         // The order includes child dependency tables that have no items in the package, so their
         // accessors exist for the child-row deletion search.
         ICollection<SqlIdentifier> dependencyOrderedTables = CalculateTableUpdateOrder(itemsByType.Keys);
         List<ItemDac> dependencyOrderedDacs = new List<ItemDac>(dependencyOrderedTables.Count);

         foreach (SqlIdentifier tableId in dependencyOrderedTables)
         {
            // Creating each accessor through GetDataAccessor caches it and registers its
            // relations, which later renaming and reference updates depend on.
            ItemDac dac = GetDataAccessor(tableId);
            dependencyOrderedDacs.Add(dac);
         }

         var recordsToDeleteByType = new MultiMap<ItemDac, object>();

         // Only top-level tables with items seed the search for existing child rows to delete; the
         // search recurses down through non-mergeable dependencies.
         for (int i = dependencyOrderedDacs.Count - 1; i >= 0; --i)
         {
            ItemDac dac = dependencyOrderedDacs[i];
            TableSchema schema = dac.Schema;

            if (schema.IsTopLevel)
            {
               IList<PackageItem> importItems = itemsByType[schema.Id];

               if (importItems.Count > 0)
               {
                  FindChildRecordIds(dac, importItems, recordsToDeleteByType);
               }
            }
         }

         // Narrows the ReportingSettings deletions before any row is deleted.
         FilterDeleteReportingSettingsIds(package, recordsToDeleteByType);

         // Reverse order deletes child rows before their parents so foreign keys are not violated;
         // a table's association rows for its imported items are removed before its own rows.
         for (int i = dependencyOrderedDacs.Count - 1; i >= 0; --i)
         {
            ItemDac dac = dependencyOrderedDacs[i];
            IList<object> recordIdsToDelete = recordsToDeleteByType[dac];

            if (dac.Schema.HasAssociations)
            {
               RemoveAssociations(dac, itemsByType[dac.Id]);
            }

            if (recordIdsToDelete.Count > 0)
            {
               dac.DeleteById(recordIdsToDelete);
            }
         }

         // Forward order imports parents before children, and earlier tables may rewrite key or
         // name references in later tables' package items before those tables are imported.
         foreach (ItemDac dac in dependencyOrderedDacs)
         {
            ImportRecords(dac, itemsByType);
         }

         // Associations are inserted only after every table's records exist, since they can point
         // at rows from any table.
         foreach (ItemDac dac in dependencyOrderedDacs)
         {
            if (dac.Schema.HasAssociations)
            {
               InsertAssociations(dac, itemsByType[dac.Id]);
            }
         }

         // Commits every cached accessor, including object family members and any accessors
         // created during earlier calls on this instance.
         foreach (ItemDac dac in _dacsById.Values)
         {
            dac.CommitBulkChanges();
         }
      }

      /// <summary>
      /// FileMode.Create overwrites an existing file; the header part is written first, then the
      /// data part with each top-level item's XML inside one DatabaseData root.
      /// </summary>
      public void ExportPackage(DatabasePackage package, string fileName)
      {
         using (var exportPackage = System.IO.Packaging.Package.Open(fileName, System.IO.FileMode.Create))
         {
            // Create the package header part.
            PackagePart part = exportPackage.CreatePart(PackageHeaderUri, _xmlMimeType, CompressionOption.Maximum);

            using (var partStream = part.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
               using (var exportWriter = XmlWriter.Create(partStream))
               {
                  package.Header.WriteToXml(exportWriter);
               }
            }

            // Create the package data part.
            part = exportPackage.CreatePart(ReportingDataUri, _xmlMimeType, CompressionOption.Maximum);

            using (var partStream = part.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
               using (var exportWriter = XmlWriter.Create(partStream))
               {
                  exportWriter.WriteStartElement(_databaseDataTag);

                  foreach (PackageItem item in package.TopLevelItems)
                  {
                     item.WriteXml(exportWriter);
                  }

                  exportWriter.WriteEndElement();
               }
            }
         }
      }

      /// <summary>
      /// Blank or whitespace identifiers return false without touching the caches.
      /// </summary>
      internal bool TryGetTableSchema(string tableId, out TableSchema schema)
      {
         if (!string.IsNullOrWhiteSpace(tableId))
         {
            SqlIdentifier tableIdSql = new SqlIdentifier(tableId);

            if (TryGetSchema(tableIdSql, out schema))
            {
               return true;
            }
         }

         schema = null;
         return false;
      }

      /// <summary>
      /// Cached results return at once; object schemas come from SchemaHelper, and static tables
      /// are read from the database through the TableSchema constructor.
      /// </summary>
      internal bool TryGetSchema(SqlIdentifier tableId, out TableSchema schema)
      {
         if (_schemasById.TryGetValue(tableId, out schema))
         {
            return true;
         }

         if (SchemaHelper.IsObjectSchema(tableId))
         {
            if (SchemaHelper.TryGetObjectSchema(tableId, out schema))
            {
               // The indexer is used here, while the static path uses Add, which requires the key
               // to be absent, as the earlier TryGetValue check ensures.
               _schemasById[tableId] = schema;
               return true;
            }
         }
         else
         {
            try
            {
               schema = new TableSchema(tableId, _database);
               _schemasById.Add(tableId, schema);
               return true;
            }
            catch (Exception caught)
            {
               Trace.WriteLine("Error querying table schema: " + caught.Message);
            }
         }

         schema = null;
         return false;
      }


      /// <summary>
      /// Maps an object type name to its object-schema identifier before the usual lookup.
      /// </summary>
      internal bool TryGetObjectSchema(string objectType, out TableSchema schema)
      {
         SqlIdentifier tableIdSql = SchemaHelper.MakeObjectSchema(objectType);
         return TryGetSchema(tableIdSql, out schema);
      }

      /// <summary>
      /// Returns the cached accessor or builds one; object schemas build a whole family of
      /// accessors at once, and a table without a readable schema throws SchemaNotSupported.
      /// </summary>
      internal ItemDac GetDataAccessor(SqlIdentifier tableId)
      {
         if (_dacsById.TryGetValue(tableId, out ItemDac dac))
         {
            return dac;
         }

         if (SchemaHelper.IsObjectSchema(tableId))
         {
            IList<ItemDac> dacs = SchemaHelper.CreateObjectDac(tableId, _database);

            foreach (ItemDac complexDac in dacs)
            {
               // Each family member is cached before OnAddDac runs, so OnAddDac's pass over cached
               // accessors already includes it.
               _dacsById.Add(complexDac.Id, complexDac);

               if (complexDac.Id == tableId)
               {
                  dac = complexDac;
               }

               OnAddDac(complexDac);
            }

            // The requested identifier must be among the accessors the family produced, otherwise
            // an unknown-object-type error is thrown.
            if (dac == null)
            {
               throw new Exception(string.Format(LormeNix.Reporting.RawDataAccess.Properties.Resources.SchemaHelper_UnknownObjectDacType, SchemaHelper.GetObjectTypeName(tableId)));
            }

            return dac;
         }
         else
         {
            if (TryGetSchema(tableId, out TableSchema schema))
            {
               // Tables without a static profile get a TableDac built with a null profile.
               if (!SchemaHelper.TryGetStaticTableProfile(tableId, out DacProfile profile))
               {
                  profile = null;
               }
               return GetDataAccessor(schema, profile);
            }
         }

         throw new Exception(string.Format(LormeNix.Reporting.RawDataAccess.Properties.Resources.DbPackageManager_SchemaNotSupported, tableId));
      }

      /// <summary>
      /// The profile matters only when a new TableDac is created; an accessor already cached for
      /// the schema is returned whatever profile is passed.
      /// </summary>
      internal ItemDac GetDataAccessor(TableSchema schema, DacProfile profile)
      {
         if (!_dacsById.TryGetValue(schema.Id, out ItemDac dac))
         {
            // Object schemas are routed to the identifier overload so the whole family is built
            // and cached together.
            if (SchemaHelper.IsObjectSchema(schema.Id))
            {
               dac = GetDataAccessor(schema.Id);
            }
            else
            {
               dac = new TableDac(_database, schema, profile);
               _dacsById.Add(schema.Id, dac);

               OnAddDac(dac);
            }
         }

         return dac;
      }

      /// <summary>
      /// Succeeds only when AssociationHelper has a profile for the parent and child pair and the
      /// association table's schema can be read.
      /// </summary>
      internal bool TryGetAssociationDac(SqlIdentifier parentTable, SqlIdentifier childTable, out AssociationDac dac)
      {
         if (AssociationHelper.TryGetProfile(parentTable, childTable, out AssociationProfile profile))
         {
            if (_assocDacsByProfile.TryGetValue(profile, out dac))
            {
               return true;
            }

            if (TryGetSchema(profile.AssociationTableId, out TableSchema schema))
            {
               dac = new TableAssociationDac(_database, schema, profile);
               return true;
            }
         }

         dac = null;
         return false;
      }

      /// <summary>
      /// Converts the import items to SQL id values and starts the recursive search for existing
      /// child rows that the import will replace.
      /// </summary>
      private void FindChildRecordIds(ItemDac dac, IList<PackageItem> importItems, MultiMap<ItemDac, object> recordIdsByType)
      {
         IList<object> tableIds = SchemaHelper.CreateSqlIdList(importItems);
         EnumerateChildrenToDelete(dac, tableIds, recordIdsByType);
      }

      /// <summary>
      /// Depth-first: for each child dependency that cannot merge, collects the existing child ids
      /// whose foreign key points at the given parent ids and recurses with them. For example,
      /// parent ids [5] with two existing children 10 and 11 add {10, 11} for the child accessor
      /// and then search their own children.
      /// </summary>
      private void EnumerateChildrenToDelete(ItemDac dac, IList<object> importItemSqlIds, MultiMap<ItemDac, object> recordIdsByType)
      {
         TableSchema schema = dac.Schema;
         DacProfile profile = dac.Profile;

         // An empty id list ends the recursion, so branches with no existing rows stop early.
         if (importItemSqlIds.Count > 0)
         {
            foreach (DependencyProfile childProfile in profile.ChildDependencies)
            {
               // Children of mergeable dependencies are not collected, so their existing rows are
               // left for the import to update.
               if (!childProfile.CanMergeChildren)
               {
                  ItemDac childDac = GetDataAccessor(childProfile.ChildTableId);
                  IList<object> childIdsToDelete = childDac.GetIds(ParameterSource.ForeignKeyId, dac.Id, importItemSqlIds);

                  if (childIdsToDelete.Count > 0)
                  {
                     recordIdsByType.AddRange(childDac, childIdsToDelete);
                     EnumerateChildrenToDelete(childDac, childIdsToDelete, recordIdsByType);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Deletes only the association rows named in the package for each parent item, grouped by
      /// parent key, one association table at a time; tables with no import items return at once.
      /// </summary>
      private void RemoveAssociations(ItemDac dac, IList<PackageItem> importItems)
      {
         if (importItems.Count < 1)
         {
            return;
         }

         TableSchema schema = dac.Schema;

         foreach (AssociationProfile profile in schema.Associations)
         {
            if (TryGetAssociationDac(dac.Id, profile.ChildTableId, out AssociationDac assocDac))
            {
               MultiMap<object, object> associationIdsToDeleteByParentId = new MultiMap<object, object>();
               // Child ids are parsed with the association table's child-id column formatter so
               // they match that column's type in the delete.
               IValueFormatter formatter = assocDac.AssociationSchema.Columns[assocDac.ChildIdFieldIndex].Formatter;

               foreach (PackageItem item in importItems)
               {
                  // Only PackageEntity items carry associations; other items are ignored.
                  if (item is PackageEntity entity)
                  {
                     object key = item.Key;
                     List<object> associationIdsToDelete = null;

                     foreach (Association association in entity.AssociatedItems)
                     {
                        // Only associations to this profile's child table are collected for this
                        // association accessor.
                        if (association.ChildTableId == profile.ChildTableId)
                        {
                           if (associationIdsToDelete == null)
                           {
                              associationIdsToDelete = new List<object>();
                           }

                           object childId = formatter.ReadFromString(association.ChildId);
                           associationIdsToDelete.Add(childId);
                        }
                     }

                     if (associationIdsToDelete != null)
                     {
                        associationIdsToDeleteByParentId.AddRange(key, associationIdsToDelete);
                        associationIdsToDelete.Clear();
                     }
                  }
               }

               // The delete runs only when at least one parent key has child ids.
               if (associationIdsToDeleteByParentId.KeyCount > 0)
               {
                  assocDac.Delete(associationIdsToDeleteByParentId);
               }
            }
         }
      }

      /// <summary>
      /// Imports one table's items: it learns which keys already exist, applies both renaming
      /// passes, orders the records, and writes them as alternating runs of updates and inserts.
      /// </summary>
      private void ImportRecords(ItemDac dac, MultiMap<SqlIdentifier, PackageItem> importItems)
      {
         IList<PackageItem> importRecords = importItems[dac.Id];
         IList<object> importRecordIds = SchemaHelper.CreateSqlIdList(importRecords);
         // Existing keys are fetched before renaming; EnforceUniqueNaming renames only keys not in
         // this set, so a renamed record is an insert either way.
         HashSet<object> existingKeyIds = new HashSet<object>(dac.GetIds(ParameterSource.PrimaryKeyId, dac.Id, importRecordIds));

         EnforceUniqueNaming(dac, importRecords, existingKeyIds, out Dictionary<object, object> alteredPrimaryKeys);
         // Rewrites references to renamed keys in related tables' package items; this must happen
         // before those tables are imported later in the forward pass.
         UpdateAlteredPrimaryKeyReferences(dac, importItems, alteredPrimaryKeys);

         EnforceComplexUniqueNaming(dac, importRecords, out MultiMap<string, ComplexNameDescriptor> updatedNamesById);
         // Propagates complex name changes into dependent tables' package items, again ahead of
         // their own import.
         UpdateReferencingRecords(dac, importItems, updatedNamesById);

         // Sort the import records with updates first and inserts last
         if (importRecords.Count > 1)
         {
            // Self-referential tables are ordered so that parent rows come before their children,
            // which can interleave updates and inserts.
            if (dac.Schema.IsSelfReferential)
            {
               importRecords = SortRecordsByPrerequisites(dac.Schema, importRecords);
            }
            else
            {
               // List.Sort is unstable, so record order within the update group and the insert
               // group is not guaranteed to follow the package.
               IComparer<PackageItem> comparer = new CompareByUpdateType(existingKeyIds);
               List<PackageItem> sortedList = new List<PackageItem>(importRecords);
               sortedList.Sort(comparer);
               importRecords = sortedList;
            }
         }

         // Walks the records and flushes a batch whenever the kind changes. For example, with
         // existing keys {A, C} and records [A, B, C]: A joins the update batch; B flushes update
         // [A] and starts an insert batch; C flushes insert [B]; the tail then updates [C].
         bool isUpdateBatch = true;
         List<PackageItem> batchItems = new List<PackageItem>();

         foreach (PackageItem item in importRecords)
         {
            object sqlId = item.Key;
            bool commitAndFlipMode = false;

            if (existingKeyIds.Contains(sqlId))
            {
               if (isUpdateBatch)
               {
                  batchItems.Add(item);
               }
               else
               {
                  commitAndFlipMode = true;
               }
            }
            else
            {
               if (isUpdateBatch)
               {
                  // Because isUpdateBatch starts true, a first record that is new flushes an empty
                  // update batch before insert mode begins.
                  commitAndFlipMode = true;
               }
               else
               {
                  batchItems.Add(item);
               }
            }

            if (commitAndFlipMode)
            {
               if (isUpdateBatch)
               {
                  dac.UpdateItems(batchItems);
                  isUpdateBatch = false;
               }
               else
               {
                  dac.InsertItems(batchItems);
                  isUpdateBatch = true;
               }

               batchItems.Clear();
               // The record that caused the switch starts the next batch in the new mode.
               batchItems.Add(item);
            }
         }

         // Flushes whatever run is left after the last record.
         if (batchItems.Count > 0)
         {
            if (isUpdateBatch)
            {
               dac.UpdateItems(batchItems);
            }
            else
            {
               dac.InsertItems(batchItems);
            }
         }
      }

      /// <summary>
      /// Returns the records with every same-table parent before its children; when no self
      /// relation or parent column is found, the input is returned unchanged.
      /// </summary>
      private IList<PackageItem> SortRecordsByPrerequisites(TableSchema schema, IList<PackageItem> importRecords)
      {
         if (SchemaHelper.TryFindRelation(schema, schema.Id, schema.Id, out string parentColumnName) &&
             schema.TryGetColumnIndexFromName(parentColumnName, out int parentIndex))
         {
            int primaryKeyIndex = schema.PrimaryKeyIndex;
            TableColumn primaryKeyColumn = schema.Columns[primaryKeyIndex];
            TableColumn parentColumn = schema.Columns[parentIndex];

            List<PackageItem> sortedRecords = new List<PackageItem>(importRecords.Count);
            HashSet<object> sortedKeyIds = new HashSet<object>();
            MultiMap<PackageEntity, object> unsortedRecords = new MultiMap<PackageEntity, object>();

            // Items that are not entities, or that have no prerequisites, are placed first in
            // their original order.
            foreach (PackageItem item in importRecords)
            {
               if (   !(item is PackageEntity entity)
                   || !entity.HasPrerequisites)
               {
                  sortedRecords.Add(item);
                  sortedKeyIds.Add(item.FieldValues[primaryKeyIndex]);
                  continue;
               }

               // Check of this entity has a self-referencing prerequisite.
               bool isRecordPrerequisite = false;

               foreach (Prerequisite prerequisite in entity.Prerequisites)
               {
                  // Only record prerequisites on this same table count; prerequisites on other
                  // tables are handled by the table order instead.
                  if (prerequisite.IsRecord)
                  {
                     SqlIdentifier prereqParentTable = new SqlIdentifier(prerequisite.TableName);

                     if (prereqParentTable.Equals(schema.Id))
                     {
                        isRecordPrerequisite = true;
                        // Parent ids are parsed with the parent column's formatter so they compare
                        // equal to primary key values in sortedKeyIds.
                        unsortedRecords.Add(entity, parentColumn.Formatter.ReadFromString(prerequisite.Id));
                     }
                  }
               }

               if (!isRecordPrerequisite)
               {
                  sortedRecords.Add(item);
                  sortedKeyIds.Add(item.FieldValues[primaryKeyIndex]);
               }
            }

            // Each pass moves at most one record whose parent ids are all already placed, then
            // starts over; the loop ends when a pass leaves the count unchanged. For example, A, B
            // (parent A) and C (parent B) in order [C, B, A] place A first, then B, then C, and a
            // fourth pass stops.
            int lastKeyCount = -1;

            while (unsortedRecords.KeyCount != lastKeyCount)
            {
               PackageEntity removal = null;
               lastKeyCount = unsortedRecords.KeyCount;

               foreach (PackageEntity entity in unsortedRecords.Keys)
               {
                  bool missingParent = false;

                  foreach (object prerequisiteId in unsortedRecords[entity])
                  {
                     if (!sortedKeyIds.Contains(prerequisiteId))
                     {
                        missingParent = true;
                        break;
                     }
                  }

                  if (!missingParent)
                  {
                     sortedKeyIds.Add(entity.FieldValues[primaryKeyIndex]);
                     sortedRecords.Add(entity);
                     removal = entity;
                     break;
                  }
               }

               if (removal != null)
               {
                  unsortedRecords.RemoveKey(removal);
               }
            }

            // Every same-table parent must itself be in the package; a parent that exists only in
            // the database, or a cycle, leaves records unplaced and throws.
            if (sortedRecords.Count != importRecords.Count)
            {
               string errorString = string.Format(Properties.Resources.DbPackageManager_MissingPrerequisiteRecords, schema.Id);
               throw new Exception(errorString);
            }

            return sortedRecords;
         }

         return importRecords;
      }

      /// <summary>
      /// Renames import values that clash with names already in the database, case-insensitively.
      /// It handles the primary key first, when that key is itself a unique-name field, and then
      /// every other unique-name field. Keys it changes are returned as old to new pairs.
      /// </summary>
      internal static void EnforceUniqueNaming(ItemDac dac, IList<PackageItem> importRecords, HashSet<object> existingKeyIds, out Dictionary<object, object> alteredPrimaryKeys)
      {
         alteredPrimaryKeys = null;

         if (importRecords.Count < 1 || !dac.Profile.EnforceUniqueNames)
         {
            return;
         }

         List<string> uniqueNames = new List<string>(dac.Profile.UniqueNameFields);
         List<int> uniqueNameIndexes = new List<int>(uniqueNames.Count);

         // The index advances only when a field resolves, so unknown fields are dropped and the
         // two lists stay aligned; for example, fields [Name, Missing, Code] become [Name, Code]
         // with their two column indexes.
         for (int i = 0; i < uniqueNames.Count;)
         {
            if (dac.Schema.TryGetColumnIndexFromName(uniqueNames[i], out int columnIndex))
            {
               uniqueNameIndexes.Add(columnIndex);
               ++i;
            }
            else
            {
               uniqueNames.RemoveAt(i);
            }
         }

         int primaryKeyIndex = dac.Schema.PrimaryKeyIndex;
         // The name lists come back in the same order as uniqueNames, which is what the positional
         // indexing below relies on.
         IDictionary<object, IList<string>> sqlIdsToNames = dac.GetUniqueNamesById(uniqueNames);
         // Position of the primary key among the unique-name columns, or -1 when the key is not a
         // unique-name field.
         int primaryKeyColumnIndex = uniqueNameIndexes.IndexOf(primaryKeyIndex);

         if (primaryKeyColumnIndex >= 0)
         {
            alteredPrimaryKeys = new Dictionary<object, object>();
            Dictionary<string, object> uniquePrimaryKeyValues = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
            List<object> tableIds = new List<object>(sqlIdsToNames.Keys);

            // Moves each row's key value into a case-insensitive key map and removes it from that
            // row's name list, so the remaining lists line up with the non-key columns.
            foreach (object tableId in tableIds)
            {
               List<string> remainingNames = new List<string>(sqlIdsToNames[tableId]);
               string removeName = remainingNames[primaryKeyColumnIndex];
               uniquePrimaryKeyValues[removeName] = tableId;
               remainingNames.RemoveAt(primaryKeyColumnIndex);
               sqlIdsToNames[tableId] = remainingNames;
            }

            TableColumn primaryKeyColumn = dac.Schema.Columns[primaryKeyIndex];

            foreach (PackageItem item in importRecords)
            {
               object sqlId = item.FieldValues[primaryKeyIndex];
               string itemName = primaryKeyColumn.Formatter.GetString(sqlId);

               // A key is renamed only when it clashes case-insensitively with an existing key and
               // is not itself an existing key, so a record updating its own row keeps its key.
               if (uniquePrimaryKeyValues.ContainsKey(itemName) && !existingKeyIds.Contains(sqlId))
               {
                  string updatedName = SchemaHelper.GenerateUniqueName(itemName, uniquePrimaryKeyValues);
                  alteredPrimaryKeys.Add(sqlId, updatedName);
                  item.FieldValues[primaryKeyIndex] = updatedName;
                  sqlId = item.FieldValues[primaryKeyIndex];
                  // The new name joins the map so later import records cannot be given the same
                  // one.
                  uniquePrimaryKeyValues.Add(updatedName, sqlId);
               }
            }

            // Drops the key column so the per-field pass below covers only non-key names, aligned
            // with the trimmed name lists.
            uniqueNameIndexes.RemoveAt(primaryKeyColumnIndex);
         }

         // Indexed by key after any renaming, so database rows that the import will overwrite are
         // left out of the clash maps.
         var importRecordsById = new Dictionary<object, PackageItem>();

         foreach (PackageItem item in importRecords)
         {
            object sqlId = item.FieldValues[primaryKeyIndex];
            importRecordsById.Add(sqlId, item);
         }

         var sqlUniqueNameDicts = new Dictionary<string, object>[uniqueNameIndexes.Count];

         for (int i = 0; i < sqlUniqueNameDicts.Length; ++i)
         {
            sqlUniqueNameDicts[i] = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
         }

         // Remove the import records and store the remainings names in the dictionaries.
         foreach (KeyValuePair<object, IList<string>> pair in sqlIdsToNames)
         {
            object sqlId = pair.Key;

            // Rows being imported are excluded, because their names will be replaced by the
            // package values.
            if (!importRecordsById.ContainsKey(sqlId))
            {
               for (int i = 0; i < sqlUniqueNameDicts.Length; ++i)
               {
                  string uniqueName = pair.Value[i];
                  sqlUniqueNameDicts[i].Add(uniqueName, sqlId);
               }
            }
         }

         for (int i = 0; i < sqlUniqueNameDicts.Length; ++i)
         {
            Dictionary<string, object> uniqueNameDict = sqlUniqueNameDicts[i];
            int columnIndex = uniqueNameIndexes[i];
            TableColumn column = dac.Schema.Columns[columnIndex];

            foreach (PackageItem item in importRecords)
            {
               string uniqueName = column.Formatter.GetString(item.FieldValues[columnIndex]);
               object originalSqlId = item.FieldValues[primaryKeyIndex];

               // A clash counts only when the name belongs to a different row; a record keeping
               // its own row's name is left alone.
               if (uniqueNameDict.TryGetValue(uniqueName, out object existingSqlId))
               {
                  if (!object.Equals(originalSqlId, existingSqlId))
                  {
                     string updateUniqueName = SchemaHelper.GenerateUniqueName(uniqueName, uniqueNameDict);
                     item.FieldValues[columnIndex] = updateUniqueName;
                     // The generated name is registered so later import records cannot collide
                     // with it.
                     uniqueNameDict.Add(updateUniqueName, originalSqlId);
                  }
               }
            }
         }
      }

      /// <summary>
      /// For each relation touching this table, rewrites renamed key values in the other table's
      /// package items, using the column on the other side of the relation; database rows are not
      /// changed here.
      /// </summary>
      private void UpdateAlteredPrimaryKeyReferences(ItemDac dac, MultiMap<SqlIdentifier, PackageItem> importItems, Dictionary<object, object> alteredPrimaryKeys)
      {
         if (   alteredPrimaryKeys != null
             && alteredPrimaryKeys.Count > 0
             && _relationsByTable.TryGetValues(dac.Id, out IList<TableRelation> relations))
         {
            foreach (TableRelation relation in relations)
            {
               SqlIdentifier relatedTableId;
               string relatedIdField;

               // When this table is the parent side, the child's field holds the reference;
               // otherwise the parent side's field does.
               if (dac.Id == relation.ParentTableId)
               {
                  relatedTableId = relation.ChildTableId;
                  relatedIdField = relation.ChildField;
               }
               else
               {
                  relatedTableId = relation.ParentTableId;
                  relatedIdField = relation.ParentField;
               }

               if (TryGetSchema(relatedTableId, out TableSchema relatedSchema) &&
                   relatedSchema.TryGetColumnIndexFromName(relatedIdField, out int idColumnIndex))
               {
                  foreach (PackageItem item in importItems[relatedTableId])
                  {
                     object id = item.FieldValues[idColumnIndex];

                     // Null references are skipped, and only values equal to an old key are
                     // replaced with the new key.
                     if (id != null && alteredPrimaryKeys.TryGetValue(id, out object updatedId))
                     {
                        item.FieldValues[idColumnIndex] = updatedId;
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// For each resolver whose fields all exist, compares import records with the database rows
      /// not being imported by their comparable names, renames clashing records by number suffix,
      /// and returns the changes keyed by the record key's string form.
      /// </summary>
      internal static void EnforceComplexUniqueNaming(ItemDac dac, IList<PackageItem> importRecords, out MultiMap<string, ComplexNameDescriptor> updatedNamesById)
      {
         updatedNamesById = null;

         if (importRecords.Count < 1 || !dac.Profile.EnforceComplexUniqueNames)
         {
            return;
         }
         int primaryKeyIndex = dac.Schema.PrimaryKeyIndex;
         var importRecordsById = new Dictionary<object, PackageItem>();

         foreach (PackageItem item in importRecords)
         {
            object sqlId = item.FieldValues[primaryKeyIndex];
            importRecordsById.Add(sqlId, item);
         }

         foreach (IComplexNameUpdateHelper nameResolver in dac.Profile.ComplexUniqueNameResolvers)
         {
            // A resolver is skipped entirely when any of its fields is missing from the schema.
            bool canEnforceNames = true;
            int[] columnIndexes = new int[nameResolver.FieldNames.Length];
            TableColumn[] columns = new TableColumn[nameResolver.FieldNames.Length];

            for (int i = 0; i < nameResolver.FieldNames.Length; ++i)
            {
               if (dac.Schema.TryGetColumnIndexFromName(nameResolver.FieldNames[i], out int columnIndex))
               {
                  columnIndexes[i] = columnIndex;
                  columns[i] = dac.Schema.Columns[columnIndex];
               }
               else
               {
                  canEnforceNames = false;
                  break;
               }
            }

            if (canEnforceNames)
            {
               var uniqueComparableNames = new HashSet<string>();

               IDictionary<object, IList<string>> sqlIdsToNames = dac.GetUniqueNamesById(nameResolver.FieldNames);

               // Database rows that are also being imported are left out, since their names are
               // about to be replaced.
               foreach (var pair in sqlIdsToNames)
               {
                  if (!importRecordsById.ContainsKey(pair.Key))
                  {
                     ComplexNameDescriptor descriptor = nameResolver.ExtractComplexNameData(pair.Value);
                     uniqueComparableNames.Add(descriptor.ComparableName);
                  }
               }

               // Reused for every record and cleared at the end of each iteration, so each
               // record's descriptor is built only from its own field values.
               List<string> currentNames = new List<string>();

               foreach (PackageItem importRecord in importRecords)
               {
                  for (int i = 0; i < nameResolver.FieldNames.Length; ++i)
                  {
                     int columnIndex = columnIndexes[i];
                     TableColumn column = columns[i];
                     currentNames.Add(column.Formatter.GetString(importRecord.FieldValues[columnIndex]));
                  }

                  ComplexNameDescriptor data = nameResolver.ExtractComplexNameData(currentNames);
                  
                  if (uniqueComparableNames.Contains(data.ComparableName))
                  {
                     string oldName = data.Name;
                     int len = oldName.Length;

                     // Trailing digits are stripped before numbering; for example, a clashing
                     // "Report7" becomes the base "Report", which then tries "Report1", "Report2"
                     // and so on until the comparable name is free.
                     while (len > 0 && char.IsDigit(oldName[len - 1]))
                     {
                        len--;
                     }

                     oldName = oldName.Substring(0, len);
                     int suffix = 0;
                     string newName;
                     string newComparableName;

                     do
                     {
                        ++suffix;
                        // Invariant culture with the D format gives plain decimal digits whatever
                        // the current culture.
                        newName = string.Format(CultureInfo.InvariantCulture, "{0}{1:D}", oldName, suffix);
                        newComparableName = data.BuildUpdatedComparableName(newName);
                     } 
                     while (uniqueComparableNames.Contains(newComparableName));

                     // The resolver builds the updated field values, which are copied back in the
                     // same order as its FieldNames.
                     ComplexNameDescriptor uniqueData = nameResolver.UpdateNameFields(newName, data);

                     for (int i = 0; i < uniqueData.FieldValues.Length; ++i)
                     {
                        importRecord.FieldValues[columnIndexes[i]] = uniqueData.FieldValues[i];
                     }

                     // The new comparable name is added so later records in this pass cannot take
                     // it.
                     uniqueComparableNames.Add(uniqueData.ComparableName);

                     if (updatedNamesById == null)
                     {
                        updatedNamesById = new MultiMap<string, ComplexNameDescriptor>();
                     }

                     // Keyed by the string form of the record key, which is how
                     // UpdateReferencingRecords matches it against prerequisite ids.
                     updatedNamesById.Add(importRecord.Key.ToString(), uniqueData);
                  }

                  currentNames.Clear();
               }
            }
         }
      }

      /// <summary>
      /// Propagates complex renames into the package items of tables listed as name dependencies,
      /// asking the helper that made each rename to rewrite the referencing field.
      /// </summary>
      private void UpdateReferencingRecords(ItemDac dac, MultiMap<SqlIdentifier, PackageItem> importItems, MultiMap<string, ComplexNameDescriptor> updatedNamesById)
      {
         if (   updatedNamesById != null
             && updatedNamesById.KeyCount > 0
             && dac.Profile.NameDependencies.Count > 0)
         {
            foreach (DependencyProfile profile in dac.Profile.NameDependencies)
            {
               // The dependent table's schema must be readable and contain the reference field,
               // otherwise that dependency is skipped.
               if (TryGetSchema(profile.ChildTableId, out TableSchema parentSchema) &&
                   parentSchema.TryGetColumnIndexFromName(profile.ParentIdField, out int idColumnIndex))
               {
                  TableColumn idColumn = parentSchema.Columns[idColumnIndex];

                  foreach (PackageItem importItem in importItems[profile.ChildTableId])
                  {
                     PackageEntity item = importItem as PackageEntity;

                     if (item != null && item.HasPrerequisites)
                     {
                        foreach (Prerequisite prereq in item.Prerequisites)
                        {
                           SqlIdentifier prereqParentTable = new SqlIdentifier(prereq.TableName);

                           // Only prerequisites pointing at this table whose id was renamed in
                           // this import are updated.
                           if (   prereqParentTable.Equals(dac.Id)
                               && updatedNamesById.TryGetValues(prereq.Id, out IList<ComplexNameDescriptor> updatedNames))
                           {
                              foreach (var desc in updatedNames)
                              {
                                 IComplexNameUpdateHelper helper = desc.CreatingNameUpdateHelper;
                                 string currentId = idColumn.Formatter.GetString(item.FieldValues[idColumnIndex]);

                                 // The helper decides whether the current value refers to the
                                 // renamed record; the field changes only when it reports an
                                 // updated id.
                                 if (helper.TryUpdateReferences(profile.ChildTableId, profile.ParentIdField, currentId, desc, out string updatedId))
                                 {
                                    item.FieldValues[idColumnIndex] = updatedId;
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// For each association profile, gathers per parent key the child ids kept by
      /// AssociationHelper.FilterAssociations and inserts them through the association accessor.
      /// </summary>
      private void InsertAssociations(ItemDac dac, IList<PackageItem> parentItems)
      {
         TableSchema schema = dac.Schema;

         foreach (AssociationProfile profile in schema.Associations)
         {
            if (TryGetAssociationDac(dac.Id, profile.ChildTableId, out AssociationDac assocDac))
            {
               var associationIdsByParentId = new MultiMap<object, object>(true);
               // Child ids are parsed with the association table's child-id column formatter so
               // they match that column's type.
               IValueFormatter formatter = assocDac.AssociationSchema.Columns[assocDac.ChildIdFieldIndex].Formatter;

               foreach (var item in parentItems)
               {
                  // Items that are not PackageEntity are passed as null to the filter.
                  IList<Association> associations = AssociationHelper.FilterAssociations(item as PackageEntity, profile);
                  object key = item.Key;

                  foreach (Association association in associations)
                  {
                     associationIdsByParentId.Add(key, formatter.ReadFromString(association.ChildId));
                  }
               }

               assocDac.Insert(associationIdsByParentId);
            }
         }
      }

      /// <summary>
      /// Returns static tables in dependency order, followed by object schemas. It first expands
      /// the requested tables with every table reachable through child dependencies. It then throws
      /// when the static tables cannot all be ordered.
      /// </summary>
      private ICollection<SqlIdentifier> CalculateTableUpdateOrder(ICollection<SqlIdentifier> tablesToUpdate)
      {
         HashSet<SqlIdentifier> staticTableIds = new HashSet<SqlIdentifier>();
         HashSet<SqlIdentifier> objectIds = new HashSet<SqlIdentifier>();

         // First collect all of the static tables that need updating and know which object types to update
         foreach (SqlIdentifier tableId in tablesToUpdate)
         {
            // The expansion also appends each table's name prerequisites to its cached schema's
            // DependantTables, which the sort below reads.
            EnumerateChildSchemas(tableId, staticTableIds, objectIds);
         }

         var orderedTables = new HashSet<SqlIdentifier>();
         var unsortedTables = new HashSet<SqlIdentifier>(staticTableIds);
         var sortedTables = new List<SqlIdentifier>(staticTableIds.Count + objectIds.Count);
         SqlIdentifier? removeId;

         // Each pass moves one table whose dependencies inside the set are all ordered, then
         // starts over. For example, with {A, B} where B lists A in DependantTables, A is taken
         // first and then B.
         do
         {
            removeId = null;

            foreach (SqlIdentifier tableId in unsortedTables)
            {
               // A table whose schema cannot be read is never moved, so it ends up in the circular
               // dependency error.
               if (TryGetSchema(tableId, out TableSchema schema))
               {
                  bool hasUnsortedRelation = false;

                  foreach (SqlIdentifier relatedId in schema.DependantTables)
                  {
                     // Self references are ignored here because same-table order is handled per
                     // record, and dependencies outside the set never block a table.
                     if (   !relatedId.Equals(tableId)
                         && staticTableIds.Contains(relatedId)
                         && !orderedTables.Contains(relatedId))
                     {
                        hasUnsortedRelation = true;
                        break;
                     }
                  }

                  if (!hasUnsortedRelation)
                  {
                     removeId = tableId;
                     break;
                  }
               }
            }

            if (removeId != null)
            {
               SqlIdentifier tableToRemove = removeId.Value;
               sortedTables.Add(tableToRemove);
               orderedTables.Add(tableToRemove);
               unsortedTables.Remove(tableToRemove);
            }

         }
         while (removeId != null);

         // Whatever is left could not be ordered and is named in the error.
         if (unsortedTables.Count > 0)
         {
            var unsortedNames = new List<string>(unsortedTables.Count);

            foreach (SqlIdentifier id in unsortedTables)
            {
               unsortedNames.Add(id.Identifer);
            }

            string errorMessage = string.Format(Properties.Resources.DbPackageManager_CircularDependencyDetected, SchemaHelper.JoinCommaSeparatedList(unsortedNames));
            throw new Exception(errorMessage);
         }

         // The named colour object type is placed first among the object types; the rest follow in
         // set enumeration order.
         if (objectIds.Contains(NamedColourObjectDac.Descriptor.Id))
         {
            sortedTables.Add(NamedColourObjectDac.Descriptor.Id);
            objectIds.Remove(NamedColourObjectDac.Descriptor.Id);
         }

         sortedTables.AddRange(objectIds);

         return sortedTables;
      }

      /// <summary>
      /// Recursively adds a schema and its child dependencies to the table set or the object set;
      /// the Add result stops revisits, so cycles in the dependencies terminate.
      /// </summary>
      private void EnumerateChildSchemas(SqlIdentifier schemaId, ISet<SqlIdentifier> tableSchemas, ISet<SqlIdentifier> objectSchemas)
      {
         bool isAdded;

         if (SchemaHelper.IsObjectSchema(schemaId))
         {
            isAdded = objectSchemas.Add(schemaId);
         }
         else
         {
            isAdded = tableSchemas.Add(schemaId);
         }

         if (isAdded && SchemaHelper.TryGetStaticTableProfile(schemaId, out DacProfile profile))
         {
            // Name prerequisite tables are added to the schema's dependency list so they sort
            // ahead of this table, but only when they are also in the update set.
            if (profile.NamePrerequisites.Count > 0  && TryGetSchema(schemaId, out TableSchema schema))
            {
               foreach(SqlIdentifier nameTable in profile.NamePrerequisites)
               {
                  schema.DependantTables.Add(nameTable);
               }
            }

            foreach (DependencyProfile child in profile.ChildDependencies)
            {
               EnumerateChildSchemas(child.ChildTableId, tableSchemas, objectSchemas);
            }
         }
      }

      /// <summary>
      /// Gathers every relation involving a new accessor: the schema's own relations, child
      /// dependencies, and prerequisite dependencies. It indexes each relation under both tables
      /// and registers it on every cached accessor for either table. Finally it gives the new
      /// accessor all relations known for its id.
      /// </summary>
      private void OnAddDac(ItemDac rawDac)
      {
         List<TableRelation> allRelations = new List<TableRelation>(rawDac.Schema.Relations);
         TableColumn primaryKeyColumn = rawDac.Schema.PrimaryKeyColumn;

         foreach (DependencyProfile childProfile in rawDac.Profile.ChildDependencies)
         {
            string childFkName = childProfile.ParentIdField;

            // A field named in the profile is used directly; otherwise the child schema is
            // searched for a relation back to this table, which also sets childFkName.
            if (  !string.IsNullOrWhiteSpace(childFkName)
               || (TryGetSchema(childProfile.ChildTableId, out TableSchema childSchema)
                    && SchemaHelper.TryFindRelation(childSchema, rawDac.Id, childSchema.Id, out childFkName)))
            {
               if (!string.IsNullOrWhiteSpace(childFkName))
               {
                  // Child relation: this table's primary key referenced by the child table's
                  // foreign key column.
                  var childRelation = new TableRelation(rawDac.Id,
                        primaryKeyColumn.Name,
                        childProfile.ChildTableId,
                        childFkName);

                  allRelations.Add(childRelation);
               }
            }
         }

         foreach (DependencyProfile prereqProfile in rawDac.Profile.PrerequisiteDependencies)
         {
            string prereqFkName = prereqProfile.ParentIdField;

            // The prerequisite schema is always required here because its primary key name
            // completes the relation.
            if (   TryGetSchema(prereqProfile.ChildTableId, out TableSchema prereqSchema)
                && (  !string.IsNullOrWhiteSpace(prereqFkName)
                    || SchemaHelper.TryFindRelation(rawDac.Schema, rawDac.Id, prereqSchema.Id, out prereqFkName)))
            {
               if (!string.IsNullOrWhiteSpace(prereqFkName))
               {
                  // Prerequisite relation: this table's foreign key column pointing at the
                  // prerequisite table's primary key.
                  var prereqRelation = new TableRelation(rawDac.Id,
                        prereqFkName,
                        prereqProfile.ChildTableId,
                        prereqSchema.PrimaryKeyName);
                  allRelations.Add(prereqRelation);
               }
            }
         }

         if (allRelations.Count > 0)
         {
            MultiMap<SqlIdentifier, TableRelation> updateDacRelations = new MultiMap<SqlIdentifier, TableRelation>();

            foreach (TableRelation tableRelation in allRelations)
            {
               // Each relation is indexed under both tables so either side can find it later, as
               // UpdateAlteredPrimaryKeyReferences does.
               updateDacRelations.Add(tableRelation.ParentTableId, tableRelation);
               updateDacRelations.Add(tableRelation.ChildTableId, tableRelation);
               _relationsByTable.Add(tableRelation.ParentTableId, tableRelation);
               _relationsByTable.Add(tableRelation.ChildTableId, tableRelation);
            }

            // Accessors created earlier learn about relations that only this new accessor's
            // profile describes.
            foreach (var dac in _dacsById.Values)
            {
               if (updateDacRelations.ContainsKey(dac.Id))
               {
                  IList<TableRelation> relations = updateDacRelations[dac.Id];

                  if (relations.Count > 0)
                  {
                     dac.RegisterExternalRelations(relations);
                  }
               }
            }
         }

         // Includes relations added by earlier accessors that name this table.
         IList<TableRelation> rawRelations = _relationsByTable[rawDac.Id];

         if (rawRelations.Count > 0)
         {
            rawDac.RegisterExternalRelations(rawRelations);
         }
      }

      private bool _isDisposed;
      private bool _disposeOfDatabase;
      /// <summary>
      /// Set once by the constructor.
      /// </summary>
      private string _databaseVersion;
      private DatabaseAccessor _database;
      /// <summary>
      /// Schemas by table identifier; lookups that fail are not stored, so they are retried.
      /// </summary>
      private Dictionary<SqlIdentifier, TableSchema> _schemasById;
      /// <summary>
      /// Accessors by identifier, including every member of an object family; ImportPackage commits
      /// all of them.
      /// </summary>
      private Dictionary<SqlIdentifier, ItemDac> _dacsById;
      private Dictionary<AssociationProfile, AssociationDac> _assocDacsByProfile;
      /// <summary>
      /// Relations indexed under both their parent and child table, accumulated by OnAddDac for the
      /// life of the instance.
      /// </summary>
      private MultiMap<SqlIdentifier, TableRelation> _relationsByTable;

      /// <summary>
      /// Standard dispose pattern; the finalizer is suppressed because cleanup has already run.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      private void Dispose(bool isDisposing)
      {
         // Repeated calls do nothing after the first.
         if (!_isDisposed)
         {
            _isDisposed = true;

            if (isDisposing)
            {
               // Dispose of the managed resources

               if (_disposeOfDatabase && _database != null)
               {
                  _database.Dispose();
               }

               // Clearing the caches drops accessors and schemas without disposing them
               // individually.
               _schemasById.Clear();
               _dacsById.Clear();
            }

            // The reference is dropped in both paths, so any database call after disposal fails
            // with a null reference.
            _database = null;
         }
      }

      /// <summary>
      /// Returns true when the template has any list or table grouping with a non-blank filter
      /// expression; any failure, such as malformed XML or a missing Name attribute, is turned into
      /// two error lines, so it also returns true.
      /// </summary>
      private bool TemplateHasGroupFilterExpressions(string template, out List<string> filteredGroups)
      {
         filteredGroups = filteredGroups = new List<string>();

         try
         {
            var templateDoc = new XmlDocument();
            // With no resolver, no external resources are fetched while the template loads.
            templateDoc.XmlResolver = null;
            templateDoc.LoadXml(template);

            var namespaceManager = new XmlNamespaceManager(templateDoc.NameTable);
            // Report definition elements live in a default namespace, so XPath needs this prefix
            // to match them.
            namespaceManager.AddNamespace("r", "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition");

            XmlNodeList rectangles = templateDoc.SelectNodes("//r:List", namespaceManager);

            foreach (XmlNode rectangleNode in rectangles)
            {
               // Only groupings that are direct children of a list are checked, and they are
               // labelled Outer.
               XmlNodeList groupings = rectangleNode.SelectNodes("./r:Grouping", namespaceManager);

               foreach (XmlNode groupingNode in groupings)
               {
                  CheckFilters(rectangleNode, "Outer", groupingNode, namespaceManager, filteredGroups);
               }
            }

            XmlNodeList tableRectangles = templateDoc.SelectNodes("//r:Table", namespaceManager);

            foreach (XmlNode tableNode in tableRectangles)
            {
               // A table's detail grouping is labelled Outer, while groupings inside any table
               // group beneath the table are labelled Inner.
               XmlNodeList outerGroupings = tableNode.SelectNodes("./r:Details/r:Grouping", namespaceManager);
            
               foreach (XmlNode groupingNode in outerGroupings)
               {
                  CheckFilters(tableNode, "Outer", groupingNode, namespaceManager, filteredGroups);
               }

               XmlNodeList innerGroupings = tableNode.SelectNodes(".//r:TableGroup/r:Grouping", namespaceManager);
               
               foreach (XmlNode groupingNode in innerGroupings)
               {
                  CheckFilters(tableNode, "Inner", groupingNode, namespaceManager, filteredGroups);
               }
            }
         }
         catch (Exception ex)
         {
            filteredGroups.Add(LormeNix.Reporting.RawDataAccess.Properties.Resources.FindInRdl_ErrorProcessingRdl);
            filteredGroups.Add(string.Format(LormeNix.Reporting.RawDataAccess.Properties.Resources.FindInRdl_ErrorMessageFormat, ex.Message));
         }

         return filteredGroups.Count > 0;
      }

      /// <summary>
      /// Adds one line per filter that has at least one non-blank expression, giving the container
      /// element's name, its Name attribute, the group type and the grouping's Name.
      /// </summary>
      private void CheckFilters(XmlNode rootNode, string groupType, XmlNode groupingNode, XmlNamespaceManager NamespaceManager, List<string> filteredGroups)
      {
         string format = LormeNix.Reporting.RawDataAccess.Properties.Resources.FindFilters_GroupFormat;
         XmlNodeList filters = groupingNode.SelectNodes(".//r:Filters/r:Filter", NamespaceManager);

         foreach (XmlNode filter in filters)
         {
            XmlNodeList filterExpressions = filter.SelectNodes(".//r:FilterExpression", NamespaceManager);

            foreach (XmlNode expr in filterExpressions)
            {
               if (!string.IsNullOrWhiteSpace(expr.InnerText))
               {
                  filteredGroups.Add(string.Format(format, rootNode.Name, rootNode.Attributes["Name"].Value, groupType, groupingNode.Attributes["Name"].Value));
                  // Stops after the first non-blank expression, so a filter yields one line
                  // however many expressions it has.
                  break;
               }
            }
         }
      }

      /// <summary>
      /// Narrows pending ReportingSettings deletions: rows targeting an item of an imported
      /// ReportDefinitions, OutputReports or OutputSchemes table stay deleted only when their owner
      /// type is zero. Rows targeting anything else stay deleted. For example, with pending {s1,
      /// s2, s3}, s1 targets an imported report with owner 0, s2 targets one with owner 1, and s3
      /// targets something else, so the result is {s1, s3}.
      /// </summary>
      private void FilterDeleteReportingSettingsIds(DatabasePackage package, MultiMap<ItemDac, object> recordIdsToDeleteByType)
      {
         // The accessor is requested on every import, so ReportingSettings must resolve to a
         // schema or the import throws here.
         ItemDac reportSettingsDac = GetDataAccessor(new SqlIdentifier("ReportingSettings"));

         if (recordIdsToDeleteByType.Keys.Contains(reportSettingsDac))
         {
            int targetIndex = FindFieldIndex(reportSettingsDac, "TargetId");
            int ownerTypeIndex = FindFieldIndex(reportSettingsDac, "OwnerType");
            // Only settings rows with this owner type value are deleted when they target an
            // imported item.
            const short lormeNixOwnerType = 0;
            List<object> importTargetIds = new List<object>();

            AddFilterTargets(package, importTargetIds, "ReportDefinitions");
            AddFilterTargets(package, importTargetIds, "OutputReports");
            AddFilterTargets(package, importTargetIds, "OutputSchemes");

            IList<object> reportSettingsIdsToDelete = recordIdsToDeleteByType[reportSettingsDac];
            IList<PackageItem> reportSettingsToDelete = reportSettingsDac.GetItemsById(reportSettingsIdsToDelete);
            HashSet<object> filteredReportSettingsIdsToDelete = new HashSet<object>();

            foreach (PackageItem item in reportSettingsToDelete)
            {
               object targetId = item.FieldValues[targetIndex];

               // List.Contains compares with Equals, so boxed key values match by value rather
               // than by reference.
               if (importTargetIds.Contains(targetId))
               {
                  // Unboxing requires the field to hold a boxed short; any other numeric type
                  // throws InvalidCastException.
                  short ownerType = (short)item.FieldValues[ownerTypeIndex];

                  if (ownerType == lormeNixOwnerType)
                  {
                     filteredReportSettingsIdsToDelete.Add(item.Key);
                  }
               }
               else
               {
                  filteredReportSettingsIdsToDelete.Add(item.Key);
               }
            }

            // The entry is replaced only when filtering dropped something, and removed entirely
            // when nothing is left.
            if (filteredReportSettingsIdsToDelete.Count < reportSettingsIdsToDelete.Count)
            {
               recordIdsToDeleteByType.RemoveKey(reportSettingsDac);

               if (filteredReportSettingsIdsToDelete.Count > 0)
               {
                  recordIdsToDeleteByType.AddRange(reportSettingsDac, filteredReportSettingsIdsToDelete);
               }
            }
         }
      }

      /// <summary>
      /// Throws with the field and object name when the column is missing, since the filter cannot
      /// work without it.
      /// </summary>
      private static int FindFieldIndex(ItemDac dac, string fieldName)
      {
         if (!dac.Schema.TryGetColumnIndexFromName(fieldName, out int columnIndex))
         {
            throw new Exception(string.Format(Properties.Resources.SchemaHelper_UnknownFieldNameFormat, fieldName, dac.Schema.Id.ObjectName));
         }

         return columnIndex;
      }

      /// <summary>
      /// Appends the key of each package item for the named table; tables absent from the package
      /// add nothing.
      /// </summary>
      private static void AddFilterTargets(DatabasePackage package, List<object> filterTargets, string tableName)
      {
         var items = package.ItemsByType[new SqlIdentifier(tableName)];

         if (items.Count > 0)
         {
            foreach (var item in items)
            {
               filterTargets.Add(item.Key);
            }
         }
      }

      /// <summary>
      /// Counts joined rows between the relation's parent and child tables, optionally limited to
      /// one parent value, and returns true only for a boxed int above zero.
      /// </summary>
      private bool IsRelationPopulated(TableRelation foreignKeyRelation, Guid? entityId)
      {
         string tableNameForReferecingAssociationItem = foreignKeyRelation.ParentTableId.Key;
         string referencedFkColumnName = foreignKeyRelation.ParentField;
         string tableNameForAssociationItem = foreignKeyRelation.ChildTableId.Key;
         string fkColumnName = foreignKeyRelation.ChildField;

         string formattedQuery = _getForeignKeyReferenceCountSqlFormat;

         if (entityId.HasValue)
         {
            formattedQuery += _getForeignKeyReferenceCountSingleEntitySqlFormat;
            // Both branches fill the same four placeholders; the single-entity branch first
            // appends a WHERE clause that reuses placeholder {3}.
            formattedQuery = string.Format(formattedQuery, fkColumnName, tableNameForReferecingAssociationItem, tableNameForAssociationItem, referencedFkColumnName);
         }
         else
         {
            formattedQuery = string.Format(formattedQuery, fkColumnName, tableNameForReferecingAssociationItem, tableNameForAssociationItem, referencedFkColumnName);
         }

         using (var findCommand = _database.CreateCommandFromSql(formattedQuery))
         {
            findCommand.CommandType = CommandType.Text;

            if (entityId.HasValue)
            {
               // Only the entity id is sent as a parameter; table and column names are formatted
               // into the SQL text.
               DbParameter entityParameter = findCommand.CreateParameter();
               entityParameter.ParameterName = _entityIdParameterName;
               entityParameter.DbType = DbType.Guid;
               entityParameter.Value = entityId.Value;
               findCommand.Parameters.Add(entityParameter);
            }

            var value = _database.ExecuteScalar(findCommand);

            // Any result that is not a boxed int, including null, counts as not populated.
            if (value is int)
            {
               int count = (int)value;
               return count > 0;
            }
         }

         return false;
      }

      /// <summary>
      /// Looks up the given foreign keys in sys.foreign_keys and removes the disabled ones from the
      /// dictionary. For example, keys a and b produce IN (OBJECT_ID('a'), OBJECT_ID('b')).
      /// </summary>
      private void RemoveDisabledForeignKeyRelations(Dictionary<SqlIdentifier, TableRelation> populatedRelations)
      {
         List<string> populatedRelationObjectIds = new List<string>();

         foreach (SqlIdentifier id in populatedRelations.Keys)
         {
            string objectKey = id.Key ?? string.Empty;
            // Single quotes are doubled so a key containing a quote stays inside its string
            // literal.
            populatedRelationObjectIds.Add(string.Format(_checkDisabledForeignKeysIdFormat, objectKey.Replace("'", "''")));
         }

         string formattedCommand = string.Format(_checkDisabledForeignKeysSqlFormat, string.Join(", ", populatedRelationObjectIds));

         using (var findCommand = _database.CreateCommandFromSql(formattedCommand))
         {
            findCommand.CommandType = CommandType.Text;

            using (var reader = _database.ExecuteReader(findCommand))
            {
               int schemaOrdinal = reader.GetOrdinal("FKTABLE_OWNER");
               int nameOrdinal = reader.GetOrdinal("FK_NAME");
               int isDisabledOrdinal = reader.GetOrdinal("IS_DISABLED");

               while (reader.Read())
               {
                  string schema = reader.GetString(schemaOrdinal);
                  string name = reader.GetString(nameOrdinal);
                  bool isDisabled = reader.GetBoolean(isDisabledOrdinal);
                  
                  if (isDisabled)
                  {
                     // Removal works only because a SqlIdentifier built from schema and name
                     // equals the foreign key ids used as dictionary keys.
                     SqlIdentifier foreignKeyId = new SqlIdentifier(schema, name);
                     populatedRelations.Remove(foreignKeyId);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Placeholders: {0} is the child foreign key column, {1} the parent table, {2} the child
      /// table and {3} the parent field.
      /// </summary>
      private const string _getForeignKeyReferenceCountSqlFormat = "SELECT COUNT(T2.{0}) FROM {1} T1 INNER JOIN {2} T2 ON T1.{3} = T2.{0}";
      /// <summary>
      /// Appended to the count query when a single entity is requested, filtering on the parent
      /// field.
      /// </summary>
      private const string _getForeignKeyReferenceCountSingleEntitySqlFormat = " WHERE T1.{3} = @EntityId";
      private const string _entityIdParameterName = "@EntityId";
      /// <summary>
      /// {0} receives a comma-separated list of OBJECT_ID expressions built from the next format.
      /// </summary>
      private const string _checkDisabledForeignKeysSqlFormat = "SELECT OBJECT_SCHEMA_NAME(object_id) AS FKTABLE_OWNER, OBJECT_NAME(object_id) AS FK_NAME, is_disabled FROM sys.foreign_keys WHERE object_id IN ({0})";
      private const string _checkDisabledForeignKeysIdFormat = "OBJECT_ID('{0}')";

      private const int _reportingSettingsOwnerTypeLormeNix = 0;

      /// <summary>
      /// Orders package items with keys already in the database (priority 0) before new ones
      /// (priority 1), so ImportRecords can issue one update run followed by one insert run.
      /// </summary>
      private class CompareByUpdateType : IComparer<PackageItem>
      {
         public CompareByUpdateType(HashSet<object> existingIds)
         {
            _existingIds = existingIds;
         }

         /// <summary>
         /// Items of the same kind compare equal, so their relative order depends on the sort used.
         /// </summary>
         public int Compare(PackageItem lhs, PackageItem rhs)
         {
            int lpriority = (_existingIds.Contains(lhs.Key)) ? 0 : 1;
            int rpriority = (_existingIds.Contains(rhs.Key)) ? 0 : 1;
            return lpriority.CompareTo(rpriority);
         }
         private HashSet<object> _existingIds;
      }
   }
}
