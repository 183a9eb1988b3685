namespace LormeNix.Reporting.RawDataAccess.Data
{
    /// <summary>
    /// A record that must exist before the entity holding this prerequisite is imported: a table
    /// record (IsRecord) or a settings object, named with its id as written in the package.
    /// </summary>
    public class Prerequisite
    {
        private readonly bool _isRecord;
        private readonly string _schemaName;
        private readonly string _id;

        private Prerequisite(bool isRecord, string schemaName, string id)
        {
            _isRecord = isRecord;
            _schemaName = schemaName;
            _id = id;
        }

        public static Prerequisite CreateTablePrerequisite(string tableName, string id)
        {
            return new Prerequisite(true, tableName, id);
        }

        public static Prerequisite CreateObjectPrerequisite(string objectType, string id)
        {
            return new Prerequisite(false, objectType, id);
        }

        public bool IsRecord
        {
            get { return _isRecord; }
        }

        /// <summary>The table of a record prerequisite; null for an object prerequisite.</summary>
        public string TableName
        {
            get { return _isRecord ? _schemaName : null; }
        }

        /// <summary>The object type of an object prerequisite; null for a record prerequisite.</summary>
        public string ObjectType
        {
            get { return _isRecord ? null : _schemaName; }
        }

        public string Id
        {
            get { return _id; }
        }

        public override string ToString()
        {
            return _schemaName + ":" + _id;
        }
    }
}
