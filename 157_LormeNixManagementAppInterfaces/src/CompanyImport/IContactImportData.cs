/*
 * Describes one contact of an imported company; it is created by CreateContactImportDataObject and
 * attached with ICompanyImportData.AddContact.
 */
namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    public interface IContactImportData
    {
        /// <summary>
        /// ContactID and FirstName have no setter on the interface. They are fixed by the arguments
        /// to CreateContactImportDataObject.
        /// </summary>
        string ContactID { get; }
        string Title { get; set; }
        string FirstName { get; }
        string MiddleName { get; set; }
        string LastName { get; set; }
        string Suffix { get; set; }
        string JobTitle { get; set; }
        IPhoneNumberImportData PhoneNumber { get; set; }
        IPhoneNumberImportData FaxNumber { get; set; }
        bool IsActive { get; set; }
        /// <summary>
        /// The error type Validation_CompanyTooManyMainContacts covers the IsMainContact flags of
        /// one company's contacts.
        /// </summary>
        bool IsMainContact { get; set; }
        string Notes { get; set; }
        bool AddNotesToJob { get; set; }
        IAddressImportData BusinessAddress { get; set; }
        string BusinessEmailAddress { get; set; }
        IPhoneNumberImportData OtherPhoneNumber { get; set; }
    }
}
