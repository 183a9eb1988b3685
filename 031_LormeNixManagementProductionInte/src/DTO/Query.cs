/*
 * Pairs a request that runs one query, chosen by its id, with the reply that carries the metadata
 * API's data results for that query.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System;
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.MessengerService.DataTransferObjects;

    public sealed class ExecuteQuery : Message {
        [DataMember]
        public Guid QueryId { get; set; }
    }

    public sealed class QueryResult : Response {
        [DataMember]
        public SearchDataResults Results { get; set; }
    }
}
