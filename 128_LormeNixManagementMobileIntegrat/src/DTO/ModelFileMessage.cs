/*
 * Message asking for the model file of one row owner; the reply is a ModelFileResponse.
 */
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public class ModelFileMessage : Message
    {
        [DataMember]
        public SearchDataRowOwner Owner { get; set; }
    }
}
