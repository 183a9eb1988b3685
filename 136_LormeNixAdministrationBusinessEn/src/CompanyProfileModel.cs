/*
 * Carries a company profile's basic details: name, phone, email, service type, its identity, an
 * optional assigned contact and a set of company type ids. It is a plain class with no base type,
 * so none of its setters raise change notifications; each simply stores the value it receives.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Administration.BusinessEntities
{
    public class CompanyProfileModel
    {
        public CompanyProfileModel() { }
        /// <summary>
        /// Created once with the instance and never replaced, so CompanyTypeIds is never null;
        /// callers add or remove ids on this same list rather than assigning a new one.
        /// </summary>
        private readonly List<Guid> _companyTypeIds = new List<Guid>();
        private Guid _companyProfilesId;
        /// <summary>
        /// Nullable, so null is a valid stored value here, unlike the non-nullable profile id.
        /// </summary>
        private Guid? _assignedContactId;

        #region properties
        private string _name;
        private string _phoneNumber;
        private string _emailAddress;
        private string _serviceType;
        #region public properties
        public string ServiceType
        {
            get { return _serviceType; }
            set
            {
                _serviceType = value;
            }
        }
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
            }
        }
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                _phoneNumber = value;

            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }
        public Guid CompanyProfilesId
        {
            get { return _companyProfilesId; }
            set
            {
                _companyProfilesId = value;
            }
        }
        public Guid? AssignedContactId
        {
            get { return _assignedContactId; }
            set
            {
                _assignedContactId = value;

            }
        }
        public List<Guid> CompanyTypeIds
        {
            get { return _companyTypeIds; }

        }
        #endregion
        #endregion
    }
}
