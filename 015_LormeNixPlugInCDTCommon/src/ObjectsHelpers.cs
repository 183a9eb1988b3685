namespace LormeNix.PlugIn.CDTCommon
{
    using LormeNix.PlugIn.PanelObjects;
    using LormeNix.PlugIn.Settings;
    using LormeNix.PlugIn.PanelUtils;
    using Daldaren.Entity;
    using Daldaren.Member;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Provides helper methods for creating LormeNix Structure objects and writing them to CDT files.
    /// This class is responsible for the validation of wall and floor panel objects and the output of these objects to CDT files.
    /// It also performs transformations that need to be done to the objects before they are written to the files.
    /// Transformations include such operations as removing overlapped objects, calculating nailing lines, etc.  
    /// </summary>
    public static partial class ObjectsHelpers
    {
        /// <summary>
        /// The degree to radian
        /// </summary>
        private const double deg2rad = System.Math.PI / 180f;

        /// <summary>
        /// The inch to millimeters conversion
        /// </summary>
        private const float InchToMillimeters = 25.4f;

        /// <summary>
        /// The conversion factor from inch to 1/1000th of inch
        /// </summary>
        private const float I2F1000ths = 1000 / 12.0f; // 1000/12" or 1000/304.8mm

        /// <summary>
        /// The sheet part overlap nailing offset
        /// </summary>
        private const float sheetPartOverlapNaillingOffset = 0.5f;

        /// <summary>
        /// The string precision 
        /// </summary>
        private const string PRECISION = "N2";

        /// <summary>
        /// The truncate
        /// </summary>
        private const int TRUNCATE = 2;

        /// <summary>
        /// FloorMembers the object sort comparer.
        /// </summary>
        /// <param name="a">The member a.</param>
        /// <param name="b">The member b.</param>
        /// <returns>Returns the sort result.</returns>
        private static int FloorMemberObjectSortComparer(FloorMemberObj a, FloorMemberObj b)
        {
            /*  Because the operator is < for the compare function we want the first less than the second, means "a-b"    */

            int rslt = a.OCMStructureTypeName.CompareTo(b.OCMStructureTypeName);

            // Members are ordered by structure type name first, so all members of one type are
            // written together.
            if (rslt == 0)
            {
                // Each later coordinate is compared only when the earlier ones are equal within
                // distanceTolerance. Values inside the tolerance are treated as ties, even when
                // CompareTo would separate them.
                rslt = a.CoordXStart.CompareTo(b.CoordXStart);
                if (a.CoordXStart.IsEqual(b.CoordXStart, distanceTolerance))
                {
                    rslt = a.CoordYStart.CompareTo(b.CoordYStart);
                    if (a.CoordYStart.IsEqual(b.CoordYStart, distanceTolerance))
                    {
                        // If the start point matches within tolerance, the stop X decides the
                        // order, and then the stop Y.
                        rslt = a.CoordXStop.CompareTo(b.CoordXStop);
                        if (a.CoordXStop.IsEqual(b.CoordXStop, distanceTolerance))
                        {
                            rslt = a.CoordYStop.CompareTo(b.CoordYStop);
                        }
                    }
                }
            }

            // A negative result puts a before b. Zero means the two members match on type and all
            // four coordinates.
            return rslt;
        }

        /// <summary>
        /// Checks the left string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="maxLength">Length of the maximum.</param>
        /// <returns>Returns the left string that is truncated at the maximum length.</returns>
        private static string LeftString(string value, int maxLength)
        {
            // A null or empty value is returned unchanged, so a null input gives a null result.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // The absolute value is used, so a negative length truncates the same as a positive
            // one. For example, -5 keeps the first 5 characters.
            maxLength = Math.Abs(maxLength);

            // Strings at or under the limit are returned as they are. Longer ones keep only the
            // leading maxLength characters.
            return value.Length > maxLength ? value.Substring(0, maxLength) : value;
        }

        /// <summary>
        /// Writes CDT files from the given floor panel objects. 
        /// </summary>
        /// <param name="jobObject">The job object that contains the floor panel objects.</param>
        /// <param name="options">The conversion parameters</param>
        public static void WriteCDTFloorPanelsToFile(JobObj jobObject, SchemeDef options)
        {
            String gotoFilePathName = options.FileDestination;
            if (options.CreateJobFolder)
            {
                // With CreateJobFolder set, files go into a subfolder named after the job id under
                // the destination folder.
                gotoFilePathName = options.FileDestination + Path.DirectorySeparatorChar + jobObject.JobID;
            }

            StringBuilder wpsFile = new StringBuilder();
            foreach (FloorPanelObj fp in jobObject.FloorPanels)
            {
                // CreateFloorPanelOutput sets this flag to true, so a panel is written whenever
                // the call returns. The flag still guards both the file and its entry in the list
                // file.
                bool noZeroLengthLines = false;
                StringBuilder result = CreateFloorPanelOutput(jobObject, fp, options, jobObject.DesignSoftware, jobObject.JobID, ref noZeroLengthLines);

                if (noZeroLengthLines)
                {
                    // The file name is the panel label plus the trimmed postfix and the .CDT
                    // extension. For example, label "F1" with postfix " A " gives "F1A.CDT".
                    string gotoFilePath = string.Format("{0}{1}{2}{3}.CDT", gotoFilePathName, Path.DirectorySeparatorChar, fp.PanelLabel, options.FilePostfix.Trim());

                    SaveToFile(gotoFilePath, result);
                    // The list file gets one label per line, and only for panels whose file was
                    // actually saved.
                    wpsFile.AppendLine(fp.PanelLabel);
                }
            }

            // No .WPS file is written when no panel produced output, so an empty job leaves no
            // list file behind.
            if (wpsFile.Length > 0)
            {
                SaveToFile(string.Format("{0}{1}{2}.WPS", gotoFilePathName, Path.DirectorySeparatorChar, jobObject.JobID), wpsFile);
            }
        }

        /// <summary>
        /// Writes CDT files from the given wall panel objects. 
        /// </summary>
        /// <param name="jobObject">The job object.</param>
        /// <param name="options">The options.</param>
        /// <param name="duplicateWalls">The list of panel Ids to be ignored because they are duplcate wall objects (repititive creation).</param>
        public static void WriteCDTWallPanelsToFile(JobObj jobObject, SchemeDef options, List<string> duplicateWalls)
        {
            String fileFolder = options.FileDestination;
            if (options.CreateJobFolder)
            {
                fileFolder = options.FileDestination + Path.DirectorySeparatorChar + jobObject.JobID;
            }

            StringBuilder wpsFile = new StringBuilder();
            foreach (PanelObj p in jobObject.Panels)
            {
                // Panels whose ids appear in duplicateWalls produce neither a .CDT file nor a list
                // entry. The lookup is a linear Contains, run once per panel.
                if (!duplicateWalls.Contains(p.PanelID))
                {
                    bool noZeroLengthLines = false;
                    // CreateWallPanelOutput decides through this flag whether the panel is
                    // written.
                    StringBuilder result = CreateWallPanelOutput(p, options, jobObject, ref noZeroLengthLines);

                    if (noZeroLengthLines)
                    {
                        string gotoFilePath = string.Format("{0}{1}{2}{3}.CDT", fileFolder, Path.DirectorySeparatorChar, p.PanelLabel, options.FilePostfix.Trim());

                        SaveToFile(gotoFilePath, result);
                        wpsFile.AppendLine(p.PanelLabel);
                    }
                }
            }

            if (wpsFile.Length > 0)
            {
                // As with floors, the .WPS list is named after the job id and is skipped when it
                // would be empty.
                SaveToFile(string.Format("{0}{1}{2}.WPS", fileFolder, Path.DirectorySeparatorChar, jobObject.JobID), wpsFile);
            }
        }

        /// <summary>
        /// Adds the nl node to list.
        /// </summary>
        /// <param name="tmp">The temporary.</param>
        /// <param name="xStart">The x start.</param>
        /// <param name="xStop">The x stop.</param>
        /// <param name="yStart">The y start.</param>
        /// <param name="yStop">The y stop.</param>
        /// <param name="zStart">The z start.</param>
        /// <param name="zStop">The z stop.</param>
        /// <param name="spacing">The spacing.</param>
        /// <param name="seam">if set to <c>true</c> [seam].</param>
        /// <param name="panel">The panel.</param>
        /// <param name="part">The part.</param>
        /// <param name="sheet">The sheet.</param>
        private static void AddNLNodeToList(ref List<NLNailing> tmp, float xStart, float xStop, float yStart, float yStop, float zStart, float zStop, float spacing, bool seam, PanelObj panel, BoardObj part, BoardObj sheet)
        {
            NLNailing nl = new NLNailing();
            nl.XStart = xStart;
            nl.XStop = xStop;
            nl.YStart = yStart;
            nl.YStop = yStop;
            nl.ZStart = zStart;
            nl.ZStop = zStop;
            nl.nailingDistance = spacing;
            // New nailing lines always start with option index 1.
            nl.OptionIndex = 1;
            nl.Seam = seam;
            nl.FastenerType = sheet.TypeOfFastener;
            // On temporary bracing parts, the panel's temporary sheathing spacing replaces the
            // given spacing. If AddTemporarySpacing is off, no line is added at all.
            if (part.IsOfType(MemberType.mtTemporaryBracing))
            {
                if (part.AddTemporarySpacing)
                {
                    nl.nailingDistance = panel.TemporarySheathingNailerSpacing;
                }
                else
                {
                    return;
                }
            }

            // Lines with zero length are dropped, so the list never holds a degenerate line.
            if (!WallUtils.Check3DLineHasZeroLength(xStart, yStart, zStart, xStop, yStop, zStop))
            {
                tmp.Add(nl);
            }
        }

        /// <summary>
        /// Adds the unique to nl nailing lines.
        /// </summary>
        /// <param name="nlList">The nl list.</param>
        /// <param name="nl">The nl.</param>
        private static void AddUniqueToNLNailingLines(ref List<NLNailing> nlList, NLNailing nl)
        {
            // Check to see if the nl node is already on the list.

            bool found = false;
            // A line counts as a duplicate only when all six coordinates and the spacing match
            // within tolerance and the seam flag is equal.
            for (int i = 0; i < nlList.Count && !found; i++)
            {
                found = nlList[i].XStart.IsEqual(nl.XStart, distanceTolerance) &&
                    nlList[i].XStop.IsEqual(nl.XStop, distanceTolerance) &&
                    nlList[i].YStart.IsEqual(nl.YStart, distanceTolerance) &&
                    nlList[i].YStop.IsEqual(nl.YStop, distanceTolerance) &&
                    nlList[i].ZStart.IsEqual(nl.ZStart, distanceTolerance) &&
                    nlList[i].ZStop.IsEqual(nl.ZStop, distanceTolerance) &&
                    nlList[i].nailingDistance.IsEqual(nl.nailingDistance, distanceTolerance) &&
                    nlList[i].Seam == nl.Seam;
            }

            // Add the nl node only if it is not in the list already and there is no zero length line.
            if (!found && !WallUtils.Check3DLineHasZeroLength(nl.XStart, nl.YStart, nl.ZStart, nl.XStop, nl.YStop, nl.ZStop))
            {
                // The first line seen for a position is kept, and later matches are discarded.
                nlList.Add(nl);
            }
        }

        /// <summary>
        /// Determines whether given nl nodes are horiztonally aligned.
        /// </summary>
        /// <param name="nl1">The first nl node.</param>
        /// <param name="nl2">The second nl node.</param>
        /// <returns>Whether the given nl nodes are horitonally aligned. 
        /// <c>true</c> if the given nl nodes are horitonally aligned; otherwise, <c>false</c>.</returns>
        private static bool AreNlNodesHorizontalAligned(NLNailing nl1, NLNailing nl2)
        {
            // Both lines must be horizontal, meaning start Y equals stop Y. The first line's Y
            // must also equal the second line's stop Y.
            return (nl1.YStart.IsEqual(nl1.YStop, distanceTolerance)) &&
                (nl2.YStart.IsEqual(nl2.YStop, distanceTolerance)) &&
                (nl1.YStart.IsEqual(nl2.YStop, distanceTolerance));
        }

        /// <summary>
        /// Determines whether given nl nodes are vertically aligned.
        /// </summary>
        /// <param name="nl1">The first nl node.</param>
        /// <param name="nl2">The second nl node.</param>
        /// <returns>Whether given nl nodes are vertically aligned. 
        /// <c>true</c> if given nl nodes are vertically aligned; otherwise, <c>false</c>.</returns>
        private static bool AreNlNodesVerticalAligned(NLNailing nl1, NLNailing nl2)
        {
            // Both lines must be vertical, meaning start X equals stop X, and they must share the
            // same X within tolerance.
            return (nl1.XStart.IsEqual(nl1.XStop, distanceTolerance)) &&
                (nl2.XStart.IsEqual(nl2.XStop, distanceTolerance)) &&
                (nl1.XStart.IsEqual(nl2.XStop, distanceTolerance));
        }

        /// <summary>
        /// Checks the dictionary collision.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="f">The f.</param>
        /// <returns>Whether no dictionary position overlaps given elevation. 
        /// <c>true</c> if no position overlaps elevation; otherwise, <c>false</c>.</returns>
        private static bool CheckDictionaryCollision(Dictionary<string, float> positions, float f)
        {
            bool found = false;
            foreach (KeyValuePair<string, float> d in positions)
            {
                // The band is a fixed 1.0 on each side and the ends are excluded. For example, a
                // stored value of 10 blocks 9.5 but not 9 or 11.
                var tol = 1.0f;
                found = f > d.Value - tol && f < d.Value + tol;
                if (found)
                {
                    break;
                }
            }

            // The result is inverted: true means f is clear of every stored position, and an empty
            // dictionary gives true.
            return !found;
        }

        /// <summary>
        /// Checks the nl list for proximity collision.
        /// </summary>
        /// <param name="nlList">The nl list.</param>
        /// <param name="nl">The nl.</param>
        /// <returns>Whether the given nl node lies within tolerance of any other nl node on the given list.
        /// <c>true</c> if the given nl node lies in tolerance of any other nl code on the given list; otherwise, <c>false</c>.</returns>
        private static bool CheckNLListProximityCollision(List<NLNailing> nlList, NLNailing nl)
        {
            bool found = false;
            for (int i = 0; i < nlList.Count && !found; i++)
            {
                // Only lines with the same Y and Z extents are compared further.
                if (nlList[i].YStart.IsEqual(nl.YStart, distanceTolerance) &&
                    nlList[i].YStop.IsEqual(nl.YStop, distanceTolerance) && nlList[i].ZStart.IsEqual(nl.ZStart, distanceTolerance) &&
                    nlList[i].ZStop.IsEqual(nl.ZStop, distanceTolerance))
                {
                    // A collision needs both lines to be vertical, with X values less than
                    // sheetPartOverlapNaillingOffset (0.5) apart or equal within tolerance.
                    found = nl.XStart.IsEqual(nl.XStop, distanceTolerance) && nlList[i].XStart.IsEqual(nlList[i].XStop, distanceTolerance) &&
                        (Math.Abs(nlList[i].XStart - nl.XStart) < sheetPartOverlapNaillingOffset || nlList[i].XStart.IsEqual(nl.XStart, distanceTolerance));
                }
            }

            return found;
        }

        /// <summary>
        /// Checks to see if the Normal Panel Area Nailing item already existing on a given list, and adds it if not.
        /// </summary>
        /// <param name="npaList">The npa list.</param>
        /// <param name="nn">The nn.</param>
        /// <returns>Whether given Normal Panel Area Naiiling item was unique enough to add to the list.
        /// <c>true</c> if the given Normal Panel Area Nailing item was added to the list; otherwise, <c>false</c>.</returns>
        private static bool CheckNPAListIntegrity(ref List<NPANailing> npaList, NPANailing nn)
        {
            bool found = false;
            // The X window is 10/16 = 0.625 on each side. Two items at the same Y and Z index with
            // X values 0.5 apart count as the same item.
            float r = 10 / 16f;
            foreach (NPANailing n in npaList)
            {
                if (n.YAbsolutePosition.IsEqual(nn.YAbsolutePosition, distanceTolerance) && n.ZPositionIndex == nn.ZPositionIndex &&
                    n.XAbsolutePosition > nn.XAbsolutePosition - r && n.XAbsolutePosition < nn.XAbsolutePosition + r)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                npaList.Add(nn);
            }

            // Returns true when the item was added and false when it was rejected as a near
            // duplicate.
            return !found;
        }

        /// <summary>
        /// Combines the NL nailing lines.
        /// </summary>
        /// <param name="nlList">The nl list.</param>
        private static void CombineNLNailingLines(ref List<NLNailing> nlList)
        {
            List<NLNailing> combinedList = new List<NLNailing>();
            // Visited indexes are stored as space-padded tokens such as " 3 ". The padding stops "
            // 1 " from matching inside " 11 ".
            StringBuilder visitedMarks = new StringBuilder();

            for (int i = 0; i < nlList.Count; i++)
            {
                if (!visitedMarks.ToString().Contains(string.Format(" {0} ", i)))
                {
                    visitedMarks.Append(string.Format(" {0} ", i));
                    NLNailing nl1 = nlList[i];
                    // Lines that fail isNlNodeValid with 1.5 are dropped from the result instead
                    // of being merged.
                    if (isNlNodeValid(nl1, 1.5f))
                    {
                        // Each unvisited valid line absorbs every later line it can merge with.
                        // Absorbed lines are marked visited, so each is emitted at most once.
                        for (int j = i + 1; j < nlList.Count; j++)
                        {
                            if (!visitedMarks.ToString().Contains(string.Format(" {0} ", j)))
                            {
                                NLNailing nl2 = nlList[j];
                                if (isNlNodeValid(nl2, 1.5f))
                                {
                                    if (AreNlNodesVerticalAligned(nl1, nl2))
                                    {
                                        // nl1 is widened in place, so later candidates are tested
                                        // against the grown extent. A line that merges after an
                                        // earlier merge grows it further.
                                        if (CombineNlNodesVerticalAligned(ref nl1, nl2))
                                        {
                                            visitedMarks.Append(string.Format(" {0} ", j));
                                        }
                                    }
                                    else if (AreNlNodesHorizontalAligned(nl1, nl2))
                                    {
                                        if (CombineNlNodesHorizontalAligned(ref nl1, nl2))
                                        {
                                            visitedMarks.Append(string.Format(" {0} ", j));
                                        }
                                    }
                                }
                                else
                                {
                                    // if the nl node lost its length because of compensation nails, remove it from the nl list
                                    visitedMarks.Append(string.Format(" {0} ", j));
                                }
                            }
                        }

                        // This mark repeats the one made on entry, so it has no further effect.
                        visitedMarks.Append(string.Format(" {0} ", i));
                        combinedList.Add(nl1);
                    }
                    else
                    {
                        // if the nl node lost its length because of compensation nails, remove it from the nl list
                        visitedMarks.Append(string.Format(" {0} ", i));
                    }
                }
            }

            // The caller's list is replaced by a new list. Any other reference to the old list
            // still sees the uncombined lines.
            nlList = combinedList;
        }

        /// <summary>
        /// Combines the two nl nodes that are aligned horizontally.
        /// </summary>
        /// <param name="nl1">The nl1.</param>
        /// <param name="nl2">The nl2.</param>
        /// <returns>Whether given combination occurred.</returns>
        private static bool CombineNlNodesHorizontalAligned(ref NLNailing nl1, NLNailing nl2)
        {
            if (doNlNodesHorizontallyOverlap(nl1, nl2))
            {
                // The merged line spans from the smaller start to the larger stop. For example,
                // 0–10 merged with 8–20 gives 0–20.
                float xStart = Math.Min(nl1.XStart, nl2.XStart);
                float xStop = Math.Max(nl1.XStop, nl2.XStop);
                nl1.XStart = xStart;
                nl1.XStop = xStop;
                // The tighter of the two spacings is kept, so merging never makes nails sparser.
                nl1.nailingDistance = Math.Min(nl1.nailingDistance, nl2.nailingDistance);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Combines the nl nodes vertical aligned.
        /// </summary>
        /// <param name="nl1">The nl1.</param>
        /// <param name="nl2">The nl2.</param>
        /// <returns>Whether given combination occurred.</returns>
        private static bool CombineNlNodesVerticalAligned(ref NLNailing nl1, NLNailing nl2)
        {
            if (doNlNodesVerticallyOverlap(nl1, nl2))
            {
                // The Y span is merged the same way. For example, 5–12 merged with 10–30 gives
                // 5–30.
                float yStart = Math.Min(nl1.YStart, nl2.YStart);
                float yStop = Math.Max(nl1.YStop, nl2.YStop);
                nl1.YStart = yStart;
                nl1.YStop = yStop;
                nl1.nailingDistance = Math.Min(nl1.nailingDistance, nl2.nailingDistance);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the floor panel output (one cdt).
        /// </summary>
        /// <param name="job">The job object.</param>
        /// <param name="panel">The panel object.</param>
        /// <param name="options">The options.</param>
        /// <param name="softwareVersion">The software version.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="passValidation">Whether validation was passed to construct file output.</param>
        /// <returns>String builder that contains cdt file content (for floor panel).</returns>
        private static StringBuilder CreateFloorPanelOutput(JobObj job, FloorPanelObj panel, SchemeDef options,
            string softwareVersion, string jobId, ref bool passValidation)
        {
            // conversionFactor is shared static state set for each panel. File version 3.0 uses
            // 1000/12 per inch and every other version uses 25.4 mm per inch.
            conversionFactor = options.FileVersion.Equals("3.0") ? I2F1000ths : InchToMillimeters;
            // Floor output always counts as passing validation.
            passValidation = true;

            var rslt = new StringBuilder();
            var sawLines = new List<SLLine>();

            rslt.AppendLine(string.Format("TXT:LormeNix Structure - {0};", softwareVersion));
            // Version 3.0 files write the header as "VERSION:=" and others as "VERSION:", so the
            // version string must match exactly.
            if (options.FileVersion == "3.0")
            {
                rslt.AppendLine(string.Format("VERSION:={0};", options.FileVersion));
            }
            else
            {
                rslt.AppendLine(string.Format("VERSION:{0};", options.FileVersion));
            }

            rslt.AppendLine(string.Format("TXT:{0};", options.MMDLFileName));
            rslt.AppendLine(string.Format("TXT:Created - {0};", System.DateTime.Now));

            // insert the header
            rslt.AppendLine(string.Format("PNO:{0};", jobId));
            rslt.AppendLine(string.Format("FL:{0};", panel.LevelNo));
            rslt.AppendLine(string.Format("ELD:{0};", "FLOOR"));
            rslt.AppendLine(string.Format("DNO:{0};", panel.PanelLabel));
            // The top face is named OUTSIDE in version 3.0 files and UP otherwise.
            string topSpecifier = options.FileVersion.Equals("3.0") ? "OUTSIDE" : "UP";
            rslt.AppendLine(string.Format("ELF:{0};", topSpecifier));

            // insert the elevation line
            float rotationDiff = (panel.CoordXStop - panel.CoordXStart) / 12f;
            var elevationLine = string.Format("{0,8}:{1,8}:{2,8}:1:{3,8}:{4,8}:{5};", strToF1000ths(panel.CoordXStop - panel.CoordXStart),
                strToF1000ths(panel.CoordYStop - panel.CoordYStart), strToF1000ths(panel.CoordZStop - panel.CoordZStart),
                ConvertUtils.ConvertDistance(units, units.DistanceToInternal(panel.CoordXStop - panel.CoordXStart, Units.LengthUnits.mmOrInch)),
                ConvertUtils.ConvertDistance(units, units.DistanceToInternal(panel.CoordYStop - panel.CoordYStart, Units.LengthUnits.mmOrInch)),
                ConvertUtils.ConvertDistance(units, units.DistanceToInternal(panel.CoordZStop - panel.CoordZStart, Units.LengthUnits.mmOrInch)));

            rslt.AppendLine("ELM:" + elevationLine);
            rslt.AppendLine(string.Empty);

            // insert the dummy top and bottom joists
            if (options.FileVersion.Equals("3.0"))
            {
                // The dummy top and bottom plates are 1 unit wide and run the full panel length.
                // The top plate is placed at panel depth minus 1, so it stays inside the extent.
                float dummyWidth = 1.0f;
                rslt.AppendLine(string.Format("TS:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6:3}:{7,20}:{8,6}:;", strToF1000ths(panel.CoordXStop - panel.CoordXStart),
                    strToF1000ths(dummyWidth), strToF1000ths(dummyWidth), strToF1000ths(0), strToF1000ths(panel.CoordYStop - panel.CoordYStart - dummyWidth),
                    strToF1000ths(panel.CoordZStart), "TP", ConvertUtils.ConvertDistance(units, rotationDiff), "DUMMY"));
                rslt.AppendLine(string.Format("BS:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6:3}:{7,20}:{8,6}:;", strToF1000ths(panel.CoordXStop - panel.CoordXStart),
                    strToF1000ths(dummyWidth), strToF1000ths(dummyWidth), strToF1000ths(0), strToF1000ths(0),
                    strToF1000ths(panel.CoordZStart), "BP", ConvertUtils.ConvertDistance(units, rotationDiff), "DUMMY"));

                rslt.AppendLine(string.Empty);

                // Add Single Ply Brace information
                rslt.AppendLine(string.Format("SPB:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,10};", strToF1000ths(panel.CoordXStop - panel.CoordXStart), strToF1000ths(panel.CoordYStop - panel.CoordYStart),
                    strToF1000ths(panel.CoordZStop - panel.CoordZStart), 0, 0, 0, panel.PanelLabel));
            }

            // get the dictionary of floor panel element members: trusses, beams, joists, accessories, decks
            AddFloorMemberList(panel.Joists, options, rslt);
            // Members are written in the order joists, trusses, beams, accessories, and each list
            // is sorted in place first.
            AddFloorMemberList(panel.Trusses, options, rslt);
            AddFloorMemberList(panel.Beams, options, rslt);
            AddFloorMemberList(panel.Accessories, options, rslt);

            // closing element
            if (options.FileVersion.Equals("3.0"))
            {
                rslt.AppendLine("SPE;");
            }

            rslt.AppendLine(string.Empty);
            if (panel.Decking.Count > 0)
            {
                // Sorting decking changes panel.Decking itself. Decking[0] is then the first deck
                // by type and start point, and the label is anchored there.
                panel.Decking.Sort(FloorMemberObjectSortComparer);

                var ff = new WallMarkingObj();
                ff.MarkingLabel = panel.PanelLabel;
                ff.Description = "Panel";
                // The panel label marking is placed 12 units in X and Y from the first deck's
                // start corner.
                ff.Outline.Add(new PointObj { X = panel.Decking[0].CoordXStart + 12, Y = panel.Decking[0].CoordYStart + 12 });
                // The label is added to the panel's own marking list. The label section and the
                // ink line section below both include it, and running this method again would add
                // it again.
                panel.WallMarkings.Add(ff);
                int idx = 0;
                foreach (FloorMemberObj fd in panel.Decking)
                {
                    idx++;
                    // The last flag is true only for the final deck, so
                    // FloorMemberBoardLayerCommand can end the layer block.
                    rslt.Append(FloorMemberBoardLayerCommand(fd, options, idx == panel.Decking.Count));
                }

                rslt.AppendLine(string.Empty);
            }

            // insert the wall markings
            if (panel.WallMarkings.Count > 0)
            {
                foreach (MarkingObj wm in panel.WallMarkings)
                {
                    rslt.AppendLine(WallMarkingsLabelCommand(wm, panel.PanelExtentThickness, options, panel));
                }

                rslt.AppendLine(string.Empty);
            }

            // need to have at least one deck in order to connect the center of gravity ink command
            if (panel.Decking.Any())
            {
                // Center of gravity, saw lines and lifting points are written only when at least
                // one deck exists.
                FloorPanelCenterOfGravityInkCommand(panel, ref rslt, options);
                WriteFloorSawLines(panel, options, rslt, sawLines);
                WriteFloorLiftingPoints(panel, ref rslt, options);

                // Get the decking based on the nail placement method
                List<FloorMemberObj> deckingForCalculations = new List<FloorMemberObj>(panel.Decking);
                // For DeckToDeck, nail lines are worked out against one deck covering the whole
                // decking extent instead of against each deck.
                if (panel.SpacingAndOffsets.NailPlacementMethod == NailPlacementMethod.DeckToDeck && deckingForCalculations.Any())
                {
                    // If the nail placement method is Deck To Deck, create the single deck that represents the panel extent.
                    FloorMemberObj deckExtent = FloorFastenerHelper.GetPanelDeckingExtent(deckingForCalculations);
                    deckingForCalculations.Clear();
                    deckingForCalculations.Add(deckExtent);
                }

                rslt.AppendLine("NAILING_BOARD_OUTSIDE;");

                // calculate nail lines if decking fastener tool index is greater than 0
                if (options.DeckingFastenerToolIndex > 0)
                {
                    // A tool index of 0 or below turns nailing output off completely.
                    foreach (FloorMemberObj decking in deckingForCalculations)
                    {
                        CalculateMemberNailLines(panel.Beams, decking, panel.SpacingAndOffsets);
                        CalculateMemberNailLines(panel.Accessories, decking, panel.SpacingAndOffsets);
                        CalculateMemberNailLines(panel.Trusses, decking, panel.SpacingAndOffsets);
                        CalculateMemberNailLines(panel.Joists, decking, panel.SpacingAndOffsets);

                        rslt.Append(OutputNailingLineData(decking, options));
                    }
                }

                // The glue is only supported for 4.0 version of CDT
                if (options.FileVersion.Equals("4.0") && options.GlueToolIndex > 0)
                {
                    // Glue uses its own copy of the decking, so the nailing choice above does not
                    // affect it.
                    List<FloorMemberObj> deckingForGluing = new List<FloorMemberObj>(panel.Decking);
                    if (options.UseContinuousGlueLines && deckingForGluing.Any())
                    {
                        // If Using continuous glue lines, create the single deck that represents the panel extent.
                        FloorMemberObj deckExtent = FloorFastenerHelper.GetPanelDeckingExtent(deckingForGluing);
                        deckingForGluing.Clear();
                        deckingForGluing.Add(deckExtent);
                    }

                    foreach (FloorMemberObj decking in deckingForGluing)
                    {
                        // Nailing lines stored on the deck are cleared so the glue output holds
                        // only glue lines. With a real deck, this drops the nail lines computed
                        // above.
                        decking.NailingLines.Clear();

                        CalculateMemberGlueLines(panel.Beams, decking, panel.SpacingAndOffsets, options);
                        CalculateMemberGlueLines(panel.Accessories, decking, panel.SpacingAndOffsets, options);
                        CalculateMemberGlueLines(panel.Trusses, decking, panel.SpacingAndOffsets, options);
                        CalculateMemberGlueLines(panel.Joists, decking, panel.SpacingAndOffsets, options);

                        rslt.Append(OutputNailingLineData(decking, options, true));
                    }
                }

                rslt.AppendLine(string.Empty);
            }

            if (panel.WallMarkings.Count > 0)
            {
                rslt.AppendLine("TXT: InkJet Lines;");
                foreach (MarkingObj wml in panel.WallMarkings)
                {
                    rslt.Append(WallMarkingsLineCommand(wml, panel.PanelExtentThickness, options));
                }

                rslt.AppendLine(string.Empty);
            }

            // trailer
            rslt.AppendLine("EOF;");

            return rslt;
        }

        /// <summary>
        /// Adds the floor member list.
        /// </summary>
        /// <param name="memberList">The member list.</param>
        /// <param name="options">The options.</param>
        /// <param name="sb">The string builder.</param>
        private static void AddFloorMemberList(List<FloorMemberObj> memberList, SchemeDef options, StringBuilder sb)
        {
            if (memberList.Count > 0)
            {
                memberList.Sort(FloorMemberObjectSortComparer);
                foreach (FloorMemberObj accessory in memberList)
                {
                    sb.Append(FloorMemberSTACommand(accessory, options));
                }
            }
        }

        /// <summary>
        /// Writes the floor saw lines.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="options">The options.</param>
        /// <param name="sb">The string builder.</param>
        /// <param name="sawLines">The saw lines.</param>
        private static void WriteFloorSawLines(FloorPanelObj panel, SchemeDef options, StringBuilder sb, List<SLLine> sawLines)
        {
            // SAWLINE
            sb.AppendLine(options.FileVersion == "3.0" ? "MILLING_BOARD_OUTSIDE;" : "SAW_LINE;");
            // CreateFloorSLList fills the list that the caller passes in. The caller passes a
            // fresh list for each panel.
            CreateFloorSLList(ref sawLines, panel);
            foreach (SLLine sl in sawLines)
            {
                var f1k1 = strToF1000ths(sl.XStart);
                var f1k2 = strToF1000ths(sl.YStart);
                var f1k3 = strToF1000ths(sl.ZStart);
                var f1k4 = strToF1000ths(sl.XStop);
                var f1k5 = strToF1000ths(sl.YStop);
                var f1k6 = strToF1000ths(sl.ZStop);

                // Zero length saw lines are skipped, but their coordinates are still converted.
                if (!WallUtils.Check3DLineHasZeroLength(sl.XStart, sl.YStart, sl.ZStart, sl.XStop, sl.YStop, sl.ZStop))
                {
                    sb.AppendLine(string.Format("SL:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8};", f1k1, f1k2, f1k3, f1k4, f1k5, f1k6, "900", "1"));
                }
            }

            sb.AppendLine(string.Empty);

            // ROUTER LINES
            bool emitRouterLines = panel.RouterLines.Count > 0;
            if (emitRouterLines)
            {
                foreach (RoutLineObj rl in panel.RouterLines)
                {
                    // First router line object starting point represents the circle and circle diameter.
                    float f10k1 = (float)Math.Round(rl.StartingPoint.X * conversionFactor, 0);
                    float f10k2 = (float)Math.Round(rl.StartingPoint.Y * conversionFactor, 0);
                    float f10k3 = (float)Math.Round(rl.StartingPoint.Z * conversionFactor, 0);
                    float f10k4 = rl.h;
                    int f10k5 = rl.index;
                    sb.AppendLine(string.Format("ROB:{0,8}:{1,8}:{2,8}:{3,8};", f10k1, f10k2, f10k3, f10k5));

                    // Subsequent router line objects represent the remaining path 
                    foreach (Point3DObj p in rl.MoveToPoints)
                    {
                        float r10k1 = (float)Math.Round(p.X * conversionFactor, 0);
                        float r10k2 = (float)Math.Round(p.Y * conversionFactor, 0);
                        float r10k3 = (float)Math.Round(p.Z * conversionFactor, 0);
                        // The first move point, and every point when h is 0, gets a value of 0.
                        if (p.Equals(rl.MoveToPoints.First()) || rl.h == 0)
                        {
                            f10k4 = 0;
                        }
                        else if (rl.h != 0 && p.Equals(rl.MoveToPoints.ElementAt(1)))
                        {
                            // For the second point, the value is minus half the rounded Y change
                            // from the start point. For example, a start Y of 100 and a point Y of
                            // 300 give -100. Later points reuse this value.
                            f10k4 = -(r10k2 - f10k2) / 2;
                        }

                        sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};", r10k1, r10k2, r10k3, f10k4));
                    }

                    sb.AppendLine(string.Format("ROE;"));
                }

                sb.AppendLine(string.Empty);
            }
        }

        /// <summary>
        /// Writes the floor circular lifting point rout lines.
        /// </summary>
        /// <param name="sb">The sb.</param>
        /// <param name="routLines">The rout lines.</param>
        private static void WriteFloorCircularLiftingPointRoutLines(StringBuilder sb, List<RoutLineObj> routLines)
        {
            int k = 0;
            foreach (RoutLineObj rl in routLines)
            {
                k++;

                string startX = strToF1000ths(rl.StartingPoint.X);
                string startY = strToF1000ths(rl.StartingPoint.Y);
                string startZ = strToF1000ths(rl.StartingPoint.Z);
                string endX = strToF1000ths(rl.h);
                string rotationAngle = strToF1000ths(rl.index);

                // Only the first two routes are written. Any route after the second is read but
                // produces no output.
                switch (k)
                {
                    case 1:
                        sb.AppendLine(string.Format("ROB:{0,8}:{1,8}:{2,8}:{3,8};", startX, startY, startZ, rotationAngle));
                        break;
                    case 2:
                        sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};", startX, startY, startZ, endX));
                        sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};", startX, startY, startZ, rotationAngle));
                        break;
                }
            }

            // One ROE closes the block even when the list is empty, in which case ROE is the only
            // line written.
            sb.AppendLine("ROE;");
            sb.AppendLine(string.Empty);
        }

        /// <summary>
        /// Calculates the member nail lines.
        /// </summary>
        /// <param name="members">The members.</param>
        /// <param name="decking">The decking.</param>
        /// <param name="spacingAndOffsets">The spacing and offsets.</param>
        private static void CalculateMemberNailLines(List<FloorMemberObj> members, FloorMemberObj decking, SpacingAndOffsets spacingAndOffsets)
        {
            foreach (FloorMemberObj fm in members)
            {
                // The last argument is false here. Each member is measured against the same single
                // deck.
                FloorFastenerHelper.CalculateMemberNailLine(fm, decking, spacingAndOffsets, false);
            }
        }
    }
}
