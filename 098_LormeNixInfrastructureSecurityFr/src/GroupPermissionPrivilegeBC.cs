/*
 * Child-entity business component for GroupPermissionPrivilege that relies entirely on the
 * inherited ChildEntityBC behavior.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;


namespace LormeNix.Infrastructure.SecurityFramework.BC
{
	public class GroupPermissionPrivilegeBC : ChildEntityBC<GroupPermissionPrivilege>
	{
	}
}
