/*
 * Validates a user by user name alone: it looks the name up through the user manager and treats
 * any non-empty id as valid, with no password check. The result also carries the multi-instance
 * portal license flag, read before the lookup, and a null message throws ArgumentNullException.
 */
using System;
using LormeNix.Administration.BusinessManagers.Infrastructure;
using LicenseManager = LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.MessengerService.Client;

namespace LormeNix.Management.MobileIntegration
{
    public sealed class RetrievePeakUserValidationHandler : BaseMessageHandler<PeakUserValidationQuery, UserValidationResult>
    {
        protected override UserValidationResult ProcessMessage(PeakUserValidationQuery message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            // Starts as failed with the failure resource text; both values change only when the
            // lookup succeeds.
            var validationMessage = Resource.PeakUserValidationHandler_Fail;
            bool valid = false;
            var isLicensedForMultiInstance = LicenseManager.ManagementLicenseManager.Instance.IsLicensedForMultiInstancePortal;
            var userId = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>()
                .GetUserIdByUserName(message.UserName);
            // Guid.Empty counts as not found and is passed back as the UserId of the invalid
            // result; a found user gets an empty message.
            if (userId != Guid.Empty)
            {
                validationMessage = string.Empty;
                valid = true;
            }

            var result = new UserValidationResult
            {
                UserId = userId,
                ValidationMessage = validationMessage,
                IsValid = valid,
                IsLicensedForMultiInstance = isLicensedForMultiInstance
            };

            return result;
        }
    }
}
