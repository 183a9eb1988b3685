/*
 * Builds machine-output pieces for a panel. It makes a rectangular rout path around an opening
 * board. It collects nailing X positions under header boards into a dictionary keyed by formatted
 * distance, and also collects offset positions into a separate list. It merges dummy
 * sub-assemblies into the beam-pocket sub-assembly just before them. It writes stacker and
 * drilling sections into a StringBuilder, and can lift nailing Z for beams against a plate. In the
 * nailing dictionary the first value added for a key is kept, so the order of the collector calls
 * decides which raw X survives when two positions format to the same string.
 */
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.PanelUtils;
using LormeNix.PlugIn.Settings;
using LormeNix.PlugIn.Utilities;
using Daldaren.Shared;
using Daldaren.Member;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace LormeNix.PlugIn.CDTCommon
{
    public static partial class ObjectsHelpers
    {
        /// <summary>
        /// Returns a closed rout path around the board's X/Y rectangle, with Y shifted by bpMinY so
        /// it is relative to that baseline. The path starts above the board at zoneMaxZ and then
        /// runs entirely at zoneMinZ.
        /// </summary>
        private static RoutLineObj CreateRoughOpeningRoutLine(BoardObj openingBoard, float zoneMinZ, float zoneMaxZ, float bpMinY)
        {
            var routLine = new RoutLineObj();
            ((PointObj)routLine.StartingPoint).X = openingBoard.CoordXStart;
            ((PointObj)routLine.StartingPoint).Y = openingBoard.CoordYStart - bpMinY;
            // The start point is the only one at zoneMaxZ, so the tool enters directly above the
            // first corner before plunging.
            routLine.StartingPoint.Z = zoneMaxZ;

            // The plunge keeps the start X/Y and only drops to zoneMinZ, giving a vertical entry
            // into the material.
            var plungePoint = new Point3DObj();
            ((PointObj)plungePoint).X = openingBoard.CoordXStart;
            ((PointObj)plungePoint).Y = openingBoard.CoordYStart - bpMinY;
            plungePoint.Z = zoneMinZ;

            // The corners are visited start-left → top-left → top-right → bottom-right → back to
            // start-left, one full loop of the rectangle at cut depth.
            var leftTopPoint = new Point3DObj();
            ((PointObj)leftTopPoint).X = openingBoard.CoordXStart;
            ((PointObj)leftTopPoint).Y = openingBoard.CoordYStop - bpMinY;
            leftTopPoint.Z = zoneMinZ;

            var rightTopPoint = new Point3DObj();
            ((PointObj)rightTopPoint).X = openingBoard.CoordXStop;
            ((PointObj)rightTopPoint).Y = openingBoard.CoordYStop - bpMinY;
            rightTopPoint.Z = zoneMinZ;

            var rightBottomPoint = new Point3DObj();
            ((PointObj)rightBottomPoint).X = openingBoard.CoordXStop;
            ((PointObj)rightBottomPoint).Y = openingBoard.CoordYStart - bpMinY;
            rightBottomPoint.Z = zoneMinZ;

            var closingPoint = new Point3DObj();
            ((PointObj)closingPoint).X = openingBoard.CoordXStart;
            ((PointObj)closingPoint).Y = openingBoard.CoordYStart - bpMinY;
            closingPoint.Z = zoneMinZ;

            // Order matters: the path follows the list order, so reordering these would cross the
            // rectangle diagonally.
            routLine.MoveToPoints.Add(plungePoint);
            routLine.MoveToPoints.Add(leftTopPoint);
            routLine.MoveToPoints.Add(rightTopPoint);
            routLine.MoveToPoints.Add(rightBottomPoint);
            routLine.MoveToPoints.Add(closingPoint);
            return routLine;
        }

        /// <summary>
        /// Gathers nailing X positions for every header, keyed by the rounded, unit-converted X
        /// string. Headers come from panel boards and sub-assembly boards alike. crippleCenters is
        /// only appended to, and only when a header-type board adds a new key.
        /// </summary>
        private static Dictionary<string, float> GetstlNPAPosition(PanelObj panel, ref List<float> crippleCenters, string type)
        {
            var stlNPAPosition = new Dictionary<string, float>();
            var headerBoardList = panel.Boards.Where(h => h.FamilyMember == (int) FamilyMemberType.Header).ToList();
            // Headers inside sub-assemblies count too, appended after the panel's own headers.
            headerBoardList.AddRange(panel.SubAssemblies.SelectMany(b => b.Boards).Where(h => h.FamilyMember == (int) FamilyMemberType.Header));
            foreach (var header in headerBoardList)
            {
                // King-stud positions are added before jack positions, so on a key clash the
                // king-stud value is kept.
                GetstlNPAPositionOnKinStudsAndJacks(panel, panel.kingStudsLocations, crippleCenters, stlNPAPosition, header);
                GetstlNPAPositionOnKinStudsAndJacks(panel, panel.JackLocations, crippleCenters, stlNPAPosition, header);
                // When a sub-assembly's X span contains the header, every sub-assembly with boards
                // is processed, not just the containing one. The panel-level vertical pass below
                // is then skipped.
                if (IsHeanheaderConnectedToAssembly(header, panel.SubAssemblies))
                {
                    foreach (var assembly in panel.SubAssemblies)
                    {
                        if (assembly.Boards.Any())
                        {
                            // The board list is replaced with its sorted form, so this mutates the
                            // sub-assembly, and later callers see the sorted order.
                            assembly.Boards = ObjectsHelpers.SortBoardList(assembly.Boards);
                            // type containing "BP" checks TrimmerBottom first, then TrimmerTop,
                            // then TopPlate; otherwise the order is TrimmerTop, TopPlate,
                            // TrimmerBottom. Only the first member type present is used.
                            if (type.Contains("BP"))
                            {
                                if (assembly.Boards.Any(p => p.OCMFamilyMember == (int) MemberType.TrimmerBottom))
                                {
                                    GetstlNPAPositiForHeaders(panel, assembly.Boards, crippleCenters, stlNPAPosition, (int) MemberType.TrimmerBottom);
                                }


                                else if (assembly.Boards.Any(p => p.OCMFamilyMember == (int) MemberType.TrimmerTop))
                                {
                                    GetstlNPAPositiForHeaders(panel, assembly.Boards, crippleCenters, stlNPAPosition, (int) MemberType.TrimmerTop);
                                }
                                else if (assembly.Boards.Any(p => p.OCMFamilyMember == (int) MemberType.TopPlate))
                                {
                                    GetstlNPAPositiForHeaders(panel, assembly.Boards, crippleCenters, stlNPAPosition, (int) MemberType.TopPlate);
                                }
                                else
                                {
                                    // With none of those member types, positions come from
                                    // verticals under the header, then the stud grid, then panel
                                    // verticals touching the header, in that precedence.
                                    GetstlNPAPositionOnAllAssemblyVerticalMemberPosition(assembly.Boards, stlNPAPosition, header);
                                    GetstlNPAPositionOnStudsSpacing(panel, assembly, stlNPAPosition);
                                    GetstlNPAPositionOnAllPanelVerticalMembertouchingHeaderPosition(panel.Boards, stlNPAPosition, header);
                                }
                            }
                            else
                            {
                                if (assembly.Boards.Any(p => p.OCMFamilyMember == (int) MemberType.TrimmerTop))
                                {
                                    GetstlNPAPositiForHeaders(panel, assembly.Boards, crippleCenters, stlNPAPosition, (int) MemberType.TrimmerTop);
                                }
                                else if (assembly.Boards.Any(p => p.OCMFamilyMember == (int) MemberType.TopPlate))
                                {
                                    GetstlNPAPositiForHeaders(panel, assembly.Boards, crippleCenters, stlNPAPosition, (int) MemberType.TopPlate);
                                }
                                else if (assembly.Boards.Any(p => p.OCMFamilyMember == (int) MemberType.TrimmerBottom))
                                {
                                    GetstlNPAPositiForHeaders(panel, assembly.Boards, crippleCenters, stlNPAPosition, (int) MemberType.TrimmerBottom);
                                }
                                else
                                {
                                    GetstlNPAPositionOnAllAssemblyVerticalMemberPosition(assembly.Boards, stlNPAPosition, header);
                                    GetstlNPAPositionOnStudsSpacing(panel, assembly, stlNPAPosition);
                                    GetstlNPAPositionOnAllPanelVerticalMembertouchingHeaderPosition(panel.Boards, stlNPAPosition, header);
                                }
                            }
                        }
                    }
                    // Skips the plain vertical pass for headers already handled through
                    // sub-assemblies.
                    continue;
                }
                // A header outside every sub-assembly contributes only the panel verticals lying
                // within its X span.
                GetstlNPAPositionOnAllAssemblyVerticalMemberPosition(panel.Boards, stlNPAPosition, header);
            }

           
            return stlNPAPosition;
        }

        /// <summary>
        /// Adds vertical boards that touch the header by edge, as decided by BoardsTouch, not only
        /// those inside its span.
        /// </summary>
        private static void GetstlNPAPositionOnAllPanelVerticalMembertouchingHeaderPosition(List<BoardObj> boards, Dictionary<string, float> stlNPAPosition, BoardObj headerBoard)
        {
            foreach (var board in boards)
            {
                if (board.PartIsVertical == 1 && BoardsTouch(board, headerBoard))
                {
                    // Rounding to two decimals before conversion makes positions that differ only
                    // past the second decimal share one key.
                    var position = ConvertUtils.ConvertDistance(units, (float)Math.Round(board.CoordXStart, 2));
                    if (!stlNPAPosition.ContainsKey(position))
                    {
                        stlNPAPosition.Add(position, board.CoordXStart);
                    }
                }
            }
        }

        /// <summary>
        /// Two boards touch when their X ranges overlap with more than tolerance, and an edge of
        /// one lies on the facing edge of the other in Y. Boards that merely share an X edge, or
        /// are separated vertically, return false.
        /// </summary>
        private static bool BoardsTouch(BoardObj b, BoardObj headerBoard)
        {
            // Both orderings are tested, though each clause alone already describes the same
            // strict overlap.
            bool xOverlap = (headerBoard.CoordXStart.IsLessThan(b.CoordXStop, distanceTolerance) && headerBoard.CoordXStop.IsGreaterThan(b.CoordXStart, distanceTolerance) ||
                            b.CoordXStart.IsLessThan(headerBoard.CoordXStop, distanceTolerance) && b.CoordXStop.IsGreaterThan(headerBoard.CoordXStart, distanceTolerance));
            // Either the header's top meets the board's bottom, or the header's bottom meets the
            // board's top, within distanceTolerance.
            bool yTouch=(headerBoard.CoordYStop.IsEqual(b.CoordYStart, distanceTolerance) || headerBoard.CoordYStart.IsEqual(b.CoordYStop, distanceTolerance));
            if (xOverlap && yTouch)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns true as soon as one sub-assembly's X span fully contains the header's X span,
        /// with tolerance at both ends. It returns false for an empty list.
        /// </summary>
        private static bool IsHeanheaderConnectedToAssembly(BoardObj hBoard, List<SubAssemblyObj> subAssemblies)
        {
            bool xSubAssemblyCollision = false;
            foreach (var item in subAssemblies)
            {
                if (xSubAssemblyCollision == false && item.CoordXStart.IsLessThanOrEqual(hBoard.CoordXStart, distanceTolerance) && item.CoordXStop.IsGreaterThanOrEqual(hBoard.CoordXStop, distanceTolerance))
                {
                    xSubAssemblyCollision = true;
                    break;
                }
            }
            return xSubAssemblyCollision;
        }

        /// <summary>
        /// Adds vertical boards whose whole X span lies within the header's span, with tolerance at
        /// both ends.
        /// </summary>
        private static void GetstlNPAPositionOnAllAssemblyVerticalMemberPosition(List<BoardObj> boards, Dictionary<string, float> stlNPAPosition, BoardObj headerPart)
        {
            foreach (var item in boards)
            {

                if (item.PartIsVertical == 1 &&
                    headerPart.CoordXStart.IsLessThanOrEqual(item.CoordXStart, distanceTolerance) &&
                    headerPart.CoordXStop.IsGreaterThanOrEqual(item.CoordXStop, distanceTolerance))
                {
                    string position = ConvertUtils.ConvertDistance(units, (float)Math.Round(item.CoordXStart, 2));

                    if (!stlNPAPosition.ContainsKey(position))
                    {
                        stlNPAPosition.Add(position, item.CoordXStart);
                    }
                }
            }
        }
        /// <summary>
        /// Walks the panel's stud grid: it starts at FirstStudFace and steps by StudSpacing, adding
        /// grid points inside the assembly's half-open X range. Example: FirstStudFace 0.75,
        /// spacing 16, assembly 40–80. The first loop advances 0.75 → 16.75 → 32.75 → 48.75, and
        /// the second adds 48.75 and 64.75, then stops at 80.75.
        /// </summary>
        private static void GetstlNPAPositionOnStudsSpacing(PanelObj panel, SubAssemblyObj assembly, Dictionary<string, float> stlNPAPosition)
        {
            var location = panel.FirstStudFace;

            // Only advances; if FirstStudFace is already past the assembly start, the walk begins
            // there unchanged.
            for (; location < assembly.CoordXStart;)
            {
                location += panel.StudSpacing;
            }

            for (; location < assembly.CoordXStop; location += panel.StudSpacing)
            {
                string position = ConvertUtils.ConvertDistance(units, (float)Math.Round(location, 2));
                // A grid point is added only when CheckDictionaryCollision allows it and its key
                // is new.
                if
                    (
                    CheckDictionaryCollision(stlNPAPosition, location)
                    &&

                    !stlNPAPosition.ContainsKey(position)
                    )
                {
                    stlNPAPosition.Add(position, location);
                }
            }
        }
        /// <summary>
        /// Adds the start X of each board whose OCMFamilyMember equals typ, in list order. Boards
        /// are compared by OCMFamilyMember, not FamilyMember.
        /// </summary>
        private static void GetstlNPAPositiForHeaders(PanelObj panel, List<BoardObj> boardListType, List<float> crippleCenters, Dictionary<string, float> stlNPAPosition, int typ)
        {

            foreach (BoardObj board in boardListType)
            {
                if (board.OCMFamilyMember == typ)
                {
                    string position = ConvertUtils.ConvertDistance(units, (float)Math.Round(board.CoordXStart, 2));

                    if (!stlNPAPosition.ContainsKey(position))
                    {
                        stlNPAPosition.Add(position, board.CoordXStart);
                        // The extra center is 0.75 past the board start. It is recorded only when
                        // the position key is new, so duplicates never add a second center.
                        crippleCenters.Add(board.CoordXStart + 0.75f);
                    }
                }
            }
        }
        /// <summary>
        /// Adds each precomputed member location under the header. The range is half-open: a
        /// location at the header's start counts, one at its stop does not.
        /// </summary>
        private static void GetstlNPAPositionOnKinStudsAndJacks(PanelObj panel, List<float> memberLocations, List<float> crippleCenters, Dictionary<string, float> stlNPAPosition, BoardObj headerBoard)
        {
            foreach (var item in memberLocations)
            {
                if (headerBoard.CoordXStart.IsLessThanOrEqual(item, distanceTolerance) && headerBoard.CoordXStop.IsGreaterThan(item, distanceTolerance))
                {
                    string position = ConvertUtils.ConvertDistance(units, (float)Math.Round(item, 2));

                    if (!stlNPAPosition.ContainsKey(position))
                    {
                        stlNPAPosition.Add(position, item);
                    }
                }
            }
        }

        /// <summary>
        /// Folds each "Dummy" sub-assembly into an immediately preceding "Beampocket". The merged
        /// pocket is renamed "Beampocket+DM", and the dummy is dropped.
        /// </summary>
        private static void MoveAllDummyMemberToSubBeampockets(PanelObj panel)
        {
            List<SubAssemblyObj> subAssembly = new List<SubAssemblyObj>(panel.SubAssemblies);
            // lastIndex trails r by one, so subAssembly[lastIndex] is always the entry just before
            // the current one, and -1 on the first pass.
            int lastIndex = -1;
            for (int r = 0; r < subAssembly.Count; r++)
            {
                // Names are read from the copy taken before the loop, while writes go to
                // panel.SubAssemblies at the same indexes; the indexes stay aligned because
                // nothing is removed inside the loop.
                if (subAssembly[r].FamilyMemberName.Equals("Dummy") && lastIndex > -1 && subAssembly[lastIndex].FamilyMemberName.Equals("Beampocket"))
                {
                    panel.SubAssemblies[lastIndex].Boards.AddRange(subAssembly[r].Boards);
                    panel.SubAssemblies[lastIndex].FamilyMember = (int)FamilyMemberType.Beampocket;
                    panel.SubAssemblies[lastIndex].SubAssemblyName = "Beampocket+DM";
                    panel.SubAssemblies[lastIndex].FamilyMemberName = "Beampocket+DM";
                    // Dummies are only marked here; removing them now would shift the indexes the
                    // loop still relies on.
                    panel.SubAssemblies[r].FamilyMemberName = "RemoveDummy";
                }
                lastIndex++;
            }
            // Drops the marked dummies in one pass, keeping the order of everything else.
            panel.SubAssemblies = panel.SubAssemblies.Where(p => p.FamilyMemberName != "RemoveDummy").ToList();
            subAssembly = null;
        }
        /// <summary>
        /// Writes at most one PANEL_STACKER block, for the first layer entry whose PanelID equals
        /// this panel's. Nothing is written when the option is off, there are no bundles, or the
        /// panel is in no layer.
        /// </summary>
        private static void GetStackingData(PanelObj panel, SchemeDef options, StringBuilder sb, JobObj job)
        {
            if (options.AddStackingData && job.Bundles.Count > 0)
            {
                int layerNumber = 0;
                int numberOfLayers = 0;

                foreach (var bundle in job.Bundles)
                {
                    // numberOfLayers is per bundle, so the last-panel test compares against the
                    // current bundle's layer count.
                    numberOfLayers = bundle.Layers.Count;

                    //find start of layer, based on panel that has its start the furthest to the left, accounting for hold back

                    float furthestLeftStartOfLayerPanel = GetOffsetFromFurthestLeftLayerPanel(job, bundle.Layers);

                    foreach (var layer in bundle.Layers)
                    {
                        layerNumber = layer.LayerNumber;

                        foreach (var panelObj in layer.Panels)
                        {
                            if (panelObj.PanelID.Equals(panel.PanelID))
                            {
                                float leftEdgeHoldBack = GetLeftOverHangingOffset(job, panelObj.PanelID);

                                // Position is measured from the bundle's leftmost
                                // hold-back-adjusted start. Example: panel start 120, hold back 2,
                                // leftmost start 10 gives 112 before formatting.
                                string position = strToF1000ths(panelObj.CoordXStart + leftEdgeHoldBack - furthestLeftStartOfLayerPanel, false);
                                string length = strToF1000ths(GetLayerLength(layer, job), false);
                                // Written as 1 or 0, since the STK line carries an integer flag.
                                int isLastpanelInLayer = IsLastPanelInLayer(layerNumber, numberOfLayers, layer, panelObj) ? 1 : 0;
                                sb.AppendLine("PANEL_STACKER;");
                                // Each field is right-aligned in eight characters and separated by
                                // colons, with a semicolon at the end.
                                sb.AppendLine(string.Format("STK:{0,8}:{1,8}:{2,8}:{3,8};", position, length, layerNumber, isLastpanelInLayer));
                                sb.AppendLine("");
                                // Returns after the first match, so a panel listed in several
                                // layers or bundles is reported only once.
                                return;
                            }
                        }
                    }
                }
            }
        }

        #region Private Methods
        /// <summary>
        /// Returns the hold back of the first job panel whose PanelID contains the given ID,
        /// clamped so negatives become 0. It returns 0 when none matches. Matching is by substring,
        /// so an ID contained in a longer one can match that other panel first.
        /// </summary>
        private static float GetLeftOverHangingOffset(JobObj job, string panelID)
        {
            var leftEdgeHoldBack = 0f;
            foreach (var panel in job.Panels)
            {
                if (panel.PanelID.Contains(panelID))
                {
                    leftEdgeHoldBack = Math.Max(panel.LeftEdgeHoldBack, 0);
                    break;
                }
            }
            return leftEdgeHoldBack;
        }

        /// <summary>
        /// Finds, across all layers, the smallest leftmost-panel start plus its hold back. Empty
        /// layers are skipped, and float.MaxValue is returned if every layer is empty.
        /// </summary>
        private static float GetOffsetFromFurthestLeftLayerPanel(JobObj job, List<LayerObj> layers)
        {
            PanelObj furthestLeftPanel = new PanelObj();
            float furthestLeftStartOfLayerPanel;
            // float.MaxValue is the starting value, so the first non-empty layer always replaces
            // it.
            float furthestStartOfLayer = float.MaxValue;

            foreach (var layer in layers)
            {
                if (layer.Panels.Any())
                {
                    furthestLeftPanel = layer.Panels.OrderBy(p => p.CoordXStart).FirstOrDefault();

                    furthestLeftStartOfLayerPanel = furthestLeftPanel.CoordXStart + GetLeftOverHangingOffset(job, furthestLeftPanel.PanelID);

                    if (furthestLeftStartOfLayerPanel.IsLessThan(furthestStartOfLayer, distanceTolerance))
                    {
                        furthestStartOfLayer = furthestLeftStartOfLayerPanel;
                    }
                }
            }

            return furthestStartOfLayer;
        }

        /// <summary>
        /// Layer length runs from the leftmost panel's start plus hold back to the rightmost
        /// panel's start plus length plus hold back. Example: left at 0 with hold back 1, right at
        /// 200 with length 100 and hold back 0 gives 300 − 1 = 299. The layer must have at least
        /// one panel, because First on an empty list throws.
        /// </summary>
        private static float GetLayerLength(LayerObj layer, JobObj job)
        {
            List<LormeNix.PlugIn.PanelObjects.PanelObj> layerPanels = layer.Panels.OrderBy(pnl => pnl.CoordXStart).ToList();
            // Leftmost and rightmost are chosen by start X, so the right end comes from the panel
            // that starts last, not the one ending furthest right.
            var furthestLeftPanel = layerPanels.First();
            var furthestRightPanel = layerPanels.Last();
            bool leftFound = false;
            bool rightFound = false;

            // Copies hold back and length from the matching job panels onto the layer's panel
            // objects. This changes the layer panels themselves, and with a single panel both
            // lookups update the same object.
            foreach (var panel in job.Panels)
            {
                if (!leftFound && panel.PanelID.Contains(furthestLeftPanel.PanelID))
                {
                    furthestLeftPanel.LeftEdgeHoldBack = panel.LeftEdgeHoldBack;
                    leftFound = true;
                }

                if (!rightFound && panel.PanelID.Contains(furthestRightPanel.PanelID))
                {
                    furthestRightPanel.PanelLength = panel.PanelLength;
                    furthestRightPanel.LeftEdgeHoldBack = panel.LeftEdgeHoldBack;
                    rightFound = true;
                }
            }

            // Negative hold backs are clamped to 0 at both ends, as in GetLeftOverHangingOffset.
            var layerEnd = furthestRightPanel.CoordXStart + furthestRightPanel.PanelLength + Math.Max(furthestRightPanel.LeftEdgeHoldBack, 0);
            var layerStart = furthestLeftPanel.CoordXStart + Math.Max(furthestLeftPanel.LeftEdgeHoldBack, 0);

            return layerEnd - layerStart;
        }

        /// <summary>
        /// True only in the layer whose number equals the bundle's layer count, and only for a
        /// panel that no other panel in that layer ends beyond.
        /// </summary>
        private static bool IsLastPanelInLayer(int layerNumber, int numberOfLayers, LayerObj layer, PanelObj panelObj)
        {
            return layerNumber == numberOfLayers && !layer.Panels.Any(p => p.CoordXStop > panelObj.CoordXStop);
        }
        
        /// <summary>
        /// Writes up to three drilling sections: top rail, stud, bottom rail. Each header is
        /// written only if its buffer is non-empty, so a panel with no holes of a kind produces no
        /// empty section.
        /// </summary>
        private static void WriteDrillingCommands(PanelObj panel, StringBuilder sb, float bpMinX, float bpMinY)
        {
            // One scratch buffer is reused per section, so it must be cleared between sections or
            // holes would repeat under the next header.
            StringBuilder holes = new StringBuilder();

            WriteLiftPoints(panel, holes, bpMinX, bpMinY, PanelObjectMemberType.TP);
            var filtersType = new List<int>
            {
                29
            };
            WriteHolesObstruction(panel, holes, bpMinX, bpMinY, filtersType, false, true);
            // Lift points and obstruction holes share one buffer, so either kind alone is enough
            // to emit the section.
            if (holes.Length > 0)
            {
                sb.AppendLine("DRILLING_TOPRAIL;");
                sb.AppendLine(holes.ToString());
            }

            holes.Clear();

            WriteLiftPoints(panel, holes, bpMinX, bpMinY, PanelObjectMemberType.S);
            filtersType = new List<int>
            {
                28, 29, 30, 50, 62
            };
            WriteHolesObstruction(panel, holes, bpMinX, bpMinY, filtersType, true, false);
            if (holes.Length > 0)
            {
                sb.AppendLine("DRILLING_STUD;");
                sb.AppendLine(holes.ToString());
            }

            holes.Clear();

            // The bottom rail has no lift points; only obstruction holes in filter 28 are written.
            filtersType = new List<int>
            {
                28
            };
            WriteHolesObstruction(panel, holes, bpMinX, bpMinY, filtersType, false, true);
            if (holes.Length > 0)
            {
                sb.AppendLine("DRILLING_BOTTOMRAIL;");
                sb.AppendLine(holes.ToString());
            }
        }

        /// <summary>
        /// Sets ZPositionIndex to 1 when the nail's X falls within a dummy beam lying against the
        /// plate. The nail is otherwise left unchanged, and the method never resets the index.
        /// </summary>
        private static void AdjustDummyAssemblyNPANailing(NPANailing npa, List<SubAssemblyObj> dummyBeams, float plateMinY, float plateMaxY, bool bottomPlate = false)
        {
            // For a bottom plate the beams checked sit on its top face, where the beam start
            // equals plateMaxY. Otherwise they hang under the top plate, where the beam stop
            // equals plateMinY.
            List<SubAssemblyObj> groundBeamsCollection = bottomPlate ?
                dummyBeams.Where(beam => beam.CoordYStart.IsEqual(plateMaxY, distanceTolerance)).ToList() :
                dummyBeams.Where(beam => beam.CoordYStop.IsEqual(plateMinY, distanceTolerance)).ToList();

            // The tolerance is added to the nail X before both strict tests, so a nail exactly at
            // a beam's start counts and one exactly at its stop does not.
            if (groundBeamsCollection.Any(beam => npa.XAbsolutePosition + distanceTolerance > beam.CoordXStart && npa.XAbsolutePosition + distanceTolerance < beam.CoordXStop))
            {
                npa.ZPositionIndex = 1;
            }
        }

        #endregion

    }
}
