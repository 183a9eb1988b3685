/*
 * Data contracts for asking which gadget searches a user can use: the query carries the user id,
 * and the result returns the matching searches as an array.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public sealed class AvailableUserGadgetsResult : Response
    {
        [DataMember]
        public Search[] Searches { get; set; }
    }

    [DataContract]
    public sealed class AvailableUserGadgetsQuery : Message
    {
        [DataMember]
        public Guid UserId { get; set; }
    }
}
