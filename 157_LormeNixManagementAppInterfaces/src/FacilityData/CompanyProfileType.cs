/*
 * Names the two kinds of company profile; because numbering starts at 1, the default value 0 has
 * no name.
 */
namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    public enum CompanyProfileType
    {
        Customer = 1,
        Supplier = 2
    }
}
