/*
 * Builds the text of a wall panel output file for one panel. It scans the boards for the bottom
 * and top plate bounds and checks the resulting height against the scheme's allowed panel heights.
 * It then appends, in a fixed order, header rows, plate rows, framing rows for boards and
 * sub-assemblies, sheathing rows, plate nailing, ink text, sheathing nail lines, cut lines,
 * drilling, stacking and panel cut rows, ending with EOF. Positions are written relative to the
 * bottom plate's minimum X and Y, so the plate scan must come first. Nailing lists and spacer
 * parts gathered during the framing loops are written only afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.PanelUtils;
using LormeNix.PlugIn.Settings;
using LormeNix.Settings;
using System.Windows.Forms;
using Daldaren.Utilities;
using Daldaren.Utilities.Geometry;
using Daldaren.Utilities.Utility;
using Daldaren.Utilities.Geometry.TypeSafeEnums;
using static Daldaren.Shared.Units;
using LormeNix.DisplayProperties;
using LormeNix.Production.Output.ProductionItemObjects;

namespace LormeNix.PlugIn.CDTCommon
{
    public static partial class ObjectsHelpers
    {
        #region CreateWallPanelOutput
        /// <summary>
        /// Creates the content of the wall panel output file.
        /// </summary>
        /// <param name="panelObj">Panel object being processed.</param>
        /// <param name="options">Scheme options.</param>
        /// <param name="job">Job object being processed (collection of panels).</param>
        /// <returns>Output file content as a StringBuilder.</returns>
        private static StringBuilder CreateWallPanelOutput(PanelObj panelObj, SchemeDef options, JobObj job, ref bool passValidation)
        {

            // The class-level conversionFactor is set from the scheme's file version before
            // anything is formatted. Exactly "3.0" selects I2F1000ths, and any other version
            // string selects InchToMillimeters.
            conversionFactor = options.FileVersion.Equals("3.0") ? ObjectsHelpers.I2F1000ths : ObjectsHelpers.InchToMillimeters;

            // Get useful building information from Build object.
            string jobID = job.JobID;
            string designSoftware = job.DesignSoftware;
            List<LevelObj> levels = job.Levels;
            List<BundleObj> bundles = job.Bundles;

            var sb = new StringBuilder();

            // walls starts as the same reference as panelObj. The three helpers below receive it
            // by ref and run before any board is read, so whatever they set on it is in place for
            // every later step. panelObj itself is still read directly for StructureNailLines near
            // the end.
            PanelObj walls = panelObj;

            // Setup for header collection
            MPOHelpers.PanelCollectRoughOpenings(ref walls);
            MPOHelpers.PanelFirstStudCenterline(ref walls);
            MPOHelpers.PanelCollectDoorHeaders(ref walls);

            // Plate bounds start at sentinels: minimums at Single.MaxValue and maximums at
            // Single.MinValue, so the first matching board replaces them. If the panel has no
            // board of a plate family, that plate's values stay at the sentinels and its material
            // stays empty. An empty material suppresses that plate's TS or BS row.
            float bottomPlateZBottom = Single.MinValue;
            float topPlateZBottom = Single.MinValue;
            float bottomPlateZTop = Single.MinValue;
            float topPlateZTop = Single.MinValue;
            // These arrays are filled through the out parameter of every CreateNPAList call, so
            // after the loops they hold what the last call for that plate produced. They stay null
            // if no call is made.
            float[] bottomPlateNailPositions = null;
            float[] topPlateNailPositions = null;

            float bottomPlateMinX = Single.MaxValue;
            float bottomPlateMaxX = Single.MinValue;
            float bottomPlateMinY = Single.MaxValue;
            float bottomPlateMaxY = Single.MinValue;
            float bottomPlateYDepth = Single.MaxValue;
            float bottomPlateThickness = Single.MinValue;

            float topPlateMinX = Single.MaxValue;
            float topPlateMaxX = Single.MinValue;
            float topPlateMinY = Single.MaxValue;
            float topPlateMaxY = Single.MinValue;
            float topPlateYDepth = Single.MaxValue;
            float topPlateThickness = Single.MinValue;

            // Determine the plate end cutting angles
            float bottomPlateSlashStart = 90f;
            // Cut angles default to 90 and the plate start and end X default to 0.
            // AdjustStartAngle and AdjustEndAngle overwrite them only for plates reached in the
            // main board loop. They end up in the PANEL_CUT rows multiplied by 10, so an untouched
            // 90 is written as 900.
            float bottomPlateSlashEnd = 90f;
            float topPlateSlashStart = 90f;
            float topPlateSlashEnd = 90f;

            float bottomPlateStart = 0f;
            float bottomPlateEnd = 0f;
            float topPlateStart = 0f;
            float topPlateEnd = 0f;

            // Index 0 and 1 give the bottom and top plate start offsets, and 2 and 3 give their
            // end offsets. These offsets lengthen the plate rows, shift the top plate's X position
            // and are passed to every CreateNPAList call for the matching plate.
            float bottomPlateStartOffset = GetPlateBeamCutOffset(walls, 0);
            float topPlateStartOffset = GetPlateBeamCutOffset(walls, 1);

            float bottomPlateEndOffset = GetPlateBeamCutOffset(walls, 2);
            float topPlateEndOffset = GetPlateBeamCutOffset(walls, 3);
            string bottomPlateMaterial = String.Empty;
            string topPlateMaterial = String.Empty;

            // Boards are sorted once here, so both plate scans see them in the order SortBoardList
            // gives. Where several plate boards exist, the material, thickness and Z values kept
            // are those of the last one in that order.
            walls.Boards = SortBoardList(walls.Boards);

            foreach (BoardObj vb in walls.Boards)
            {
                // Each bottom plate board widens the X span. For Y, the first board sets the
                // minimum, and once the sentinel is gone Math.Max is used, so each further board
                // can only raise it. For example, starts of 0 and 1.5 in that order leave 1.5.
                if (vb.OCMFamilyMember == 5)
                {
                    bottomPlateMinX = Math.Min(bottomPlateMinX, vb.CoordXStart);
                    bottomPlateMaxX = Math.Max(bottomPlateMaxX, vb.CoordXStop);
                    if (bottomPlateMinY == Single.MaxValue)
                        bottomPlateMinY = Math.Min(bottomPlateMinY, vb.CoordYStart);
                    else
                        bottomPlateMinY = Math.Max(bottomPlateMinY, vb.CoordYStart);
                    bottomPlateMaxY = Math.Max(bottomPlateMaxY, vb.CoordYStop);
                    bottomPlateYDepth = 0.0f;
                    bottomPlateThickness = vb.CoordZStop - vb.CoordZStart;
                    bottomPlateMaterial = GetPlateMaterial(vb);
                    bottomPlateZBottom = vb.CoordZStart;
                    bottomPlateZTop = vb.CoordZStop;
                }
            }

            foreach (BoardObj vc in walls.Boards)
            {
                // The top plate scan takes the lowest start of all top plate boards as its minimum
                // Y. Its maximum Y is set by the first board and afterwards can only fall, so
                // stops of 97.125 and 95.625 in that order leave 95.625.
                if (vc.OCMFamilyMember == 4)
                {
                    topPlateMinX = Math.Min(topPlateMinX, vc.CoordXStart);
                    topPlateMaxX = Math.Max(topPlateMaxX, vc.CoordXStop);
                    topPlateMinY = Math.Min(topPlateMinY, vc.CoordYStart);
                    if (topPlateMaxY == Single.MinValue)
                        topPlateMaxY = Math.Max(topPlateMaxY, vc.CoordYStop);
                    else
                        topPlateMaxY = Math.Min(topPlateMaxY, vc.CoordYStop);
                    topPlateYDepth = 0.0f;
                    topPlateThickness = vc.CoordZStop - vc.CoordZStart;
                    topPlateMaterial = GetPlateMaterial(vc);
                    topPlateZBottom = vc.CoordZStart;
                    topPlateZTop = vc.CoordZStop;
                }
            }
            // The wall's Y span is overwritten with the plate-derived bottom and top. The notch
            // test in the framing loop compares each plate board against these limits.
            walls.CoordYStart = bottomPlateMinY;
            walls.CoordYStop = topPlateMaxY;
            // Calculate panel height
            float panelHeight = topPlateMaxY - bottomPlateMinY;

            // The panel height, top plate maximum Y minus bottom plate minimum Y, must match one
            // of the scheme's panel heights within distanceTolerance. For example, plates giving 0
            // and 97.125 pass only if 97.125 is in the list. The first match ends the search.
            foreach (var panelHeightValue in options.PanelHeightValues())
            {
                if (panelHeight.IsEqual(panelHeightValue, distanceTolerance))
                {
                    passValidation = true;
                    break;
                }
            }

            // passValidation is only ever set to true here, never reset. If the caller passes
            // false and no height matches, the method returns the still empty builder and writes
            // nothing else.
            if (!passValidation)
            {
                return sb;
            }

            // The sheathing model is built from the plate bounds found above. It supplies the
            // sheet layers used for nailing and boolean rows and the zone limits used for nail Z
            // and seams. It also supplies the end saw lines, which are later extended with rough
            // opening lines.
            PanelSheathing sheathing = new PanelSheathing(walls, options, bottomPlateMinY, topPlateMinY, bottomPlateMaxY, distanceTolerance);
            List<SLLine> endsSLL = sheathing.GetEndsSawLines();


            // filterSpacers collects the basic sub-beam parts that touch or overlap a sheet, each
            // at most once. It later drives the courtesy cuts, rout lines and rough opening saw
            // lines.
            List<BoardObj> filterSpacers = new List<BoardObj>();
            List<NPANailing> topPlateNailingsList = new List<NPANailing>();
            List<NPANailing> bottomPlateNailingsList = new List<NPANailing>();
            Dictionary<string, float> bottomPlateNailingPoints = new Dictionary<string, float>();
            Dictionary<string, float> topPlateNailingPoints = new Dictionary<string, float>();

            // headerPlateNailingPointNL and nlNailing are shared across all boards and
            // sub-assemblies. Every NL helper appends to nlNailing by ref, and the collected lines
            // are written only after the framing, sheathing and plate nailing rows.
            Dictionary<string, float> headerPlateNailingPointNL = new Dictionary<string, float>();
            List<NLNailing> nlNailing = new List<NLNailing>();
            List<float> additionalBottomVerticalPoints = new List<float>();

            // Both calls share additionalBottomVerticalPoints by ref, so points found for the
            // bottom and the top plate land in one list. The framing loop extends that list
            // further, and the horizontal and sub-assembly nail line helpers read it. Each
            // dictionary is re-sorted right after it is built.
            bottomPlateNailingPoints = GetstlNPAPosition(walls, ref additionalBottomVerticalPoints, "BP");
            bottomPlateNailingPoints = SortStringFloatDictionary(bottomPlateNailingPoints);
            topPlateNailingPoints = GetstlNPAPosition(walls, ref additionalBottomVerticalPoints, "TP");
            topPlateNailingPoints = SortStringFloatDictionary(topPlateNailingPoints);


            // HEADER comment row
            sb.AppendLine(string.Format("TXT:LormeNix Structure - {0};", designSoftware));
            // VERSION comment row
            sb.AppendLine(string.Format("VERSION:={0};", options.FileVersion));
            // DateTime.Now in the created row is formatted with the current culture, so the text
            // differs on every run for the same panel.
            sb.AppendLine(string.Format("TXT:{0};", options.MMDLFileName));
            // CREATED BY info row
            sb.AppendLine(String.Format("TXT:Created - {0};", DateTime.Now));
            // PROJECT NO information row
            sb.AppendLine(String.Format("PNO:{0};", jobID));

            // The floor number comes from the first level whose LevelID equals the panel's
            // LevelID. With no match, index 0 is used and the first level's number is written. An
            // empty levels list makes that index throw.
            int levelIdx = 0;

            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].LevelID.Equals(walls.LevelID))
                {
                    levelIdx = i;
                    break;
                }
            }

            // FLOOR NO information row - Wall
            sb.AppendLine(string.Format("FL:{0};", levels[levelIdx].LevelNo));

            // COMPONENT TYPE information row - Wall
            sb.AppendLine(string.Format("ELD:{0};", walls.Category));

            // BUILDING NO information row - Wall
            sb.AppendLine(String.Format("DNO:{0};", walls.PanelLabel));

            // MAIN SECTION definition row
            sb.Append("ELF:");
            // The component measures row gives the panel's X length, the validated panel height
            // and the panel thickness, each right-aligned in 8 characters. These are followed by
            // the literal 1 and three empty fields.
            sb.AppendLine("OUTSIDE;");

            // COMPONENT MEASURES information row
            sb.AppendLine(string.Format("ELM:{0,8}:{1,8}:{2,8}:{3,8}: : : ;",
                strToF1000ths(walls.CoordXStop - walls.CoordXStart),
                strToF1000ths(panelHeight),
                strToF1000ths(walls.PanelThickness),
                "1"));

            // Add empty line for increased readability
            sb.AppendLine("");

            // Vertical CENTRAL LINE information rows - Top Plate.
            if (topPlateMaterial.Length > 0)
            {
                // The top plate row is written only when a top plate board supplied a material.
                // Its length is the plate's X span plus both beam cut offsets, so a span of 120
                // with offsets 0.5 and 0.25 gives 120.75. Its X position is measured from the
                // bottom plate's minimum X and pulled back by the start offset. The same
                // lengthened span is also passed through the units object as the nominal length
                // field.
                sb.AppendLine(String.Format("TS: {0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8}:{8,20};",
                   strToF1000ths((topPlateMaxX - topPlateMinX) + (topPlateStartOffset + topPlateEndOffset), true),
                   strToF1000ths(topPlateMaxY - topPlateMinY),
                   strToF1000ths(topPlateThickness - topPlateYDepth),
                   strToF1000ths(topPlateMinX - bottomPlateMinX - topPlateStartOffset),
                   strToF1000ths(topPlateMinY - bottomPlateMinY),
                   strToF1000ths(topPlateZBottom),
                   "TP",
                    ConvertUtils.ConvertDistance(units, units.DistanceToInternal(topPlateMaxX - topPlateMinX + topPlateStartOffset + topPlateEndOffset, LengthUnits.Feet)),
                   topPlateMaterial
                    ));

            }

            // Vertical CENTRAL LINE information rows - Bottom Plate.
            if (bottomPlateMaterial.Length > 0)
            {
                // The bottom plate row uses the same layout as the top plate row. Because the
                // bottom plate's own minimums are the origin for every position in the file, its X
                // position comes out as 0 minus the start offset and its Y position as 0.
                sb.AppendLine(String.Format("BS: {0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8}:{8,20};",
                    strToF1000ths((bottomPlateMaxX - bottomPlateMinX) + (bottomPlateStartOffset + bottomPlateEndOffset), true),
                    strToF1000ths(bottomPlateMaxY - bottomPlateMinY),
                    strToF1000ths(bottomPlateThickness - bottomPlateYDepth),
                    strToF1000ths(bottomPlateMinX - bottomPlateMinX - bottomPlateStartOffset),
                    strToF1000ths(bottomPlateMinY - bottomPlateMinY),
                    strToF1000ths(bottomPlateZBottom),
                    "BP",
                    ConvertUtils.ConvertDistance(units, units.DistanceToInternal(bottomPlateMaxX - bottomPlateMinX + (bottomPlateStartOffset + bottomPlateEndOffset), LengthUnits.Feet)),
                    bottomPlateMaterial
                ));

            }

            // Add empty lines for increased readability
            sb.AppendLine("");

            // SPACER BOARD definition row - Back-to-back Wall
            sb.AppendLine(String.Format("SPB:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8};",
                strToF1000ths(walls.CoordXStop - walls.CoordXStart),
                strToF1000ths(panelHeight),
                strToF1000ths(walls.PanelThickness),
                "0",
                "0",
                "0",
                walls.PanelLabel
                ));


            // Feature usage flags
            bool AllowFeatUsage = false;

            // One nailing generator serves every CreateNPAList call and both CleanNPAList calls,
            // for plates, boards and sub-beam parts alike.
            PlateNailingGenerator plateNailGenerator = new PlateNailingGenerator(walls, options, distanceTolerance);

            foreach (BoardObj panelPart in walls.Boards)
            {
                walls.Boards = SortBoardList(walls.Boards);
                // Check to see if the board overlaps a header or jack (roughopening)
                float overlapMinX = 0.0f;
                float overlapMaxX = 0.0f;
                float overlapMinY = 0.0f;
                float overlapMaxY = 0.0f;

                // TouchesRoughOpening reports whether this board meets a rough opening and returns
                // the overlap rectangle through the four ref values, which stay 0 when there is
                // none. The result chooses between the opening and non-opening nail line helpers
                // below. It also decides whether stud points are added to the bottom plate nailing
                // points.
                bool touchesRoughOpening = MPOHelpers.TouchesRoughOpening(panelPart, walls.RoughOpenings, ref overlapMinX, ref overlapMaxX, ref overlapMinY, ref overlapMaxY, bottomPlateMinY);

                // Plate boards are handled entirely in this branch and never get an ST or STL row.
                // A plate reaching below the wall's bottom or above its top by more than the
                // tolerance is skipped before any nail lines or angle changes.
                if (panelPart.OCMFamilyMember == 4 || panelPart.OCMFamilyMember == 5)
                {
                    // Skip any notch parts
                    if (panelPart.CoordYStart.IsLessThan(walls.CoordYStart, distanceTolerance) ||
                        panelPart.CoordYStop.IsGreaterThan(walls.CoordYStop, distanceTolerance))
                        continue;
                    // Plate sheathing nail lines are built only when the scheme does not take nail
                    // lines from the structure. Otherwise the structure's own lines are written
                    // later in their place.
                    if (!options.UseStructureFastenerLines)
                    {
                        foreach (BoardObj sheathingPart in sheathing.SheetsLayer)
                        {
                            // A sheet is ignored for this plate when CheckInsufficientOverlapRule
                            // returns true for it. Otherwise the sheet gets nail lines only if its
                            // Z start equals the plate's Z stop within tolerance and the two
                            // overlap.
                            if (CheckInsufficientOverlapRule(sheathingPart, panelPart.OCMFamilyMember, bottomPlateMinY, topPlateMaxY, options))
                                continue;
                            if (sheathingPart.CoordZStart.IsEqual(panelPart.CoordZStop, distanceTolerance) &&
                            MPOHelpers.overlap(sheathingPart, panelPart))
                            {
                                if (!touchesRoughOpening)
                                {
                                    CreateNLListForPlateWithoutOpeningOverlap(ref nlNailing, panelPart, sheathingPart, sheathing, walls);
                                }
                                else
                                {
                                    CreateNLListForPlateWithOpeningOverlap(ref nlNailing, panelPart, sheathingPart, walls, sheathing);
                                }
                            }
                        }
                    }
                    // The angle helpers take the plate's start X, end X, minimum and maximum X by
                    // ref. If they change bottomPlateMinX, positions written afterwards shift with
                    // it. Rows already written keep the earlier origin, including the plate rows
                    // and any board that came before this plate in the sorted order.
                    switch (panelPart.OCMFamilyMember)
                    {
                        case 4: // Top Plate


                            // SLASH begins/ends for beginning/end of top plate
                            panelPart.EndAngle = ReplaceAngleSlashes(panelPart.EndAngle);
                            // Both angle values are passed through ReplaceAngleSlashes and stored
                            // back on the board before the adjust helpers read them.
                            panelPart.StartAngle = ReplaceAngleSlashes(panelPart.StartAngle);
                            AdjustStartAngle(panelPart, ref topPlateSlashStart, ref topPlateStart, ref topPlateMinX);
                            AdjustEndAngle(panelPart, ref topPlateSlashEnd, ref topPlateEnd, ref topPlateMaxX);
                            break;
                        case 5: // Bottom Plate

                            // SLASH begins/ends for beginning/end of bottom plate
                            panelPart.EndAngle = ReplaceAngleSlashes(panelPart.EndAngle);
                            panelPart.StartAngle = ReplaceAngleSlashes(panelPart.StartAngle);
                            AdjustStartAngle(panelPart, ref bottomPlateSlashStart, ref bottomPlateStart, ref bottomPlateMinX);
                            AdjustEndAngle(panelPart, ref bottomPlateSlashEnd, ref bottomPlateEnd, ref bottomPlateMaxX);
                            break;


                    }
                    continue;
                }

                // Family members 3 and 6 get no framing row and no nailing, just like the plates
                // handled above.
                switch (panelPart.OCMFamilyMember)
                {
                    case 3:
                    case 6:
                        continue;
                }

                // Sizes are the board's extents on each axis. X and Y positions are relative to
                // the bottom plate's minimum X and Y, while Z stays absolute. For example, a stud
                // from X 16 to 17.5 on a plate starting at X 0.5 gets length 1.5 and position
                // 15.5.
                string length = strToF1000ths(panelPart.CoordXStop - panelPart.CoordXStart);
                string width = strToF1000ths(panelPart.CoordYStop - panelPart.CoordYStart);
                string height = strToF1000ths(panelPart.CoordZStop - panelPart.CoordZStart);
                string xPosition = strToF1000ths(panelPart.CoordXStart - bottomPlateMinX);
                string yPosition = strToF1000ths((panelPart.CoordYStart - bottomPlateMinY));
                string zPosition = strToF1000ths(panelPart.CoordZStart);
                // By default the nominal length is ActualLength divided by 12 and passed through
                // ConvertDistance. Under the Automation configuration it is replaced by
                // ActualLength rounded to 5 decimals and formatted with strToF1000ths.
                string nominalLength = ConvertUtils.ConvertDistance(units, panelPart.ActualLength / 12);

                // Vertical boards get the ST: prefix. Its trailing space makes it the same width
                // as STL:, which every other board uses.
                sb.Append(panelPart.PartIsVertical.Equals(1) ? "ST: " : "STL:");

                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Automation))
                {
                    nominalLength = strToF1000ths((float)Math.Round(panelPart.ActualLength, 5));
                }

                sb.AppendLine(string.Format("{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,20}:{7,8}:{8,20}:{9,20};",
                    length,
                    width,
                    height,
                    xPosition,
                    yPosition,
                    zPosition,
                    panelPart.FamilyMemberName,
                    nominalLength,
                    panelPart.MaterialSize,
                    panelPart.MaterialGrade));


                // When this board does not touch a rough opening, every board with PartIsVertical
                // 1 offers its start X as a bottom plate nailing point. The key is that start
                // rounded to 2 decimals and converted to text, so starts giving the same text are
                // added only once. Each new point also adds its start plus 0.75 to
                // additionalBottomVerticalPoints.
                if (!touchesRoughOpening)
                {
                    foreach (BoardObj component in walls.Boards)
                    {
                        if (component.PartIsVertical == 1)
                        {
                            string xval = ConvertUtils.ConvertDistance(units, (float)Math.Round(component.CoordXStart, 2));
                            if (!bottomPlateNailingPoints.ContainsKey(xval))
                            {
                                bottomPlateNailingPoints.Add(xval, component.CoordXStart);
                                additionalBottomVerticalPoints.Add(component.CoordXStart + 0.75f);
                            }
                        }
                    }
                }
                // Every framing board gets bottom plate nailing, and its positions overwrite
                // bottomPlateNailPositions on each call. The false argument sits where sub-beam
                // parts pass FamilyMember == 99.
                plateNailGenerator.CreateNPAList(ref bottomPlateNailingsList, true, panelPart, bottomPlateNailingPoints, bottomPlateMinX, bottomPlateMaxX, bottomPlateMinY, bottomPlateMaxY, bottomPlateZBottom, bottomPlateZTop, bottomPlateMinY, out bottomPlateNailPositions, false, bottomPlateStartOffset, bottomPlateEndOffset, options);

                // Top plate nailing and sheathing nail lines are skipped only when
                // ExcludeHeaderNails is on and the board's OCMFamilyMember is 0. isEqualXMinOrMax
                // marks a board that starts at the bottom plate's minimum X or ends at its maximum
                // X, within tolerance.
                if (!options.ExcludeHeaderNails || panelPart.OCMFamilyMember != 0)
                {
                    plateNailGenerator.CreateNPAList(ref topPlateNailingsList, false, panelPart, topPlateNailingPoints, topPlateMinX, topPlateMaxX, topPlateMinY, topPlateMaxY, topPlateZBottom, topPlateZTop, topPlateMaxY, out topPlateNailPositions, false, topPlateStartOffset, topPlateEndOffset, options);
                    bool isEqualXMinOrMax = panelPart.CoordXStart.IsEqual(bottomPlateMinX, distanceTolerance) || panelPart.CoordXStop.IsEqual(bottomPlateMaxX, distanceTolerance);
                    if (!options.UseStructureFastenerLines)
                    {

                        #region Sheathing Nailing
                        foreach (BoardObj sheathingPart in sheathing.SheetsLayer)
                        {
                            // A board whose Z stop differs from the wall's Z stop gets no
                            // sheathing nail lines from any sheet. Sheets that do not overlap the
                            // board are skipped as well.
                            if (!panelPart.CoordZStop.IsEqual(walls.CoordZStop, distanceTolerance))    // skip over parts that are back-to-back
                            {
                                continue;
                            }
                            if (!MPOHelpers.overlap(sheathingPart, panelPart))
                            {
                                continue;
                            }
                            // Create list of NL's for spacer boards (studs)
                            if (panelPart.PartIsVertical > 0)
                            {

                                // skipSeamCheck is always true when
                                // SkipAdjacentNonSeamNailingVerticalMember is off. When it is on,
                                // it is true only if a sheet edge lies near a board edge without
                                // matching it. A sheet starting at 48.25 against a stud starting
                                // at 48.0 differs by 0.25, under 0.5, so it is true. Equal edges,
                                // or edges 0.5 or more apart, leave it false.
                                bool skipSeamCheck = false;
                                if (!options.SkipAdjacentNonSeamNailingVerticalMember)
                                {
                                    skipSeamCheck = true;
                                }
                                else
                                {
                                    skipSeamCheck = (!sheathingPart.CoordXStart.IsEqual(panelPart.CoordXStart, distanceTolerance) && 0.5f.IsGreaterThan((float)Math.Abs(sheathingPart.CoordXStart - panelPart.CoordXStart), distanceTolerance)) || (!sheathingPart.CoordXStop.IsEqual(panelPart.CoordXStop, distanceTolerance) && 0.5f.IsGreaterThan((float)Math.Abs(sheathingPart.CoordXStop - panelPart.CoordXStop), distanceTolerance));
                                }

                                // onSeam is true when the sheathing zone's minimum or maximum X
                                // falls inside the board's X span, inclusive within tolerance.
                                // Vertical members go to the vertical helper. Every other board
                                // goes to the horizontal helper with the stud spacing, opening
                                // edges and extra vertical points. Both helpers can set
                                // AllowFeatUsage by ref.
                                bool onSeam = (sheathing.ZoneMinX.IsBetweenOrEqual(panelPart.CoordXStart, panelPart.CoordXStop, distanceTolerance)) || (sheathing.ZoneMaxX.IsBetweenOrEqual(panelPart.CoordXStart, panelPart.CoordXStop, distanceTolerance));
                                CreateNLListForVerticalMember(ref nlNailing, panelPart, sheathingPart, skipSeamCheck, walls, touchesRoughOpening, overlapMinX, overlapMaxX, overlapMinY, overlapMaxY, isEqualXMinOrMax, onSeam, ref AllowFeatUsage, sheathing, options);
                            }
                            else
                            {
                                // Create list of NL's for Non-Spacer boards
                                CreateNLListForHorizontalMember(ref nlNailing, panelPart, sheathingPart, false, walls.onSpacing, walls.StudSpacing, touchesRoughOpening, overlapMinX, overlapMaxX, overlapMinY, overlapMaxY, isEqualXMinOrMax, walls.LeftRoughOpeningEdges, walls.RightRoughOpeningEdges, additionalBottomVerticalPoints, ref AllowFeatUsage, sheathing, walls);
                            }
                        }
                        #endregion
                    }
                }
            }

            // Add any attached beams.
            int idxSubBeams = 0;
            // MoveAllDummyMemberToSubBeampockets runs after sorting and before the loop, so
            // whatever it changes is already in the list the loop enumerates.
            walls.SubAssemblies = SortAssemblyList(walls.SubAssemblies);
            MoveAllDummyMemberToSubBeampockets(walls);
            foreach (SubAssemblyObj subBeam in walls.SubAssemblies)
            {
                // A sub-assembly without boards writes nothing, not even its open and close rows,
                // and does not advance idxSubBeams. FamilyMember 20 opens with MSB: and closes
                // with MSE;, and every other family uses SUB: and SUE;.
                if (subBeam.Boards.Count == 0) continue;
                // Open a sub-assembly definition
                if (subBeam.FamilyMember == 20)
                    sb.Append("MSB:");
                else
                    sb.Append("SUB:");

                subBeam.Boards = SortBoardList(subBeam.Boards);

                // Sub-beam or Opening definition row
                idxSubBeams += 1;
                // The definition row uses the assembly's own length, height and thickness, with
                // positions relative to the bottom plate origin. Its name is the assembly name, #,
                // the panel label, -, and the count of sub-assemblies written so far. For example,
                // the second written assembly on panel P1 gets Header#P1-2.
                sb.AppendLine(string.Format("{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,20};",
                    strToF1000ths(subBeam.CompLength),
                    strToF1000ths(subBeam.CompHeight),
                    strToF1000ths(subBeam.CompThickness),
                    strToF1000ths(subBeam.CoordXStart - bottomPlateMinX),
                    strToF1000ths(subBeam.CoordYStart - bottomPlateMinY),
                    strToF1000ths(subBeam.CoordZStart),
                    subBeam.SubAssemblyName + "#" + walls.PanelLabel + "-" + idxSubBeams));

                // sortedSubBeamBoards ends up holding only this sub-assembly's parts with
                // FamilyMember -1. It is passed to the sub-assembly and opening nail line helpers.
                List<BoardObj> sortedSubBeamBoards = new List<BoardObj>();
                List<BoardObj> collection = subBeam.Boards;
                // OrderBy on a boolean key puts false before true and keeps the original order
                // within each group. For file version 3.0, parts whose PartIsVertical is not 0
                // come first. For other versions, parts whose PartIsVertical is not 1 come first.
                if (options.FileVersion == "3.0")
                    collection = collection.OrderBy(p => p.PartIsVertical == 0).ToList();
                else
                    collection = collection.OrderBy(p => p.PartIsVertical == 1).ToList();

                // Add all the parts that make up the sub-assembly

                foreach (BoardObj subBeamPart in collection)
                {
                    // If sub beam has a "basic" beam component category, communicate that to the saw.
                    if (subBeamPart.FamilyMember == -1)
                    {
                        sortedSubBeamBoards.Add(subBeamPart);

                        // The part is added to filterSpacers at most once, by the first sheet it
                        // overlaps or touches. Both branches break, so the remaining sheets are
                        // not checked.
                        foreach (BoardObj sheathingPart in sheathing.SheetsLayer)
                        {
                            // Check that this sub-beam is overlapping with the sheathing.
                            if (MPOHelpers.overlap(sheathingPart, subBeamPart) ||
                                MPOHelpers.touch(sheathingPart, subBeamPart))
                            {
                                if (filterSpacers.Contains(subBeamPart))
                                {
                                    break;
                                }
                                filterSpacers.Add(subBeamPart);
                                break;
                            }

                        }
                    }

                    // A basic part in one of these families still counts as a spacer, since it was
                    // recorded above before this skip. It gets no ST row and no plate nailing.
                    switch (subBeamPart.OCMFamilyMember)
                    {
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 63:
                            // Jack/postpocket, plates, or band discard.
                            continue;
                    }

                    // These rows follow the same layout and origin as board rows in the framing
                    // loop, including the Automation override of the nominal length.
                    string length = strToF1000ths(subBeamPart.CoordXStop - subBeamPart.CoordXStart);
                    string width = strToF1000ths(subBeamPart.CoordYStop - subBeamPart.CoordYStart);
                    string height = strToF1000ths(subBeamPart.CoordZStop - subBeamPart.CoordZStart);
                    string xPosition = strToF1000ths(subBeamPart.CoordXStart - bottomPlateMinX);
                    string yPosition = strToF1000ths(subBeamPart.CoordYStart - bottomPlateMinY);
                    string zPosition = strToF1000ths(subBeamPart.CoordZStart);
                    string nominalLength = ConvertUtils.ConvertDistance(units, (float)subBeamPart.ActualLength / 12);


                    sb.Append(subBeamPart.PartIsVertical.Equals(1) ? "ST: " : "STL:");

                    if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Automation))
                    {
                        nominalLength = strToF1000ths((float)Math.Round(subBeamPart.ActualLength, 5));
                    }
                    sb.AppendLine(string.Format("{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,20}:{7,8}:{8,20}:{9,20};",
                        length,
                        width,
                        height,
                        xPosition,
                        yPosition,
                        zPosition,
                        subBeamPart.FamilyMemberName,
                        nominalLength,
                        subBeamPart.MaterialSize,
                        subBeamPart.MaterialGrade));

                    // Bottom plate nailing is always requested for the part, with the part's
                    // FamilyMember == 99 passed as the flag.
                    plateNailGenerator.CreateNPAList(ref bottomPlateNailingsList, true, subBeamPart, bottomPlateNailingPoints, bottomPlateMinX, bottomPlateMaxX, bottomPlateMinY, bottomPlateMaxY, bottomPlateZBottom, bottomPlateZTop, bottomPlateMinY, out bottomPlateNailPositions, subBeamPart.FamilyMember == 99, bottomPlateStartOffset, bottomPlateEndOffset, options);

                    // Top plate nailing is skipped only for file version 4.0 with
                    // ExcludeHeaderNails on and a part whose OCMFamilyMember is 0 or FamilyMember
                    // is 1. For every other version it still runs.
                    if (options.ExcludeHeaderNails && (subBeamPart.OCMFamilyMember == 0 || subBeamPart.FamilyMember == 1) && options.FileVersion == "4.0")
                        continue;

                    plateNailGenerator.CreateNPAList(ref topPlateNailingsList, false, subBeamPart, topPlateNailingPoints, topPlateMinX, topPlateMaxX, topPlateMinY, topPlateMaxY, topPlateZBottom, topPlateZTop, topPlateMaxY, out topPlateNailPositions, subBeamPart.FamilyMember == 99, topPlateStartOffset, topPlateEndOffset, options);
                }

                // Whole-assembly sheathing nail lines are built from each sheet the assembly
                // overlaps, unless the assembly is FamilyMember 99 or structure nail lines are in
                // use. FamilyMember 25 uses the opening helper and other families the sub-assembly
                // helper. Both helpers share headerPlateNailingPointNL across assemblies.
                if (subBeam.FamilyMember != 99 && !options.UseStructureFastenerLines)
                {
                    foreach (BoardObj sheathingPart in sheathing.SheetsLayer)
                    {
                        if (MPOHelpers.overlap(subBeam, sheathingPart))
                        {
                            // Create list of NL's for beams

                            if (subBeam.FamilyMember == 25)
                            {
                                CreateNLListForOpening(ref nlNailing, walls, subBeam, sheathingPart, headerPlateNailingPointNL, bottomPlateMinY, sortedSubBeamBoards, additionalBottomVerticalPoints, options, sheathing);
                            }
                            else
                            {
                                CreateNLListForSubAssembly(ref nlNailing, walls, subBeam, sheathingPart, headerPlateNailingPointNL, bottomPlateMinY, sortedSubBeamBoards, additionalBottomVerticalPoints, options, sheathing);
                            }
                        }
                    }
                }

                // Close the sub-assembly definition
                if (subBeam.FamilyMember == 20)
                    sb.AppendLine("MSE;");
                else
                    sb.AppendLine("SUE;");
            }

            // End of SPACER_BOARD definition
            sb.AppendLine("SPE;");

            // BOOLEAN SECTION information - Sheathing
            foreach (BoardObj sheathingPart in sheathing.FilteredSheetsLayer)
            {
                // Each filtered sheet writes one row through WriteSheetBELine, then a BE; row. The
                // edits below are made on the object returned by Copy, not on the sheet held in
                // FilteredSheetsLayer.
                BoardObj baseSheetObj = sheathingPart.Copy();

                sb.Append("BOO1:");
                // Spaces are removed from the material code, and the result is cut to its first 20
                // characters. A 26 character code keeps only characters 1 to 20.
                var sheathingMaterial = (baseSheetObj.MaterialCode.Replace(" ", ""));

                if (sheathingMaterial.Length > 20)
                {
                    sheathingMaterial = sheathingMaterial.Substring(0, 20);
                }

                // Find length of current sheet
                float length = baseSheetObj.CoordXStop - baseSheetObj.CoordXStart;
                // A sheet counts as full height here when its X length is 48 and its nominal
                // length equals its Y height, both within tolerance.
                bool isQuardSheet = baseSheetObj.NominalLength.IsEqual(baseSheetObj.CoordYStop - baseSheetObj.CoordYStart, distanceTolerance) && length.IsEqual(48f, distanceTolerance);


                // Height replacement and width trimming apply only when SheathingOptions is 1.
                if (options.SheathingOptions == 1)
                {
                    // Check for replacing quad heigh sheets to wall panel height sheet option
                    if (options.ReplaceFullHeightSheetOption && (baseSheetObj.CoordYStart.IsLessThan(bottomPlateMaxY, distanceTolerance)) && (baseSheetObj.CoordYStop.IsGreaterThan(topPlateMinY, distanceTolerance)))
                    {
                        // A sheet that starts below the bottom plate's maximum Y and ends above
                        // the top plate's minimum Y spans both plates. Its height is reset to its
                        // nominal length, measured up from its start.
                        baseSheetObj.CoordYStop = baseSheetObj.CoordYStart + baseSheetObj.NominalLength;
                    }

                    // Check for Sheet width trimming option
                    if (options.TrimSheathingWidthOption)
                    {
                        // Trimming pulls in the sheet's right edge by TrimSheathingWidthValue, so
                        // a sheet ending at X 96 with a trim of 0.125 now ends at 95.875. Full
                        // height sheets are trimmed only when TrimFullHeightSheet is set, and all
                        // other sheets always are.
                        if (isQuardSheet && options.TrimFullHeightSheet)
                        {
                            baseSheetObj.CoordXStop -= options.TrimSheathingWidthValue;
                        }
                        else if (!isQuardSheet)
                        {
                            baseSheetObj.CoordXStop -= options.TrimSheathingWidthValue;
                        }
                    }
                }

                sb.AppendLine(WriteSheetBELine(baseSheetObj, walls.PanelLabel, sheathingMaterial, bottomPlateMinX, bottomPlateMinY, options));
                sb.AppendLine("BE;");

            }

            sb.AppendLine("");

            // Add temporary FASTENER_LINE information - Wall
            sb.AppendLine("FRAMING_STATION;");


            // Refine sheathing nailing output
            topPlateNailingsList = SortNPAList(topPlateNailingsList);
            // Both plate lists are sorted, then passed through CleanNPAList. Each nailing is then
            // adjusted against the FamilyMember 99 sub-assemblies using its own plate's Y band,
            // with the boolean set to true for the bottom plate.
            bottomPlateNailingsList = SortNPAList(bottomPlateNailingsList);
            topPlateNailingsList = plateNailGenerator.CleanNPAList(topPlateNailingsList, options);
            bottomPlateNailingsList = plateNailGenerator.CleanNPAList(bottomPlateNailingsList, options);
            var dummyAssemblies = walls.SubAssemblies.Where(subBeam => subBeam.FamilyMember == 99).ToList();

            foreach (NPANailing nailing in topPlateNailingsList)
            {

                AdjustDummyAssemblyNPANailing(nailing, dummyAssemblies, topPlateMinY, topPlateMaxY, false);

                // The instruction name is NPA for file version 3.0 and FST for every other
                // version. Both plates are written relative to the bottom plate origin, each with
                // the positions array from the last CreateNPAList call for that plate.
                string nplCommand = options.FileVersion == "3.0" ? "NPA" : "FST";
                sb.Append(WriteNPAInstruction(nailing, nplCommand, bottomPlateMinX, bottomPlateMinY, options.FramingNailValue, topPlateNailPositions));
            }

            foreach (NPANailing nailing in bottomPlateNailingsList)
            {
                AdjustDummyAssemblyNPANailing(nailing, dummyAssemblies, bottomPlateMinY, bottomPlateMaxY, true);

                string nplCommand = options.FileVersion == "3.0" ? "NPA" : "FST";
                sb.Append(WriteNPAInstruction(nailing, nplCommand, bottomPlateMinX, bottomPlateMinY, options.FramingNailValue, bottomPlateNailPositions));
            }

            sb.AppendLine("");

            // PANEL IDENTIFICATION TOPRAIL information rows - Wall

            float halfLength = (float)walls.PanelLength / 2.0f;

            // PANEL_IDENTIFICATION_TOPRAIL information for Inside top plate
            sb.AppendLine("PANEL_IDENTIFICATION_TOPRAIL;");
            // WallInkCommand receives the label, half the panel length, the top plate's maximum Y
            // relative to the bottom plate origin, and half the panel thickness.
            sb.AppendLine(WallInkCommand(walls.PanelLabel, halfLength, topPlateMaxY - bottomPlateMinY, walls.PanelThickness / 2.0f, options));
            sb.AppendLine("");
            if (options.FileVersion.Equals("3.0"))
            {
                // PANEL_IDENTIFICATION_TOPRAIL information for Inside top plate
                sb.AppendLine("PANEL_IDENTIFICATION_TOPRAIL_INSIDE;");
                // Version 3.0 adds a second block for the inside, which uses the top plate's
                // minimum Y in place of its maximum.
                sb.AppendLine(WallInkCommand(walls.PanelLabel, halfLength, topPlateMinY - bottomPlateMinY, walls.PanelThickness / 2.0f, options));
                sb.AppendLine("");
            }

            // FASTENER_LINE command row(s) - Wall
            sb.AppendLine("NAILING_BOARD_OUTSIDE;");

            if (options.UseStructureFastenerLines)
            {
                // With structure nail lines, panelObj's lines are copied to a new list, sorted by
                // start X then start Y, and written with their own coordinates and spacing, not
                // shifted to the bottom plate origin. Each fastener name is looked up in
                // FastenerList. DefaultFastenerId is used when that list is null or no name
                // matches.
                List<INailLine> sortedNails = new List<INailLine>(panelObj.StructureNailLines);
                sortedNails.Sort((n1, n2) =>
                {
                    int compare = n1.StartPoint.X.CompareTo(n2.StartPoint.X);
                    if (compare == 0)
                    {
                        return n1.StartPoint.Y.CompareTo(n2.StartPoint.Y);
                    }
                    return compare;
                });
                foreach (INailLine nl in sortedNails)
                {
                    var xNLStart = nl.StartPoint.X;
                    var yNLStart = nl.StartPoint.Y;
                    var zNLStart = nl.StartPoint.Z;
                    var xNLStop = nl.EndPoint.X;
                    var yNLStop = nl.EndPoint.Y;
                    var zNLStop = nl.EndPoint.Z;

                    string fastenerID = options.DefaultFastenerId;
                    if (options.FastenerList != null)
                    {
                        FastenerInfo nailInfo = options.FastenerList.FirstOrDefault(f => f.Name == nl.FastenerType);
                        if (nailInfo != null)
                        {
                            fastenerID = nailInfo.Id;
                        }
                    }
                    sb.AppendLine(string.Format("NL: {0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8};",
                       strToF1000ths(xNLStart),
                       strToF1000ths(yNLStart),
                       strToF1000ths(zNLStart),
                       strToF1000ths(xNLStop),
                       strToF1000ths(yNLStop),
                       strToF1000ths(zNLStop),
                       strToF1000ths(nl.Spacing),
                       fastenerID
                       ));
                }
            }
            else
            {
                // Generated lines are sorted by start X then Y and merged by
                // CombineNLNailingLines. They are then sorted again, so the written order follows
                // start X then Y after merging.
                if (nlNailing.Count > 0)
                {
                    // Sort all nailing locations
                    nlNailing.Sort(delegate (NLNailing n1, NLNailing n2)
                    {
                        int compare = n1.XStart.CompareTo(n2.XStart);
                        if (compare == 0)
                        {
                            return n1.YStart.CompareTo(n2.YStart);
                        }
                        return compare;
                    });

                    // Group all NLs together that are adjacent to each other
                    CombineNLNailingLines(ref nlNailing);

                    // Sort all nailing locations again
                    nlNailing.Sort(delegate (NLNailing n1, NLNailing n2)
                    {
                        int compare = n1.XStart.CompareTo(n2.XStart);
                        if (compare == 0)
                        {
                            return n1.YStart.CompareTo(n2.YStart);
                        }
                        return compare;
                    });

                    // Create fastening lines
                    foreach (NLNailing nl in nlNailing)
                    {
                        // Only lines that pass isNlNodeValid with 1.5 are written, and only
                        // axis-aligned ones. A line whose start and stop differ in both X and Y
                        // matches neither branch below and is dropped.
                        if (isNlNodeValid(nl, 1.5f))
                        {
                            string fastenerID = options.DefaultFastenerId;
                            if (options.FastenerList != null)
                            {
                                FastenerInfo nailInfo = options.FastenerList.FirstOrDefault(f => f.Name == nl.FastenerType);
                                if (nailInfo != null)
                                {
                                    fastenerID = nailInfo.Id;
                                }
                            }

                            // Vertical lines are shortened by 0.75 at each end and placed at the
                            // sheathing zone's maximum Z. A line from relative Y 0 to 96 becomes
                            // 0.75 to 95.25. A line exactly 1.5 long is excluded first, because
                            // trimming would leave it with no length. Check3DLineHasZeroLength
                            // then drops any other zero-length result.
                            if (nl.XStart.IsEqual(nl.XStop, distanceTolerance) && !nl.YStart.IsEqual(nl.YStop - 1.5f, distanceTolerance))
                            {
                                // Start point parameters
                                var xNLStart = nl.XStart - bottomPlateMinX;
                                var yNLStart = (nl.YStart - bottomPlateMinY + 0.75f);
                                var zNLStart = sheathing.ZoneMaxZ;

                                // Stop point parameters
                                var xNLStop = nl.XStop - bottomPlateMinX;
                                var yNLStop = (nl.YStop - bottomPlateMinY - 0.75f);
                                var zNLStop = sheathing.ZoneMaxZ;

                                if (!WallUtils.Check3DLineHasZeroLength(xNLStart, yNLStart, zNLStart, xNLStop, yNLStop, zNLStop))
                                {
                                    // NL: xstart, ystart, zstart, xstop, ystop, zstop, nailing distance, fastener ID
                                    sb.AppendLine(string.Format("NL: {0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8};",
                                   strToF1000ths(xNLStart),
                                   strToF1000ths(yNLStart),
                                   strToF1000ths(zNLStart),
                                   strToF1000ths(xNLStop),
                                   strToF1000ths(yNLStop),
                                   strToF1000ths(zNLStop),
                                   strToF1000ths(nl.nailingDistance),
                                   fastenerID));
                                }
                            }
                            else if (nl.YStart.IsEqual(nl.YStop, distanceTolerance) && !nl.XStart.IsEqual(nl.XStop - 1.5f, distanceTolerance))
                            {
                                // Start point parameters
                                var xNLStart = (nl.XStart - bottomPlateMinX + 0.75f);
                                // Horizontal lines get the same 0.75 trim at each X end, and the
                                // same exclusion of lines exactly 1.5 long.
                                var yNLStart = nl.YStart - bottomPlateMinY;
                                var zNLStart = sheathing.ZoneMaxZ;

                                // Stop point parameters
                                var xNLStop = (nl.XStop - bottomPlateMinX - 0.75f);
                                var yNLStop = nl.YStop - bottomPlateMinY;
                                var zNLStop = sheathing.ZoneMaxZ;

                                if (!WallUtils.Check3DLineHasZeroLength(xNLStart, yNLStart, zNLStart, xNLStop, yNLStop, zNLStop))
                                {
                                    // NL: xstart, ystart, zstart, xstop, ystop, zstop, nailing distance, fastener ID
                                    sb.AppendLine(string.Format("NL: {0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8};",
                                    strToF1000ths(xNLStart),
                                    strToF1000ths(yNLStart),
                                    strToF1000ths(zNLStart),
                                    strToF1000ths(xNLStop),
                                    strToF1000ths(yNLStop),
                                    strToF1000ths(zNLStop),
                                    strToF1000ths(nl.nailingDistance),
                                    fastenerID));
                                }
                            }
                        }
                    }
                }
            }

            #region COURTESY CUTS / SAW LINE
            sb.AppendLine("");

            // Courtesy cuts are written for each spacer part and each zone with
            // CourtesyCutOnOpenings. Type 3 uses the top corner safety cut, and any other type
            // cuts at each corner. The flag is set only inside this loop, so with no spacer parts
            // it stays false and the rout or saw line section below runs.
            bool courtesyCutIsConfigured = false;
            foreach (var rpObj in filterSpacers)
            {
                foreach (var zone in sheathing.Zones)
                {
                    if (zone.CourtesyCutOnOpenings)
                    {
                        courtesyCutIsConfigured = true;
                        if (zone.CourtesyCutsettings.CourtesyCutType == 3)
                        {
                            CreateSheetZoneSafetyCourtesyCutForTopCorners(zone, rpObj, bottomPlateThickness, bottomPlateMinX, bottomPlateMinY, bottomPlateMaxY, sb);
                        }
                        else
                        {
                            CreateSheetZoneCourtesyCutsForEachCorner(zone, rpObj, bottomPlateThickness, bottomPlateMinX, bottomPlateMinY, bottomPlateMaxY, sb);
                        }
                    }
                }
            }

            // Rout or saw lines are written only when no courtesy cut was configured. Rout lines
            // need file version 4.0 and UseRoutLinesInsteadOfSawLines. Each spacer part then gives
            // an ROB start row, one RL row per move point and an ROE row, with X shifted to the
            // bottom plate origin and Y and Z left as given. The feed is fixed at 1 and the speed
            // at 0.
            if (!courtesyCutIsConfigured)
            {
                if (options.FileVersion == "4.0" && options.UseRoutLinesInsteadOfSawLines)
                {
                    int routerFeed = 1;
                    float routerSpeed = 0f;
                    sb.AppendLine("ROUTING_BOARD_OUTSIDE;");
                    foreach (BoardObj bo in filterSpacers)
                    {
                        RoutLineObj roughOpeningRoutLine = CreateRoughOpeningRoutLine(bo, sheathing.ZoneMinZ, sheathing.ZoneMaxZ, bottomPlateMinY);

                        var xRTPStart = ((PointObj)roughOpeningRoutLine.StartingPoint).X - bottomPlateMinX;
                        var yRTPStart = ((PointObj)roughOpeningRoutLine.StartingPoint).Y;
                        var zRTPStart = roughOpeningRoutLine.StartingPoint.Z;

                        sb.AppendLine(string.Format("ROB:{0,8}:{1,8}:{2,8}:{3,8};",
                               strToF1000ths(xRTPStart),
                               strToF1000ths(yRTPStart),
                               strToF1000ths(zRTPStart),
                               routerFeed));

                        foreach (Point3DObj routPoints in roughOpeningRoutLine.MoveToPoints)
                        {
                            var xRTLStart = ((PointObj)routPoints).X - bottomPlateMinX;
                            var yRTLStart = ((PointObj)routPoints).Y;
                            var zRTLStart = routPoints.Z;

                            sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};",
                                   strToF1000ths(xRTLStart),
                                   strToF1000ths(yRTLStart),
                                   strToF1000ths(zRTLStart),
                                   routerSpeed));
                        }

                        sb.AppendLine("ROE;");
                        sb.AppendLine("");
                    }
                }
                else
                {
                    // The section header is MILLING_BOARD_OUTSIDE for version 3.0 and SAW_LINE
                    // otherwise. Rough opening lines for the spacer parts are appended to the
                    // sheathing end lines. Each line is written with X shifted to the origin, Y
                    // unchanged and its Z start and stop swapped. Zero-length lines are dropped,
                    // and the last two fields are the literals 900 and 1.
                    sb.AppendLine(options.FileVersion == "3.0" ? "MILLING_BOARD_OUTSIDE;" : "SAW_LINE;");
                    CreateRoughOpeningSLList(ref endsSLL, filterSpacers, sheathing.ZoneMinZ, sheathing.ZoneMaxZ, bottomPlateMinY);
                    foreach (SLLine item in endsSLL)
                    {
                        var xStart = item.XStart - bottomPlateMinX;
                        var yStart = item.YStart;
                        var zStart = item.ZStop;
                        var xStop = item.XStop - bottomPlateMinX;
                        var yStop = item.YStop;
                        var zStop = item.ZStart;

                        if (!WallUtils.Check3DLineHasZeroLength(xStart, yStart, zStart, xStop, yStop, zStop))
                        {
                            // SL: xstart, ystart, zstart, xstop, ystop, zstop, diameter, mill depth.
                            sb.AppendLine(string.Format("SL:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8};",
                            strToF1000ths(xStart),
                            strToF1000ths(yStart),
                            strToF1000ths(zStart),
                            strToF1000ths(xStop),
                            strToF1000ths(yStop),
                            strToF1000ths(zStop),
                            "900",
                            "1"));
                        }

                    }
                }
            }
            #endregion

            sb.AppendLine("");

            // The drilling and stacking helpers append their rows directly to the same builder,
            // and drilling receives the bottom plate origin.
            WriteDrillingCommands(walls, sb, bottomPlateMinX, bottomPlateMinY);

            sb.AppendLine("");

            GetStackingData(walls, options, sb, job);

            // PANEL_CUT definition rows
            sb.AppendLine("PANEL_CUT;");
            // Four CPA rows give the bottom end, top end, bottom start and top start cuts, in that
            // order. X is the plate end or start set by the angle helpers, relative to the bottom
            // plate's minimum X. Y is 0 for the bottom plate and the top plate's maximum Y for the
            // top. The angle is multiplied by 10 and truncated, so 22.5 becomes 225.
            sb.AppendLine(string.Format("CPA:{0,8}:{1,8}:{2,8};",
              strToF1000ths(bottomPlateEnd - bottomPlateMinX),
              "0",
              (int)(bottomPlateSlashEnd * 10f)));
            sb.AppendLine(string.Format("CPA:{0,8}:{1,8}:{2,8};",
              strToF1000ths(topPlateEnd - bottomPlateMinX),
              strToF1000ths(topPlateMaxY - bottomPlateMinY),
              (int)(topPlateSlashEnd * 10f)));
            sb.AppendLine(string.Format("CPA:{0,8}:{1,8}:{2,8};",
              strToF1000ths(bottomPlateStart - bottomPlateMinX),
              "0",
              (int)(bottomPlateSlashStart * 10f)));
            sb.AppendLine(string.Format("CPA:{0,8}:{1,8}:{2,8};",
              strToF1000ths(topPlateStart - bottomPlateMinX),
              strToF1000ths(topPlateMaxY - bottomPlateMinY),
              (int)(topPlateSlashStart * 10f)));
            sb.AppendLine("");

            // End program
            sb.AppendLine("EOF;");

            // The builder is returned ending with EOF;. Only the early height check above can
            // return it empty.
            return sb;

        }
        #endregion
    }
}
