namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// The site address that the job creator gives a job site: its name, lot and postal address.
    /// </summary>
    public class JobCreatorSiteAddress
    {
        public string SiteName { get; set; }

        public string LotNumber { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string PostalCode { get; set; }
    }
}
