/*
 * Describes a material category that can list its property definitions and the property values of
 * its materials. It can also insert a new property definition within a transaction supplied by the
 * caller.
 */
using System;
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
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "the class is large and the coupling reflects the database table necessities")]
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This class borrows from database language that uses Collection as a suffix")]
	public interface IUserMaterialCategoryProvider : IMaterialCategoryProvider, IProvider
	{
		List<IPropertyDefinitionProvider> GetPropertyDefinitions();

		/// <summary>
		/// Takes the caller's transaction so the insert can be made as part of it, and returns a
		/// provider for the inserted definition.
		/// </summary>
		IPropertyDefinitionProvider Insert(ITransactionProvider transaction, PropertyDefinition propertyDefinition);

		/// <summary>
		/// Groups property data providers into one list for each Guid key.
		/// </summary>
		Dictionary<Guid, List<IPropertyDataProvider>> GetMaterialPropertyValues();
	}
}
