/*
 * Validates a user name and password through the logon API singleton as ISimpleLogonAPI and adds
 * the multi-instance portal license flag. It needs no management license, so it derives from
 * BaseMessageHandler directly, and a null message throws ArgumentNullException.
 */
using LicenseManager = LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.MessengerService.Client;
using System;

namespace LormeNix.Management.MobileIntegration
{
    public sealed class RetrieveUserValidationHandler : BaseMessageHandler<UserValidationQuery, UserValidationResult>
    {
        protected override UserValidationResult ProcessMessage(UserValidationQuery message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var result = new UserValidationResult
            {
                IsValid = ((ISimpleLogonAPI)LogonAPI.Instance).ValidateCredentials(
                message.UserName, message.Password,
                out var userId, out string validationMessage, out _),
                UserId = userId,
                ValidationMessage = validationMessage
            };
            // The license flag is set whether or not the credentials are valid.
            result.IsLicensedForMultiInstance = LicenseManager.ManagementLicenseManager.Instance.IsLicensedForMultiInstancePortal;
            return result;
        }
    }
}
