/*
 * Read-only holder of a joint label option and a list of per-facility settings, both fixed by the
 * constructor.
 */
using System;
using System.Collections.Generic;
using LormeNix.Defaults;
using LormeNix.Persistence.Utilities;

namespace LormeNix.JobManSettings
{
    [Serializable]
    public class UserEngineeringSettings:IUserEngineeringSettings
    {
        #region private variables
        private JointLabelOptions _jointLabelOption;
        private List<UserFacilitySetting> _facilitySettings;
        #endregion private variables


        #region ------ constructors & destructor ---------
        public UserEngineeringSettings(JointLabelOptions jointLabelOption, List<UserFacilitySetting> facilitySettings)
        {
            _jointLabelOption = jointLabelOption;
            // Stores the caller's list reference as given, with no copy and no null check. Later
            // changes to that list, made through FacilitySettings or by the caller, show up here.
            _facilitySettings = facilitySettings;
        }
        #endregion end constructors

        #region IUserEngineeringSettings Implementation

        public JointLabelOptions JointLabelOption
        {
            get { return _jointLabelOption; }
        }

        public List<UserFacilitySetting> FacilitySettings 
        {
            get { return _facilitySettings; }
        }
        #endregion IUserEngineeringSettings Implementation
    }
}
