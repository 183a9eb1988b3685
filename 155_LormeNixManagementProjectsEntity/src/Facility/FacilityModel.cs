/*
 * Maps one row of the BusinessMgmt.Facilities table to a single entity that several facility
 * interfaces read through: navigation folder settings, delivery cost settings, a production
 * registration link and per-area delivery costs. The delivery cost method is stored as one byte
 * column and exposed as a DeliveryCostMethod enum through an unmapped property, so both views
 * share the same storage. Area delivery costs load through an internal collection, and callers
 * outside the assembly see only a list built from it.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.Models.Facility
{
    [Table("BusinessMgmt.Facilities")]
    public class FacilityModel : IFacilityNavigationNode, IDeliveryFacility, IPermissionFacility, IFacilityPriceInformation
    {
        [Column("FacilitiesId")]
        [Key]
        public Guid Id { get; set; }

        [Column("GenerateFoldersById")]
        public bool GenerateFoldersById { get; set; }

        [Column("ProjectAttachmentFolder")]
        public string ProjectAttachmentFolder { get; set; }

        [Column("StructureAttachmentFolder")]
        public string StructureAttachmentFolder { get; set; }

        [Column("TransactionAttachmentFolder")]
        public string TransactionAttachmentFolder { get; set; }

        [Column("MinimumDistanceToSite")]
        public double? MinimumDistanceToSite { get; set; }

        [Column("DeliveryCostCalculationFormulaId")]
        public Guid? DeliveryCostCalculationFormulaId { get; set; }

        [Column("DeliveryCostMethodList")]
        public byte DeliveryCostCalculationMethodByte { get; set; }

        public long? ProductionRegistrations_Id { get; set; }

        [ForeignKey(nameof(ProductionRegistrations_Id))]
        public virtual ProductionRegistrationModel ProductionRegistration { get; set; }

        [NotMapped]
        public DeliveryCostMethod DeliveryCostCalculationMethods
        {
            // Casts the stored byte straight to the enum, so a byte with no matching member comes
            // back as that raw number instead of failing.
            get => (DeliveryCostMethod)DeliveryCostCalculationMethodByte;
            set => DeliveryCostCalculationMethodByte = (byte)value;
        }

        [NotMapped]
        public IEnumerable<IDeliveryCostToArea> DeliveryCostToAreas => DeliveryCostToAreasMapping.ToList();

        [InverseProperty(nameof(AreaDeliveryCostModel.Facility))]
        internal ICollection<AreaDeliveryCostModel> DeliveryCostToAreasMapping { get; } = new List<AreaDeliveryCostModel>();

        /// <summary>
        /// Has a private setter, so callers can only read it.
        /// </summary>
        [Column("ApplyDeliveryMarkup")]
        public bool ApplyDeliveryMarkup { get; private set; }

        [Column("UnassignedItemAlert")]
        public bool UnassignedItemAlert { get; set; }
    }
}
