/*
 * Geometric helpers for wall-panel layout that work on the X and Y extents of BoardObj items. They
 * copy boards, test whether two rectangles overlap, touch edge to edge or straddle a sheathing
 * edge, and match boards against rough openings, returning the matched opening's bounds through
 * ref parameters. Other helpers fill panel lists of rough openings, door headers and stud
 * centerlines, building on the XOverlap and YOverlap range tests. PanelCollectRoughOpenings fills
 * panel.RoughOpenings, which PanelFirstStudCenterline later reads. GetPanelObstructionHoles turns
 * a wall member's elevation holes into circular or rectangular hole features in inches.
 */
using LormeNix.PlugIn.PanelUtils;
using LormeNix.Production.Output.ProductionItemObjects;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.PlugIn.PanelObjects
{
    public static class MPOHelpers
    {
        static Units units;
       

        /// <summary>
        /// Builds a new BoardObj and copies the listed properties one by one; any BoardObj member
        /// not assigned here keeps the value a fresh BoardObj() gives it. A null b throws
        /// NullReferenceException on the first read.
        /// </summary>
        public static BoardObj CloneBoardObj(BoardObj b)
        {
            BoardObj o = new BoardObj();
            o.PartID = b.PartID;
            o.PartLabel = b.PartLabel;
            o.FamilyMember = b.FamilyMember;
            o.OCMFamilyMember = b.OCMFamilyMember;
            o.FamilyMemberName = b.FamilyMemberName;
            o.MaterialID = b.MaterialID;
            o.MaterialCode = b.MaterialCode;
            o.MaterialGrade = b.MaterialGrade;
            o.MaterialSpecies = b.MaterialSpecies;
            o.MaterialSize = b.MaterialSize;
            o.ActualThickness = b.ActualThickness;
            o.ActualWidth = b.ActualWidth;
            o.ActualLength = b.ActualLength;
            o.NominalThickness = b.NominalThickness;
            o.NominalWidth = b.NominalWidth;
            o.NominalLength = b.NominalLength;
            o.CoordXStart = b.CoordXStart;
            o.CoordYStart = b.CoordYStart;
            o.CoordZStart = b.CoordZStart;
            o.CoordXStop = b.CoordXStop;
            o.CoordYStop = b.CoordYStop;
            o.CoordZStop = b.CoordZStop;
            o.StartAngle = b.StartAngle;
            o.EndAngle = b.EndAngle;
            o.StartBevel = b.StartBevel;
            o.EndBevel = b.EndBevel;
            o.StartRip = b.StartRip;
            o.EndRip = b.EndRip;
            o.BoardFeet = b.BoardFeet;
            o.TypeOfFastener = b.TypeOfFastener;
            o.EdgeSpacing = b.EdgeSpacing;
            o.FieldSpacing = b.FieldSpacing;
            o.PartOrientation = b.PartOrientation;
            o.PartIsVertical = b.PartIsVertical;
            o.BottomView = b.BottomView;
            o.ElevationView = b.ElevationView;
            return o;
        }

        /// <summary>
        /// Check if two shapes have overlap
        /// </summary>
        /// <param name="r"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static bool overlap(SubAssemblyObj r, BoardObj r2)
        {
            // Only the subassembly's X and Y extents are copied into a scratch board so the
            // BoardObj-based XOverlap and YOverlap tests can be reused; Z and every other property
            // keep their defaults.
            BoardObj t = new BoardObj();
            t.CoordXStart = r.CoordXStart;
            t.CoordXStop = r.CoordXStop;
            t.CoordYStart = r.CoordYStart;
            t.CoordYStop = r.CoordYStop;
            return (XOverlap(t, r2) || XOverlap(r2, t)) && (YOverlap(t, r2) || YOverlap(r2, t));
        }
        /// <summary>
        /// Check if two shapes have overlap
        /// </summary>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static bool overlap(BoardObj r1, BoardObj r2)
        {

            // Both argument orders are tried on each axis, and both axes must overlap. Because the
            // range ends are compared strictly, boards that only share an edge do not overlap: X
            // ranges 0..3.5 and 3.5..7 give false in either order.
            return (XOverlap(r1, r2) || XOverlap(r2, r1)) && (YOverlap(r1, r2) || YOverlap(r2, r1));
        }

        /// <summary>
        /// Check if two shape "touch"
        /// </summary>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static bool touch(BoardObj r1, BoardObj r2)
        {
            // overlap means shapes "touch"
            if (overlap(r1, r2)) return true;

            // Edge contact is checked here because overlap rejects rectangles that only share an
            // edge; JobUtils.AlmostEquals lets edges that differ by a small rounding still count
            // as meeting.
            if (JobUtils.AlmostEquals(r1.CoordXStart, r2.CoordXStop))
            {
                // When r1's left edge meets r2's right edge the shared Y range decides this case;
                // X ranges that overlap by a rounding only say nothing of the Y positions.
                if (YOverlap(r1, r2)) return true;
            }
            if (JobUtils.AlmostEquals(r2.CoordXStart, r1.CoordXStop))
            {
                if (YOverlap(r1, r2)) return true;
            }

            // The last two checks cover r2 sitting directly above or below r1, in which case the X
            // ranges must overlap; XOverlap is called with r1 first only.
            if (JobUtils.AlmostEquals(r2.CoordYStart, r1.CoordYStop))
            {
                if (XOverlap(r1, r2)) return true;
            }
            if (JobUtils.AlmostEquals(r2.CoordYStop, r1.CoordYStart))
            {
                if (XOverlap(r1, r2)) return true;
            }
            return false;
        }

        /// <summary>
        /// Check to see if, in the X plane, the two parts are in the same X range so they overlap
        /// </summary>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static bool XOverlap(BoardObj r1, BoardObj r2)
        {
            // A hit when r1 covers all of r2, starts inside r2, or ends inside r2. Starting
            // exactly at r2's stop or ending exactly at r2's start is no hit: r1 2..5 against r2
            // 5..9 gives false, while r1 2..5.1 gives true through the third clause.
            return
                    ((r1.CoordXStart <= r2.CoordXStart && r1.CoordXStop >= r2.CoordXStop) ||
                      (r1.CoordXStart >= r2.CoordXStart && r1.CoordXStart < r2.CoordXStop) ||
                      (r1.CoordXStop > r2.CoordXStart && r1.CoordXStop <= r2.CoordXStop));
        }

        /// <summary>
        /// Check to see if, in the Y plane, the two parts are in the same Y range so they overlap
        /// </summary>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static bool YOverlap(BoardObj r1, BoardObj r2)
        {
            // The same three clauses as XOverlap, applied to the Y start and stop.
            return ((r1.CoordYStart <= r2.CoordYStart && r1.CoordYStop >= r2.CoordYStop) ||
                      (r1.CoordYStart >= r2.CoordYStart && r1.CoordYStart < r2.CoordYStop) ||
                      (r1.CoordYStop > r2.CoordYStart && r1.CoordYStop <= r2.CoordYStop));
        }

        /// <summary>
        /// True when either vertical edge of the sheet falls inside the part with a 0.5 margin. The
        /// first test needs the sheet's left edge more than 0.5 before the part's right end, and
        /// the part starting before that edge plus 0.5; the second mirrors this for the sheet's
        /// right edge. Example: a part at 10..11.5 and a sheet starting at 10.75 give 11.0 &gt;
        /// 10.75 and 10 &lt; 11.25, so true. A sheet starting at 11.0 fails 11.0 &gt; 11.0.
        /// </summary>
        public static bool hasXSheathingSeam(BoardObj part, BoardObj sheet)
        {
            bool hasYSeam = ((part.CoordXStop - 0.5f) > sheet.CoordXStart && (part.CoordXStart < sheet.CoordXStart || (sheet.CoordXStart + 0.5f) > part.CoordXStart));
            bool hasYSeam2 = ((part.CoordXStart + 0.5f) < sheet.CoordXStop && (part.CoordXStop > sheet.CoordXStop || (sheet.CoordXStop - 0.5f) < part.CoordXStop));
            return hasYSeam || hasYSeam2;
        }

        // making sure if the member is a cripple the cripple is on the side of the rough opening
        public static bool CrippleAlignWithRoughOpening(BoardObj b, List<BoardObj> roughOpenings, ref float roXStart, ref float roXEnd, ref float roYStart, ref float roYEnd)
        {
            // Each opening's bounds are written to the ref parameters before it is tested. On a
            // true return they therefore hold the first opening whose left X or right X matches
            // the board's edge on the same side.
            foreach (BoardObj ro in roughOpenings)
            {
                roXStart = ro.CoordXStart;
                roXEnd = ro.CoordXStop;
                roYStart = ro.CoordYStart;
                roYEnd = ro.CoordYStop;

                if (JobUtils.AlmostEquals(ro.CoordXStart, b.CoordXStart) || JobUtils.AlmostEquals(ro.CoordXStop, b.CoordXStop)) return true;
            }

            // If nothing matches, including when the list is empty, all four bounds are reset to
            // zero.
            roXStart = 0.0f;
            roXEnd = 0.0f;
            roYStart = 0.0f;
            roYEnd = 0.0f;
            return false;
        }

        /// <summary>
        /// Applies the same overlap-or-edge-contact logic as touch to each rough opening in list
        /// order. On true, the ref parameters hold the first opening that overlaps the board or
        /// meets it edge to edge; otherwise they are zeroed.
        /// </summary>
        public static bool TouchesRoughOpening(BoardObj b, List<BoardObj> roughOpenings, ref float roXStart, ref float roXEnd, ref float roYStart, ref float roYEnd, float bpMinY)
        {
            foreach (BoardObj ro in roughOpenings)
            {
                // The tests run on the object returned by ro.Copy(). Its bounds are recorded first
                // so they are in place when a match returns early.
                BoardObj bt = ro.Copy();
                roXStart = bt.CoordXStart;
                roXEnd = bt.CoordXStop;
                roYStart = bt.CoordYStart;
                roYEnd = bt.CoordYStop;

                if (overlap(b, bt)) return true;

                if (JobUtils.AlmostEquals(bt.CoordXStart, b.CoordXStop))
                {
                    if (YOverlap(b, bt)) return true;
                }

                if (JobUtils.AlmostEquals(bt.CoordXStop, b.CoordXStart))
                {
                    if (YOverlap(b, bt)) return true;
                }
                if (JobUtils.AlmostEquals(bt.CoordYStart, b.CoordYStop))
                {
                    if (XOverlap(b, bt)) return true;
                }
                if (JobUtils.AlmostEquals(bt.CoordYStop, b.CoordYStart))
                {
                    if (XOverlap(b, bt)) return true;
                }
            }

            roXStart = 0.0f;
            roXEnd = 0.0f;
            roYStart = 0.0f;
            roYEnd = 0.0f;
            return false;
        }

        /// <summary>
        /// Boards with FamilyMember -1 inside subassemblies are treated as rough openings. They are
        /// appended to panel.RoughOpenings, and their left and right X edges to the two edge lists.
        /// Nothing is cleared first, so a second call adds every opening again.
        /// </summary>
        public static void PanelCollectRoughOpenings(ref PanelObj panel)
        {
            foreach (SubAssemblyObj ss in panel.SubAssemblies)
            {
                foreach (BoardObj b in ss.Boards)
                {
                    if (b.FamilyMember == -1)
                    {
                        panel.RoughOpenings.Add(b);
                        panel.LeftRoughOpeningEdges.Add(b.CoordXStart);
                        panel.RightRoughOpeningEdges.Add(b.CoordXStop);
                    }
                }
            }
            // The openings and both edge lists are sorted separately by X. Index i in the edge
            // lists matches opening i only while the openings do not overlap in X: openings 10..40
            // and 20..30 give left edges [10, 20] but right edges [30, 40].
            panel.RoughOpenings.Sort((b1, b2) => b1.CoordXStart.CompareTo(b2.CoordXStart));
            panel.LeftRoughOpeningEdges.Sort();
            panel.RightRoughOpeningEdges.Sort();
        }

        /// <summary>
        /// A subassembly counts as a door when any of its FamilyMember -1 boards starts at Y 1.5 or
        /// lower. Only then are its FamilyMember 1 boards appended to panel.DoorHeaders. Each
        /// subassembly is judged on its own boards, and the list is not cleared.
        /// </summary>
        public static void PanelCollectDoorHeaders(ref PanelObj panel)
        {
            foreach (SubAssemblyObj ss in panel.SubAssemblies)
            {
                bool isDoor = false;
                foreach (BoardObj b in ss.Boards)
                {
                    if (b.FamilyMember == -1 && b.CoordYStart <= 1.5)
                    {
                        isDoor = true;
                    }
                }

                if (isDoor)
                {
                    foreach (BoardObj b in ss.Boards)
                    {
                        // Height is taken as YStop - YStart, so a board from 80 to 83.5 qualifies
                        // exactly at the 3.5 limit.
                        if (b.FamilyMember == 1 && (b.CoordYStop - b.CoordYStart) >= 3.5)
                        {
                            panel.DoorHeaders.Add(b);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the X face of a stud that sits on the panel's StudSpacing grid and stores it as
        /// FirstStudFace, with a centerline 0.75 further right. It then fills panel.onSpacing with
        /// centerlines on that grid. Candidates come from a fixed cascade of searches, and each
        /// later search runs only while cl is still 0, so 0 means not found and the first search to
        /// hit decides the result. StudSpacing must be positive, because the remainder tests divide
        /// by it and the reduction loop near the end needs it to make progress.
        /// </summary>
        public static void PanelFirstStudCenterline(ref PanelObj panel)
        {
            float min = float.MaxValue;
            float max = float.MinValue;
            List<BoardObj> finalBoards = new List<BoardObj>();
            

            List<BoardObj> nailSpaces = new List<BoardObj>();
            List<BoardObj> places = new List<BoardObj>();
            List<BoardObj> otherVerticals = new List<BoardObj>();
            List<BoardObj> allVerticals = new List<BoardObj>();
            List<float> spacing = new List<float>();
            List<BoardObj> dropTops = new List<BoardObj>();

            // min and max span every vertical board, both at panel level and in each subassembly.
            // They mark the outermost verticals, which several searches below skip.
            foreach (BoardObj b in panel.Boards)
            {
                if (b.PartIsVertical == 1)
                {
                    min = b.CoordXStart < min ? b.CoordXStart : min;
                    max = b.CoordXStop > max ? b.CoordXStop : max;
                }
            }
            foreach (SubAssemblyObj ss in panel.SubAssemblies)
            {
                foreach (BoardObj b in ss.Boards)
                {
                    if (b.PartIsVertical == 1)
                    {
                        min = b.CoordXStart < min ? b.CoordXStart : min;
                        max = b.CoordXStop > max ? b.CoordXStop : max;
                    }
                }
            }
            // With no vertical boards, the panel's own X extents are used instead.
            min = (min == float.MaxValue) ? panel.CoordXStart : min;
            max = (max == float.MinValue) ? panel.CoordXStop : max;
            panel.LeftVerticalStart = min;
            panel.RightVerticalEnd = max;

            
            // Panel-level FamilyMember 6 boards with orientation 0 are the first candidates.
            finalBoards.AddRange(panel.Boards.Where(board => board.FamilyMember == 6 && board.PartOrientation.Equals(0)));



            foreach (SubAssemblyObj s in panel.SubAssemblies)
            {
                foreach (BoardObj b in s.Boards)
                {
                    // Only vertical, orientation 0 boards thicker than 1.4 are grouped. The group
                    // depends on the subassembly's FamilyMember, not on the board's own.
                    if (b.PartIsVertical == 1 && b.PartOrientation == 0 && b.ActualThickness > 1.4)
                    {
                        switch (s.FamilyMember)
                        {
                            case 25:
                                // In a FamilyMember 25 subassembly, a board goes to nailSpaces or
                                // dropTops by its OCMFamilyMember; other OCM values are not
                                // grouped.
                                if (b.OCMFamilyMember == 67 || b.OCMFamilyMember == 66 || b.OCMFamilyMember == 68)
                                {
                                    nailSpaces.Add(b);
                                }
                                if (b.OCMFamilyMember == 11)
                                {
                                    dropTops.Add(b);
                                }
                                
                                break;
                            case 42:
                                places.Add(b);
                                break;
                            default:
                                otherVerticals.Add(b);
                                break;
                        }

                    }
                }
            }

            finalBoards.Sort((b1, b2) => b1.CoordXStart.CompareTo(b2.CoordXStart));
            nailSpaces.Sort((b1, b2) => b1.CoordXStart.CompareTo(b2.CoordXStart));
            places.Sort((b1, b2) => b1.CoordXStart.CompareTo(b2.CoordXStart));
            
            otherVerticals.Sort((b1, b2) => b1.CoordXStart.CompareTo(b2.CoordXStart));

            float cl = 0;
            // First search: two neighbouring boards whose starts, rounded to 2 decimals, differ by
            // a multiple of StudSpacing, with the left board neither starting at min nor ending at
            // max. Example with StudSpacing 16: starts 17.5 and 33.5 differ by 16, and 16 % 16 =
            // 0, so cl = 17.5. A gap of 24 leaves 8 and is skipped.
            for (int p = 0; p < finalBoards.Count - 1 && cl == 0; p++)
            {
                if (!JobUtils.AlmostEquals(finalBoards[p + 1].CoordXStart, finalBoards[p].CoordXStart) &&
                    !JobUtils.AlmostEquals(finalBoards[p].CoordXStart, min) && 
                    !JobUtils.AlmostEquals(finalBoards[p].CoordXStop, max) && 
                    JobUtils.AlmostEquals((float)Math.Round(finalBoards[p + 1].CoordXStart - finalBoards[p].CoordXStart, 2) % panel.StudSpacing, 0))
                {
                    cl = finalBoards[p].CoordXStart;
                }
            }
            // Second search: a nailSpaces board whose start is a StudSpacing multiple away from
            // any interior finalBoards board; cl takes the nailSpaces start.
            if (cl == 0 && nailSpaces.Count > 0 && finalBoards.Count > 0)
            {
                for (int n = 0; n < nailSpaces.Count && cl == 0; n++)
                {
                    foreach (BoardObj b in finalBoards)
                    {
                        if (!JobUtils.AlmostEquals(b.CoordXStart, min) && !JobUtils.AlmostEquals(b.CoordXStop, max) &&
                            JobUtils.AlmostEquals((float)Math.Round(nailSpaces[n].CoordXStart - b.CoordXStart, 2) % panel.StudSpacing, 0))
                        {
                            cl = nailSpaces[n].CoordXStart;
                        }
                    }
                }
            }
            // Third search: the neighbour test within nailSpaces, without the min/max exclusion.
            for (int n = 0; n < nailSpaces.Count - 1 && cl == 0; n++)
            {
                if (!JobUtils.AlmostEquals(nailSpaces[n + 1].CoordXStart, nailSpaces[n].CoordXStart) && JobUtils.AlmostEquals((float)Math.Round(nailSpaces[n + 1].CoordXStart - nailSpaces[n].CoordXStart, 2) % panel.StudSpacing, 0))
                {
                    cl = nailSpaces[n].CoordXStart;
                }
            }
            
            // Fourth search: the same neighbour test within places.
            for (int n = 0; n < places.Count - 1 && cl == 0; n++)
            {
                if (!JobUtils.AlmostEquals(places[n + 1].CoordXStart, places[n].CoordXStart) && JobUtils.AlmostEquals((float)Math.Round(places[n + 1].CoordXStart - places[n].CoordXStart, 2) % panel.StudSpacing, 0))
                {
                    cl = places[n].CoordXStart;
                }
            }
            // allVerticals merges finalBoards, nailSpaces, places and dropTops in X order. It is
            // stored on the panel whether or not cl was found.
            allVerticals.AddRange(finalBoards);
            allVerticals.AddRange(nailSpaces);
            allVerticals.AddRange(places);
            allVerticals.AddRange(dropTops);
            allVerticals.Sort((b1, b2) => b1.CoordXStart.CompareTo(b2.CoordXStart));
            panel.AllVerticalMembers = allVerticals;

            // Fifth search over the merged list. Unlike the first search, the exclusion here
            // checks the right board's stop against max.
            for (int n = 0; n < allVerticals.Count - 1 && cl == 0; n++)
            {
                if (!JobUtils.AlmostEquals(allVerticals[n + 1].CoordXStart, allVerticals[n].CoordXStart) &&
                    !JobUtils.AlmostEquals(allVerticals[n].CoordXStart, min) &&
                    !JobUtils.AlmostEquals(allVerticals[n + 1].CoordXStop, max) &&
                    JobUtils.AlmostEquals((float)Math.Round(allVerticals[n + 1].CoordXStart - allVerticals[n].CoordXStart, 2) % panel.StudSpacing, 0))
                {
                    cl = allVerticals[n].CoordXStart;
                }
            }

            // Get the location for the first stud
            if (nailSpaces.Count > 0 && cl == 0)
            {
                // Sixth search: nailSpaces boards lying inside a rough opening with more than 1.5
                // clear on each side. The first one found, in opening order and then X order,
                // becomes cl. This reads panel.RoughOpenings, so the openings must already be
                // collected, as PanelCollectRoughOpenings does, or this search finds nothing.
                for (int c = 0; c < panel.RoughOpenings.Count; c++)
                {
                    for (int n = 0; n < nailSpaces.Count; n++)
                    {
                        if (panel.RoughOpenings[c].CoordXStart + 1.5f < nailSpaces[n].CoordXStart &&
                            panel.RoughOpenings[c].CoordXStop - 1.5f > nailSpaces[n].CoordXStop &&
                            !findOnList(spacing, nailSpaces[n].CoordXStart))
                        {
                            spacing.Add(nailSpaces[n].CoordXStart);
                        }
                    }

                }
                if (spacing.Count > 0) cl = spacing[0];
            }
            // With exactly four nailSpaces boards, neighbouring verticals are compared with a
            // tolerance instead of an exact multiple. Only a left board at index 1 or 2 may be
            // chosen.
            if (nailSpaces.Count == 4 && cl == 0)
            {
                for (int n = 0; n < allVerticals.Count - 1 && cl == 0; n++)
                {
                    if (!JobUtils.AlmostEquals(allVerticals[n + 1].CoordXStart, allVerticals[n].CoordXStart))
                    {

                        if (JobUtils.AlmostEquals(allVerticals[n + 1].CoordXStart, allVerticals[n].CoordXStop))
                        {
                            // When the next board starts where this one stops, the pair is passed
                            // over. This step plus the loop increment makes the next comparison
                            // start at the board after the pair.
                            n = n + 1;
                        }
                        else if (!JobUtils.AlmostEquals(allVerticals[n].CoordXStart, min) && !JobUtils.AlmostEquals(allVerticals[n + 1].CoordXStop, max))
                        {
                            // The gap is folded into the range -S/2..S/2 around the nearest
                            // multiple of S. Example with S = 16: a gap of 31.25 gives 31.25 % 16
                            // = 15.25, which is over 8, so it becomes -0.75, and its absolute
                            // value 0.75 is under 1.5, so it is accepted. Gaps under S/2 are never
                            // considered.
                            float modulas = (float)Math.Round(allVerticals[n + 1].CoordXStart - allVerticals[n].CoordXStart, 2);
                            if (modulas >= (panel.StudSpacing / 2.0f))
                            {
                                modulas = modulas % panel.StudSpacing;
                                if (modulas > panel.StudSpacing / 2.0f)
                                {
                                    modulas -= panel.StudSpacing;
                                }

                                if (Math.Abs(modulas) < 1.5f)
                                {
                                    if (n == 1 || n == 2)
                                        cl = allVerticals[n].CoordXStart;
                                }
                            }
                        }
                    }
                }
            }

            // With exactly three nailSpaces boards the same fold is used, but the tolerance widens
            // to S/2 and only index 1 may be chosen.
            if (nailSpaces.Count == 3 & cl == 0)
            {
                for (int n = 0; n < allVerticals.Count - 1 && cl == 0; n++)
                {
                    if (!JobUtils.AlmostEquals(allVerticals[n + 1].CoordXStart, allVerticals[n].CoordXStart))
                    {
                        if (JobUtils.AlmostEquals(allVerticals[n + 1].CoordXStart, allVerticals[n].CoordXStop))
                        {
                            n = n + 1;
                        }
                        else if (!JobUtils.AlmostEquals(allVerticals[n].CoordXStart, min) && !JobUtils.AlmostEquals(allVerticals[n + 1].CoordXStop, max))
                        {
                            float modulas = (float)Math.Round(allVerticals[n + 1].CoordXStart - allVerticals[n].CoordXStart, 2);
                            if (modulas >= (panel.StudSpacing / 2.0f))
                            {
                                modulas = modulas % panel.StudSpacing;
                                if (modulas > panel.StudSpacing / 2.0f)
                                {
                                    modulas -= panel.StudSpacing;
                                }

                                if (Math.Abs(modulas) < panel.StudSpacing / 2.0f)
                                {
                                    if (n == 1) cl = allVerticals[n].CoordXStart;
                                }
                            }
                        }
                    }
                }
            }
            // Steps cl back by whole spacings into the first interval: 49.5 with S = 16 becomes
            // 1.5. A value equal to S, or 0 when nothing was found, stays unchanged.
            while (cl > panel.StudSpacing)
            {
                cl -= panel.StudSpacing;
            }
            panel.FirstStudFace = cl;
            panel.FirstStudCenterLine = cl + .75f;
            
            // Existing verticals whose start is a rounded multiple of S away from cl, on either
            // side, add their own start plus 0.75 first, so real board positions are kept.
            // panel.onSpacing is appended to, not cleared.
            for (int n = 0; n < allVerticals.Count; n++)
            {
                if (JobUtils.AlmostEquals((float)Math.Round(Math.Abs(allVerticals[n].CoordXStart - cl), 2) % panel.StudSpacing, 0))
                {
                    panel.onSpacing.Add(allVerticals[n].CoordXStart + 0.75f);
                }
            }

            // Collect centerlines based on calculated center line
            for (float cline = panel.FirstStudCenterLine; cline < panel.CoordXStop; cline += panel.StudSpacing)
            {
                // Make sure center line not already collected
                if (!findOnList(panel.onSpacing, cline))
                {
                    // The regular grid then fills in from FirstStudCenterLine up to the panel's
                    // right X, skipping any value that findOnList already finds in the list.
                    panel.onSpacing.Add(cline);
                }
            }

            // Sorted ascending, because board-derived values and grid values were added in two
            // separate passes.
            panel.onSpacing.Sort();
        }

        /// <summary>
        /// Tests membership with JobUtils.AlmostEquals rather than exact float equality; an empty
        /// list gives false.
        /// </summary>
        public static bool findOnList(List<float> lf, float f)
        {
            return lf.Exists(ff => JobUtils.AlmostEquals(ff, f));
        }

        /// <summary>
        /// The same three-clause test as YOverlap on raw values, so ranges that only share an
        /// endpoint do not overlap.
        /// </summary>
        public static bool YRangeOverlap(float l1y1, float l1y2, float l2y1, float l2y2)
        {
            return
                    ((l1y1 <= l2y1 && l1y2 >= l2y2) ||
                      (l1y1 >= l2y1 && l1y1 < l2y2) ||
                      (l1y2 > l2y1 && l1y2 <= l2y2));
        }

        /// <summary>
        /// The X counterpart of YRangeOverlap, with identical logic.
        /// </summary>
        public static bool XRangeOverlap(float l1x1, float l1x2, float l2x1, float l2x2)
        {
            return
                    ((l1x1 <= l2x1 && l1x2 >= l2x2) ||
                      (l1x1 >= l2x1 && l1x1 < l2x2) ||
                      (l1x2 > l2x1 && l1x2 <= l2x2));
        }
        /// <summary>
        /// Builds one hole feature for each elevation hole of member that is not a lifting point
        /// hole. Size and X/Y/Z location are converted from units to inches with
        /// ConvertUtils.GetInches, and Slope is fixed at 0. member must implement
        /// IPanelElevationHoleMember, and also IWallMember whenever such a hole exists, because the
        /// explicit casts throw InvalidCastException otherwise.
        /// </summary>
        public static List<ItemFeature> GetPanelObstructionHoles(Units units, IWoodWallMember member)
        {
            List<ItemFeature> obstructionHoles = new List<ItemFeature>();
            foreach (PanelElevationHole hole in ((IPanelElevationHoleMember)member).GetPanelElevationHoles())
            {
                if (!hole.IsLiftingPointHole)
                {
                    PolygonN[] array = (PolygonN[])((IWallMember)member).GetElevationPolys(true).ToArray(typeof(PolygonN));
                    GetPolygonsUnion(array);
                    // Circle holes become CircularHoleFeature and carry IsHorizontal; every other
                    // shape becomes a RectangularHoleFeature, which is not given IsHorizontal.
                    if (hole.PanelObstructionShape == PanelObstructionCrossSection.Circle)
                    {
                        CircularHoleFeature circularTrimmingHoleFeature = new CircularHoleFeature
                        {
                            Width = ConvertUtils.GetInches(units, hole.Width),
                            Height = ConvertUtils.GetInches(units, hole.Height),
                            Slope = 0.0f,
                            XLocation = ConvertUtils.GetInches(units, hole.XLocation),
                            YLocation = ConvertUtils.GetInches(units, hole.YLocation),
                            ZLocation = ConvertUtils.GetInches(units, hole.ZLocation),
                            IsHorizontal = hole.IsHorizontal
                        };

                        obstructionHoles.Add(circularTrimmingHoleFeature);
                    }
                    else
                    {
                        RectangularHoleFeature rectangularTrimmingHoleFeature = new RectangularHoleFeature
                        {
                            Width = ConvertUtils.GetInches(units, hole.Width),
                            Height = ConvertUtils.GetInches(units, hole.Height),
                            Slope = 0.0f,
                            XLocation = ConvertUtils.GetInches(units, hole.XLocation),
                            YLocation = ConvertUtils.GetInches(units, hole.YLocation),
                            ZLocation = ConvertUtils.GetInches(units, hole.ZLocation)
                        };
                        obstructionHoles.Add(rectangularTrimmingHoleFeature);
                    }
                }
            }
            return obstructionHoles;
        }

        /// <summary>
        /// Folds the simplified polygons into one by pairwise PolygonN.Union, skipping any that
        /// simplify to null. Returns null for an empty array or when nothing survives
        /// simplification; otherwise it simplifies the final shape once more.
        /// </summary>
        private static PolygonN GetPolygonsUnion(PolygonN[] polygons)
        {
            PolygonN polygonN = null;
            foreach (PolygonN aPoly in polygons)
            {
                PolygonN simplifiedPolygon = GetPolyWithoutUnnecessaryPoints(aPoly);
                if (simplifiedPolygon != null)
                {
                    // The first non-null polygon seeds the accumulator. If a union yields several
                    // pieces, only the first is carried on; if it yields none, the accumulator
                    // becomes null and the next polygon starts over.
                    polygonN = ((polygonN != null) ? PolygonN.Union(polygonN, simplifiedPolygon, false).Cast<PolygonN>().FirstOrDefault() : simplifiedPolygon);
                }
            }
            if (polygonN == null)
            {
                return polygonN;
            }
            return GetPolyWithoutUnnecessaryPoints(polygonN);
        }

        /// <summary>
        /// Removes duplicate points, then collinear points, both within Units.ToleranceDistance.
        /// </summary>
        private static PolygonN GetPolyWithoutUnnecessaryPoints(PolygonN ppoly)
        {
            return ppoly.RemovedDuplicatePoints(Units.ToleranceDistance).RemoveCollinearPoints(Units.ToleranceDistance);
        }
    }
}
