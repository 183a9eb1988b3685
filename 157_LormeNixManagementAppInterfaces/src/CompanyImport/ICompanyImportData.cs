/*
 * Describes one company that is handed to ImportCompanies, together with its addresses, phone
 * numbers, rate groups, credit settings and contacts.
 */
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    public interface ICompanyImportData
    {
        /// <summary>
        /// CompanyID and CompanyName have no setter on the interface. They are fixed by the
        /// arguments to CreateCompanyImportDataObject.
        /// </summary>
        string CompanyID { get; }
        string CompanyName { get; }
        string CompanyAlternateName { get; set; }
        bool IsActive { get; set; }
        bool UseCompanyAlternateName { get; set; }
        IAddressImportData BusinessAddress { get; set; }
        IAddressImportData BillingAddress { get; set; }
        string PaymentTerms { get; set; }
        string AccountingSystemID { get; set; }
        IPhoneNumberImportData BusinessPhoneNumber { get; set; }
        IPhoneNumberImportData BusinessFaxNumber { get; set; }
        string MarkupRateGroupName { get; set; }
        string DiscountRateGroupName { get; set; }
        string TaxRateGroupName { get; set; }
        string TaxID { get; set; }
        /// <summary>
        /// The error type Validation_CompanyIsTaxExemptWithNoTaxID ties IsTaxExempt to TaxID.
        /// </summary>
        bool IsTaxExempt { get; set; }
        bool TaxOnDelivery { get; set; }
        CompanyImportCompanyCreditStatus CreditStatus { get; set; }
        decimal CreditLimit { get; set; }
        string BusinessEmailAddress { get; set; }
        string BusinessWebsiteAddress { get; set; }
        string Notes { get; set; }
        bool AddNotesToJob { get; set; }

        /// <summary>
        /// Contacts exposes only a getter, so AddContact is the only way this interface lets a
        /// caller add contacts.
        /// </summary>
        void AddContact(IContactImportData contact);
        IEnumerable<IContactImportData> Contacts { get; }
    }
}
