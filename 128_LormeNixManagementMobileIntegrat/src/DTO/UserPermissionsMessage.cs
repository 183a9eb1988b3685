/*
 * Data contracts for reading one user's permissions: the message carries the user id and the
 * response returns the permissions as an enumerable.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces.Security;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public class UserPermissionsMessage : Message
    {
        [DataMember]
        public Guid UserId { get; set; }
    }

    [DataContract]
    public class UserPermissionsResponse : Response
    {
        [DataMember]
        public IEnumerable<UserPermission> UserPermissions { get; set; }
    }
}
