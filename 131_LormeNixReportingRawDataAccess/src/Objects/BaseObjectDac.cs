/*
 * Keeps an in-memory copy of one object table, keyed by primary key, which subclasses fill through
 * GetAllRows and write back through UpdateAllRows. The first query or edit calls
 * EnsureRecordsLoaded, and from then on lookups, foreign-key filtering, export listings and edits
 * all work on that one dictionary. Inserts, updates, deletes and Clear set a modified flag, and
 * storage is only written when CommitBulkChanges hands every held row to UpdateAllRows. The static
 * ProcessChanges sorts a set of changes into deletes, then updates, then inserts, and applies each
 * batch to a given dac.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Properties;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
    abstract class BaseObjectDac : ItemDac
    {
        /// <summary>
        /// Member order matters: ItemChange sorts by this enum's underlying value, so Delete (0)
        /// comes before Update (1), which comes before Insert (2).
        /// </summary>
        protected enum ItemChangeType
        {
            Delete,
            Update,
            Insert
        }

        #region Nested Types
        /// <summary>
        /// Orders rows by their primary-key cell; a null cell or one that does not implement
        /// IComparable throws NullReferenceException instead of being sorted.
        /// </summary>
        protected class CompareRowById : IComparer<object[]>
        {
            int _keyIndex;

            public CompareRowById(int keyFieldIndex)
            {
                _keyIndex = keyFieldIndex;
            }

            public int Compare(object[] lhs, object[] rhs)
            {
                IComparable lhsKey = lhs[_keyIndex] as IComparable;
                IComparable rhsKey = rhs[_keyIndex] as IComparable;

                if ((lhsKey == null) || (rhsKey == null))
                {
                    throw new NullReferenceException();
                }

                return lhsKey.CompareTo(rhsKey);
            }
        }

        /// <summary>
        /// Orders rows by an int cell; the unboxing cast throws if that cell is null or is not a
        /// boxed int.
        /// </summary>
        protected class CompareBySequence : IComparer<object[]>
        {
            int _sequenceField;

            public CompareBySequence(int sequenceField)
            {
                _sequenceField = sequenceField;
            }

            public int Compare(object[] lhs, object[] rhs)
            {
                int lhsSequence = (int)lhs[_sequenceField];
                int rhsSequence = (int)rhs[_sequenceField];
                return lhsSequence.CompareTo(rhsSequence);
            }
        }

        /// <summary>
        /// CompareTo looks only at the change kind, so sorting groups changes by kind, but
        /// List.Sort is unstable and gives no set order within a group.
        /// </summary>
        protected class ItemChange : IComparable<ItemChange>
        {
            ItemChangeType _changeType;
            PackageItem _changedItem;

            public ItemChangeType ChangeType
            {
                get { return _changeType; }
            }

            public PackageItem ChangedItem
            {
                get { return _changedItem; }
            }

            public ItemChange(ItemChangeType changeType, PackageItem item)
            {
                _changeType = changeType;
                _changedItem = item;
            }

            public int CompareTo(ItemChange rhs)
            {
                return _changeType.CompareTo(rhs._changeType);
            }
        }
        #endregion

        /// <summary>
        /// Maps each primary-key value to its full row. It stays null until EnsureRecordsLoaded
        /// runs, and its values are exactly what CommitBulkChanges writes.
        /// </summary>
        Dictionary<object, object[]> _primaryIndex;
        /// <summary>
        /// Set by every edit that changes _primaryIndex and cleared only by CommitBulkChanges; when
        /// false, a commit writes nothing.
        /// </summary>
        bool _isModified;

        /// <summary>
        /// Returns the live dictionary, not a copy, so edits made through it change what a commit
        /// writes but do not set the modified flag.
        /// </summary>
        public IDictionary<object, object[]> RowsById
        {
            get
            {
                EnsureRecordsLoaded();
                return _primaryIndex;
            }
        }

        /// <summary>
        /// Builds a new list on every call, sorted by primary key; reordering the list leaves the
        /// index alone, but the row arrays are shared with it.
        /// </summary>
        protected ICollection<object[]> AllSortedRows
        {
            get
            {
                EnsureRecordsLoaded();

                List<object[]> result = new List<object[]>(_primaryIndex.Values);
                CompareRowById comparer = new CompareRowById(this.Schema.PrimaryKeyIndex);
                result.Sort(comparer);
                return result;
            }
        }

        protected bool AreRecordsLoaded
        {
            get { return _primaryIndex != null; }
        }
     
        /// <summary>
        /// Nothing is read here; GetAllRows runs only on the first data access.
        /// </summary>
        public BaseObjectDac(DatabaseAccessor database, ObjectDacDescriptor descriptor)
            : base(database, descriptor.Schema, descriptor.Profile)
        {
        }

        /// <summary>
        /// Must yield each row with its key at Schema.PrimaryKeyIndex; when loading, a later row
        /// with a repeated key replaces the earlier one.
        /// </summary>
        protected abstract IEnumerable<object[]> GetAllRows();
        /// <summary>
        /// Receives every row currently held, unchanged ones included, not just the rows that were
        /// edited.
        /// </summary>
        protected abstract void UpdateAllRows(IEnumerable<object[]> rows);

        public virtual void SetModified()
        {
            _isModified = true;
        }

        /// <summary>
        /// Pairs each row of this dac with the row that has the same key in updateDac, and puts
        /// unmatched rows in orphans; rows found only in updateDac are not reported. Example: this
        /// holds keys 1, 2, 3 and updateDac holds 2, 3, 4, giving pairs for 2 and 3, orphan 1, and
        /// nothing for 4.
        /// </summary>
        public IList<Tuple<object[], object[]>> FindMatchingRecords(BaseObjectDac updateDac, out IList<object[]> orphans)
        {
            List<object[]> orphanRows = new List<object[]>();
            // The out list is assigned before the Id check, so callers get an empty, non-null list
            // when the dacs do not match.
            orphans = orphanRows;

            if ((this.Id == updateDac.Id) && (this.Schema.PrimaryKeyIndex == updateDac.Schema.PrimaryKeyIndex))
            {
                List<Tuple<object[], object[]>> result = new List<Tuple<object[], object[]>>();

                this.EnsureRecordsLoaded();
                updateDac.EnsureRecordsLoaded();

                foreach (var row in _primaryIndex)
                {
                    object[] updateRow;
                    if (updateDac._primaryIndex.TryGetValue(row.Key, out updateRow))
                    {
                        result.Add(new Tuple<object[], object[]>(row.Value, updateRow));
                    }
                    else
                    {
                        orphanRows.Add(row.Value);
                    }
                }

                return result;
            }

            // Returned when the two dacs differ in Id or in primary-key column; it is a fixed-size
            // array, so Add on it throws NotSupportedException.
            return new Tuple<object[], object[]>[0];
        }

        /// <summary>
        /// Because deletes run before inserts, deleting and re-inserting the same key in one call
        /// succeeds. Example: Insert A, Delete B, Update C, Delete D sort into three calls:
        /// DeleteById with the keys of B and D, UpdateItems with C, then InsertItems with A. An
        /// empty sequence makes no calls.
        /// </summary>
        protected static void ProcessChanges(ItemDac dac, IEnumerable<ItemChange> changes)
        {
            List<ItemChange> sortedChanges = new List<ItemChange>(changes);

            if (sortedChanges.Count > 0)
            {
                // The ItemChange compare is designed so that a sorted list of changes will
                // look like: all the Deletes at the front of the list and all the Inserts at the
                // end of the list (meaning sorting by ChangeType will produce that order)

                sortedChanges.Sort();

                // Walk through the changes, batching up contiguous changes of the same type and
                // processing the batches in one call
                List<PackageItem> currentBatch = new List<PackageItem>();
                // Null until the first change, so the first item never flushes an empty batch.
                ItemChangeType? batchChangeType = null;

                foreach (ItemChange change in sortedChanges)
                {
                    // A change of kind flushes the batch built so far; since the list is sorted,
                    // each kind is flushed once.
                    if (batchChangeType.HasValue && (batchChangeType.Value != change.ChangeType) && (currentBatch.Count > 0))
                    {
                        ProcessChanges(dac, batchChangeType.Value, currentBatch);
                        currentBatch.Clear();
                    }

                    batchChangeType = change.ChangeType;
                    currentBatch.Add(change.ChangedItem);
                }

                // The loop only flushes when the kind changes, so the last batch is sent here.
                if (batchChangeType.HasValue && (currentBatch.Count > 0))
                {
                    ProcessChanges(dac, batchChangeType.Value, currentBatch);
                }
            }
        }

        /// <summary>
        /// Sends one batch of a single kind to the dac's bulk method; deletes pass only the item
        /// keys.
        /// </summary>
        private static void ProcessChanges(ItemDac dac, ItemChangeType changeType, IList<PackageItem> items)
        {
            switch (changeType)
            {
                case ItemChangeType.Delete:
                    object[] ids = new object[items.Count];
                    int count = 0;
                    foreach (var item in items)
                        ids[count++] = item.Key;
                    dac.DeleteById(ids);
                    break;

                case ItemChangeType.Update:
                    dac.UpdateItems(items);
                    break;

                case ItemChangeType.Insert:
                    dac.InsertItems(items);
                    break;
            }
        }

        /// <summary>
        /// Loads at most once; later calls keep the cached rows even if storage changes. Key cells
        /// become dictionary keys as they are, so a null key throws ArgumentNullException, and for
        /// a duplicated key the last row wins.
        /// </summary>
        protected virtual void EnsureRecordsLoaded()
        {
            if (_primaryIndex == null)
            {
                int keyIndex = this.Schema.PrimaryKeyIndex;
                var allRows = this.GetAllRows();
                _primaryIndex = new Dictionary<object, object[]>();
                foreach (object[] row in allRows)
                {
                    object keyObj = row[keyIndex];
                    _primaryIndex[keyObj] = row;
                }
            }
        }

        /// <summary>
        /// Does not load first and reads _primaryIndex directly, so records must already be loaded.
        /// </summary>
        protected bool TryGetRowByPrimaryId(object id, out object[] row)
        {
            return _primaryIndex.TryGetValue(id, out row);
        }

        /// <summary>
        /// Returns primary keys: all of them when sourceIds is null, the given ids that exist when
        /// they are primary keys, or, when they are foreign keys, the keys of rows whose key column
        /// holds one of them. Example: rows 1 and 3 with parent 7, row 2 with parent 8, and
        /// sourceIds [7] by foreign key give 1 and 3, in dictionary order.
        /// </summary>
        public override IList<object> GetIds(ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds)
        {
            EnsureRecordsLoaded();

            int keyFieldIndex;
            // The relationship is checked before sourceIds, so an unknown relationship throws even
            // when all ids are asked for.
            if (!this.TryGetKeyField(sourceType, sourceTableId, out keyFieldIndex))
            {
                throw new Exception(string.Format(Resources.TableDac_RelationshipNotFound, this.Schema.Id, sourceTableId));
            }

            // Core feature is to be able to return the primary-key ids accociated with
            // either the primary-key ids or a foreign-key id, depdending on how the query
            // is constructed. 

            List<object> results;

            if (sourceIds == null)
            {
                // No qualifier, simply return all IDs
                results = new List<object>(_primaryIndex.Keys);
            }
            else
            {
                // Determine if the ids are qualifying on the local primary-key or a foreign key
                results = new List<object>();

                // Results keep input order; duplicated sourceIds give duplicated results.
                if (keyFieldIndex == this.Schema.PrimaryKeyIndex)
                {
                    // Straight forward id lookups where all source ids are primary ids
                    foreach (object id in sourceIds)
                    {
                        if (_primaryIndex.ContainsKey(id))
                        {
                            results.Add(id);
                        }
                    }
                }
                else
                {
                    // The sourceIds are foreign-ids, which requires linear processing
                    HashSet<object> hash = new HashSet<object>(sourceIds);
                    int primaryIdIndex = this.Schema.PrimaryKeyIndex;
                    foreach (object[] row in _primaryIndex.Values)
                    {
                        object keyObj = row[keyFieldIndex];
                        // A null foreign-key cell never matches, even if sourceIds contains null.
                        if ((keyObj != null) && hash.Contains(keyObj))
                        {
                            results.Add(row[primaryIdIndex]);
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Returns pairs of (primary key, value of the column that refers to targetId) for the rows
        /// chosen by sourceIds, skipping rows where that column is null. Example: row 5 refers to 9
        /// in the target column, so sourceIds [5] by primary key gives (5, 9). An empty list
        /// returns at once, with no loading or checks, and sourceIds must not be null.
        /// </summary>
        public override IList<Tuple<object, object>> GetForeignIds(SqlIdentifier targetId, ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds)
        {
            List<Tuple<object, object>> results = new List<Tuple<object, object>>();

            if (sourceIds.Count > 0)
            {
                EnsureRecordsLoaded();

                // Naming this table as the target is rejected unless the table refers to itself.
                if ((targetId == Schema.Id) && (!Schema.IsSelfReferential))
                {
                    throw new ArgumentException("targetId");
                }

                int keyFieldIndex;
                if (!this.TryGetKeyField(ParameterSource.ForeignKeyId, targetId, out keyFieldIndex))
                {
                    throw new Exception(string.Format(Resources.TableDac_RelationshipNotFound, this.Schema.Id, targetId));
                }

                int sourceFieldIndex;
                if (!this.TryGetKeyField(sourceType, sourceTableId, out sourceFieldIndex))
                {
                    throw new Exception(string.Format(Resources.TableDac_RelationshipNotFound, this.Schema.Id, sourceTableId));
                }

                // Source ids are primary keys, so each one is a direct lookup and ids that are not
                // found are skipped.
                if (sourceFieldIndex == Schema.PrimaryKeyIndex)
                {
                    foreach (object sourceId in sourceIds)
                    {
                        object[] row;
                        if (_primaryIndex.TryGetValue(sourceId, out row) && (row[keyFieldIndex] != null))
                        {
                            Tuple<object, object> entry = new Tuple<object, object>(row[Schema.PrimaryKeyIndex], row[keyFieldIndex]);
                            results.Add(entry);
                        }
                    }
                }
                else
                {
                    // Source ids are foreign keys, so every row is scanned against a set of them.
                    HashSet<object> sourceHash = new HashSet<object>(sourceIds);
                    foreach (object[] row in _primaryIndex.Values)
                    {
                        if (sourceHash.Contains(row[sourceFieldIndex]) && (row[keyFieldIndex] != null))
                        {
                            Tuple<object, object> entry = new Tuple<object, object>(row[Schema.PrimaryKeyIndex], row[keyFieldIndex]);
                            results.Add(entry);
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Builds labelled export items. The display-name column is resolved before any loading,
        /// and a missing one throws NotSupportedException. Rows whose label is null, blank or not a
        /// string are always left out.
        /// </summary>
        public override IList<ExportItem> GetExportItems(Type itemRuntimeType, Type parentRuntimeType, ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds)
        {
            int labelFieldIndex;
            if (string.IsNullOrWhiteSpace(this.Profile.DisplayNameExpression) == true || (!this.Schema.TryGetColumnIndexFromName(this.Profile.DisplayNameExpression, out labelFieldIndex)))
            {
                throw new NotSupportedException(string.Format(Resources.TableDac_DisplayNotSupported, SchemaHelper.GetObjectTypeName(this.Schema.Id)));
            }

            EnsureRecordsLoaded();

            List<ExportItem> results = new List<ExportItem>();
            int keyFieldIndex = this.Schema.PrimaryKeyIndex;

            // With no source, or with this table as a source that does not refer to itself,
            // sourceIds are read as primary keys: null lists every row, and otherwise the ids are
            // listed in input order.
            if ((sourceType == ParameterSource.None) || ((sourceTableId == this.Schema.Id) && (!this.Schema.IsSelfReferential)))
            {
                if (sourceIds == null)
                {
                    foreach (object[] row in _primaryIndex.Values)
                    {
                        object entityId = row[keyFieldIndex];

                        // Label (display name) could be null or empty??
                        // which would mean it's a 'hidden' source record.
                        string entityLabel = row[labelFieldIndex] as string;
                        if (!string.IsNullOrWhiteSpace(entityLabel))
                        {
                            ExportItem item = new ExportItem(new ExportKey(itemRuntimeType, entityId), entityLabel, Profile);
                            results.Add(item);
                        }
                    }
                }
                else
                {
                    foreach (object sourceId in sourceIds)
                    {
                        object[] row;
                        if (_primaryIndex.TryGetValue(sourceId, out row))
                        {
                            object entityId = row[keyFieldIndex];

                            // Label (display name) could be null or empty??
                            // which would mean it's a 'hidden' source record.
                            string entityLabel = row[labelFieldIndex] as string;
                            if (!string.IsNullOrWhiteSpace(entityLabel))
                            {
                                ExportItem item = new ExportItem(new ExportKey(itemRuntimeType, entityId), entityLabel, Profile);
                                results.Add(item);
                            }
                        }
                    }
                }
            }
            else
            {
                // Otherwise rows are filtered by their foreign key to the source, and each item
                // records its parent.
                int foreignKeyIndex;
                if (this.TryGetKeyField(sourceType, sourceTableId, out foreignKeyIndex))
                {
                    HashSet<object> hash = null;
                    if (sourceIds != null)
                    {
                        hash = new HashSet<object>(sourceIds);
                    }

                    foreach (object[] row in _primaryIndex.Values)
                    {
                        object parentObj = row[foreignKeyIndex];
                        // A null id list matches every row, including rows with no parent.
                        if ((hash == null) || hash.Contains(parentObj))
                        {
                            object entityId = row[keyFieldIndex];

                            // Label (display name) could be null or empty??
                            // which would mean it's a 'hidden' source record.
                            string entityLabel = row[labelFieldIndex] as string;
                            if (!string.IsNullOrWhiteSpace(entityLabel))
                            {
                                ExportItem item = new ExportItem(new ExportKey(itemRuntimeType, entityId), entityLabel, Profile);
                                // ParentId is left unset when the parent cell is null.
                                if (parentObj != null)
                                {
                                    item.ParentId = new ExportKey(parentRuntimeType, parentObj);
                                }

                                results.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    throw new Exception(string.Format(Resources.TableDac_RelationshipNotFound, this.Schema.Id, sourceTableId));
                }
            }

            return results;
        }

        /// <summary>
        /// Maps each primary key to the named columns formatted as strings, in nameFields order;
        /// two names give a two-element array per key, and an empty list gives empty arrays. Names
        /// are resolved before loading, so a missing column throws without reading any rows.
        /// </summary>
        public override IDictionary<object, IList<string>> GetUniqueNamesById(IList<string> nameFields)
        {
            int[] nameFieldIndices = new int[nameFields.Count];
            for (int n = 0; n < nameFields.Count; n++)
            {
                int tmp;
                string nameFieldName = nameFields[n];
                if (!this.Schema.TryGetColumnIndexFromName(nameFieldName, out tmp))
                {
                    throw new Exception(string.Format(Resources.BaseObjectDac_MissingUniqueNameField, nameFieldName, SchemaHelper.GetObjectTypeName(this.Schema.Id)));
                }

                nameFieldIndices[n] = tmp;
            }

            this.EnsureRecordsLoaded();
            Dictionary<object, IList<string>> result = new Dictionary<object, IList<string>>();
            int keyFieldIndex = this.Schema.PrimaryKeyIndex;

            foreach (object[] row in _primaryIndex.Values)
            {
                object keyObj = row[keyFieldIndex];

                string[] uniqueName = new string[nameFieldIndices.Length];
                for (int n = 0; n < nameFieldIndices.Length; n++)
                {
                    int nameFieldIndex = nameFieldIndices[n];
                    uniqueName[n] = this.Schema.Columns[nameFieldIndex].Formatter.GetString(row[nameFieldIndex]);
                }

                result[keyObj] = uniqueName;
            }

            return result;
        }

        /// <summary>
        /// Stores a copy of each item's field array, so later changes to that array leave the
        /// stored row alone. A key that already exists, even one added earlier in the same list,
        /// throws, and the items before it stay added. An empty list returns without loading.
        /// </summary>
        public override void InsertItems(IList<PackageItem> items)
        {
            if (items.Count < 1)
                return;

            this.EnsureRecordsLoaded();

            foreach (var item in items)
            {
                object keyObj = item.Key;
                if (_primaryIndex.ContainsKey(keyObj))
                {
                    throw new Exception(string.Format(Resources.BaseObjectDac_RecordAlreadyExists, SchemaHelper.GetObjectTypeName(this.Schema.Id), keyObj));
                }

                object[] row = (object[])item.FieldValues.Clone();
                _primaryIndex.Add(keyObj, row);
                this.SetModified();
            }
        }

        /// <summary>
        /// Replaces whole rows; a key that is not found throws, and the items before it stay
        /// applied.
        /// </summary>
        public override void UpdateItems(IList<PackageItem> items)
        {
            if (items.Count < 1)
                return;

            this.EnsureRecordsLoaded();

            foreach (var item in items)
            {
                object keyObj = item.Key;
                if (!_primaryIndex.ContainsKey(keyObj))
                {
                    throw new Exception(string.Format(Resources.BaseObjectDac_RecordDoesNotExist, SchemaHelper.GetObjectTypeName(this.Schema.Id), keyObj));
                }

                object[] row = (object[])item.FieldValues.Clone();
                _primaryIndex[keyObj] = row;
                this.SetModified();
            }
        }

        /// <summary>
        /// Ids that are not found are skipped, so results can be fewer than the ids and do not line
        /// up with them by position. Each row's first Schema.Columns.Length cells are copied into a
        /// new PackageEntity.
        /// </summary>
        public override IList<PackageItem> GetItemsById(IList<object> ids)
        {
            List<PackageItem> results = new List<PackageItem>(ids.Count);
            if (ids.Count > 0)
            {
                this.EnsureRecordsLoaded();

                foreach (object id in ids)
                {
                    object[] row;
                    if (_primaryIndex.TryGetValue(id, out row))
                    {
                        PackageItem item = new PackageEntity(this.Schema);
                        for (int c = 0; c < this.Schema.Columns.Length; c++)
                        {
                            item.FieldValues[c] = row[c];
                        }
                        results.Add(item);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Ids that are not found are ignored; the set is marked modified only if something was
        /// removed.
        /// </summary>
        public override void DeleteById(IList<object> ids)
        {
            if (ids.Count < 1)
                return;

            this.EnsureRecordsLoaded();

            foreach (object id in ids)
            {
                if (_primaryIndex.Remove(id))
                {
                    this.SetModified();
                }
            }
        }

        /// <summary>
        /// Loading first makes sure the index exists; clearing a table that already has rows marks
        /// it modified, so the next commit writes an empty row set.
        /// </summary>
        public override void Clear()
        {
            this.EnsureRecordsLoaded();
            if (_primaryIndex.Count > 0)
            {
                _primaryIndex.Clear();
                SetModified();
            }
        }

        /// <summary>
        /// Does nothing if rows were never loaded or nothing changed. The flag is reset only after
        /// UpdateAllRows returns, so if it throws the changes stay pending.
        /// </summary>
        public override void CommitBulkChanges()
        {
            if ((_primaryIndex != null) && _isModified)
            {
                this.UpdateAllRows(_primaryIndex.Values);
                _isModified = false;
            }
        }
    }
}
