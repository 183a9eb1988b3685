/*
 * Describes one project: names and numbers, type, priority and status, owning organization,
 * builder and optional dealer, and sales status. It also nests an address and builder, dealer and
 * delivery contacts.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class ProjectDTO : IProjectDTO
    {
        public string Name { get; set; }
        public string ProjectName { get; set; }
        public int ProjectId { get; set; }
        public string ProjectNumber { get; set; }
        public string ProjectType { get; set; }
        public string ProjectPriority { get; set; }
        public string ProjectStatus { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public string SpecifierPlanNumber { get; set; }
        public int OwningOrganizationId { get; set; }
        public int BuilderId { get; set; }
        /// <summary>
        /// Nullable, so a project without a dealer keeps null here rather than 0.
        /// </summary>
        public int? DealerId { get; set; }
        public string BuildingOption { get; set; }
        public string PlanName { get; set; }
        public string Specifier { get; set; }
        public int SalesStatusId { get; set; }
        public string SalesStatusDefinition { get; set; }
        public AddressDTO Address { get; set; }
        /// <summary>
        /// Each Dto property is a read-only interface view of the concrete object declared beside
        /// it and is null whenever that object is null.
        /// </summary>
        public IAddressDTO AddressDto { get => Address; }
        public BuilderContactDTO BuilderContact { get; set; }
        public IBuilderContactDTO BuilderContactDto { get => BuilderContact; }
        public DealerContactDTO DealerContact { get; set; }
        public IDealerContactDTO DealerContactDto { get => DealerContact; }
        public DeliveryContactDTO DeliveryContact { get; set; }
        public IDeliveryContactDTO DeliveryContactDto { get => DeliveryContact; }
    }
}
