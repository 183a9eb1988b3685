/*
 * Maps an email address row with a default flag, tied to its owner through a shared ReferenceId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.EmailAddresses")]
    public sealed class EmailAddressModel
    {
        /// <summary>
        /// All three navigations name ReferenceId as their foreign key, so one Guid column points
        /// at a company profile, a contact or an employee.
        /// </summary>
        [ForeignKey("ReferenceId")]
        public CompanyProfileModel CompanyProfile { get; private set; }

        [ForeignKey("ReferenceId")]
        public ContactModel Contact { get; private set; }

        [ForeignKey("ReferenceId")]
        public EmployeeModel Employee { get; private set; }

        [Column("EmailAddress")]
        public string EmailAddress { get; private set; }

        [Column("EmailAddressesId")]
        public Guid Id { get; private set; }

        [Column("IsDefault")]
        public bool IsDefault { get; private set; }

        [Column("ReferenceId")]
        public Guid ReferenceId { get; private set; }
    }
}
