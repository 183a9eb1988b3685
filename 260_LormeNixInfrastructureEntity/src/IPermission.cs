using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Defines a user-editable way of securing LormeNix Entities, in the database
	/// </summary>
	public interface IPermission
	{
		Guid PermissionID { get; }

		string PermissionResourceKey { get; }

		string Description { get; }

		string FunctionalAreaResourceKey { get; }

		string EntityTypeName { get; }

		/// <summary>
		/// Facilities this permission can be checked against.
		/// </summary>
		IEnumerable<Guid> ValidFacilitiesIds { get; }

		/// <summary>
		/// Flag set of the privileges that can be granted under this permission.
		/// </summary>
		Privilege ValidPrivileges { get; }
	}
}
