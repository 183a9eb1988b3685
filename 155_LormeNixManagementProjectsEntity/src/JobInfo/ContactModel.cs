/*
 * Maps a contact linking a company profile to a personnel record, with an optional selection list
 * entry and a default email address and phone number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.Contacts")]
    public sealed class ContactModel
    {
        public CompanyProfileModel CompanyProfile { get; private set; }

        [Column("CompanyProfilesId")]
        [ForeignKey("CompanyProfile")]
        public Guid CompanyProfileId { get; private set; }

        [Column("ContactsId")]
        [Key]
        public Guid Id { get; private set; }

        [Column("IsActive")]
        public bool IsActive { get; private set; }

        public PersonnelModel Personnel { get; private set; }

        [Column("PersonnelId")]
        [ForeignKey("Personnel")]
        public Guid PersonnelId { get; private set; }

        [Column("SelectionListsId")]
        [ForeignKey("ApplicationSelectionList")]
        public Guid? SelectionListId { get; private set; }

        public ApplicationSelectionListModel ApplicationSelectionList { get; private set; }

        [NotMapped]
        public EmailAddressModel DefaultEmailAddress { get; internal set; }

        [NotMapped]        
        public PhoneNumberModel DefaultPhoneNumber { get; internal set; }
    }
}
