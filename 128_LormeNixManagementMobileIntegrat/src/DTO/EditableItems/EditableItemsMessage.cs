/*
 * Data contracts for reading the lookup values of one editable field: the message names the user,
 * the row owner and the field, and the response returns the allowed values as strings.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO.EditableItems
{ 
    [DataContract]
    public class GetEditableItemMessage : Message
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public SearchDataRowOwner Owner { get; set; }

        [DataMember]
        public SearchDataField Item { get; set; }
    }

    [DataContract]
    public class GetEditableItemResponse : Response
    {
        [DataMember]
        public string[] LookupValues { get; set; }
    }
}
