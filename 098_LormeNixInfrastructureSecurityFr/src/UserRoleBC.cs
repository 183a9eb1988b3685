/*
 * Declares no members, so all UserRole handling is inherited from RootEntityBC<UserRole>.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
    public class UserRoleBC : RootEntityBC<UserRole>
    {

    }
}
