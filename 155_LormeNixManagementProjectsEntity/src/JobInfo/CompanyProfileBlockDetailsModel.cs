/*
 * Maps the detail row of a company profile block, holding whether tax applies to delivery.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.CompanyProfileBlockDetails")]
    public class CompanyProfileBlockDetailsModel
    {
        [Column("CompanyProfileBlockDetailsId")]
        [Key]
        public Guid Id { get; internal set; }

        [Column("CompanyProfileBlocksId")]
        [ForeignKey("CompanyProfileBlock")]
        public Guid CompanyProfileBlockId { get; internal set; }

        [Column("TaxOnFreight")]
        public bool HasTaxOnDelivery { get; internal set; }

        /// <summary>
        /// Links back through CompanyProfileBlockId; CompanyProfileBlocksModel exposes the first of
        /// these rows as BlockDetails.
        /// </summary>
        public CompanyProfileBlocksModel CompanyProfileBlock { get; set; }
    }
}
