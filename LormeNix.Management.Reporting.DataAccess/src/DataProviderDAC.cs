using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.DataAccess
{
    /// <summary>
    /// Reads the report data of DataProviderBC's functions from the reporting procedures of the
    /// Management database, one procedure per function ([LormeNix].[Reporting_&lt;function&gt;]), and
    /// hands back its first result set as a table. The function's arguments go in as parameters:
    /// context parts as their type and comma-separated ids, id lists comma-separated, query
    /// parameters as "name=value" pairs, enums by name, other values as they are.
    /// </summary>
    public class DataProviderDAC
    {
        private const string ProcedureNameFormat = "[LormeNix].[Reporting_{0}]";

        private readonly IDataContext _context;

        /// <summary>
        /// A data context is required. Each call opens its own command through it.
        /// </summary>
        public DataProviderDAC(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            _context = context;
        }

        /// <summary>
        /// A person's name as reports show it: title, first and last name, the blank parts left out.
        /// </summary>
        public static string GetDisplayName(string title, string firstName, string lastName)
        {
            return string.Join(" ", new[] { title, firstName, lastName }.Where(part => !string.IsNullOrWhiteSpace(part)).Select(part => part.Trim()));
        }

        /// <summary>
        /// The part of a tracking point value's key that names the kind of value it holds (the
        /// keys read by GetTrackingPointInstanceValues end in it, e.g. "..._User").
        /// </summary>
        public static string GetTrackingPointTypeString(LormeNix.Management.Reporting.Entities.Enums.TrackingPointType trackingPointType)
        {
            return "_" + trackingPointType;
        }

        internal DataTable Read(string function, object[] parameters)
        {
            var table = new DataTable(function);
            using (var reader = DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                          string.Format(ProcedureNameFormat, function),
                                                                          (Database db, DbCommand cmd) => AddParameters(cmd, parameters ?? new object[0])))
            {
                table.Load(reader);
            }

            return table;
        }

        private static void AddParameters(DbCommand cmd, object[] parameters)
        {
            var names = new HashSet<string>();
            foreach (var parameter in parameters)
            {
                var contextPart = parameter as DataContextPart;
                var contextParts = parameter as IEnumerable<DataContextPart>;
                if (contextPart != null)
                {
                    contextParts = new[] { contextPart };
                }

                if (contextParts != null)
                {
                    var parts = contextParts.ToList();
                    AddParameter(cmd, names, "@ContextType", DbType.String, parts.Select(p => p.ContextType.ToString()).FirstOrDefault());
                    AddParameter(cmd, names, "@ContextIds", DbType.String, DACHelper.ListToString(parts.Select(p => p.ContextValue)));
                }
                else if (parameter is IEnumerable<Tuple<LormeNix.Management.Reporting.Entities.QueryParameterObjectEnum, object>>)
                {
                    var pairs = ((IEnumerable<Tuple<LormeNix.Management.Reporting.Entities.QueryParameterObjectEnum, object>>)parameter)
                        .Select(p => p.Item1 + "=" + Convert.ToString(p.Item2));
                    AddParameter(cmd, names, "@QueryParameters", DbType.String, DACHelper.ListToString(pairs));
                }
                else if (parameter is Enum)
                {
                    AddParameter(cmd, names, "@" + parameter.GetType().Name, DbType.String, parameter.ToString());
                }
                else if (parameter is string || parameter == null)
                {
                    AddParameter(cmd, names, "@Value", DbType.String, parameter);
                }
                else if (parameter is IEnumerable)
                {
                    AddParameter(cmd, names, "@Ids", DbType.String, DACHelper.ListToString(((IEnumerable)parameter).Cast<object>()));
                }
                else if (parameter is Guid)
                {
                    AddParameter(cmd, names, "@Id", DbType.Guid, parameter);
                }
                else if (parameter is long || parameter is int)
                {
                    AddParameter(cmd, names, "@DatabaseId", DbType.Int64, Convert.ToInt64(parameter));
                }
                else
                {
                    AddParameter(cmd, names, "@Value", DbType.String, Convert.ToString(parameter));
                }
            }
        }

        /// <summary>
        /// A second argument of the same kind takes the name with a number after it (@Ids2, ...).
        /// </summary>
        private static void AddParameter(DbCommand cmd, HashSet<string> names, string name, DbType type, object value)
        {
            var uniqueName = name;
            for (int i = 2; !names.Add(uniqueName); i++)
            {
                uniqueName = name + i;
            }

            cmd.AddCommandParameter(uniqueName, type, value ?? DBNull.Value);
        }
    }
}
