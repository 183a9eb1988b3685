/*
 * Maps one row of Common.ProductionRegistrations, holding a description and a queue string;
 * FacilityModel links to it through its nullable ProductionRegistrations_Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Facility
{
    [Table("ProductionRegistrations", Schema = "Common")]
    public class ProductionRegistrationModel
    {
        [Key]
        public long ProductionRegistrations_Id { get; set; }

        public string Description { get; set; }

        public string Queue { get; set; }
    }
}
