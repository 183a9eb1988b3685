/*
 * Holds a company profile for reporting. The constructor passes the id to IdData, wraps the
 * formatted note in a NoteData and stores the remaining values. Only Type can be changed after
 * construction.
 */
using System;

namespace LormeNix.Management.Reporting.Entities
{
	public class CompanyProfileData : IdData
	{
		#region "Fields"

		private bool _isActive;
		private string _name;
		private string _alternateName;
		private string _companyID;
		private string _type;
		private EmailPhoneAndPostalData _emailPhoneAndPostalData;
		private NoteData _note;
		private string _website;
		#endregion

		#region "Constructors"
		public CompanyProfileData(Guid id, bool isActive, string name, string alternateName, string companyID, string type, EmailPhoneAndPostalData emailPhoneAndPostalData, string formattedNote, string website)
			: base(id)
		{
			_isActive = isActive;
			_name = name;
			_alternateName = alternateName;
			_companyID = companyID;
			_type = type;
			_emailPhoneAndPostalData = emailPhoneAndPostalData;
			// Always wrapped, so Note holds a NoteData object even when formattedNote is null.
			_note = new NoteData(formattedNote);
			_website = website;

		}
		#endregion

		#region "Properties"

		public bool IsActive { get { return _isActive; } }

		public string Name { get { return _name; } }

		public string AlternateName { get { return _alternateName; } }

		public string CompanyID { get { return _companyID; } }

		/// <summary>
		/// The only member declared here with a setter, so Type can be overwritten after the
		/// profile is built.
		/// </summary>
		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}
		public EmailPhoneAndPostalData EmailPhoneAndPostalData { get { return _emailPhoneAndPostalData; } }
		public NoteData Note { get { return _note; } }

		public string Website { get { return _website; } }

		#endregion
	}
}
