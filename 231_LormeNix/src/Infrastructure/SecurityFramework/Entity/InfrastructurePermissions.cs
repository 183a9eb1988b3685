/*
 * Declares the functional areas and the GUID-tagged permission enum that
 * InfrastructureSecurityRegistrar turns into permission entries.
 */
using LormeNix.Infrastructure.BC;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    public enum InfrastructureFunctionalArea
    {
        MaintenanceMode,
        DataMover,
    }

    [CustomGuid("0A9D814B-7C26-4bcf-BC59-1FF2A8C9F18F")]
    public enum InfrastructurePermission
    {
        SystemPermission,
        DataTransfer,
        UpdateNotification,
    }
}
