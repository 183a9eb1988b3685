/*
 * Data contracts for listing searches for a user, optionally limited to business object metadata
 * ids, returned as one array.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public class GetSearchesMessage : Message
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid[] BusinessObjMetadataIds { get; set; }

        /// <summary>
        /// Flags read by RetrieveSearchesHandler; Leaf, the default, selects plain searches and the
        /// other flags select gadget queries.
        /// </summary>
        [DataMember]
        public SearchType SearchesType { get; set; } = SearchType.Leaf;
    }

    [DataContract]
    public class GetSearchesResponse : Response
    {
        [DataMember]
        public Search[] Searches { get; set; }
    }
}
