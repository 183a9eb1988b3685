/*
 * Lists the structure permissions that StructureSecurityRegistrar registers as entries.
 */
namespace LormeNix.Infrastructure.SecurityFramework.SecurityLogic.Entity
{
    public enum StructurePermission
    {
        ManageJobDefaults,
        Libraries,
        ProgramSettings,
        FabricationSettings,
    }
}
