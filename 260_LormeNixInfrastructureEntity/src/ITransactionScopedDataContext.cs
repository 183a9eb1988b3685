using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Marker interface that indicates that a data context object should be created inside a transaction
	/// for Begin(), and the data context should be kept as a transaction thereafter.  Commit() and Rollback()
	/// should know how to be called to commit or roll back the transaction accordingly.
	/// </summary>
	public interface ITransactionScopedDataContext : IDataContext, IDisposable
	{
		/// <summary>
		/// Use this property to synchronize a query to the database and an update to the database.
		/// </summary>
		DbTransaction Transaction { get; }
	}
}
