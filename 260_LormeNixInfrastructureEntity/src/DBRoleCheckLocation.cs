/*
 * Names the two scopes a role check can target: server or database.
 */
namespace LormeNix.Infrastructure.Entity
{
    public enum DBRoleCheckLocation
    {
        Server,
        Database,
    }
}
