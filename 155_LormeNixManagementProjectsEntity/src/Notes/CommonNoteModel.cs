/*
 * Maps rows of the Common.Notes table to note entities; writes to Note go through the inherited
 * Set helper, while the date and key are plain auto-properties.
 */
using LormeNix.Foundation.Utilities;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Notes
{
    [Table("Common.Notes")]
    public sealed class CommonNoteModel : ObservableObject
    {
        private string _note;

        [Column("CreatedDate")]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// The Id property is stored in the NotesId column and is the table key.
        /// </summary>
        [Column("NotesId")]
        [Key]
        public Guid Id { get; set; }

        [Column("Note")]
        public string Note
        {
            get => _note;
            set => Set(ref _note, value);
        }
    }
}
