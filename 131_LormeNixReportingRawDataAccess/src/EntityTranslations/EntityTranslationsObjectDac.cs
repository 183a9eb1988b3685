using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Sql;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.RawDataAccess.EntityTranslations
{
    /// <summary>
    /// This type supports a ReportingSettings ObjectDac. It reads and writes the settings that are used to configure
    /// Reporting. It is used in the same way as the Cef5ObjectDac type.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A read of the full collection of records (an ObjectDac <em>select</em> with no conditions applied) will return
    /// two records, to increase the efficiency of retrieving package translations. The first record has an Id
    /// <see cref="ReportingConstants.DatabaseTranslationsId"/> and contains all the database's translations. The second
    /// record has an Id <see cref="ReportingConstants.PackageTranslationsId"/> and its XML contains just translations
    /// for the current package.
    /// </para>
    /// <para>
    /// This Dac does not keep database translations in memory. Consequently multiple instances of this Dac (for example
    /// one per package import, and several in each machine building) will not all contain the same dictionaries.
    /// </para>
    /// </remarks>
    internal class EntityTranslationsObjectDac : BaseObjectDac, IExportFilteredDataDac
    {
        /// <summary>
        /// Serves translations as a single settings record owned by the generic owner id, presented
        /// as up to two rows.
        /// </summary>
        private const string _objectTypeName = "EntityTranslations";

        private const string _idFieldName = "Id";
        private const string _definitionFieldName = "Definition";

        private static readonly TableSchema _entityTranslationsObjectSchema;
        private static readonly DacProfile _entityTranslationsObjectProfile;
        private static readonly ObjectDacDescriptor _entityTranslationsObjectDacDescriptor;

        private static readonly object[] _ownerIds = new object[] { ReportingConstants.GenericLormeNixId };

        private static readonly int _idFieldIndex;
        private static readonly int _definitionFieldIndex;

        private readonly TableDac _reportingSettingsDac;

        private PackageItem _entityTranslationsSetting = null;

        private HashSet<ExportKey> _exportKeys = null;

        // ------ Types

        static EntityTranslationsObjectDac()
        {
            // Build schema and profile

            var columns = new TableColumn[]
            {
                new TableColumn(_idFieldName, "UNIQUEIDENTIFIER", false, false) { IsPrimaryKey = true },
                new TableColumn(_definitionFieldName, "XML", false, false)
            };

            _entityTranslationsObjectProfile = new DacProfile(SchemaHelper.MakeObjectSchema(_objectTypeName));
            _entityTranslationsObjectSchema = new TableSchema(_objectTypeName, columns);
            _entityTranslationsObjectSchema.TryGetColumnIndexFromName(_idFieldName, out _idFieldIndex);
            _entityTranslationsObjectSchema.TryGetColumnIndexFromName(_definitionFieldName, out _definitionFieldIndex);

            _entityTranslationsObjectDacDescriptor = new ObjectDacDescriptor(typeof(EntityTranslationsObjectDac), _entityTranslationsObjectProfile, _entityTranslationsObjectSchema);
        }

        // ------ Public implementation

        public EntityTranslationsObjectDac(DatabaseAccessor database)
            : base(database, _entityTranslationsObjectDacDescriptor)
        {
            _reportingSettingsDac = SettingsHelper.CreateTargetTypeDac(database, ReportingConstants.EntityTranslationsTargetId, _entityTranslationsObjectDacDescriptor.Id);
        }

        public static ObjectDacDescriptor Descriptor
        {
            get { return _entityTranslationsObjectDacDescriptor; }
        }

        // ------ Protected implementation

        protected override IEnumerable<object[]> GetAllRows()
        {
            // Only settings owned by the generic owner id are fetched.
            IList<object> ids = _reportingSettingsDac.GetIds(ParameterSource.ForeignKeyId, _entityTranslationsObjectSchema.Id, _ownerIds);

            var result = new List<object[]>(1);

            IList<PackageItem> items = _reportingSettingsDac.GetItemsById(ids);

            foreach (var item in items)
            {
                Guid ownerId = SettingsHelper.GetOwnerId(item);
                // Only the first matching record is used and remembered, so a later UpdateAllRows
                // updates that record instead of inserting; each read on this instance remembers
                // it afresh.
                if (ownerId == ReportingConstants.GenericLormeNixId)
                {
                    _entityTranslationsSetting = item;
                    result.AddRange(RowsFromDatabaseSettingsRecord(item));
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Only the first database row and first package row are used; with no package row nothing
        /// is written.
        /// </summary>
        protected override void UpdateAllRows(IEnumerable<object[]> rows)
        {
            object[] packageRow = null;
            object[] dbRow = null;

            IValueFormatter idFormatter = _entityTranslationsObjectSchema.Columns[_idFieldIndex].Formatter;

            foreach (var row in rows)
            {
                Guid rowId = idFormatter.GetGuid(row[_idFieldIndex]);
                if (rowId == ReportingConstants.DatabaseTranslationsId)
                {
                    // DB record
                    if (dbRow == null)
                    {
                        dbRow = row;
                    }
                }
                else if (rowId == ReportingConstants.PackageTranslationsId && packageRow == null)
                {
                    // Package record
                    packageRow = row;
                }
            }

            if (packageRow != null)
            {
                var changes = new List<BaseObjectDac.ItemChange>();
                var changeType = ItemChangeType.Update;

                // No stored record has been seen, so a new one is created with an empty
                // TranslationMap root and inserted rather than updated.
                if (_entityTranslationsSetting == null)
                {
                    _entityTranslationsSetting = SettingsHelper.CreateRecord(_reportingSettingsDac.Schema, 0, ReportingConstants.GenericLormeNixId, 4, ReportingConstants.EntityTranslationsTargetId);
                    SettingsHelper.SetSettingsXml(_entityTranslationsSetting, $"<{TranslationMap._rootElementName}/>");

                    changeType = ItemChangeType.Insert;
                }

                IValueFormatter formatter = _entityTranslationsObjectSchema.Columns[_definitionFieldIndex].Formatter;
                string packageXml = formatter.GetString(packageRow[_definitionFieldIndex]);

                // Without a database row the package XML replaces the stored value whole.
                if (dbRow == null)
                {
                    // There is no existing database translations. Backward compatible behavior is to overwrite whatever is in db.
                    SettingsHelper.SetSettingsXml(_entityTranslationsSetting, packageXml);
                }
                else
                {
                    // There is a database translations, so should only overwrite records with the same Id. Merge package values into the db values
                    var serverDefinitions = new TranslationMap();
                    string serverXml = formatter.GetString(dbRow[_definitionFieldIndex]);
                    serverDefinitions.LoadXmlString(serverXml, TranslationOwnerType.LormeNix);
                    var packageDefinitions = new TranslationMap();
                    packageDefinitions.LoadXmlString(packageXml, TranslationOwnerType.LormeNix);

                    // Package translations override stored ones with the same locale, type and id;
                    // everything else stored is kept.
                    serverDefinitions.Merge(packageDefinitions);

                    SettingsHelper.SetSettingsXml(_entityTranslationsSetting, serverDefinitions.ToXmlString(TranslationOwnerType.LormeNix));
                }

                changes.Add(new BaseObjectDac.ItemChange(changeType, _entityTranslationsSetting));
                BaseObjectDac.ProcessChanges(_reportingSettingsDac, changes);
            }
        }

        /// <summary>
        /// Supply this DAC with the set of keys that will form its next export. The DAC uses the keys to filter its records.
        /// </summary>
        public void SupplyExportKeys(IReadOnlyCollection<ExportKey> exportKeys)
        {
            // Copied into a set so later changes to the caller's collection do not affect the
            // filter.
            _exportKeys = new HashSet<ExportKey>(exportKeys);
        }

        // ------ Private methods

        private IList<object[]> RowsFromDatabaseSettingsRecord(PackageItem item)
        {
            // Row 0 always holds all stored translations; row 1 is added only when export keys are
            // set and some translation matches them.
            var rows = new List<object[]>(2);

            //1. return all the db transls
            rows.Add(new object[Schema.Columns.Length]);
            rows[0][_idFieldIndex] = ReportingConstants.DatabaseTranslationsId;
            rows[0][_definitionFieldIndex] = SettingsHelper.GetSettingsXml(item);

            //2. Return the filtered package translations separately
            if (_exportKeys != null && _exportKeys.Count > 0 && TryGetFilteredTranslationsXml(item, out string filteredXml))
            {
                rows.Add(new object[Schema.Columns.Length]);
                rows[1][_idFieldIndex] = ReportingConstants.PackageTranslationsId;
                rows[1][_definitionFieldIndex] = filteredXml;
            }

            return rows;
        }

        private bool TryGetFilteredTranslationsXml(PackageItem item, out string filteredXml)
        {
            string xml = SettingsHelper.GetSettingsXml(item);
            var dict = new TranslationMap();
            dict.LoadXmlString(xml, TranslationOwnerType.LormeNix);

            // If there are no translations for any ids in the export key set, then the dict will return null
            filteredXml = dict.ToXmlString(TranslationOwnerType.LormeNix, _exportKeys);
            return filteredXml != null;
        }
    }
}
