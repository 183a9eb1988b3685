/*
 * Data contracts for running a gadget search: the query carries the search, any filters and the
 * user id, and the result returns the rows as a DataTable taken from the search result.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public sealed class GadgetDataQuery : Message
    {
        [DataMember]
        public Search Search { get; set; }
        [DataMember]
        public QueryFilterData[] QueryFilters { get; set; }
        [DataMember]
        public Guid UserId { get; set; }
    }

    [DataContract]
    public sealed class GadgetDataResult : Response
    {
        [DataMember]
        public DataTable GadgetsTable { get; set; }
    }
}
