using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Reporting.DataAccess
{
    /// <summary>One parameter of a procedure: its name, type and value (null is sent as DBNull).</summary>
    public struct ProcedureParameter
    {
        public ProcedureParameter(string name, DbType type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        public string Name { get; }

        public DbType Type { get; }

        public object Value { get; }
    }

    /// <summary>
    /// The queries the reporting business logic asks its DACs for: each a stored procedure of the
    /// reporting database (schema dbo, named after the suite's Verb_Object naming) that takes its
    /// values as parameters, run in the DAC's data context.
    /// </summary>
    public static class Procedure
    {
        public static ProcedureParameter Id(string name, Guid? value) => new ProcedureParameter(name, DbType.Guid, value);

        public static ProcedureParameter Text(string name, string value) => new ProcedureParameter(name, DbType.String, value);

        public static ProcedureParameter Flag(string name, bool value) => new ProcedureParameter(name, DbType.Boolean, value);

        /// <summary>Ids as one comma-separated text (null for none given), as the suite's procedures take id lists.</summary>
        public static ProcedureParameter Ids(string name, IEnumerable<Guid> values) => Text(name, values == null ? null : string.Join(",", values));

        /// <summary>The first column of the first row, converted; the type's default when there is none.</summary>
        public static T QueryValue<T>(IDataContext context, string procedure, params ProcedureParameter[] parameters)
        {
            return Run(context, procedure, parameters, (database, command) =>
            {
                object value = DACHelper.ExecuteScalar(context, database, command);
                return value == null || value is DBNull ? default(T) : (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
            });
        }

        /// <summary>Each row read by read.</summary>
        public static List<TValue> QueryRows<TValue>(IDataContext context, string procedure, ProcedureParameter[] parameters, Func<IDataRecord, TValue> read)
        {
            return Run(context, procedure, parameters, (database, command) =>
            {
                var rows = new List<TValue>();
                using (IDataReader reader = DACHelper.ExecuteReader(context, database, command))
                {
                    while (reader.Read())
                        rows.Add(read(reader));
                }
                return rows;
            });
        }

        /// <summary>The first column of every row, as ids.</summary>
        public static Guid[] QueryIds(IDataContext context, string procedure, params ProcedureParameter[] parameters)
        {
            return QueryRows(context, procedure, parameters, record => record.GetGuid(0)).ToArray();
        }

        /// <summary>Rows of an id and a row version, by id.</summary>
        public static IDictionary<Guid, SqlBinary> QueryTimeStamps(IDataContext context, string procedure, params ProcedureParameter[] parameters)
        {
            return QueryRows(context, procedure, parameters, record => new KeyValuePair<Guid, SqlBinary>(record.GetGuid(0), new SqlBinary((byte[])record[1])))
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>Rows of a parent id, its number of children and their latest row version, by parent id.</summary>
        public static IDictionary<Guid, ChildEntityVersion> QueryChildVersions(IDataContext context, string procedure, params ProcedureParameter[] parameters)
        {
            return QueryRows(context, procedure, parameters, record => new ChildEntityVersion(record.GetGuid(0), record.GetInt32(1), record.IsDBNull(2) ? SqlBinary.Null : new SqlBinary((byte[])record[2])))
                .ToDictionary(version => version.ParentId);
        }

        public static int Execute(IDataContext context, string procedure, params ProcedureParameter[] parameters)
        {
            return Run(context, procedure, parameters, (database, command) => DACHelper.ExecuteNonQuery(context, database, command));
        }

        private static TResult Run<TResult>(IDataContext context, string procedure, ProcedureParameter[] parameters, Func<Database, DbCommand, TResult> run)
        {
            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase(context);
                using (DbCommand command = DACHelper.CreateCommand(database, procedure, true))
                {
                    foreach (ProcedureParameter parameter in parameters)
                        DACHelper.AddCommandParameter(command, parameter.Name, parameter.Type, parameter.Value);
                    return run(database, command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }
    }
}
