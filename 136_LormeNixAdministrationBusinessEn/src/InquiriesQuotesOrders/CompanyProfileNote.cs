/*
 * Represents a note attached to a company profile, with a note type and a flag for adding it to
 * jobs; ParentId exposes the owning profile's id.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
	[Serializable]
	public sealed class CompanyProfileNote : BaseEntity, IParentId
	{
		public CompanyProfileNote()
		{
		}

		public CompanyProfileNote(Guid companyProfileId, string note, Guid noteTypeId, bool addNotesToJob)
		{
			_companyProfileId = companyProfileId;
			_note = note;
			_noteTypeId = noteTypeId;
			_addNoteToJob = addNotesToJob;
		}

		/// <summary>
		/// Reads noteType.Id before the body runs, so noteType must not be null; the loaded type
		/// and its id then match.
		/// </summary>
		public CompanyProfileNote(Guid companyProfileId, string note, ApplicationSelectionListItem noteType, bool addNotesToJob)
			: this(companyProfileId, note, noteType.Id, addNotesToJob)
		{
			_noteType = noteType;
		}

		public Guid ParentId
		{
			get { return _companyProfileId; }
		}

		/// <summary>
		/// Privately settable, so outside code changes the type only through NoteType, which keeps
		/// the two in step.
		/// </summary>
		public Guid NoteTypeId
		{
			get { return _noteTypeId; }
			private set { Set(ref _noteTypeId, value); }
		}

		public String Note
		{
			get { return _note; }
			set { Set(ref _note, value); }
		}

		public bool AddNoteToJob
		{
			get { return _addNoteToJob; }
			set { Set(ref _addNoteToJob, value); }
		}

		public ApplicationSelectionListItem NoteType
		{
			get { return _noteType; }
			set
			{
				// Assigning null here, when the current value is not null, clears NoteTypeId to
				// Guid.Empty.
				if (Set(ref _noteType, value))
					NoteTypeId = _noteType != null ? _noteType.Id : Guid.Empty;
			}
		}

		/// <summary>
		/// True only when the text is not null or whitespace and the flow document handler finds
		/// content in it; the short-circuit keeps the handler from seeing null or blank text.
		/// </summary>
		public bool IsNoteContentNotEmpty => !string.IsNullOrWhiteSpace(_note) && !FlowDocumentXmlHandler.IsContentEmpty(_note);

		private Guid _companyProfileId;
		private String _note;
		private Guid _noteTypeId;
		private bool _addNoteToJob;

		[Associate("_noteTypeId")]
		private ApplicationSelectionListItem _noteType;
	}


}
