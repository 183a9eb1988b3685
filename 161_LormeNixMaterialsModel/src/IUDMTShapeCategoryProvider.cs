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
	/// Interface defines an object used to retrieve and update data to and from the Structural store.
	/// </summary>
	public interface IUDMTShapeCategoryProvider : IUserDefinedMaterialCategoryProvider, IUserMaterialCategoryProvider, IMaterialCategoryProvider, IProvider, IDesignMaterialCategoryProvider
	{
		/// <summary>
		/// Returns a provider for each T-shape material in this category, so callers can reach both
		/// the material and its design data.
		/// </summary>
		IEnumerable<LormeNix.Materials.Model.IUDMTShapeProvider> GetTShapeMaterials();

		/// <summary>
		/// Adds the T-shape inside the given transaction and returns a provider wrapping it, typed
		/// as T-shape rather than a plain material.
		/// </summary>
		LormeNix.Materials.Model.IUDMTShapeProvider InsertTShape(ITransactionProvider transaction, UDMTShape item);
	}
}
