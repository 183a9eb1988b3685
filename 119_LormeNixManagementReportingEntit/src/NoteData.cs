/*
 * Keeps a rich-text note together with a plain-text version derived from it once.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Reporting.Entities
{
	public class NoteData
	{
		#region Private Variable
		string _note;
		string _formattedNote;
		#endregion Private Variable

		#region Constructors
		public NoteData( string formattedNote )
		{
            _formattedNote = formattedNote;
            // The plain text is derived only here. Neither property has a setter, so Note cannot
            // drift from FormattedNote.
            _note = FlowDocumentXmlHandler.ParsePlainTextFromRichText(_formattedNote);
		}
		#endregion Constructors

		#region Public Properties
		public string Note
		{
			get { return _note; }
		}

		public string FormattedNote
		{
			get { return _formattedNote; }
		}

		#endregion Public Properties
	}
}
