/*
 * Describes one builder with its ids, customer number, status and a nested concrete AddressDTO.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class BuilderDTO : IBuilderDTO
    {

        public int BuilderId { get; set; }
        public string CustomerNumber { get; set; }
        public string Name { get; set; }
        public string BuilderStatus { get; set; }
        public string ProjectsPerYear { get; set; }
        public int OwningOrganizationId { get; set; }
        public long PhoneNumber { get; set; }
        public int DealerId { get; set; }
        public AddressDTO Address { get; set; }
        /// <summary>
        /// Read-only interface view of Address; it returns null whenever Address is null.
        /// </summary>
        public IAddressDTO AddressDto { get => Address; }
    }
}
