/*
 * Holds a person's name parts, job title, identifier and active flag for reports. It builds
 * display names from the first name, last name and suffix on each read.
 */
namespace LormeNix.Management.Reporting.Entities
{
	public class PersonnelData
	{
		#region Private Variables
		bool _isActive;
		/// <summary>
		/// Alias, first name, last name and user id start as empty strings, so the parameterless
		/// constructor leaves them non-null. Title, middle name, suffix and job title stay null.
		/// </summary>
		string _alias = string.Empty;
		string _title;
		string _firstName = string.Empty;
		string _middleName;
		string _lastName = string.Empty;
		string _suffix;
		string _jobTitle;
		string _fullName = string.Empty;
		string _userIDNumber = string.Empty;
		#endregion Private Variables

		#region Constructors
		/// <summary>
		/// Overwrites every default with the given arguments, nulls included.
		/// </summary>
		public PersonnelData(bool isActive, string alias, string suffix, string title, string firstName, string middleName, string lastName, string jobTitle, string userIDNumber)
		{
			_isActive = isActive;
			_alias = alias;
			_suffix = suffix;
			_title = title;
			_firstName = firstName;
			_middleName = middleName;
			_lastName = lastName;
			_jobTitle = jobTitle;
			_userIDNumber = userIDNumber;
		}

		public PersonnelData()
		{ 
		}

		#endregion Constructors

		#region Public Properties
		public bool IsActive
		{
			get { return _isActive; }
		}

		public string Alias
		{
			get { return _alias; }
			set { _alias = value; }
		}

		public string Title
		{
			get { return _title; }
		}

		public string FirstName
		{
			get { return _firstName; }
			set{ _firstName = value;}
		}

		public string MiddleName
		{
			get { return _middleName; }
		}

		public string LastName
		{
			get { return _lastName; }
			set { _lastName = value; }
		}

		public string Suffix
		{
			get { return _suffix; }
			set {_suffix = value;}
		}

		public string JobTitle
		{
			get { return _jobTitle; }
		}

		public string UserIDNumber
		{
			get { return _userIDNumber; }
			set { _userIDNumber = value; }
		}

		/// <summary>
		/// Built on each read from the first and last names joined by one space. A first name "A"
		/// with an empty last name gives "A " with a trailing space.
		/// </summary>
		public string FullName
		{
			get { return string.Format("{0} {1}", _firstName, _lastName); }
		}

		public string FullNameWithSuffix
		{
			// string.Format renders a null suffix as empty, so first "A" and last "B" give "A B "
			// with a trailing space.
			get { return string.Format("{0} {1} {2}", _firstName, _lastName, _suffix); }
		}
		#endregion Public Properties
	}
}
