using System.Collections.Generic;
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
	/// Interface defines an object used to retrieve and update data to and from the Materials store.
	/// </summary>
	public interface IUserDefinedMaterialCategoryProvider : IUserMaterialCategoryProvider, IMaterialCategoryProvider, IProvider
	{
		/// <summary>
		/// Takes a transaction, unlike GetTShapeMaterials, so the read can run inside the same unit
		/// of work as pending inserts.
		/// </summary>
		IEnumerable<IUserDefinedMaterialProvider> GetUserDefinedMaterials(ITransactionProvider transaction);
	}
}
