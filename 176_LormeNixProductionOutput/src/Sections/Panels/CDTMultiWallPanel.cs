/*
 * Builds one production panel out of several wall records that share a bundle row, placing the
 * walls side by side along X with computed gaps. The constructor creates a CDTWallPanel for each
 * record at a running X offset and shifts each wall in Y so their touch-stud bottom plates line
 * up. It then merges the plates of all walls into a combined top and bottom plate set, sizes the
 * panel, and may add a perimeter cut line around the merged sheathing. The collection overrides
 * and WritePanelBody pass through to the child wall panels, so the children own all member,
 * sheathing and line data.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections.Components;
using LormeNix.Production.Output.Sections.CutLines;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.Sections.Panels
{
    public class CDTMultiWallPanel : CDTWallPanel
    {
        /// <summary>
        /// Source group; its WallPanels list order sets the left-to-right order of the walls.
        /// </summary>
        private CDTMultiWallGroup _multiWallGroup;
        /// <summary>
        /// Child panels in record order, each built with its own X offset.
        /// </summary>
        private List<CDTWallPanel> _wallPanels = new List<CDTWallPanel>();

        /// <summary>
        /// The group needs at least one wall record, because the Min, First and Max calls below
        /// throw on an empty sequence.
        /// </summary>
        public CDTMultiWallPanel(CDTMultiWallGroup multiWallGroup, string designSoftware, CDTValidator validator, CDTScheme scheme) : base(scheme)
        {
            this._multiWallGroup = multiWallGroup;
            var wallPanelRecords = multiWallGroup.WallPanels;
            this.Filename = string.Format("{0}_{1}", multiWallGroup.BundleName, multiWallGroup.BundleRow);
            this.BundleRow = multiWallGroup.BundleRow;
            // The combined panel takes the lowest bundle position of its walls.
            this.BundlePosition = multiWallGroup.WallPanels.Min(p => p.BundlePosition);
            this.BundleName = multiWallGroup.BundleName;

            // Running X origin for the next wall. For walls of length 120 and 96 with a 0.25 gap,
            // the second wall starts at 120.25 and the loop ends at 216.25.
            double currentX = 0.0;
            bool isLast = false;

            for (int i = 0; i < wallPanelRecords.Count; i++)
            {
                var wallRecord = wallPanelRecords[i];
                // Only the final record is flagged as last; it also gets no trailing gap.
                if (i == wallPanelRecords.Count - 1)
                {
                    isLast = true;
                }
                // The current offset goes to the child, so each wall's geometry is laid out at its
                // place in the combined panel.
                CDTWallPanel wallPanel = new CDTWallPanel(wallRecord, designSoftware, validator, scheme, true, isLast, currentX);
                this._wallPanels.Add(wallPanel);

                currentX += wallPanel.WallLength;
                if (!isLast)
                {
                    // The gap looks ahead to the next record, which exists because this is not the
                    // last one.
                    currentX += GetSpaceBetweenSuccessiveWalls(wallRecord, wallPanelRecords[i + 1], scheme, multiWallGroup.BundleRow);
                }

                if (scheme.AppendWallIdsToFileName)
                {
                    // With appending on, names chain in order, e.g. "B1_2_W1_W2".
                    this.Filename = this.Filename + "_" + ((IOutputAssemblyRecord)wallRecord).NameExternal;
                }
            }

            // Find the deepest touch stud plate in the multi-wall group
            // so all other wall panels can shift down a matching amount
            var deepestMemberMinY = _wallPanels.SelectMany(w => w.BottomPlates)
                                               .Where(p => p.TouchStud)
                                               .Max(p => p.MaxY);

            // Each wall moves by the gap between its own highest touch-stud bottom plate top and
            // the group's highest, so the shift is zero or positive (e.g. 3.5 - 1.5 = 2.0). Each
            // wall needs at least one touch-stud bottom plate or Max throws.
            foreach (var wallPanel in _wallPanels)
            {
                var currentDeepestMemberMinY = wallPanel.BottomPlates.Where(p => p.TouchStud).Max(p => p.MaxY);
                var shiftY = deepestMemberMinY - currentDeepestMemberMinY;

                wallPanel.ShiftY(shiftY);
            }

            // The header takes order data from the first record and lists all wall names separated
            // by spaces.
            var firstWallRecord = wallPanelRecords.First().OrderRecord;
            string walls = string.Join(" ", wallPanelRecords.Select(w => w.NameExternal));
            this.Header = new CDTFileHeader(firstWallRecord, walls, designSoftware, scheme);

            // After the loop, currentX holds the sum of all wall lengths and gaps.
            this.OverallLength = currentX;
            this.Width = _wallPanels.Max(w => w.Width);
            this.Thickness = _wallPanels.Max(w => w.Thickness);

            // The touch-stud top plates of all walls collapse into one main plate, which is
            // written into the inherited field through ref; the remaining top plates are kept as
            // they are.
            this.TopPlates.AddRange(GenerateMultiWallPlates(_wallPanels.SelectMany(w => w.TopPlates), scheme, ref _topPlate));
            this.PanelIdentificationToprail = new CDTPanelIdentificationToprail(MainTopPlate, NameExternal);

            this.BottomPlates.AddRange(GenerateMultiWallPlates(_wallPanels.SelectMany(w => w.BottomPlates), scheme, ref _bottomPlate));

            var allMembers = AllWoodMembers;
            // Height is the Y span across every wood member, taken after the Y shifts above.
            var panelSizeY = allMembers.Max(m => m.MaxY) - allMembers.Min(m => m.MinY);
            var maxThickness = _wallPanels.Max(w => w.Thickness);
            // The measured length includes the gaps between walls.
            var falsePanelLength = OverallLength;

            this.ElementMeasurements = new CDTElementMeasurements(falsePanelLength, panelSizeY, maxThickness);

            if (this.AllSheathings.Any())
            {
                var firstWallPanel = _wallPanels.First();
                // Sheathing Z levels come only from the first wall: the framing top is its MinZ
                // plus thickness.
                var maxZ = firstWallPanel.MinZ + firstWallPanel.Thickness;

                if (scheme.PerimeterTrimming != "NoLines")
                {
                    var mergedSheathingPolygon = CDTHelper.GetMergedSheathingPolygon(this.AllSheathings);

                    var topPlateMinY = TopPlates.Min(t => t.MinY);
                    // Outlines of the members behind the combined top plates are passed as extra
                    // shapes for the perimeter line.
                    var touchBottomPlateRecords = TopPlates.SelectMany(tp => tp.BaseMemberRecords.Select(m => CommonUtils.GetMemberPolygon(m, true))).ToList();

                    var bottomPlateMaxY = BottomPlates.Max(b => b.MaxY);
                    // Beam pocket holes are looked up only between the lowest top plate and the
                    // highest bottom plate.
                    var beampocketPolygons = CDTHelper.GetBeampocketHoles(wallPanelRecords, topPlateMinY, bottomPlateMaxY);

                    // The line is placed between the framing top and that plus the first
                    // sheathing's thickness.
                    this.CutLines.AddRange(CDTHelper.CreatePerimeterLine(mergedSheathingPolygon, beampocketPolygons, touchBottomPlateRecords, scheme, maxZ + this.Sheathings.First().Thickness, maxZ, 0));
                }
            }
        }

        public List<CDTWallPanel> WallPanels => this._wallPanels;

        /// <summary>
        /// Each access builds a new list from the children, so adding to the result does not change
        /// any wall.
        /// </summary>
        public override List<CDTMember> Members => this._wallPanels.SelectMany(w => w.Members).ToList();

        public override List<CDTSheathing> AllSheathings => this._wallPanels.SelectMany(w => w.AllSheathings).ToList();

        public override List<CDTSheathing> Sheathings => this._wallPanels.SelectMany(w => w.Sheathings).ToList();

        public override List<CDTComponent> Components => this._wallPanels.SelectMany(w => w.Components).ToList();

        public override List<CDTNailingLine> NailingLines => this._wallPanels.SelectMany(w => w.NailingLines).ToList();
        public override List<CDTGlueLine> GlueLines => this._wallPanels.SelectMany(w => w.GlueLines).ToList();
        public override List<CDTFramingStation> FramingStations => this._wallPanels.SelectMany(w => w.FramingStations).ToList();

        /// <summary>
        /// Each child writes its own body, followed by a blank line, in record order.
        /// </summary>
        public override void WritePanelBody(CDTWriter writer)
        {
            foreach (var wallPanel in _wallPanels)
            {
                wallPanel.WritePanelBody(writer);
                writer.WriteLine("");
            }
        }

        /// <summary>
        /// Returns the merged main plate first, followed by every non-touch-stud plate unchanged.
        /// The main plate is built from the touch-stud plates sorted by MinX and starts at the
        /// smallest MinX of all input plates, touch-stud or not.
        /// </summary>
        public List<CDTPlate> GenerateMultiWallPlates(IEnumerable<CDTPlate> plates, CDTScheme scheme, ref CDTPlate mainPlate)
        {
            var record = plates.Where(p => p.TouchStud).OrderBy(p => p.MinX);

            var minX = plates.Min(p => p.MinX);
            mainPlate = new CDTPlate(record, scheme, minX);

            var returnValue = new List<CDTPlate> { mainPlate };
            returnValue.AddRange(plates.Where(p => !p.TouchStud));

            return returnValue;
        }

        /// <summary>
        /// Gap after wallPanel = right holdback + next wall's left holdback + false-panel spacing +
        /// MultiWallSpacing. Overhang that already sits inside a holdback is then subtracted, and
        /// the result is raised to at least one saw kerf.
        /// </summary>
        private double GetSpaceBetweenSuccessiveWalls(IOutputWallPanelBundleDataRecord wallPanel, IOutputWallPanelBundleDataRecord nextWallPanel, CDTScheme scheme, int bundleRow)
        {
            // Both walls' members are filtered by the scheme's included types.
            var memberList = wallPanel.GetAssemblyAllMemberList().Where(m => m.MemberIsOfType(scheme.IncludedMemberList));
            var nonPlateMembers = memberList.Where(m => !CDTHelper.IsPlate(m));

            var memberNextList = nextWallPanel.GetAssemblyAllMemberList().Where(m => m.MemberIsOfType(scheme.IncludedMemberList));
            var nonPlateNextMembers = memberNextList.Where(m => !CDTHelper.IsPlate(m));

            double maxX;
            double nextMinX;
            // The whole-member extents use a different GetMaxX/GetMinX flag depending on this
            // setting; the non-plate extents below always use the same flags.
            if (scheme.IsIncludeAllAttachedPlates)
            {
                maxX = CDTHelper.GetMaxX(memberList, true, false);
                nextMinX = CDTHelper.GetMinX(memberNextList, true, false);
            }
            else
            {
                maxX = CDTHelper.GetMaxX(memberList, true, true);
                nextMinX = CDTHelper.GetMinX(memberNextList, true, true);
            }

            var maxNonPlateX = CDTHelper.GetMaxX(nonPlateMembers, true, true);
            var nextMinNonPlateX = CDTHelper.GetMinX(nonPlateNextMembers, true, true);

            int panelBundlePosition = wallPanel.BundlePosition;
            double nextEdgeHoldback = 0;
            double thisEdgeHoldback = 0;

            // Holdbacks count only when sheathing design is nonzero and edge details are included;
            // otherwise both stay 0.
            if (scheme.SheathingDesign != 0 && scheme.IncludedMemberList.Contains(OutputMemberType.EdgeDetail))
            {
                nextEdgeHoldback = CDTHelper.GetLeftEdgeHoldback(nextWallPanel, scheme);
                thisEdgeHoldback = CDTHelper.GetRightEdgeHoldback(wallPanel, scheme);
            }

            double spaceBetweenWalls = 0;
            // Spacing is looked up for this pair of bundle positions within the row.
            double falsePanelSpace = CDTHelper.GetFalsePanelSpacing(scheme.FalsePanelList, bundleRow, panelBundlePosition, nextWallPanel.BundlePosition);

            spaceBetweenWalls += thisEdgeHoldback;
            spaceBetweenWalls += nextEdgeHoldback;
            spaceBetweenWalls += falsePanelSpace;
            spaceBetweenWalls += scheme.MultiWallSpacing;

            // account for when member extends past assembly
            if (maxX.IsGreaterThan(maxNonPlateX, Tolerance.Distance))
            {
                // E.g. maxX 100.5 and maxNonPlateX 100 give diff1 0.5; with a holdback of 0.75 the
                // gap shrinks by 0.5. If the holdback is no larger than the overhang, nothing is
                // taken off.
                var diff1 = 0.0;
                diff1 = maxX - maxNonPlateX;

                if (thisEdgeHoldback.IsGreaterThan(diff1, Tolerance.Distance))
                {
                    spaceBetweenWalls -= diff1;
                }
            }

            // The same check for the next wall's left side, where members reach below its
            // non-plate minimum.
            if (nextMinX.IsLessThan(nextMinNonPlateX, Tolerance.Distance))
            {
                var diff2 = 0.0;
                diff2 = nextMinNonPlateX - nextMinX;

                if (nextEdgeHoldback.IsGreaterThan(diff2, Tolerance.Distance))
                {
                    spaceBetweenWalls -= diff2;
                }
            }

            // With kerf 0.125: 0.1 becomes 0.125, 0.2 becomes 0.25, and 0.3 stays 0.3. A result is
            // never below one kerf, and anything above one kerf but below two kerfs is raised to
            // two.
            if (spaceBetweenWalls.IsLessThanOrEqual(scheme.MultiWallSawKerf, Tolerance.Distance))
            {
                spaceBetweenWalls = scheme.MultiWallSawKerf;
            }
            else
            {
                if (spaceBetweenWalls.IsLessThan(scheme.MultiWallSawKerf * 2, Tolerance.Distance))
                {
                    spaceBetweenWalls = scheme.MultiWallSawKerf * 2;
                }
            }

            return spaceBetweenWalls;
        }
    }
}
