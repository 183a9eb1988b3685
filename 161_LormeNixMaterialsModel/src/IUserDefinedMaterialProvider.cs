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
	public interface IUserDefinedMaterialProvider : IUserMaterialProvider, IMaterialProvider, IProvider
	{
		/// <summary>
		/// The user-defined material wrapped by this provider.
		/// </summary>
		UserDefinedMaterial UserDefinedMaterial { get; }

		/// <summary>
		/// Property values of this material, one provider per value.
		/// </summary>
		List<IPropertyDataProvider> GetPropertyDataList();

		/// <summary>
		/// Replaces the whole property value list rather than merging with it.
		/// </summary>
		void SetPropertyDataList(List<IPropertyDataProvider> list);

		/// <summary>
		/// Stores one property value inside the transaction and returns its provider.
		/// </summary>
		IPropertyDataProvider Insert(ITransactionProvider transaction, PropertyData item);
	}
}
