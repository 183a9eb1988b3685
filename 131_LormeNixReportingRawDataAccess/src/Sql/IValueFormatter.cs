using System;
using System.Data;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    /// <summary>
    /// Converts the values of one column type between the database, SQL text, package XML and CLR
    /// values.
    /// </summary>
    internal interface IValueFormatter
    {
        bool IsNullable { get; }
        bool CanFormatSql { get; }
        Type ClrDataType { get; }
        DbType DatabaseType { get; }

        void WriteToXml(XmlWriter writer, string name, object value);
        object ReadFromXml(XmlReader reader);
        string FormatForQuery(object value);
        object ReadFromString(string value);
        object ReadFromQuery(IDataReader reader, int columnId);

        bool GetBoolean(object value);
        byte GetByte(object value);
        byte[] GetBytes(object value);
        char GetChar(object value);
        char[] GetChars(object value);
        DateTime GetDateTime(object value);
        decimal GetDecimal(object value);
        double GetDouble(object value);
        float GetFloat(object value);
        Guid GetGuid(object value);
        Guid? GetNullableGuid(object value);
        short GetInt16(object value);
        int GetInt32(object value);
        int? GetNullableInt32(object value);
        long GetInt64(object value);
        string GetString(object value);
    }
}
