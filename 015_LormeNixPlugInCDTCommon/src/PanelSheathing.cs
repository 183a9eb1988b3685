/*
 * Lays out the sheathing sheets for one panel and derives sheet lists and edge lines from them.
 * The constructor does all of the work once, in a fixed order. It reads the panel's sheet zones,
 * measures the extent of their primary sheets, builds the working zone list according to the
 * scheme's SheathingOptions, and then sorts the resulting primary sheets into an unfiltered layer
 * and a filtered layer. With option 1 the panel's own zones are used unchanged. With option 2,
 * each run of zones that share a material is re-tiled with sheets from the configured width list,
 * and each joint is placed where a suitable vertical member or opening supports it.
 * GetEndsSawLines and the getters only read the state the constructor leaves, so no call is needed
 * between them.
 */
namespace LormeNix.PlugIn.CDTCommon
{
    using LormeNix.PlugIn.PanelObjects;
    using LormeNix.PlugIn.Settings;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public class PanelSheathing
    {
        #region Class Variables
        /// <summary>
        /// The panel being sheathed. ComputeSheathingExtent sorts its SheetZones list in place, and
        /// with option 1 that same list object becomes _zones.
        /// </summary>
        private PanelObj thispanel;

        /// <summary>
        /// Bounding box of all primary sheets, filled in by ComputeSheathingExtent. All six values
        /// stay 0 when the panel has no sheet zones, and the Y pair is stored relative to the
        /// bpMinY passed to the constructor.
        /// </summary>
        private float _zoneMinX = 0.0F;
        private float _zoneMaxX = 0.0F;
        private float _zoneMinY = 0.0F;
        private float _zoneMaxY = 0.0F;
        private float _zoneMinZ = 0.0F;
        private float _zoneMaxZ = 0.0F;

        /// <summary>
        /// X span of the panel's sheet zones themselves rather than of the sheets inside them. Both
        /// values stay 0 when there are no zones.
        /// </summary>
        private float _designZoneMinX;
        private float _designZoneMaxX;

        /// <summary>
        /// SheathingOptions selects the mode: 1 keeps the panel's zones, 2 re-tiles them with
        /// predefined sizes, and any other value leaves _zones empty.
        /// </summary>
        private readonly SchemeDef _options;
        private readonly float _tolerance;

        /// <summary>
        /// _zones is the working zone list that the filter and GetEndsSawLines read. _sheetsLayer
        /// receives every primary sheet of those zones, and _filteredSheetsLayer only the sheets
        /// that pass ProcessSheetSizeFilter.
        /// </summary>
        private List<SheetZoneObj> _zones = new List<SheetZoneObj>();
        private List<BoardObj> _sheetsLayer = new List<BoardObj>();
        private List<BoardObj> _filteredSheetsLayer = new List<BoardObj>();

        private Boolean _courtesyCutSheetOnOpenings = false;
        private CourtesyCut _courtesyCutSettings;

        #endregion

        #region Properties
        /// <summary>
        /// These getters report the unshifted X extent of the primary sheets; the Y extent has no
        /// getter.
        /// </summary>
        public float ZoneMinX
        {
            get
            {
                return _zoneMinX;
            }
        }

        public float ZoneMaxX
        {
            get
            {
                return _zoneMaxX;
            }
        }

        public float DesignZoneMinX
        {
            get
            {
                return _designZoneMinX;
            }
        }

        public float DesignZoneMaxX
        {
            get
            {
                return _designZoneMaxX;
            }
        }

        public float ZoneMinZ
        {
            get
            {
                return _zoneMinZ;
            }
        }

        public float ZoneMaxZ
        {
            get
            {
                return _zoneMaxZ;
            }
        }
        /// <summary>
        /// Returns the live list, not a copy. With option 1 this is the panel's own SheetZones
        /// list.
        /// </summary>
        public List<SheetZoneObj> Zones
        {
            get
            {
                return _zones;
            }
        }

        public List<BoardObj> SheetsLayer
        {
            get
            {
                return _sheetsLayer;
            }
        }

        /// <summary>
        /// Holds a subset of SheetsLayer, in the same X-then-Y order.
        /// </summary>
        public List<BoardObj> FilteredSheetsLayer
        {
            get
            {
                return _filteredSheetsLayer;
            }
        }

        public Boolean courtesyCutSheetOnOpenings { get; set; }

        public CourtesyCut courtesyCutsettings
        {
            get
            {
                return _courtesyCutSettings;
            }
        }
        #endregion
        /// <summary>
        /// bpMinY is subtracted from the Y extent, while tpMinY and bpMaxY bound the vertical
        /// checks in the filter. The three steps must run in this order: the extent pass sorts the
        /// zones by X start, which the replacement pass relies on to walk them left to right, and
        /// the filter reads the _zones that the replacement pass builds.
        /// </summary>
        public PanelSheathing(PanelObj panel, SchemeDef options, float bpMinY, float tpMinY, float bpMaxY, float tolerance)
        {
            _tolerance = tolerance;
            _options = options;
            thispanel = panel;
            _courtesyCutSheetOnOpenings = false;

            if (panel.SheetZones.Count > 0)
            {
                // Example: zones spanning 0..48 and 48..120 give a design span of 0..120.
                _designZoneMinX = panel.SheetZones.Min(zone => zone.CoordXStart);
                _designZoneMaxX = panel.SheetZones.Max(zone => zone.CoordXStop);

                ComputeSheathingExtent(bpMinY);

                ComputeSheathingZone();

                ProcessSheetSizeFilter(tpMinY, bpMaxY);
            }
        }

        /// <summary>
        /// Widens the six extent fields over every primary sheet in every zone. They start from
        /// float.MaxValue and float.MinValue so that the first sheet sets them. If no zone holds a
        /// primary sheet, the min fields stay at float.MaxValue and the max fields at
        /// float.MinValue.
        /// </summary>
        private void ComputeSheathingExtent(float bpMinY)
        {
            _zoneMinX = float.MaxValue;
            _zoneMaxX = float.MinValue;
            _zoneMinY = float.MaxValue;
            _zoneMaxY = float.MinValue;
            _zoneMinZ = float.MaxValue;
            _zoneMaxZ = float.MinValue;
            thispanel.SheetZones.Sort((b1, b2) => b1.CoordXStart.CompareTo(b2.CoordXStart));

            foreach (SheetZoneObj sheetZone in thispanel.SheetZones)
            {
                foreach (BoardObj t in sheetZone.PrimarySheets)
                {
                    _zoneMinX = Math.Min(t.CoordXStart, _zoneMinX);
                    _zoneMaxX = Math.Max(t.CoordXStop, _zoneMaxX);
                    _zoneMinY = Math.Min(t.CoordYStart, _zoneMinY);
                    _zoneMaxY = Math.Max(t.CoordYStop, _zoneMaxY);
                    _zoneMinZ = Math.Min(t.CoordZStart, _zoneMinZ);
                    _zoneMaxZ = Math.Max(t.CoordZStop, _zoneMaxZ);
                }
            }

            // Example: sheets spanning Y 1.5..97.5 with bpMinY 1.5 are stored as 0..96.
            _zoneMinY -= bpMinY;
            _zoneMaxY -= bpMinY;
        }

        /// <summary>
        /// Mode 2 appends to _zones, so it relies on _zones still being the empty list created by
        /// the field initializer.
        /// </summary>
        private void ComputeSheathingZone()
        {
            switch (_options.SheathingOptions)
            {
                case 1:
                    _zones = thispanel.SheetZones;
                    // No further processing is necessary for full height sheathing option
                    break;

                case 2:
                    ReplaceSheathingWithPredefinedSizes();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The new sheet differs from the clone of the template only in its X start and X stop.
        /// </summary>
        private BoardObj CreateReplacementSheet(BoardObj template, float startX, float endX)
        {
            var retVal = new BoardObj();

            retVal = MPOHelpers.CloneBoardObj(template);
            retVal.CoordXStart = startX;
            retVal.CoordXStop = endX;

            return retVal;
        }

        /// <summary>
        /// Chooses the X at which tiling of a zone begins. If the zone is exactly one predefined
        /// width wide, or narrower than the largest width, tiling starts at the zone's own start.
        /// Otherwise the method takes the lowest ON spacing value at or past the zone start and
        /// steps back by the smallest width that reaches the zone start, so the first joint falls
        /// on that spacing; the result can lie before the zone start. Returns 0 when no widths are
        /// configured.
        /// </summary>
        private float ComputeSheetZoneStart(SheetZoneObj ts)
        {
            var retVal = 0.0F;
            var saWidth = ts.CoordXStop - ts.CoordXStart;

            var predefWidths = _options.SheathingWidthValues();

            if (predefWidths.Count > 0)
            {
                predefWidths.Sort();

                var isOnWidth = predefWidths.Any(sh => sh.IsEqual(saWidth, _tolerance));

                if (isOnWidth)
                {
                    retVal = ts.CoordXStart;
                }
                else if(saWidth.IsLessThan(predefWidths[predefWidths.Count - 1], _tolerance))
                {
                    retVal = ts.CoordXStart;
                }
                else
                {
                    //if studs are all of exact length until cut thru nogs, check if the first on spacing is < the default spacing
                    // If so, start from the lowest ON spacing, otherwise start from Panel zone coordStart
                    var zoneSpacing = thispanel.onSpacing.Where(s => s.IsGreaterThanOrEqual(ts.CoordXStart, _tolerance)).ToList();
                    retVal = zoneSpacing.Count == 0 ? ts.CoordXStart : zoneSpacing.Min();

                    // Example: zone start 10, widths 24 and 48, first spacing 48. Stepping back 24
                    // gives 24, which is still past 10, while 48 gives 0, so the result is 0. If
                    // the spacing equals the zone start, the loop does not run; if no width
                    // reaches back far enough, the result stays at the spacing value.
                    for (var i = 0; i < predefWidths.Count && retVal.IsGreaterThan(ts.CoordXStart, _tolerance); i++)
                    {
                        if (ts.CoordXStart.IsGreaterThanOrEqual(retVal - predefWidths[i], _tolerance))
                        {
                            retVal -= predefWidths[i];
                            break;
                        }
                    }
                }

                // Values within tolerance of zero snap to exactly 0.
                if (retVal.IsZero(_tolerance))
                {
                    retVal = 0;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Decides whether endX is acceptable as the right edge of a new sheet in a zone that ends
        /// at tsend and has bottom Z tsminz. The checks run in order: an end at or beyond the zone
        /// end is accepted, then an end that lands well inside a qualifying vertical member, then
        /// an end that lies near a member's edge but falls inside a shifted member span, and
        /// finally an end that lies over a low rough opening.
        /// </summary>
        private Boolean FindNextValidSheetEndEdge(float startX, float endX, float tsend, float tsminz)
        {
            var retVal = false;
            var nearLeftEdge = false;
            var nearRightEdge = false;

            retVal = endX.IsGreaterThanOrEqual(tsend, _tolerance);

            if (!retVal)
            {
                // The member list starts from AllVerticalMembers. Boards of the panel and of its
                // sub-assemblies are added when they are vertical, have orientation 1, are thicker
                // than 1.4 and have a Z stop equal to tsminz.
                var verticalMembers = thispanel.AllVerticalMembers;
                foreach (var t in thispanel.Boards)
                {
                    if (t.PartIsVertical == 1 &&
                        t.PartOrientation == 1 &&
                        t.ActualThickness > 1.4 &&
                        t.CoordZStop.IsEqual(tsminz, _tolerance))
                    {
                        verticalMembers.Add(t);
                    }
                }

                foreach (var t in thispanel.SubAssemblies)
                {
                    foreach (var t1 in t.Boards)
                    {
                        if (t1.PartIsVertical == 1 &&
                            t1.PartOrientation == 1 &&
                            t1.ActualThickness > 1.4 &&
                            t1.CoordZStop.IsEqual(tsminz, _tolerance))
                        {
                            verticalMembers.Add(t1);
                        }
                    }
                }

                // First pass; it stops at the first member whose bands match. Example for a member
                // spanning X 20..21.5: an endX in 20.5..21 is accepted outright, 20..20.5 marks
                // nearLeftEdge, and 21..21.5 or exactly 21.5 marks nearRightEdge. Because the loop
                // stops at the first hit, which flag gets set depends on member order.
                foreach (var t in verticalMembers)
                {
                    // Is this starter at the same Z coordinate level
                    // If so determine if it is close to the desirable new sheet edge
                    if (t.CoordZStop.IsEqual(tsminz, _tolerance))
                    {
                        if (endX.IsBetween(t.CoordXStart + 0.5F, t.CoordXStop - 0.5F, _tolerance))
                        {
                            retVal = true;
                            break; // exit foreach loop to process edge with highest priority
                        }

                        if (endX.IsBetween(t.CoordXStart, t.CoordXStart + 0.5F, _tolerance))
                        {
                            nearLeftEdge = true;
                            break; // exit foreach loop to process edge with highest priority
                        }

                        if (endX.IsBetween(t.CoordXStop - 0.5F, t.CoordXStop, _tolerance))
                        {
                            nearRightEdge = true;
                            break; // exit foreach loop to process edge with highest priority
                        }

                        if (t.CoordXStop.IsEqual(endX, _tolerance))
                        {
                            nearRightEdge = true;
                            break; // exit foreach loop to process edge with highest priority
                        }
                    }
                }

                // Second pass for a near miss. It looks for any member whose span, shifted right
                // by 0.5 for a left-edge miss or left by 0.5 for a right-edge miss, contains endX.
                if (!retVal && (nearLeftEdge || nearRightEdge))
                {
                    foreach (var t in verticalMembers)
                    {
                        // Is this starter at the same Z coordinate level
                        // If so determine if it is close to the desirable new sheet edge
                        if (t.CoordZStop.IsEqual(tsminz, _tolerance))
                        {
                            if (nearLeftEdge)
                            {
                                retVal = endX.IsBetween((t.CoordXStart + 0.5F), (t.CoordXStop + 0.5F), _tolerance);
                            }
                            else if (nearRightEdge) // Means near Right Edge
                            {
                                retVal = endX.IsBetween((t.CoordXStart - 0.5F), (t.CoordXStop - 0.5F), _tolerance);
                            }

                            if (retVal)
                            {
                                break;
                            }
                        }
                    }
                }


                // The rough-opening test uses only endX and the openings. It therefore passes as
                // soon as any sub-assembly has a board with OCMFamilyMember 0 and some rough
                // opening that starts below Y 2.0 spans endX.
                if (!retVal)
                {
                    // Search subassembly members against rough openings near the bottom of the panel
                    foreach (var t in thispanel.SubAssemblies)
                    {
                        foreach (var t1 in t.Boards)
                        {
                            if (t1.OCMFamilyMember == 0) // 0 means there is no zero cut
                            {
                                if (thispanel.RoughOpenings.Any(t2 => endX.IsBetween(t2.CoordXStart, t2.CoordXStop, _tolerance) && t2.CoordYStart.IsLessThan(2.0F, _tolerance)))
                                {
                                    retVal = true;
                                    break;
                                }
                            }
                        }

                        if (retVal)
                        {
                            break;
                        }
                    }
                }

            }
            return retVal;
        }

        /// <summary>
        /// True only when every primary sheet has a width found in the configured width list and
        /// all sheets share one height; the loops stop at the first failure.
        /// </summary>
        private Boolean HasValidPredefinedSizes()
        {
            // widthIsValid holds the common-height result and hasValidWidth the width-list result.
            // Each break leaves only the inner loop, so later zones are still visited, but the &&
            // keeps a failed flag false. With no primary sheets at all the result is true.
            var widthIsValid = true;
            var hasValidWidth = true;
            var height = 0F;

            foreach (var t in thispanel.SheetZones)
            {
                foreach (var t1 in t.PrimarySheets)
                {
                    var width = t1.CoordXStop - t1.CoordXStart;
                    var sheetHt = t1.CoordYStop - t1.CoordYStart;
                    // Sheet widths are checked against the width list here; a
                    // change to either list changes which panels keep their sheets.
                    hasValidWidth = hasValidWidth && _options.SheathingWidthValues().Any(sh => sh.IsEqual(width, _tolerance));
                    // A height of 0 means not yet set, so a zero-height sheet leaves it unset and
                    // the next sheet's height becomes the reference.
                    if(height == 0F)
                    {
                        height = t1.CoordYStop - t1.CoordYStart;
                    }
                    else
                    {
                        widthIsValid = widthIsValid && sheetHt.IsEqual(height, _tolerance);
                    }

                    if(!hasValidWidth)
                    {
                        break;
                    }

                    if(!widthIsValid)
                    {
                        break;
                    }
                }

            }

            return widthIsValid && hasValidWidth;
        }

        /// <summary>
        /// If the existing sheets already use listed widths and one height, the zones are kept as
        /// they are. Otherwise the zones are walked left to right and grouped into runs: a zone
        /// whose first primary sheet has the run's material code (ignoring case) is merged into the
        /// run, while a zone with no primary sheets or with another material closes it. Each run's
        /// sheets are discarded and re-tiled left to right with clones of the run's first sheet.
        /// </summary>
        private void ReplaceSheathingWithPredefinedSizes()
        {
            if(thispanel.SheetZones.Any())
            {
                if(HasValidPredefinedSizes())
                {
                    foreach (var t in thispanel.SheetZones)
                    {
                        _zones.Add(t);
                    }
                }
                else
                {
                    var pdsizes = _options.SheathingWidthValues();
                    var tsTemp = new SheetZoneObj();
                    var hasRun = false;
                    BoardObj sheetTemplate = new BoardObj();

                    for (var i = 0; i < thispanel.SheetZones.Count; i++)
                    {
                        bool jointZone;
                        var newStartX = 0f;
                        if (!thispanel.SheetZones[i].PrimarySheets.Any())
                        {
                            if (hasRun)
                            {
                                _zones.Add(tsTemp);
                                hasRun = false;
                            }
                            continue;
                        }

                        // Determine if we are doing joint staggering
                        jointZone = true; // default to true in case there has not be a primary zone
                        // jointZone stays true when a new run starts at this zone; a zone that
                        // continues the run only widens tsTemp, and tiling resumes from newStartX.
                        if(hasRun)
                        {
                            if (thispanel.SheetZones[i].PrimarySheets.First().MaterialCode.Equals(sheetTemplate.MaterialCode, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The start is taken from the previous X stop before the bounds
                                // are widened below, so tiling continues from where the earlier
                                // zone ended.
                                jointZone = false;
                                //Update end position start position for secondary zone processing
                                newStartX = tsTemp.CoordXStop;
                            }
                            else
                            {
                                _zones.Add(tsTemp);
                            }
                        }

                        if (jointZone)
                        {
                            
                            tsTemp = thispanel.SheetZones[i];
                            hasRun = true;

                            // must be  forced to 0.5" as this is the standard value assumed by CDT when staggering primary sheets at the bottom
                            tsTemp.CoordZStop = tsTemp.CoordZStart + 0.5F;

                            newStartX = ComputeSheetZoneStart(tsTemp);

                            // The template is taken before the sheet lists are replaced, so every
                            // replacement sheet in the run is cloned from this one sheet.
                            sheetTemplate = thispanel.SheetZones[i].PrimarySheets.First();
                            sheetTemplate.CoordZStop = tsTemp.CoordZStop;

                            //Replace Full height sheathing
                            tsTemp.PrimarySheets = new List<BoardObj>();
                            tsTemp.SecondarySheets = new List<BoardObj>();

                            // Keeps ZoneMaxZ in step with the adjusted zone, since the extent was
                            // measured before this change.
                            _zoneMaxZ = Math.Max(tsTemp.CoordZStop, _zoneMaxZ);
                        }
                        else
                        {
                            // Merging widens tsTemp to cover both zones, and each hold-back is
                            // copied only when this zone now defines that side. Example: merging
                            // 0..48 with 48..96 gives 0..96 and takes RightEdgeHoldBack from the
                            // second zone, while LeftEdgeHoldBack is left as it was.
                            var tszone = thispanel.SheetZones[i];
                            tsTemp.CoordXStart = Math.Min(tszone.CoordXStart, tsTemp.CoordXStart);
                            tsTemp.CoordXStop = Math.Max(tszone.CoordXStop, tsTemp.CoordXStop);
                            tsTemp.CoordYStart = Math.Min(tszone.CoordYStart, tsTemp.CoordYStart);
                            tsTemp.CoordYStop = Math.Max(tszone.CoordYStop, tsTemp.CoordYStop);

                            if (tsTemp.CoordXStart.IsEqual(tszone.CoordXStart, _tolerance))
                            {
                                tsTemp.LeftEdgeHoldBack = tszone.LeftEdgeHoldBack;
                            }

                            if (tsTemp.CoordXStop.IsEqual(tszone.CoordXStop, _tolerance))
                            {
                                tsTemp.RightEdgeHoldBack = tszone.RightEdgeHoldBack;
                            }

                            if (tsTemp.CoordYStart.IsEqual(tszone.CoordYStart, _tolerance))
                            {
                                tsTemp.BotEdgeHoldBack = tszone.BotEdgeHoldBack;
                            }

                            if (tsTemp.CoordYStop.IsEqual(tszone.CoordYStop, _tolerance))
                            {
                                tsTemp.TopEdgeHoldBack = tszone.TopEdgeHoldBack;
                            }

                        }

                        var start = newStartX;

                        // Each pass places one sheet starting at newStartX. The loop ends once the
                        // placed sheets reach the zone stop, and it breaks at once when no widths
                        // are configured.
                        while ((start.IsLessThan(tsTemp.CoordXStop, _tolerance)) && (!start.IsEqual(tsTemp.CoordXStop, _tolerance)))
                        {
                            var end = newStartX;
                            var isSuitableLength = false;
                            var iIndex = 0;
                            if (pdsizes.Count > 0)
                            {
                                pdsizes.Sort();
                                // pdsizes is sorted ascending, so this downward scan leaves iIndex
                                // at the smallest width that covers the remaining length, or at 0
                                // when none does.
                                for (var j = pdsizes.Count - 1; j >= 0; j--)
                                {
                                    var pdsize = pdsizes[j];
                                    var suggLength = tsTemp.CoordXStop - newStartX;

                                    if (suggLength.IsLessThanOrEqual(pdsize, _tolerance))
                                    {
                                        iIndex = j;
                                    }
                                }

                                // Tries widths from iIndex upward, keeping a width only if
                                // FindNextValidSheetEndEdge accepts its end. The search stops once
                                // the length left after that end fits within some listed width. If
                                // an accepted end leaves too much, end keeps that value, but
                                // larger widths are still tried and may replace it.
                                for (var j = iIndex; (j < pdsizes.Count) && (!isSuitableLength); j++)
                                {
                                    // Example: a run 0..96 with widths 24 and 48, where every edge
                                    // is accepted. No width covers 96, so 24 is tried first and
                                    // leaves 72, which no width covers; 48 leaves 48 and is kept.
                                    // The next pass starts at 48 with iIndex on 48, whose end
                                    // reaches 96, so the run gets two 48-wide sheets. A last sheet
                                    // can run past the zone stop, because any end at or beyond it
                                    // is accepted.
                                    if (FindNextValidSheetEndEdge(newStartX, newStartX + pdsizes[j], tsTemp.CoordXStop, tsTemp.CoordZStart))
                                    {
                                        end = newStartX + pdsizes[j];

                                        var resLength = tsTemp.CoordXStop - end;

                                        for (var k = pdsizes.Count - 1; (k >= 0) && (!isSuitableLength); k--)
                                        {
                                            isSuitableLength = resLength.IsLessThanOrEqual(pdsizes[k], _tolerance);
                                        }
                                    }
                                }

                                // If end still equals newStartX, no width gave an acceptable edge.
                                // The message is shown and the method returns, leaving this run
                                // and any later zones out of _zones.
                                if(!newStartX.IsEqual(end, _tolerance))
                                {
                                    var tsobj = CreateReplacementSheet(sheetTemplate, newStartX, end);
                                    tsTemp.PrimarySheets.Add(tsobj);
                                    newStartX = end;
                                }
                                else
                                {
                                    MessageBox.Show("Failed to replace sheathing on wall " + thispanel.PanelLabel, "Sheathing with Predefined Sizes", MessageBoxButtons.OK);
                                    return;
                                }

                                start = newStartX;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // The last zone adds the pending run, whether this zone started that run
                        // or was merged into it.
                        if (i == thispanel.SheetZones.Count - 1) //Last Primary sheet added
                        {
                            _zones.Add(tsTemp);
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every primary sheet of _zones goes into _sheetsLayer after taking its zone's fastener
        /// material name, and only sheets at least 8 wide can also enter _filteredSheetsLayer. In
        /// any mode other than 2, a sheet is kept if its height matches the zone height, if it
        /// overlaps the band between tpMinY and bpMaxY, or if its nominal length equals its height
        /// and it starts below bpMaxY. In mode 2 it is kept only when both its height and its width
        /// are listed values and it starts below bpMaxY.
        /// </summary>
        private void ProcessSheetSizeFilter(float tpMinY, float bpMaxY)
        {
            foreach (var tssheet in _zones)
            {
                var zoneHeight = tssheet.CoordYStop - tssheet.CoordYStart;

                foreach (var ts in tssheet.PrimarySheets)
                {
                    ts.TypeOfFastener = tssheet.FastenerMaterialName;

                    _sheetsLayer.Add(ts);

                    var sheetWidth = ts.CoordXStop - ts.CoordXStart;
                    var sheetHeight = ts.CoordYStop - ts.CoordYStart;

                    // Example: a sheet 4 wide is listed in _sheetsLayer but never added to the
                    // filtered layer.
                    if (sheetWidth.IsGreaterThanOrEqual(8F, _tolerance))
                    {
                        // Process Full Height Sheathing
                        if (_options.SheathingOptions != 2)
                        {
                            // Full Height - Sheet is in zone
                            var isSheetHtInZone = zoneHeight.IsEqual(sheetHeight, _tolerance);

                            // Partial Height - Sheet is within the material extents
                            var isSheetWithinExtents = ts.CoordYStart.IsLessThan(bpMaxY, _tolerance) && ts.CoordYStop.IsGreaterThan(tpMinY, _tolerance);

                            // Special case for 93.7 task 26 - sheets that are full heigh but do not meet the absolute top plate need to be trimmed
                            var isTopPlateTrimmed = ts.NominalLength.IsEqual(sheetHeight, _tolerance) && ts.CoordYStart.IsLessThan(bpMaxY, _tolerance);

                            if (isSheetHtInZone || isSheetWithinExtents || isTopPlateTrimmed)
                            {
                                _filteredSheetsLayer.Add(ts);
                            }
                        }
                        else
                        {
                            var isOnHeight = _options.SheathingHeightValues().Any(sh => sh.IsEqual(sheetHeight, _tolerance));
                            var isOnWidth = _options.SheathingWidthValues().Any(sh => sh.IsEqual(sheetWidth, _tolerance));
                            var withinZone = ts.CoordYStart.IsLessThan(bpMaxY, _tolerance);
                            
                            if (isOnHeight && isOnWidth && withinZone)
                            {
                                _filteredSheetsLayer.Add(ts);
                            }
                        }
                    }
                }
            }


            // Both layers end up ordered by X start and then Y start, so sheets are listed column
            // by column from the bottom up.
            if (_sheetsLayer.Count > 0)
            {
                _sheetsLayer.Sort((b1, b2) => b1.CoordYStart.CompareTo(b2.CoordYStart));
                // List.Sort is unstable, so this sort breaks ties within equal X starts on Y start
                // itself rather than relying on the order set by the previous line.
                _sheetsLayer.Sort((b1, b2) =>
                {
                    var c = b1.CoordXStart.CompareTo(b2.CoordXStart);
                    return c != 0 ? c : b1.CoordYStart.CompareTo(b2.CoordYStart);
                });
            }

            if (_filteredSheetsLayer.Count > 0)
            {
                _filteredSheetsLayer.Sort((b1, b2) => b1.CoordYStart.CompareTo(b2.CoordYStart));
                // List.Sort is unstable, so sheets sharing an X start are ordered by Y start
                // within this second sort itself.
                _filteredSheetsLayer.Sort((b1, b2) =>
                {
                    var c = b1.CoordXStart.CompareTo(b2.CoordXStart);
                    return c != 0 ? c : b1.CoordYStart.CompareTo(b2.CoordYStart);
                });
            }
        }

        /// <summary>
        /// Builds SLLine edges from the sheathing extent, each spanning the full Z range, and
        /// returns an empty list when there are no zones. Mode 1 adds lines only when
        /// ReplaceFullHeightSheetOption is set: one along the bottom running left to right and one
        /// along the top running right to left. Mode 2 adds the left edge running top to bottom and
        /// the right edge running bottom to top, and any other mode adds none. X and Z come from
        /// the primary sheets measured before any replacement, except _zoneMaxZ, which replacement
        /// can raise; Y is relative to bpMinY.
        /// </summary>
        public List<SLLine> GetEndsSawLines()
        {
            var retVal = new List<SLLine>();

            if (_zones.Count == 0)
            {
                return retVal;
            }

            if (_options.SheathingOptions == 1)
            {
                if (_options.ReplaceFullHeightSheetOption)
                {
                    retVal.Add(new SLLine()
                    {
                        XStart = _zoneMinX,
                        XStop = _zoneMaxX,
                        YStart = _zoneMinY,
                        YStop = _zoneMinY,
                        ZStart = _zoneMinZ,
                        ZStop = _zoneMaxZ
                    });

                    retVal.Add(new SLLine()
                    {
                        XStart = _zoneMaxX,
                        XStop = _zoneMinX,
                        YStart = _zoneMaxY,
                        YStop = _zoneMaxY,
                        ZStart = _zoneMinZ,
                        ZStop = _zoneMaxZ
                    });
                }
            }
            else if (_options.SheathingOptions == 2)
            {
                //Left
                retVal.Add(new SLLine()
                {
                    XStart = _zoneMinX,
                    XStop = _zoneMinX,
                    YStart = _zoneMaxY,
                    YStop = _zoneMinY,
                    ZStart = _zoneMinZ,
                    ZStop = _zoneMaxZ
                });

                //Right
                retVal.Add(new SLLine()
                {
                    XStart = _zoneMaxX,
                    XStop = _zoneMaxX,
                    YStart = _zoneMinY,
                    YStop = _zoneMaxY,
                    ZStart = _zoneMinZ,
                    ZStop = _zoneMaxZ
                });
            }

            return retVal;
        }
    }
}
