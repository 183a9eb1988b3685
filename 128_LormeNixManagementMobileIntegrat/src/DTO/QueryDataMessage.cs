/*
 * Data contracts for fetching the query data of one search by its id; the result carries that
 * QueryData, or an empty one on failure.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public sealed class QueryDataQuery : Message
    {
        [DataMember]
        public Guid SearchId { get; set; }
    }

    [DataContract]
    public sealed class QueryDataResult : Response
    {
        [DataMember]
        public QueryData QueryData { get; set; }
    }
}
