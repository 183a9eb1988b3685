/*
 * Maps a personnel record's name parts, alias, job title and suffix, and builds a display name
 * from them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    [Table("Common.Personnel")]
    public sealed class PersonnelModel
    {
        [Column("Alias")]
        public string Alias { get; private set; }

        [Column("FirstName")]
        public string FirstName { get; private set; }

        public string FullName
        {
            get
            {
                // The middle name is used only when not null or whitespace; null parts concatenate
                // as empty and Trim removes spaces left at either end. Example: first X, middle "
                // ", last Z gives "X Z"; first null, last Z gives " Z", trimmed to "Z". Alias and
                // Suffix never appear.
                string fullName = string.Empty;
                if (!String.IsNullOrWhiteSpace(this.MiddleName))
                {
                    fullName = this.FirstName + " " + this.MiddleName + " " + this.LastName;
                }
                else
                {
                    fullName = this.FirstName + " " + this.LastName;
                }

                return fullName.Trim();
            }
        }


        [Column("JobTitle")]
        public string JobTitle { get; private set; }

        [Column("MiddleName")]
        public string MiddleName { get; private set; }

        [Column("LastName")]
        public string LastName { get; private set; }

        [Column("PersonnelId")]
        [Key]
        public Guid Id { get; private set; }

        [Column("Suffix")]
        public string Suffix { get; private set; }

    }
}
