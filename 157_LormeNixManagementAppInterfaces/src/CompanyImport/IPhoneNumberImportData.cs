/*
 * Holds a phone number in three settable string parts.
 */
namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    public interface IPhoneNumberImportData
    {
        string AreaCode { get; set; }
        string PhoneNumber { get; set; }
        string Extension { get; set; }
    }
}
