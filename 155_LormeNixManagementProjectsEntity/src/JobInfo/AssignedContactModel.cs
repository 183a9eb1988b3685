/*
 * Maps a contact assigned to an owner record in a given role, marked primary or not.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.AssignedContacts")]
    public sealed class AssignedContactModel
    {
        public ContactModel Contact { get; private set; }

        [Column("ContactsId")]
        [ForeignKey("Contact")]
        public Guid ContactId { get; private set; }

        [Column("AssignedContacts_Id")]
        [Key]
        public long DatabaseId{ get; private set; }

        [Column("IsDefault")]
        public bool IsPrimary { get; private set; }

        /// <summary>
        /// No ForeignKey is declared here; the owner is identified by this id together with
        /// OwnerTypeByte.
        /// </summary>
        [Column("Owner_Id")]
        public long OwnerDatabaseId { get; private set; }

        [NotMapped]
        public OwnerType OwnerType => (OwnerType) OwnerTypeByte;

        [Column("OwnerType")]
        public byte OwnerTypeByte { get; private set; }

        [Column("Description")]
        public string Role { get; private set; }
    }
}
