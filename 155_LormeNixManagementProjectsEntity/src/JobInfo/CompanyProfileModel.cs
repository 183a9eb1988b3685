/*
 * Maps a company profile with its display names, active flag, contacts and blocks; the profile's
 * block is its first block row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.CompanyProfiles")]
    public sealed class CompanyProfileModel
    {
        [InverseProperty("CompanyProfile")]
        internal ICollection<CompanyProfileBlocksModel> CompanyProfileBlocks { get; } = new List<CompanyProfileBlocksModel>();


        [Column("AlternateName")]
        public string AlternateName { get; private set; }

        [Column("CompanyName")]
        public string CompanyName { get; private set; }

        [InverseProperty("CompanyProfile")]
        public ICollection<ContactModel> Contacts { get; private set; }

        [Column("CompanyProfilesId")]
        [Key]
        public Guid Id { get; private set; }

        [Column("IsActive")]
        public bool IsActive { get; private set; }

        /// <summary>
        /// A flag stored beside AlternateName; choosing which name to show is left to callers.
        /// </summary>
        [Column("UseAlternativeName")]
        public bool UseAlternativeName { get; private set; }

        [NotMapped]
        public CompanyProfileBlocksModel CompanyProfileBlock => CompanyProfileBlocks.First();

    }
}
