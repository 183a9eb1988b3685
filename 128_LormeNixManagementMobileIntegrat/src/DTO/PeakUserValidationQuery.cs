/*
 * Query that validates a user by user name alone, answered with a UserValidationResult.
 */
using System.Runtime.Serialization;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public sealed class PeakUserValidationQuery : Message
    {
        [DataMember]
        public string UserName { get; set; }
    }
}
