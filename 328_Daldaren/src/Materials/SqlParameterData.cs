/*
 * Holds a parameter's name, SQL Server type and value as public fields, all set together by the
 * constructor.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace Daldaren.Materials
{
    public class SqlParameterData
    {
        public string Name;
        public SqlDbType Type;
        public object Value;

        public SqlParameterData(string name, SqlDbType type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

    }
}
