using System.ComponentModel;
using LormeNix.Foundation.Core;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// Describes the level that a settings class pertains to.
    /// </summary>
    public enum ReportingSettingsOwnerType : int
    {
        /// <summary>
        /// Settings is associated to a specific operating company.
        /// </summary>
        OperatingCompany = 3,

        /// <summary>
        /// Settings is associated to a facility.
        /// </summary>
        Facility = 1,

        /// <summary>
        /// Settings is associated to a user.
        /// </summary>
        User = 2,

        /// <summary>
        /// Settings is associated to the software vendor.
        /// </summary>
        LormeNix = 0,

        /// <summary>
        /// Settings is associated to a report block placed in a composed report: the most
        /// specific level.
        /// </summary>
        Block = 4,

        /// <summary>
        /// Settings held by an output scheme for its reports (the report helper's scheme settings,
        /// part 057); having no inheritance priority it ranks above every owner level.
        /// </summary>
        Scheme = 5
    }
}
