// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Helpers for the members of wall panels.</summary>
    public static partial class WallUtils
    {
        /// <summary>The marks to print on a wall member: its marks that are not ignored, along its length.</summary>
        public static IEnumerable<IOutputMark> CreateIOutputMarkList(this IOutputMemberRecord member, IOutputWallPanelRecord wallPanel)
        {
            return (member.PieceFeatures ?? Enumerable.Empty<IOutputPieceFeature>()).OfType<IOutputMark>().Where(mark => !mark.Ignore).OrderBy(mark => mark.LocationX);
        }
    }
}
