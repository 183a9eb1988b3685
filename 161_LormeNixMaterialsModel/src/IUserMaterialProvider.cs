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
	public interface IUserMaterialProvider : IMaterialProvider, IProvider
	{
		/// <summary>
		/// The user material wrapped by this provider, the base record that the user-defined
		/// material extends.
		/// </summary>
		UserMaterial UserMaterial { get; }
	}
}
