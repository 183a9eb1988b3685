using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Indicates that a class supports storing/loading data to/from a database.
	/// Allows the class to serialize/deserialize data associated with the class.
	/// </summary>
	public interface ISupportsDataContext
	{
		/// <summary>
		/// Context used when the class loads or saves its data.
		/// </summary>
		IDataContext DataContext { get; set; }
	}
}
