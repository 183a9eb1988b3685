using System;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Common interface for a Permission Facility Object
	/// </summary>
	public interface IPermissionFacility
	{
		/// <summary>
		/// Identity property
		/// </summary>
		Guid Id { get; }
	}
}
