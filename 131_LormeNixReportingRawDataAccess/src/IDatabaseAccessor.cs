using System;
using System.Data;
using System.Data.Common;

namespace LormeNix.Reporting.RawDataAccess
{
    /// <summary>
    /// The database a package manager reads from and writes to. The caller that opens the
    /// connection implements it and keeps the transaction; the package code only builds and runs
    /// commands through it.
    /// </summary>
    public interface IDatabaseAccessor : IDisposable
    {
        DbCommand CreateCommandFromSql(string sqlQuery);

        int ExecuteNonQuery(DbCommand command);

        object ExecuteScalar(DbCommand command);

        IDataReader ExecuteReader(DbCommand command);
    }
}
