/*
 * Represents an employee as a Person with follow-up flags, a default flag, the facility it belongs
 * to and a collection of EmployeeSkill items. Skills live in one EntityCollection that both
 * constructors create, exposed publicly only as a read-only wrapper, internally as the mutable
 * collection, and through IEmployeeCollection as a plain sequence. Facility and FacilityId share
 * state: assigning the facility also overwrites the id. Clone extends the base copy by giving the
 * new employee its own skill list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Foundation.Utilities;

using LormeNix.Infrastructure.Entity;
namespace LormeNix.Administration.BusinessEntities.UserManagement
{
    /// <summary>
    /// Employee
    /// </summary>
    [Serializable]
    public class Employee : Person, IShallowLoadable, IEmployeeCollection, IPersonCollection
    {
        #region Constants
        public const string AliasPropertyName = "Alias";
        #endregion




        #region Fields
        private bool _hasFollowUpEmailindicator;
        private bool _hasFollowUpMessageIndicator;
        private bool _isDefault;
        private Guid _facilityId;
        /// <summary>
        /// Names _facilityId as the id field paired with this facility reference.
        /// </summary>
        [Associate("_facilityId")]
        private BusinessOrganizationConfiguration.Facility _facility;
        private EntityCollection<EmployeeSkill> _employeeSkills;
        /// <summary>
        /// Plain flag for IShallowLoadable; its property stores it without a change notification.
        /// </summary>
        private bool _shallowLoaded;
        #endregion

        #region Public Properties
        public ReadOnlyObservableCollection<EmployeeSkill> EmployeeSkills
        {
            get
            {
                // A new wrapper is made on each read; it reflects later changes to the underlying
                // collection but gives callers no way to add or remove skills.
                return new ReadOnlyObservableCollection<EmployeeSkill>(_employeeSkills);
            }
        }

        public bool HasFollowUpEmail
        {
            get { return _hasFollowUpEmailindicator; }
            set { Set(ref _hasFollowUpEmailindicator, value); }
        }
        public bool HasFollowUpMessage
        {
            get { return _hasFollowUpMessageIndicator; }
            set
            {
                Set(ref _hasFollowUpMessageIndicator, value);
            }
        }
        public bool IsDefault
        {
            get { return _isDefault; }
            set { Set(ref _isDefault, value); }
        }
        public Guid FacilityId
        {
            get { return _facilityId; }
            set
            {
                Set(ref _facilityId, value);
            }
        }
        [Parent]
        public BusinessOrganizationConfiguration.Facility Facility
        {
            get { return _facility; }
            set
            {
                // The id is copied only when Set returns true, and it is written to the field
                // rather than through FacilityId, so no FacilityId notification comes from this
                // path. Setting FacilityId alone leaves _facility pointing at the old facility.
                if (Set(ref _facility, value))
                {
                    _facilityId = _facility.Id;
                }
            }
        }
        public bool ShallowLoaded
        {
            get
            {
                return this._shallowLoaded;
            }
            set
            {
                this._shallowLoaded = value;
            }
        }
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNix.Administration.BusinessEntities.UserManagement.Employee"/> class.
        /// </summary>
        public Employee()
        {
            // New employees default to follow-up messages on and follow-up emails off.
            _hasFollowUpMessageIndicator = true;
            // Both constructors create the collection, so EmployeeSkills never wraps null, which
            // the ReadOnlyObservableCollection constructor would reject.
            _employeeSkills = new EntityCollection<EmployeeSkill>();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="firstName"></param>
        /// <param name="middleName"></param>
        /// <param name="lastName"></param>
        /// <param name="isActive"></param>
        /// <param name="suffix"></param>
        /// <param name="alias"></param>
        /// <param name="jobTitle"></param>
        /// <param name="note"></param>
        /// <param name="hasFollowUpEmail"></param>
        /// <param name="hasFollowUpMessage"></param>
        /// <param name="titleId"></param>
        /// <param name="facilityId"></param>
        /// <param name="personnelId"></param>
        /// <param name="signatureId"></param>
        /// <param name="userIDNumber"></param>
        /// <param name="timeStamp"></param>
        /// <param name="isDefault"></param>
        public Employee(
            Guid id,
            string firstName,
            string middleName,
            string lastName,
            bool isActive,
            string suffix,
            string alias,
            string jobTitle,
            string note,
            bool hasFollowUpEmail,
            bool hasFollowUpMessage,
            Guid? titleId,
            Guid facilityId,
            Guid personnelId,
            Guid? signatureId,
            string userIDNumber,
            System.Data.SqlTypes.SqlBinary timeStamp,
            bool isDefault)
            : base(id, firstName, middleName, lastName, isActive, suffix, alias, jobTitle, note, titleId, personnelId, signatureId, userIDNumber)
        {
            _hasFollowUpEmailindicator = hasFollowUpEmail;
            _hasFollowUpMessageIndicator = hasFollowUpMessage;
            _isDefault = isDefault;
            _facilityId = facilityId;
            TimeStamp = timeStamp;
            _employeeSkills = new EntityCollection<EmployeeSkill>();
        }
        /// <summary>
        /// Returns the live mutable collection so code in this assembly can change skills in place.
        /// </summary>
        internal EntityCollection<EmployeeSkill> GetEmployeeSkills()
        {
            return _employeeSkills;
        }
        /// <summary>
        /// Explicit implementation: reachable only through an IEmployeeCollection reference, and
        /// hands out the same collection typed as a sequence.
        /// </summary>
        IEnumerable<EmployeeSkill> IEmployeeCollection.GetEmployeeSkills()
        {
            return _employeeSkills;
        }
        public override object Clone()
        {
            var personCloned = base.Clone() as Employee;

            // Replaces whatever skill collection the base copy carried with the one built by
            // CloningHelper.DeepCloneList from this employee's skills.
            personCloned._employeeSkills = CloningHelper.DeepCloneList(_employeeSkills);

            return personCloned;
        }
    }
}
