/*
 * Holds the organization resolved once at construction by Facilities.GetOrganizationByID. An
 * unknown id resolves to the root, so FacilityID can differ from the id passed in.
 */
using System;
using LormeNix.Common;

namespace Daldaren.SuiteHelpers
{
    [Serializable]
    public class FacilityAccessor : LormeNix.Utilities.IFacilityAccessor
    {
        IOrganization _org;

        public FacilityAccessor(Guid facID)
        {
            _org = Facilities.GetOrganizationByID(facID);
        }

        #region IFacilityAccess Members

        public Guid FacilityID
        {
            get { return _org.Id; }
        }

        public string FacilityName
        {
            get { return _org.Name; }
        }

        public IOrganization Organization
        {
            get { return _org; }
        }

        #endregion
    }
}
