using System;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A transaction's site and address found by the address search of the job creation (part
    /// 182): the grid shows the transaction and the address, and the entity (its id, database id
    /// and type) is the record opened when the user picks it.
    /// </summary>
    public class SiteAndAddressModel
    {
        public Guid EntityId { get; set; }

        public long EntityDatabaseId { get; set; }

        public Type TypeOfEntity { get; set; }

        public string TransactionReference { get; set; }

        public string TransactionName { get; set; }

        public string SiteName { get; set; }

        public string Street1 { get; set; }

        public string Street2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string PostalCode { get; set; }
    }
}
