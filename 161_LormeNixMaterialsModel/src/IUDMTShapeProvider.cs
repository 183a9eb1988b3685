using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.IO.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.DataAccessInterfaces;
using LormeNix.Materials.DataAccess;

namespace LormeNix.Materials.Model
{
	/// <summary>
	/// Interface defines an object used to retrieve and update data to and from the Structural store.
	/// </summary>
	public interface IUDMTShapeProvider : IUserDefinedMaterialProvider, IUserMaterialProvider, IMaterialProvider, IProvider, IUserDesignMaterialProvider, IDesignMaterialProvider
	{
		///<summary>
		///Returns the TShape instance inside the provider.
		///</summary>
		UDMTShape UDMTShape { get; }

		/// <summary>
		/// Update
		/// </summary>
		/// <returns></returns>
		IUDMTShapeProvider Update(ITransactionProvider transaction, UDMTShape item);
	}
}
