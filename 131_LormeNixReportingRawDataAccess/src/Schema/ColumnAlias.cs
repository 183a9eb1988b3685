namespace LormeNix.Reporting.RawDataAccess.Schema
{
    using Converters;

    /// <summary>
    /// Represents information necessary to translate the settings for a column that has been moved and/or
    /// renamed from it's original table.
    /// </summary>
    internal class ColumnAlias
    {
        /// <summary>
        /// Table id that originally owned the column.
        /// </summary>
        private string _tableId;

        /// <summary>
        /// Name of the original column.
        /// </summary>
        private string _columnName;

        /// <summary>
        /// Name that the column had in withing the original shcema.
        /// </summary>
        private string _aliasColumnName;

        /// <summary>
        /// Original column name that will be used when conveying this value to solaris.
        /// </summary>
        private string _originalColumnName;

        /// <summary>
        /// Value converter to translate NULL handling inti revit style text handling
        /// </summary>
        private IDataValueConverter _valueConverter;

        /// <summary>
        /// Gets the original qualified column name.
        /// </summary>
        public string OriginalColumnName
        {
            get { return _originalColumnName; }
        }

        /// <summary>
        /// Gets the alias of the column name.
        /// </summary>
        public string AliasColumnName
        {
            get { return _aliasColumnName; }
        }

        /// <summary>
        /// Gets the value converter associated with this alias.
        /// </summary>
        internal IDataValueConverter ValueConverter
        {
            get { return _valueConverter; }
        }

        /// <summary>
        /// Constructor to set the values for the column aliasing
        /// </summary>
        /// <param name="tableId">original table name</param>
        /// <param name="columnName">original column name</param>
        /// <param name="aliasColumnName">name that the column maps to</param>
        internal ColumnAlias(string tableId, string columnName, string aliasColumnName, IDataValueConverter converter)
        {
            // The converter is stored as given and may be null; callers reading ValueConverter
            // must allow for that.
            _tableId = tableId;
            _columnName = columnName;
            _aliasColumnName = aliasColumnName;
            // Qualified as table.column, so table "T" and column "C" give "T.C"; the parts are
            // fixed here and never recomputed.
            _originalColumnName = string.Format("{0}.{1}", _tableId, _columnName);
            _valueConverter = converter;
        }

    }   // end class ColumnAlias
}
