namespace LormeNix.Common.BusinessEntities.ContactInformation
{
    public enum PostalAddressType
    {
        /// <summary>
        /// Implicit values from 0; append new types at the end.
        /// </summary>
        Project,
        JobSiteInfo,
        Business,
        Facility,
        Contact,
        Employee,
        CompanyProfile,
        PurchaseOrder,
        SalesOrder,
        // The billing and shipping addresses that the postal address business controller (part 137) reads.
        Billing,
        Shipping
    }
}
