/*
 * Manages external credentials for a facility and returns a Result.
 */
using System;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IExternalCredentialsManager
    {
        Result ManageCredentials(Guid facilityId);
    }
}
