/*
 * Data contracts for paged searches and model file downloads. SearchMessage names the search,
 * text, filters, optional owner and page; SearchResponse returns the rows with the unpaged count;
 * ModelFileResponse carries the file bytes and name.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public class SearchMessage : Message
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid SearchId { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public QueryFilterData[] QueryFilters { get; set; }

        [DataMember]
        public long? OwnerDbId { get; set; }

        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Page size, used together with Index; SearchHandler rejects values below 1.
        /// </summary>
        [DataMember]
        public int MaxResults { get; set; } = 15;
    }

    [DataContract]
    public class ModelFileResponse : Response
    {
        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }

    [DataContract]
    public class SearchResponse : Response
    {
        [DataMember]
        public SearchDataResults Results { get; set; }

        /// <summary>
        /// Row count before paging, so clients can work out the number of pages.
        /// </summary>
        [DataMember]
        public int ActualTotalResults { get; set; }
    }
}
