/*
 * Maps a phone number row with its display text and default flag, tied to its owner by
 * ReferenceId, for which no foreign key is declared.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("BusinessMgmt.PhoneNumbers")]
    public sealed class PhoneNumberModel
    {

        [Column("DisplayPhone")]
        public string DisplayPhone { get; private set; }

        [Column("PhoneNumbersId")]
        public Guid Id { get; private set; }

        [Column("IsDefault")]
        public bool IsDefault { get; private set; }

        [Column("ReferenceId")]
        public Guid ReferenceId { get; private set; }
    }
}
