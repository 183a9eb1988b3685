/*
 * Adds to the design material provider contract a way to insert design data as part of a
 * transaction supplied by the caller.
 */
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Materials.Common;
using LormeNix.Materials.DataAccessInterfaces;
using LormeNix.Materials.DataAccess;
using LormeNix.Infrastructure.Entity;
using LormeNix.IO.Entity;

namespace LormeNix.Materials.Model
{
	public interface IUserDesignMaterialProvider : IDesignMaterialProvider
	{
		IDesignDataProvider InsertDesignData(ITransactionProvider transaction, DesignData item);
	}
}
