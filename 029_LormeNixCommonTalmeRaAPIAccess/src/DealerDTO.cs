/*
 * Describes one dealer organization with a nested AddressDTO that AddressDto exposes as
 * IAddressDTO, or null when Address is null.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class DealerDTO : IDealerDTO
    {
        public int OrganizationId { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public AddressDTO Address { get; set; }
        public IAddressDTO AddressDto { get => Address; }
    }
}
