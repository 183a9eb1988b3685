/*
 * Maps member image settings onto reporting-settings records. Each record becomes a row of Id,
 * IsUserDefined and Settings XML, and that XML is parsed into the hierarchy context. GetAllRows
 * reads records owned by the two generic owner ids and parses all of them, but keeps only the
 * first LormeNix row and the first user row. UpdateRowsFromChildDacs rebuilds each row's XML from
 * the context, removes surplus or empty rows and inserts missing ones. UpdateAllRows writes the
 * context back to the records as a single batch of updates, deletes and inserts.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.MemberImage
{
    /// <summary>
    /// Reads base 'MemberImageSettings' XML into a single row,
    /// and then parses this XML using an Xml hierarchy.
    /// </summary>
    internal class MemberImageSettingsObjectDac : XmlHierarchyDac
    {
        /// <summary>
        /// Keeps at most one LormeNix row and one user row of settings XML, stored as
        /// reporting-settings records owned by the generic LormeNix and operating-company ids.
        /// </summary>
        private const string _idFieldName = "Id";
        private const string _isUserDefinedFieldName = "IsUserDefined";
        private const string _settingsFieldName = "Settings";

        /// <summary>
        /// The column indexes are looked up once in the static constructor and then shared by every
        /// instance.
        /// </summary>
        private static readonly ObjectDacDescriptor _memberImageSettingsObjectDacDescriptor;
        private static readonly int _idFieldIndex;
        private static readonly int _isUserFieldIndex;
        private static readonly int _settingsFieldIndex;

        // The members are just a mapping onto the rows - the rows are whats important
        private TableDac _reportingSettingsDac;

        /// <summary>
        /// These two owner ids filter the reporting-settings records by foreign key in both
        /// GetAllRows and UpdateAllRows.
        /// </summary>
        private static readonly object[] _ownerIds = { ReportingConstants.GenericLormeNixId, ReportingConstants.GenericOperatingCompanyId };

        public static ObjectDacDescriptor Descriptor
        { get { return _memberImageSettingsObjectDacDescriptor; } }

        static MemberImageSettingsObjectDac()
        {
            TableColumn[] columns = new[]
            {
                new TableColumn(_idFieldName, "UNIQUEIDENTIFIER", false, false),
                new TableColumn(_isUserDefinedFieldName, "BIT", false, false),
                new TableColumn(_settingsFieldName, "XML", true, false),
            };
            // Marking Id as the primary key makes Schema.PrimaryKeyColumn resolve to it, which
            // RowFromSettings uses to format the record key as a Guid.
            columns[0].IsPrimaryKey = true;

            DacProfile profile = new DacProfile(SchemaHelper.MakeObjectSchema(MemberImageSettingsDb.MemberImageSettingsTypeId));
            // Rows with IsUserDefined false count as LormeNix-owned.
            profile.AddLormeNixOwnershipValue(_isUserDefinedFieldName, false);

            TableSchema schema = new TableSchema(MemberImageSettingsDb.MemberImageSettingsTypeId, columns);

            // The indexes are read back from the built schema rather than assumed from the array
            // order, so reordering the columns above keeps them correct.
            _idFieldIndex = schema.LookupFieldByName(_idFieldName);
            _isUserFieldIndex = schema.LookupFieldByName(_isUserDefinedFieldName);
            _settingsFieldIndex = schema.LookupFieldByName(_settingsFieldName);

            _memberImageSettingsObjectDacDescriptor = new ObjectDacDescriptor(typeof(MemberImageSettingsObjectDac), profile, schema);
        }

        public MemberImageSettingsObjectDac(DatabaseAccessor database)
            : base(database, _memberImageSettingsObjectDacDescriptor, MemberImageSettingsDb.DataTypeNames)
        {
            // Both constructors call Initialise, because every read and write path goes through
            // _reportingSettingsDac.
            Initialise();
        }

        public MemberImageSettingsObjectDac(Serialization.XmlHierarchyContext context)
            : base(context, _memberImageSettingsObjectDacDescriptor)
        {
            Initialise();
        }

        private void Initialise()
        {
            _reportingSettingsDac = SettingsHelper.CreateTargetTypeDac(Database, ReportingConstants.MemberImageSettingsId, _memberImageSettingsObjectDacDescriptor.Id);
        }

        /// <summary>
        /// Converts one reporting-settings record into this DAC's three-column row. The key is
        /// formatted as a Guid, and ownership and XML are taken through SettingsHelper.
        /// </summary>
        private object[] RowFromSettings(PackageItem reportingSettings)
        {
            TableSchema schema = _memberImageSettingsObjectDacDescriptor.Schema;

            object[] row = new object[schema.Columns.Length];

            // Id is a key column, so this shouldn't be null (let it throw if it is so we can diagnose)
            row[_idFieldIndex] = schema.PrimaryKeyColumn.Formatter.GetGuid(reportingSettings.Key);
            row[_isUserFieldIndex] = SettingsHelper.IsUserDefined(reportingSettings);
            row[_settingsFieldIndex] = SettingsHelper.GetSettingsXml(reportingSettings);

            return row;
        }

        /// <summary>
        /// Yields a one-item list with a fresh Guid only when the context produces XML for that
        /// ownership. Otherwise it yields an empty list, so InsertItems receives nothing.
        /// </summary>
        private IList<PackageItem> CreateNewRecord(bool isUserDefined)
        {
            string settingsXml;
            // The root element here is MemberSettings, the same root used
            // elsewhere in this class.
            if (Context.CreateXml("MemberSettings", isUserDefined, out settingsXml))
            {
                PackageItem item = new PackageEntity(Schema);
                item.FieldValues[_idFieldIndex] = Guid.NewGuid();
                item.FieldValues[_isUserFieldIndex] = isUserDefined;
                item.FieldValues[_settingsFieldIndex] = settingsXml;

                return new[] { item };
            }

            return new PackageItem[0];
        }

        /// <summary>
        /// Example: sorted rows LormeNix A, LormeNix B and user C. A gets fresh LormeNix XML, B is
        /// queued for deletion as a second LormeNix row, and C gets user XML. If CreateXml returns
        /// false for the user side, C is deleted too. Because both ownerships were seen, nothing is
        /// inserted in either case.
        /// </summary>
        private void UpdateRowsFromChildDacs()
        {
            List<object> idsToDelete = new List<object>();

            bool encounteredLormeNixRow = false;
            bool encounteredUserRow = false;

            IValueFormatter userDefinedFormatter = Schema.Columns[_isUserFieldIndex].Formatter;
            IValueFormatter valueFormatter = Schema.Columns[_settingsFieldIndex].Formatter;

            // The order of AllSortedRows decides which row of each ownership survives, since only
            // the first one seen is kept.
            foreach (object[] data in AllSortedRows)
            {
                bool isUserDefined = userDefinedFormatter.GetBoolean(data[_isUserFieldIndex]);

                bool nullSettings = false;

                if (isUserDefined)
                {
                    // The flag is read before it is set, so the first row of an ownership gets new
                    // XML and every later row is marked for deletion.
                    nullSettings = encounteredUserRow;
                    encounteredUserRow = true;
                }
                else
                {
                    nullSettings = encounteredLormeNixRow;
                    encounteredLormeNixRow = true;
                }

                if (!nullSettings)
                {
                    string settingsXml;
                    if (Context.CreateXml("MemberSettings", isUserDefined, out settingsXml))
                    {
                        data[_settingsFieldIndex] = settingsXml;
                    }
                    else
                    {
                        // A row whose ownership yields no XML is deleted rather than left with
                        // stale settings.
                        nullSettings = true;
                    }
                }

                if (nullSettings)
                {
                    idsToDelete.Add(data[_idFieldIndex]);
                }
            }

            // Inserting only when no row of that ownership was seen keeps at most one row per
            // ownership. If a row was seen but then deleted for lacking XML, no replacement is
            // inserted.
            if (!encounteredUserRow)
            {
                InsertItems(CreateNewRecord(true));
            }

            if (!encounteredLormeNixRow)
            {
                InsertItems(CreateNewRecord(false));
            }

            // Deletions run after the inserts. The ids collected here come only from existing
            // rows, never from the new records.
            DeleteById(idsToDelete);
        }

        /// <summary>
        /// Every record's XML is parsed into the context, duplicates included, but only the first
        /// LormeNix record and the first user record become rows.
        /// </summary>
        protected override IEnumerable<object[]> GetAllRows()
        {
            // Finds the ids of reporting-settings records of this type whose foreign key matches
            // either the LormeNix owner id or the operating-company owner id.
            IList<object> existingIds = _reportingSettingsDac.GetIds(ParameterSource.ForeignKeyId, _memberImageSettingsObjectDacDescriptor.Id, _ownerIds);

            List<object[]> rows = new List<object[]>();

            IList<PackageItem> items = _reportingSettingsDac.GetItemsById(existingIds);

            bool encounteredLormeNixRow = false;
            bool encounteredUserRow = false;

            IValueFormatter valueFormatter = _memberImageSettingsObjectDacDescriptor.Schema.Columns[_settingsFieldIndex].Formatter;
            IValueFormatter userDefinedFormatter = _memberImageSettingsObjectDacDescriptor.Schema.Columns[_isUserFieldIndex].Formatter;

            foreach (PackageItem item in items)
            {
                object[] row = RowFromSettings(item);

                string xml = valueFormatter.GetString(row[_settingsFieldIndex]);
                bool isUserDefined = userDefinedFormatter.GetBoolean(row[_isUserFieldIndex]);

                // Parsing happens before the duplicate check, so settings held in surplus records
                // are still merged into the context.
                Context.ParseXml(xml, isUserDefined);

                if (isUserDefined)
                {
                    if (!encounteredUserRow)
                    {
                        rows.Add(row);
                        encounteredUserRow = true;
                    }
                }
                else
                {
                    if (!encounteredLormeNixRow)
                    {
                        rows.Add(row);
                        encounteredLormeNixRow = true;
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Rebuilds the stored records from the context's current XML and applies every change as
        /// one batch through ProcessChanges.
        /// </summary>
        protected override void UpdateAllRows(IEnumerable<object[]> rows)
        {
            IList<object> existingIds = _reportingSettingsDac.GetIds(ParameterSource.ForeignKeyId, _memberImageSettingsObjectDacDescriptor.Id, _ownerIds);

            Dictionary<object, PackageItem> itemsById = new Dictionary<object, PackageItem>();
            HashSet<object> idsToRemove = new HashSet<object>();

            TableSchema schema = _memberImageSettingsObjectDacDescriptor.Schema;
            IValueFormatter userDefinedFormatter = schema.Columns[_isUserFieldIndex].Formatter;
            IValueFormatter valueFormatter = schema.Columns[_settingsFieldIndex].Formatter;

            // Every stored record starts out marked for removal. Only records reused for an update
            // below are taken off that list.
            foreach (PackageItem item in _reportingSettingsDac.GetItemsById(existingIds))
            {
                itemsById.Add(item.Key, item);
                idsToRemove.Add(item.Key);
            }

            PackageItem lormeNixData = null;
            PackageItem userData = null;
            List<BaseObjectDac.ItemChange> changes = new List<BaseObjectDac.ItemChange>();

            string lormeNixXml, userXml;
            // The XML for each ownership is built once, before the loop, and a false result means
            // that ownership has nothing to store.
            bool lormeNixRowsToWrite = Context.CreateXml("MemberSettings", false, out lormeNixXml);
            bool userRowsToWrite = Context.CreateXml("MemberSettings", true, out userXml);

            foreach (object[] rowData in rows)
            {
                object id = rowData[_idFieldIndex];
                bool isUserDefined = userDefinedFormatter.GetBoolean(rowData[_isUserFieldIndex]);

                PackageItem item;
                // Rows whose id is not among the stored records are skipped, so they never cause
                // an update.
                if (itemsById.TryGetValue(id, out item))
                {
                    if (isUserDefined)
                    {
                        // Only the first matching stored record of each ownership is reused. Later
                        // ones stay marked for removal.
                        if (userData == null)
                        {
                            if (userRowsToWrite)
                            {
                                // leave userData non-null to ensure we don't repeat settings
                                userData = item;
                                SettingsHelper.SetSettingsXml(userData, userXml);
                                changes.Add(new BaseObjectDac.ItemChange(BaseObjectDac.ItemChangeType.Update, userData));
                                idsToRemove.Remove(id);
                            }
                        }
                    }
                    else
                    {
                        if (lormeNixData == null)
                        {
                            if (lormeNixRowsToWrite)
                            {
                                // leave lormeNixData non-null to ensure we don't repeat settings
                                lormeNixData = item;
                                SettingsHelper.SetSettingsXml(lormeNixData, lormeNixXml);
                                changes.Add(new BaseObjectDac.ItemChange(BaseObjectDac.ItemChangeType.Update, lormeNixData));
                                idsToRemove.Remove(id);
                            }
                        }
                    }
                }
            }

            // Example: stored records L1 and U1, with LormeNix XML produced but no user XML. L1 is
            // updated, U1 is deleted here, and nothing is inserted.
            foreach (object id in idsToRemove)
            {
                PackageItem item;
                if (itemsById.TryGetValue(id, out item))
                {
                    changes.Add(new BaseObjectDac.ItemChange(BaseObjectDac.ItemChangeType.Delete, item));
                }
            }

            // No stored row was reused, so a new record is inserted. The numeric arguments to
            // CreateRecord differ only in the second position: 0 for LormeNix and 3 for user.
            if (lormeNixRowsToWrite && lormeNixData == null)
            {
                lormeNixData = SettingsHelper.CreateRecord(_reportingSettingsDac.Schema, 0, ReportingConstants.GenericLormeNixId, 4, ReportingConstants.MemberImageSettingsId);
                SettingsHelper.SetSettingsXml(lormeNixData, lormeNixXml);
                changes.Add(new BaseObjectDac.ItemChange(BaseObjectDac.ItemChangeType.Insert, lormeNixData));
            }

            if (userRowsToWrite && userData == null)
            {
                userData = SettingsHelper.CreateRecord(_reportingSettingsDac.Schema, 3, ReportingConstants.GenericOperatingCompanyId, 4, ReportingConstants.MemberImageSettingsId);
                SettingsHelper.SetSettingsXml(userData, userXml);

                changes.Add(new BaseObjectDac.ItemChange(BaseObjectDac.ItemChangeType.Insert, userData));
            }

            // Updates, deletes and inserts are submitted together in the order they were added.
            BaseObjectDac.ProcessChanges(_reportingSettingsDac, changes);
        }
    }
}
