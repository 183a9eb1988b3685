using LormeNix.ProductionShared;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.WUP.Utilities
{
    /// <summary>
    /// Provide methods to be used ONLY in the WEINMANN driver.
    /// </summary>
    public static class WUPExtension
    {
        /// <summary>
        /// Is the member to be processed?
        /// </summary>
        /// <param name="memberRecord">Member type</param>
        /// <param name="memberTypesToFilter">types to be processed</param>
        public static bool IsMemberTypeNotIn(this IOutputMemberRecord memberRecord, System.Collections.Generic.IEnumerable<OutputMemberType> memberTypesToFilter)
            => !memberRecord.MemberIsOfType(memberTypesToFilter);
    }
}
