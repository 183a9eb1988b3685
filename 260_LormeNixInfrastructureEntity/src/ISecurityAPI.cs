using System;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Defines an API for security.
	/// </summary>
	public interface ISecurityAPI
	{
		/// <summary>
		/// Gets the permissionId via the cache.
		/// If Enum name permission is not found in cache (pre InitializeCache), this will do a round trip db hit.
		/// </summary>
		Guid GetPermissionId(Enum permission);

		/// <summary>
		/// With no facility given, the check is made without a facility qualifier.
		/// </summary>
		Privilege GetCurrentUserPrivilege(Guid permissionId, Guid? facilitiesId = null);

		/// <summary>
		/// Same check as GetCurrentUserPrivilege, but for any user by id.
		/// </summary>
		Privilege GetUserPrivilege(Guid userId, Guid permissionId, Guid? facilitiesId = null);
		
		/// <summary>
		/// Uses the same logic as GetCurrentUserPrivilege - but it doesn't short-circuit because the security
		/// lock off or the user is the SysAdmin.  Allows callers to determine if the result is different when
		/// security is not enforced.
		/// </summary>
		Privilege GetCurrentUserPrivilegeRegardlessOfSecurity(Guid permissionId, Guid? facilitiesId = null);

		/// <summary>
		/// Adds a Qualifier to the current valid list of qualifiers.
		/// <para>The validList is a list of qualifiers which should be checked for security.</para>
		/// </summary>
		/// <param name="facilitiesId"></param>
		void AddValidQualifier(Guid facilitiesId);

		/// <summary>
		/// Reverses AddValidQualifier so this facility is no longer checked for security.
		/// </summary>
		void RemoveValidQualifier(Guid facilitiesId);
	}
}
