/*
 * Holds a floor drawing's start point and the metric, French and US flags taken from the report
 * information. Disclosure drawing comes from DisclosureDrawer, whose gfx must still be set by the
 * caller.
 */
using LanvaNor.Models;
using AlveRen;
using System.Drawing;

namespace LanvaNor.DrawUtils
{
    public class FloorDrawer: DisclosureDrawer
    {
        public Point startLocation { get; set; }

        private bool isUS;

        public FloorDrawer(FloorPayload pWall, Point pStartLocation, ReportGeneralInformation info)
        {
            startLocation = pStartLocation;
            isMetric = info.IsMetric;
            isFrench = info.IsFrench;
            isUS = info.IsUS;
        }
    }
}
