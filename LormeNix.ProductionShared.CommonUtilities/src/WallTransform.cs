// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part holds; written from the callers in the CDT writer (part 176).
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>
    /// Moves a copy of a wall panel: each member's outline and elevation side view by X and Y,
    /// its other side views by X and Z (their Y is the member's depth in the wall).
    /// </summary>
    public partial class WallTransform
    {
        private readonly IOutputWallPanelRecord _panelRecord;
        private double _x;
        private double _y;
        private double _z;

        public WallTransform(IOutputWallPanelRecord panelRecord)
        {
            _panelRecord = panelRecord;
        }

        public void Translate(float x, float y, float z)
        {
            _x += x;
            _y += y;
            _z += z;
        }

        /// <summary>The moved copy; the panel given is left as it was.</summary>
        public IOutputWallPanelRecord Transform()
        {
            var copy = (IOutputWallPanelRecord)_panelRecord.Clone();
            foreach (var member in copy.GetAssemblyAllMemberList())
            {
                member.Points = Move(member.Points, _x, _y);
                int index = 0;
                foreach (var sideView in member.SideViews ?? Enumerable.Empty<ISideView>())
                {
                    sideView.PointList = Move(sideView.PointList, _x, index++ == 0 ? _y : _z);
                }
            }

            return copy;
        }

        private static List<Point2> Move(IEnumerable<Point2> points, double x, double y)
        {
            return (points ?? Enumerable.Empty<Point2>()).Select(p => new Point2(p.X + x, p.Y + y)).ToList();
        }
    }
}
