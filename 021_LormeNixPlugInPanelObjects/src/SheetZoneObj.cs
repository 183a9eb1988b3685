/*
 * Holds one sheathing zone's settings together with its primary and secondary sheets.
 * SetBoundingCoordinates recomputes the zone's Coord values from those sheets, so it must be
 * called again after sheets are added, moved or removed, or the box goes stale. GetPrimarySheets
 * returns the primary sheets that are not null, and PanelObj.GetAllPrimarySheathing gathers these
 * across all of a panel's zones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.PlugIn.PanelObjects
{
    [Serializable]
    public class SheetZoneObj
    {
        public string SheetZoneID { get; set; }

        public string SheetZoneName { get; set; }

        public int FamilyMember { get; set; }
        public int OCMFamilyMember { get; set; }
        public string FamilyMemberName { get; set; }

        /// <summary>
        /// Sum of the components' board feet
        /// </summary>
        public float BoardFeet { get; set; }

        public float CoordXStart { get; set; }
        public float CoordYStart { get; set; }
        public float CoordZStart { get; set; }
        public float CoordXStop { get; set; }
        public float CoordYStop { get; set; }
        public float CoordZStop { get; set; }
        public float InteriorNailSpacing { get; set; }
        public float MinSheetDimension { get; set; }
        public float NailingEndGap { get; set; }
        public float PerimeterNailSpacing { get; set; }
        public float PrimarySheetThickness { get; set; }
        public float SecondarySheetThickness { get; set; }
        public float SheetZoneThickness { get; set; }
        public float LeftEdgeHoldBack { get; set; }
        public float RightEdgeHoldBack { get; set; }
        public float TopEdgeHoldBack { get; set; }
        public float BotEdgeHoldBack { get; set; }
        /// <summary>
        /// List of primary sheets of the sheathing zone
        /// </summary>
        public List<BoardObj> PrimarySheets { get; set; }

        /// <summary>
        /// List of secondary sheets of the sheathing zone
        /// </summary>
        public List<BoardObj> SecondarySheets { get; set; }

        public bool CourtesyCutOnOpenings { get; set; }
        public CourtesyCut CourtesyCutsettings { get; set; }
        public string FastenerMaterialName { get; set; }

        public SheetZoneObj()
        {
            PrimarySheets = new List<BoardObj>();
            SecondarySheets = new List<BoardObj>();
            // The settings object exists from the start, so a new zone's courtesy-cut members can
            // be read without a null check.
            CourtesyCutsettings = new CourtesyCut();

        }

        /// <summary>
        /// Takes the smallest Start and the largest Stop on each axis over both sheet lists, which
        /// assumes no sheet's Start is above its Stop. Both lists and every sheet in them must be
        /// non-null. For sheets spanning X 0 to 48 and X 48 to 96, CoordXStart becomes 0 and
        /// CoordXStop becomes 96.
        /// </summary>
        public void SetBoundingCoordinates()
        {
            // Starts are seeded from MaxValue and stops from MinValue, so the first sheet sets
            // every bound. With no sheets in either list, the zone is left with each Start at
            // Single.MaxValue and each Stop at Single.MinValue.
            float x1 = Single.MaxValue;
            float y1 = Single.MaxValue;
            float z1 = Single.MaxValue;
            float x2 = Single.MinValue;
            float y2 = Single.MinValue;
            float z2 = Single.MinValue;

            foreach (BoardObj sheet in PrimarySheets)
            {
                x1 = Math.Min(x1, sheet.CoordXStart);
                x2 = Math.Max(x2, sheet.CoordXStop);
                y1 = Math.Min(y1, sheet.CoordYStart);
                y2 = Math.Max(y2, sheet.CoordYStop);
                z1 = Math.Min(z1, sheet.CoordZStart);
                z2 = Math.Max(z2, sheet.CoordZStop);
            }

            foreach (BoardObj sheet in SecondarySheets)
            {
                x1 = Math.Min(x1, sheet.CoordXStart);
                x2 = Math.Max(x2, sheet.CoordXStop);
                y1 = Math.Min(y1, sheet.CoordYStart);
                y2 = Math.Max(y2, sheet.CoordYStop);
                z1 = Math.Min(z1, sheet.CoordZStart);
                z2 = Math.Max(z2, sheet.CoordZStop);
            }

            CoordXStart = x1;
            CoordYStart = y1;
            CoordZStart = z1;
            CoordXStop = x2;
            CoordYStop = y2;
            CoordZStop = z2;
        }
        /// <summary>
        /// Where is deferred, so the filter runs when the result is enumerated and sees later
        /// changes to PrimarySheets. A null or empty list gives a new empty list instead.
        /// </summary>
        public IEnumerable<BoardObj> GetPrimarySheets()
        {
            return this != null && PrimarySheets != null && PrimarySheets.Count > 0 ? PrimarySheets.Where(sheet => sheet != null) : new List<BoardObj>();
        }

    }

}
