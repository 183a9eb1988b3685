/*
 * Read-only view of a facility: its Guid identifier, its name and its organization.
 */
#region Using Directives

using System;
using LormeNix.Common;
#endregion // Using Directives

namespace LormeNix.Utilities
{
	/// <summary>
	/// Encapsulates a Facility (Plant).
	/// </summary>
	public interface IFacilityAccessor
	{
		Guid FacilityID { get; }
		String FacilityName { get; }
		IOrganization Organization { get; }
	}
}
