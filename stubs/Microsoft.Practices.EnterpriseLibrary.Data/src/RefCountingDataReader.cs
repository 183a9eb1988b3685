// Stand-in for Enterprise Library's Data block: the reader that a database hands back when it
// opened the connection for the command itself. It reads through the provider's reader and
// closes that connection when it is closed.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class RefCountingDataReader : IDataReader
    {
        private readonly DbConnection _connection;

        public RefCountingDataReader(DbConnection connection, IDataReader innerReader)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
            InnerReader = innerReader ?? throw new ArgumentNullException(nameof(innerReader));
        }

        /// <summary>The provider's reader.</summary>
        public IDataReader InnerReader { get; }

        public void Close()
        {
            try
            {
                InnerReader.Close();
            }
            finally
            {
                _connection.Close();
            }
        }

        public void Dispose()
        {
            Close();
            InnerReader.Dispose();
            _connection.Dispose();
        }

        public int Depth => InnerReader.Depth;
        public bool IsClosed => InnerReader.IsClosed;
        public int RecordsAffected => InnerReader.RecordsAffected;
        public int FieldCount => InnerReader.FieldCount;
        public object this[int i] => InnerReader[i];
        public object this[string name] => InnerReader[name];
        public DataTable GetSchemaTable() => InnerReader.GetSchemaTable();
        public bool NextResult() => InnerReader.NextResult();
        public bool Read() => InnerReader.Read();
        public bool GetBoolean(int i) => InnerReader.GetBoolean(i);
        public byte GetByte(int i) => InnerReader.GetByte(i);
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length) => InnerReader.GetBytes(i, fieldOffset, buffer, bufferOffset, length);
        public char GetChar(int i) => InnerReader.GetChar(i);
        public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length) => InnerReader.GetChars(i, fieldOffset, buffer, bufferOffset, length);
        public IDataReader GetData(int i) => InnerReader.GetData(i);
        public string GetDataTypeName(int i) => InnerReader.GetDataTypeName(i);
        public DateTime GetDateTime(int i) => InnerReader.GetDateTime(i);
        public decimal GetDecimal(int i) => InnerReader.GetDecimal(i);
        public double GetDouble(int i) => InnerReader.GetDouble(i);
        public Type GetFieldType(int i) => InnerReader.GetFieldType(i);
        public float GetFloat(int i) => InnerReader.GetFloat(i);
        public Guid GetGuid(int i) => InnerReader.GetGuid(i);
        public short GetInt16(int i) => InnerReader.GetInt16(i);
        public int GetInt32(int i) => InnerReader.GetInt32(i);
        public long GetInt64(int i) => InnerReader.GetInt64(i);
        public string GetName(int i) => InnerReader.GetName(i);
        public int GetOrdinal(string name) => InnerReader.GetOrdinal(name);
        public string GetString(int i) => InnerReader.GetString(i);
        public object GetValue(int i) => InnerReader.GetValue(i);
        public int GetValues(object[] values) => InnerReader.GetValues(values);
        public bool IsDBNull(int i) => InnerReader.IsDBNull(i);
    }
}
