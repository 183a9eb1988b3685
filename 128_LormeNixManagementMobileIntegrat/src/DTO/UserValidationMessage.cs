/*
 * Data contracts for credential checks: the query carries user name and password, and the result,
 * also used for user name only checks, reports validity, the user id, a message and the
 * multi-instance license flag.
 */
using LormeNix.MessengerService.DataTransferObjects;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public sealed class UserValidationQuery : Message
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
    [DataContract]
    [Serializable]
    public sealed class UserValidationResult : Response
    {
        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string ValidationMessage { get; set; }

        [DataMember]
        public bool IsLicensedForMultiInstance { get; set; }
    }
}
