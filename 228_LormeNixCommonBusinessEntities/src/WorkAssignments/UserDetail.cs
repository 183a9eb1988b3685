/*
 * UserDetail is a plain data holder for a user shown in work assignments: name parts, alias,
 * facility, job title and an active flag. FullName is derived, not supplied by callers. The
 * constructor and the FirstName and LastName setters recompute it, and it has no setter of its
 * own.
 */
using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.WorkAssignments
{
    public class UserDetail
    {
        private string _alias;
        private string _facilityName;
        private string _firstName;
        private string _fullName;
        private bool _isActive;
        private string _jobTitle;
        private string _lastName;
        private Guid _userId;

        public UserDetail()
        {
        }

        /// <summary>
        /// A user as the work assignments' data access reads it, without an alias.
        /// </summary>
        public UserDetail(Guid userId, string firstName, string lastName, string facility, string jobTitle, bool isActive)
            : this(userId, firstName, lastName, null, facility, jobTitle, isActive)
        {
        }

        /// <summary>
        /// All fields are assigned before SetFullName runs, because the full name is built from the
        /// first and last names already stored.
        /// </summary>
        public UserDetail(Guid userId, string firstName, string lastName, string alias, string facility, string jobTitle,
                          bool isActive)
        {
            _userId = userId;
            _firstName = firstName;
            _lastName = lastName;
            _alias = alias;
            _facilityName = facility;
            _jobTitle = jobTitle;
            _isActive = isActive;

            SetFullName();
        }

        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                SetFullName();
            }
        }

        public string LastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                SetFullName();
            }
        }

        /// <summary>
        /// Changing Alias does not affect FullName, which uses only the first and last names.
        /// </summary>
        public string Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }

        public string FullName
        {
            get { return _fullName; }
        }

        public string FacilityName
        {
            get { return _facilityName; }
            set { _facilityName = value; }
        }

        public string JobTitle
        {
            get { return _jobTitle; }
            set { _jobTitle = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        /// <summary>
        /// Joins the names with one space and does no trimming. "Ann" and "Lee" give "Ann Lee", and
        /// a null last name gives "Ann " because string concatenation treats null as empty.
        /// </summary>
        private void SetFullName()
        {
            _fullName = _firstName + " " + _lastName;
        }
    }
}
