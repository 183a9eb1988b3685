/*
 * Presents element styles as flat four-column rows, though they are stored as XML inside two rows
 * of the ReportStyleSheets table. GetAllRows fetches the LormeNix and company sheets by fixed id
 * and remembers the package items it finds. It then parses each sheet's Styles document into rows
 * carrying that sheet's IsUserDefined value. UpdateAllRows sorts the rows by sequence, renumbers
 * them from zero and splits them by ownership. It then rewrites each sheet's XML, updating sheets
 * found earlier and inserting sheets it has to create. The remembered items are what tell update
 * from insert, so on a given instance GetAllRows must run before UpdateAllRows, or existing sheets
 * are treated as new.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
    /// <summary>
    /// Data access class for element styles.
    ///
    /// Element styles are stored in a style sheet table, and both LormeNix and client-defined styles can exist.
    /// </summary>
    internal class StyleObjectDac : BaseObjectDac
    {
        /// <summary>
        /// This name serves as both the object schema name and the style table schema name.
        /// </summary>
        private const string _objectTypeName = "SharedStyles";

        /// <summary>
        /// A sheet's XML has the form Styles root, with Style children carrying Name and Sequence
        /// attributes and the style body as inner XML.
        /// </summary>
        private const string _stylesParentTag = "Styles";
        private const string _styleTag = "Style";

        private const string _styleNameAttribId = "Name";
        private const string _styleSequenceAttribId = "Sequence";

        /// <summary>
        /// These are columns of the in-memory style rows. The StyleSheet constants below are
        /// columns of the database table holding the sheets.
        /// </summary>
        private const string _nameFieldName = "Name";
        private const string _sequenceFieldName = "Sequence";
        private const string _isUserFieldName = "IsUserDefined";
        private const string _definitionFieldName = "Definition";

        /// <summary>
        /// The sheet table schema comes from the database, so each of these columns is looked up
        /// with TryGetColumnIndexFromName, and any that are absent are skipped.
        /// </summary>
        private const string _nameStyleSheetFieldName = "Name";
        private const string _descriptionStyleSheetFieldName = "Description";
        private const string _isUserStyleSheetFieldName = "IsUserDefined";
        private const string _isActiveStyleSheetFieldName = "IsActive";
        private const string _definitionStyleSheetFieldName = "StyleSheetXml";

        private static readonly TableSchema _styleObjectSchema;
        private static readonly DacProfile _styleObjectProfile;
        private static readonly ObjectDacDescriptor _styleObjectDacDescriptor;

        private static readonly SqlIdentifier _parentTableId = new SqlIdentifier("ReportStyleSheets");
        /// <summary>
        /// These are the only two sheets ever read; GetAllRows matches each fetched item against
        /// them.
        /// </summary>
        private static readonly object[] _styleSheetIds = { ReportingConstants.LormeNixGlobalStyleSheetId, ReportingConstants.CompanyGlobalStyleSheetId };

        /// <summary>
        /// This comparer orders rows in UpdateAllRows before they are renumbered.
        /// </summary>
        private static readonly IComparer<object[]> _compareBySequence;

        private static readonly int _nameFieldId;
        private static readonly int _isUserFieldId;
        private static readonly int _sequenceFieldId;
        private static readonly int _definitionFieldId;

        /// <summary>
        /// _reportStyleSheetDac reads and writes the sheet table. The two PackageItem fields hold
        /// the sheets loaded by GetAllRows, which UpdateAllRows then updates, or creates when null.
        /// </summary>
        private TableDac _reportStyleSheetDac;
        private PackageItem _userStyleSheet;
        private PackageItem _lormeNixStyleSheet;

        public static ObjectDacDescriptor Descriptor => _styleObjectDacDescriptor;

        // =====================================================================
        static StyleObjectDac()
        {
            // Name is the key, so a style is identified by its name; Definition is the only
            // nullable column.
            TableColumn[] cols =
            {
                new TableColumn(_nameFieldName, "NVARCHAR", false, false) { IsPrimaryKey = true },
                new TableColumn(_isUserFieldName, "BIT", false, false),
                new TableColumn(_definitionFieldName, "XML", true, false),
                new TableColumn(_sequenceFieldName, "INT", false, false),
            };

            _styleObjectProfile = new DacProfile(SchemaHelper.MakeObjectSchema(_objectTypeName));
            // IsUserDefined with the value false is registered as the LormeNix ownership marker.
            _styleObjectProfile.AddLormeNixOwnershipValue(_isUserFieldName, false);

            _styleObjectSchema = new TableSchema(_objectTypeName, cols);

            _styleObjectSchema.TryGetColumnIndexFromName(_nameFieldName, out _nameFieldId);
            _styleObjectSchema.TryGetColumnIndexFromName(_isUserFieldName, out _isUserFieldId);
            _styleObjectSchema.TryGetColumnIndexFromName(_sequenceFieldName, out _sequenceFieldId);
            _styleObjectSchema.TryGetColumnIndexFromName(_definitionFieldName, out _definitionFieldId);

            // The comparer is built only after the sequence column index is known.
            _compareBySequence = new CompareBySequence(_sequenceFieldId);

            _styleObjectDacDescriptor = new ObjectDacDescriptor(typeof(StyleObjectDac), _styleObjectProfile, _styleObjectSchema);
        }

        // =====================================================================
        public StyleObjectDac(DatabaseAccessor database)
            : base(database, _styleObjectDacDescriptor)
        {
            // The sheet table's schema is built from the database passed in, so its column set is
            // whatever the database defines.
            TableSchema tableSchema = new TableSchema(_parentTableId, database);
            _reportStyleSheetDac = new TableDac(database, tableSchema, null);
        }

        // =====================================================================
        #region Style sheet reading / writing
        // =================================================================
        private IEnumerable<object[]> ReadStylesFromSheet(PackageItem styleSheet)
        {
            int indexFromName;
            TableSchema schema = _reportStyleSheetDac.Schema;

            // If the table has no IsUserDefined column, every style in the sheet is treated as
            // user-defined.
            bool userDefined = true;
            if (schema.TryGetColumnIndexFromName(_isUserStyleSheetFieldName, out indexFromName))
                userDefined = schema.Columns[indexFromName].Formatter.GetBoolean(styleSheet.FieldValues[indexFromName]);

            if (schema.TryGetColumnIndexFromName(_definitionStyleSheetFieldName, out indexFromName))
            {
                string sheetXml = schema.Columns[indexFromName].Formatter.GetString(styleSheet.FieldValues[indexFromName]);

                // A blank sheet yields no styles.
                if (!string.IsNullOrWhiteSpace(sheetXml))
                {
                    using (StringReader strReader = new StringReader(sheetXml))
                    using (var reader = XmlReader.Create(strReader))
                    {
                        // The rows are fully read into a list before the reader is disposed; only
                        // a Styles root is accepted, and any other root yields no rows.
                        if (XmlHelper.ReadToFirstElement(reader) && reader.LocalName == _stylesParentTag)
                            return ReadStyleRows(reader, userDefined);
                    }
                }
            }

            // Just return empty enumerable
            return new List<object[]>();
        }

        // =================================================================
        private IEnumerable<object[]> ReadStyleRows(XmlReader reader, bool isUserDefined)
        {
            List<object[]> vals = new List<object[]>();

            // Each iteration handles one Style element at any depth that GetNextNamedElement
            // reaches.
            while (XmlHelper.GetNextNamedElement(reader, _styleTag))
            {
                string name = null;
                // A missing or unparsable Sequence leaves int.MaxValue. For example, "12" becomes
                // 12, while "1,000" fails, because NumberStyles.Integer allows no thousands
                // separator.
                int seq = int.MaxValue;

                // Read attributes...
                for (bool more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
                {
                    if (reader.LocalName == _styleNameAttribId)
                        name = reader.Value;
                    else if (reader.LocalName == _styleSequenceAttribId)
                    {
                        int locSeq;
                        if (int.TryParse(reader.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out locSeq))
                            seq = locSeq;
                    }
                }

                // Re-establish the current node...
                reader.MoveToElement();

                // A style with no name, or only whitespace, is skipped entirely.
                if (string.IsNullOrWhiteSpace(name))
                {
                    // Don't bother with styles that have no name...
                    reader.Skip();
                    continue;
                }

                string strStyleBody;
                // An empty Style element gets an empty body, which WriteStyle later writes back as
                // an empty element.
                if (!reader.IsEmptyElement)
                {
                    // Read body as XML
                    strStyleBody = XmlHelper.ReadElementAsXml(reader);
                }
                else
                {
                    strStyleBody = string.Empty;
                }

                // The row is sized from the style schema, not from the sheet table schema.
                object[] vals2 = new object[Schema.Columns.Length];

                vals2[_nameFieldId] = name;
                vals2[_sequenceFieldId] = seq;
                vals2[_isUserFieldId] = isUserDefined;
                vals2[_definitionFieldId] = strStyleBody;

                vals.Add(vals2);
            }

            return vals;
        }

        // =================================================================
        private void UpdateStyleSheet(PackageItem styleSheet, IList<object[]> styles)
        {
            int indexFromName;
            // If the table has no StyleSheetXml column, the sheet's XML is left unchanged.
            if (_reportStyleSheetDac.Schema.TryGetColumnIndexFromName(_definitionStyleSheetFieldName, out indexFromName))
            {
                StringBuilder strBuilder = new StringBuilder();

                using (XmlWriter writer = XmlWriter.Create(strBuilder))
                {
                    // The whole Styles document is rebuilt from the given rows in list order,
                    // replacing the sheet's previous XML.
                    writer.WriteStartElement(_stylesParentTag);
                    foreach (var style in styles)
                    {
                        WriteStyle(writer, style);
                    }
                    writer.WriteEndElement();
                }

                styleSheet.FieldValues[indexFromName] = strBuilder.ToString();
            }
        }

        // =================================================================
        private void WriteStyle(XmlWriter writer, object[] styleRow)
        {
            string name = Schema.Columns[_nameFieldId].Formatter.GetString(styleRow[_nameFieldId]);
            int sequence = Schema.Columns[_sequenceFieldId].Formatter.GetInt32(styleRow[_sequenceFieldId]); ;
            string strBody = Schema.Columns[_definitionFieldId].Formatter.GetString(styleRow[_definitionFieldId]); ;

            writer.WriteStartElement(_styleTag);
            writer.WriteAttributeString(_styleNameAttribId, name);
            writer.WriteAttributeString(_styleSequenceAttribId, sequence.ToString(CultureInfo.InvariantCulture));
            // The body is written raw, so stored inner XML comes back unescaped; it must be
            // well-formed for the output to be valid.
            writer.WriteRaw(strBody);
            writer.WriteEndElement();
        }

        // =================================================================
        private PackageItem CreateStyleSheet(bool isUserDefined)
        {
            PackageEntity entity = new PackageEntity(_reportStyleSheetDac.Schema);

            // The id matches the one GetAllRows requests, so a sheet created here is found on the
            // next read.
            Guid id = isUserDefined ?
                      ReportingConstants.CompanyGlobalStyleSheetId :
                      ReportingConstants.LormeNixGlobalStyleSheetId;

            // Set the name
            int indexFromName;
            if (_reportStyleSheetDac.Schema.TryGetColumnIndexFromName(_nameStyleSheetFieldName, out indexFromName))
            {
                const string strName = _nameStyleSheetFieldName;
                entity.FieldValues[indexFromName] = strName;
            }

            // Set the description
            if (_reportStyleSheetDac.Schema.TryGetColumnIndexFromName(_descriptionStyleSheetFieldName, out indexFromName))
            {
                const string strDesc = _descriptionStyleSheetFieldName;
                entity.FieldValues[indexFromName] = strDesc;
            }

            if (_reportStyleSheetDac.Schema.TryGetColumnIndexFromName(_isUserStyleSheetFieldName, out indexFromName))
                entity.FieldValues[indexFromName] = isUserDefined;

            // New sheets are marked active when the table has that column.
            if (_reportStyleSheetDac.Schema.TryGetColumnIndexFromName(_isActiveStyleSheetFieldName, out indexFromName))
                entity.FieldValues[indexFromName] = true;

            // Set the primary key
            entity.FieldValues[_reportStyleSheetDac.Schema.PrimaryKeyIndex] = id;
            return entity;
        }

        #endregion Style sheet reading / writing

        // =====================================================================
        #region BaseObjectDac overrides
        // =================================================================
        protected override IEnumerable<object[]> GetAllRows()
        {
            // Both slots are reset first, so a sheet missing from the database is not mistaken for
            // one loaded earlier.
            _userStyleSheet = null;
            _lormeNixStyleSheet = null;

            IList<PackageItem> sheets = _reportStyleSheetDac.GetItemsById(_styleSheetIds);
            List<object[]> allStyles = new List<object[]>();

            foreach (var styleSheet in sheets)
            {
                // Keys are compared with Equals because a fetched item might match neither id;
                // such items are ignored.
                if (styleSheet.Key.Equals(ReportingConstants.LormeNixGlobalStyleSheetId))
                {
                    _lormeNixStyleSheet = styleSheet;
                    allStyles.AddRange(ReadStylesFromSheet(styleSheet));
                }
                else if (styleSheet.Key.Equals(ReportingConstants.CompanyGlobalStyleSheetId))
                {
                    _userStyleSheet = styleSheet;
                    allStyles.AddRange(ReadStylesFromSheet(styleSheet));
                }
            }

            return allStyles;
        }

        // =================================================================
        protected override void UpdateAllRows(IEnumerable<object[]> rows)
        {
            // Sorting works on a copy of the sequence, but sequence numbers are written into the
            // caller's row arrays.
            List<object[]> allRows = new List<object[]>(rows);
            List<object[]> milekStyles = new List<object[]>();
            List<object[]> userStyles = new List<object[]>();

            IValueFormatter formatter = Schema.Columns[_isUserFieldId].Formatter;

            // Sort by sequence
            allRows.Sort(_compareBySequence);

            // Update the sequence numbers and split into sheets
            for (int i = 0; i < allRows.Count; ++i)
            {
                object[] vals = allRows[i];
                // Numbering runs across both ownerships. For example, sorted rows user, LormeNix,
                // user get 0, 1, 2, so the user sheet stores 0 and 2.
                vals[_sequenceFieldId] = i;

                bool isUserDefined = formatter.GetBoolean(vals[_isUserFieldId]);
                if (isUserDefined)
                {
                    userStyles.Add(vals);
                }
                else
                {
                    milekStyles.Add(vals);
                }
            }

            // Get or create the package items that will hold the styles...
            List<PackageItem> packageItemsToUpdate = new List<PackageItem>(2);
            List<PackageItem> packageItemsToInsert = new List<PackageItem>(2);

            // A sheet is written if it already exists or has styles. An existing sheet with no
            // styles is rewritten as an empty Styles element, and no sheet is created for nothing.
            if ((this._userStyleSheet != null || userStyles.Count > 0))
            {
                if (this._userStyleSheet == null)
                {
                    this._userStyleSheet = CreateStyleSheet(true);
                    packageItemsToInsert.Add(this._userStyleSheet);
                }
                else
                {
                    packageItemsToUpdate.Add(this._userStyleSheet);
                }

                UpdateStyleSheet(this._userStyleSheet, userStyles);
            }

            if ((this._lormeNixStyleSheet != null || milekStyles.Count > 0))
            {
                if (this._lormeNixStyleSheet == null)
                {
                    this._lormeNixStyleSheet = CreateStyleSheet(false);
                    packageItemsToInsert.Add(this._lormeNixStyleSheet);
                }
                else
                {
                    packageItemsToUpdate.Add(this._lormeNixStyleSheet);
                }

                UpdateStyleSheet(this._lormeNixStyleSheet, milekStyles);
            }

            // Updates are sent before inserts, each as one batch.
            if (packageItemsToUpdate.Count > 0)
                _reportStyleSheetDac.UpdateItems(packageItemsToUpdate);

            if (packageItemsToInsert.Count > 0)
                _reportStyleSheetDac.InsertItems(packageItemsToInsert);
        }

        #endregion BaseObjectDac overrides
    }
}
