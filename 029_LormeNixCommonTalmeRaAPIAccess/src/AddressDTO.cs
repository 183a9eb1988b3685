/*
 * Holds one postal address as plain settable properties, with both a country name and a numeric
 * country id, and exposes it through IAddressDTO.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class AddressDTO : IAddressDTO
    {
        public int AddressId { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string Country { get; set; }
        public int CountryId { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
    }
}
