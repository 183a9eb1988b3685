/*
 * Describes one organization location; its parent can be another LocationDTO, so locations form a
 * chain up the hierarchy.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class LocationDTO : ILocationDTO
    {
        public int OrganizationId { get; set; }
        public bool OrganizationUpgraded { get; set; }
        public string OrganizationType { get; set; }
        public string Name { get; set; }
        public LocationDTO ParentOrganization { get; set; }
        /// <summary>
        /// The interface views of ParentOrganization and Address are null whenever the underlying
        /// object is null.
        /// </summary>
        public ILocationDTO ParentOrganizationDto { get => ParentOrganization; }
        public AddressDTO Address { get; set; }
        public IAddressDTO AddressDto { get => Address; }
        public string PhoneNumber { get; set; }
        public string StoreNumber { get; set; }
    }
}
