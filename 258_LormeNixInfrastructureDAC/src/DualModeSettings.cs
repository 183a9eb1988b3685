using LormeNix.Infrastructure.Common;
using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// Facility dual mode settings.
    /// <para>Prevents applications that are not dual mode aware or ready from running against the secondary database.</para>
    /// </summary>
    public class DualModeSettings
    {
        #region Properties

        /// <summary>
        /// Facility the application set belongs to.
        /// </summary>
        public Guid FacilityId { get => _facilityId; }
        /// <summary>Applications allowed to run against the secondary database.</summary>
        public HashSet<DualModeApplication> ApplicationsRunningAgainstSecondary => _secondaryApplications;
        #endregion /* Properties */

        /// <summary>
        /// Stores information about whether any applications are allowed to run against the secondary database
        /// in a dual mode configuration.
        /// <para>Defaults to no applications can run against the secondary database.</para>
        /// </summary>
        public DualModeSettings(Guid facilityId, IEnumerable<DualModeApplication> applications)
        {
            _facilityId = facilityId;
            // Copied into a set, so duplicates collapse; a null sequence throws here.
            _secondaryApplications = new HashSet<DualModeApplication>(applications);
        }

        /// <summary>Facility id.</summary>
        private Guid _facilityId;
        /// <summary>Applications allowed to run against the secondary database.</summary>
        private HashSet<DualModeApplication> _secondaryApplications;
    }
}
