/*
 * Answers whether logon requires a password by reading the flag from the logon API singleton
 * through ISimpleLogonAPI; it needs no management license, so it derives from BaseMessageHandler
 * directly, and a null message throws ArgumentNullException.
 */
using System;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.MessengerService.Client;

namespace LormeNix.Management.MobileIntegration
{
    public sealed class RetrieveLoginPasswordRequiredHandler : BaseMessageHandler<LoginPasswordRequiredQuery, LoginPasswordRequiredResult>
    {
        protected override LoginPasswordRequiredResult ProcessMessage(LoginPasswordRequiredQuery message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            var result = new LoginPasswordRequiredResult
            {
                PasswordRequired = ((ISimpleLogonAPI)LogonAPI.Instance).PasswordRequired
            };
            return result;
        }
    }
}
