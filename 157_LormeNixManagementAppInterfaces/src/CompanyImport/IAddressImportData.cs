/*
 * Describes the address fields of an imported company or contact, each one a settable string.
 */
namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    public interface IAddressImportData
    {
        string Street1 { get; set; }
        string Street2 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostalCode { get; set; }
    }
}
