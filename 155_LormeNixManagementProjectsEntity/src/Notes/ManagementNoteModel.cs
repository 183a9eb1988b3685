/*
 * Maps one note row in BusinessMgmt.ProjectNotes, keyed by the owner database id, the owner type
 * byte and the note type id together, so an owner holds at most one note of each type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;

namespace LormeNix.Management.Projects.EntityFramework.Models.Notes
{
	[Table("BusinessMgmt.ProjectNotes")]
	public sealed class ManagementNoteModel : ObservableObject
	{
		private string? _note;

		[Column("Owner_Id", Order = 0)]
		[Key]
		public long OwnerDatabaseId { get; set; }

		[Column("OwnerId")]
		public Guid OwnerId { get; set; }

		/// <summary>
		/// This is a plain cast of the stored byte, so a byte with no matching enum member gives an
		/// unnamed value rather than an error.
		/// </summary>
		[NotMapped]
		public CommonBusinessObjectType OwnerType => (CommonBusinessObjectType)OwnerTypeByte;

		[Column("OwnerType", Order = 1)]
		[Key]
		public byte OwnerTypeByte { get; set; }

		[Column("Note")]
		public string? Note
		{
			get => _note; 
			set
			{
				Set(ref _note, value);
			} 
		}

		public ApplicationSelectionListModel? NoteType { get; set; }

		[Column("NoteTypeId", Order = 2)]
		[ForeignKey(nameof(NoteType))]
		[Key]
		public Guid NoteTypeId { get; set; }
	}
}
