using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Serialization;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model.Resources;
using LormeNix.Materials.Serialization;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.Model
{
	/// <summary>
	/// Interface defines an object used to retrieve and update data to and from the Materials store.
	/// </summary>
	public interface IUnitBaseProvider : IProvider
	{
		///<summary>
		///Returns the UnitBase instance inside the provider.
		///</summary>
		LormeNix.Foundation.Units.UnitBase UnitBase { get; }

		/// <summary>
		/// Update
		/// </summary>
		/// <returns></returns>
		IUnitBaseProvider Update(ITransactionProvider transaction, LormeNix.Foundation.Units.UnitBase item);

	}
}
