/*
 * Extension helpers that add typed SQL parameters and send DBNull in place of missing input. A
 * null or empty string, a float? without a value and Guid.Empty all become database NULL.
 */
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
    static class SqlHelper
    {
        public static void AddParam(this SqlParameterCollection parameters, string name, string text)
        {
            parameters.Add(new SqlParameter(name, SqlDbType.NVarChar)).Value = string.IsNullOrEmpty(text) ? System.DBNull.Value : (object)text;
        }

        public static void AddParam(this SqlParameterCollection parameters, string name, float? value)
        {
            parameters.Add(new SqlParameter(name, SqlDbType.Real)).Value = value.HasValue ? (object)value : System.DBNull.Value;
        }

        /// <summary>
        /// This is not an extension method, so it is called as SqlHelper.AddNullFloat(parameters,
        /// name); it always sends NULL as a Real.
        /// </summary>
        public static void AddNullFloat(SqlParameterCollection parameters, string name)
        {
            parameters.Add(new SqlParameter(name, SqlDbType.Real)).Value = System.DBNull.Value;
        }

        public static void AddParam(this SqlParameterCollection parameters, string name, System.Guid id)
        {
            parameters.Add(new SqlParameter(name, SqlDbType.UniqueIdentifier)).Value = id == System.Guid.Empty ? System.DBNull.Value : (object)id;
        }
    }
}
