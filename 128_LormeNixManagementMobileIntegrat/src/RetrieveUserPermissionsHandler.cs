/*
 * Returns one user's permissions through the management security API rather than the metadata API;
 * without a management license UserPermissions stays null and only the license error is returned.
 */
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.ManagementApp.Interfaces.Security;
 
namespace LormeNix.Management.MobileIntegration
{
    public sealed class RetrieveUserPermissionsHandler : BaseMobileHandler<UserPermissionsMessage, UserPermissionsResponse>
    {
        protected override UserPermissionsResponse ProcessMessage(UserPermissionsMessage message)
        {
            UserPermissionsResponse response = new UserPermissionsResponse();

            IManagementSecurityAPI managementAPI = CreateManagementAPI<IManagementSecurityAPI>(response);
            if (managementAPI != null)
            {
                response.UserPermissions = managementAPI.GetUserPermissions(message.UserId);
            }

            return response;
        }
    }
}
