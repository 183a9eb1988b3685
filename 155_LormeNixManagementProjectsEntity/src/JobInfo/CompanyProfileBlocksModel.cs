/*
 * Maps a block of a company profile together with its detail rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.CompanyProfileBlocks")]
    public class CompanyProfileBlocksModel
    {
        [InverseProperty("CompanyProfileBlock")]
        internal ICollection<CompanyProfileBlockDetailsModel> BlockDetailModels { get; set; }


        [Column("CompanyProfileBlocksId")]
        [Key]
        public Guid Id { get; internal set; }

        [Column("CompanyProfilesId")]
        [ForeignKey("CompanyProfile")]
        public Guid CompanyProfilesId { get; internal set; }

        public CompanyProfileModel CompanyProfile { get; internal set; }


        [NotMapped]
        public CompanyProfileBlockDetailsModel BlockDetails => BlockDetailModels.First();

    }
}
