/*
 * Turns opening corners inside sheet zones, lifting points on floor decking and member extents
 * into router text, and provides a lookup of members by ID across assembly groups. Courtesy cuts
 * flow from a corner test, through a dispatcher keyed on CourtesyCutType, into geometry methods
 * that compute a rectangle or circle point. AppendToSB or AppendToSBCircle then writes that shape
 * as a ROB line, several RL lines and a closing "ROE;" line plus a blank line. Written X and Y are
 * shifted by bpMinX and bpMinY and formatted through strToF1000ths into 8-character right-aligned
 * fields. Lifting points are written only when the options allow it, and glue lines are stretched
 * over the decking after each successful nail-line calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Production.Output.ProductionItemObjects;
using LormeNix.PlugIn.Settings;
using LormeNix.PlugIn.PanelObjects;
using Daldaren.Entity;
using DELIUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;

namespace LormeNix.PlugIn.CDTCommon
{
    public static partial class ObjectsHelpers
    {
        /// <summary>
        /// Checks the opening's two top corners separately against the sheet zone, so an opening
        /// whose top edge lies inside the zone gets courtesy cuts at both corners, and one
        /// straddling the zone edge gets them at one corner only.
        /// </summary>
        private static void CreateSheetZoneSafetyCourtesyCutForTopCorners(SheetZoneObj sZone, BoardObj rOpening, float zStart, float bpMinX, float bpMinY, float bpMaxY, StringBuilder sb)
        {
            // The top-left corner is (CoordXStart, CoordYStop) and the top-right corner is
            // (CoordXStop, CoordYStop); the opening's CoordZStart is passed along as well.
            if (TestOpeningCornertOverlapSheetZone(rOpening.CoordXStart, rOpening.CoordYStop, rOpening.CoordZStart, sZone))
            {
                CreateCourtesyCutForEachCutType(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, "TopLeft");
            }
            if (TestOpeningCornertOverlapSheetZone(rOpening.CoordXStop, rOpening.CoordYStop, rOpening.CoordZStart, sZone))
            {
                CreateCourtesyCutForEachCutType(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, "TopRight");
            }
        }

        /// <summary>
        /// Fills the ref outputs from the zone's courtesy cut settings by cut type; for any type
        /// other than 1, 2 or 3 the three ref values keep whatever the caller passed in.
        /// </summary>
        private static void SetCoutesyCutDimensions(SheetZoneObj sZone, ref float courtesyCutWidth, ref float courtesyCutHeight, ref float radius)
        {
            switch (sZone.CourtesyCutsettings.CourtesyCutType)
            {
                // Type 1 is a circle, so width and height both equal the diameter; for example
                // diameter 2 gives radius 1 and a 2 by 2 box.
                case 1:
                    radius = sZone.CourtesyCutsettings.CourtesyCutDiameter / 2;
                    courtesyCutWidth = sZone.CourtesyCutsettings.CourtesyCutDiameter;
                    courtesyCutHeight = sZone.CourtesyCutsettings.CourtesyCutDiameter;
                    break;
                // Types 2 and 3 give the same result: width takes the length size and height takes
                // the width size, with radius left untouched.
                case 2:
                    courtesyCutWidth = sZone.CourtesyCutsettings.CourtesycutLengthSize;
                    courtesyCutHeight = sZone.CourtesyCutsettings.CourtesyCutWidthSize;
                    break;
                case 3:
                    courtesyCutWidth = sZone.CourtesyCutsettings.CourtesycutLengthSize;
                    courtesyCutHeight = sZone.CourtesyCutsettings.CourtesyCutWidthSize;
                    break;
            }
        }
        /// <summary>
        /// Dispatches one corner to the right geometry method by CourtesyCutType: 1 writes a
        /// circle, 2 writes one or two slot lines, 3 writes a safety cut and slots. Any other type
        /// writes nothing.
        /// </summary>
        private static void CreateCourtesyCutForEachCutType(SheetZoneObj sZone, BoardObj rOpening, float zStart, float bpMinX, float bpMinY, float bpMaxY, StringBuilder sb, string cornerSide)
        {
            // The opening counts as touching the bottom plate when its bottom Y lies inside the
            // plate's Y range, inclusive within distanceTolerance.
            bool touchBottomPlate = FloatingPointExtensions.IsBetweenOrEqual(rOpening.CoordYStart, bpMinY, bpMaxY, distanceTolerance);
            // The vertical slot is width size wide and length size tall; the second slot for type
            // 3 passes these two values swapped to get the horizontal leg.
            float slotWidthForSafetyCut = sZone.CourtesyCutsettings.CourtesyCutWidthSize;
            float slotHeightForSafetyCut = sZone.CourtesyCutsettings.CourtesycutLengthSize;
            switch (sZone.CourtesyCutsettings.CourtesyCutType)
            {
                case 1:
                    CreateSheetZoneCircleCourtesyCut(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, cornerSide, touchBottomPlate);
                    break;
                case 2:
                    // A bottom corner on the bottom plate gets only the vertical slot, lifted
                    // above the plate; top corners never enter this branch.
                    if (touchBottomPlate && (cornerSide == "BottomLeft" || cornerSide == "BottomRight"))
                    {
                        CreateSheetZoneCourtesyCutLines(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, cornerSide, 1, true);
                    }
                    else
                    {
                        // Slot 1 is vertical and slot 2 is horizontal, together forming an L at
                        // the corner.
                        CreateSheetZoneCourtesyCutLines(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, cornerSide, 1);
                        CreateSheetZoneCourtesyCutLines(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, cornerSide, 2);
                    }
                    break;
                case 3:
                    // Type 3 writes nothing at all unless the safety cut line,
                    // SafetyCutBottomOffsetPlate, falls between the opening's bottom and top Y.
                    if (FloatingPointExtensions.IsBetween(sZone.CourtesyCutsettings.SafetyCutBottomOffsetPlate, rOpening.CoordYStart, rOpening.CoordYStop, distanceTolerance))
                    {
                        // Only the top-left call writes the safety cut rectangle, so one opening
                        // gets a single rectangle even when both top corners pass the zone test.
                        if (cornerSide == "TopLeft")
                        {
                            CreateSheetZoneSafetyCutCourtesyCut(sZone, rOpening, zStart, bpMinX, bpMinY, sb, cornerSide);
                            if (touchBottomPlate)
                            {
                                // On the bottom plate only slot 1 is written; slot 2 would return
                                // immediately anyway.
                                CreateSheetZoneSlotCourtesyCutOnSafetyCut(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, slotWidthForSafetyCut, slotHeightForSafetyCut, "BottomLeft", 1, touchBottomPlate);
                            }
                            else
                            {
                                CreateSheetZoneSlotCourtesyCutOnSafetyCut(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, slotWidthForSafetyCut, slotHeightForSafetyCut, "BottomLeft", 1);
                                // The swapped size arguments make slot 2 length size wide and
                                // width size tall.
                                CreateSheetZoneSlotCourtesyCutOnSafetyCut(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, slotHeightForSafetyCut, slotWidthForSafetyCut, "BottomLeft", 2);
                            }
                        }
                        else //TopRight
                        {
                            // Every cornerSide other than "TopLeft" lands here and writes the
                            // bottom-right slots.
                            if (touchBottomPlate)
                            {
                                CreateSheetZoneSlotCourtesyCutOnSafetyCut(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, slotWidthForSafetyCut, slotHeightForSafetyCut, "BottomRight", 1, touchBottomPlate);
                            }
                            else
                            {
                                CreateSheetZoneSlotCourtesyCutOnSafetyCut(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, slotWidthForSafetyCut, slotHeightForSafetyCut, "BottomRight", 1);
                                CreateSheetZoneSlotCourtesyCutOnSafetyCut(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, slotHeightForSafetyCut, slotWidthForSafetyCut, "BottomRight", 2);
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Computes one slot below the safety cut at a bottom corner in absolute coordinates and
        /// writes it relative to the bottom plate origin. Slot 1 is the vertical leg and slot 2 the
        /// horizontal leg. Any cornerSide other than the two bottom ones writes nothing.
        /// </summary>
        private static void CreateSheetZoneSlotCourtesyCutOnSafetyCut(SheetZoneObj sZone, BoardObj rOpening, float zStart, float bpMinX, float bpMinY, float bpMaxY, StringBuilder sb, float slotWidthForSafetyCut, float slotHeightForSafetyCut, string cornerSide, int slotNumber, bool optionaltouchBottomPlate = false)
        {
            float nMinX, nMaxY, nMinY, nMaxX, nMinZ;
            float h = 0;
            if (cornerSide == "BottomLeft") // Increment Positive
            {
                if (optionaltouchBottomPlate)
                {
                    // Beside the bottom plate the slot starts offset above bpMaxY instead of above
                    // the opening's bottom edge.
                    if (slotNumber == 1)
                    {
                        nMinX = rOpening.CoordXStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                        nMinY = bpMaxY + sZone.CourtesyCutsettings.CourtesyCutOffset;
                        nMinZ = zStart;
                        nMaxX = nMinX + slotWidthForSafetyCut;
                        nMaxY = nMinY + slotHeightForSafetyCut;
                    }
                    else
                    {
                        // Only one slot is cut beside the bottom plate, so a second slot request
                        // ends here without output.
                        return;
                    }
                }
                else
                {
                    if (slotNumber == 1)
                    {
                        nMinX = rOpening.CoordXStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                        nMinY = rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                        nMinZ = zStart;
                        nMaxX = nMinX + slotWidthForSafetyCut;
                        nMaxY = nMinY + slotHeightForSafetyCut;
                    }
                    else
                    {
                        // Slot 2 starts at the right edge of slot 1 and ends at XStart plus offset
                        // plus length size. With XStart 10, offset 0.5, width 1 and length 4, X
                        // runs from 11.5 to 14.5.
                        nMinX = rOpening.CoordXStart + sZone.CourtesyCutsettings.CourtesyCutOffset + sZone.CourtesyCutsettings.CourtesyCutWidthSize;
                        nMinY = rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                        nMinZ = zStart;
                        nMaxX = nMinX - sZone.CourtesyCutsettings.CourtesyCutWidthSize + sZone.CourtesyCutsettings.CourtesycutLengthSize;
                        nMaxY = nMinY + slotHeightForSafetyCut;
                        // If a slot of full length above the opening bottom would cross the safety
                        // cut line, slot 2 moves left by the width size to start at the corner. In
                        // the same example it then runs from 10.5 to 14.5.
                        if ((rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesycutLengthSize) > sZone.CourtesyCutsettings.SafetyCutBottomOffsetPlate)
                        {
                            nMinX = nMinX - (sZone.CourtesyCutsettings.CourtesyCutWidthSize);
                            nMaxX = nMinX + sZone.CourtesyCutsettings.CourtesycutLengthSize;
                        }
                    }
                }
                // Strict test with no tolerance: a slot whose top reaches or passes the safety cut
                // line is not written.
                if (nMaxY < sZone.CourtesyCutsettings.SafetyCutBottomOffsetPlate)
                {
                    AppendToSB(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
                }
            }
            else if (cornerSide == "BottomRight") // Decrement by offset
            {
                if (optionaltouchBottomPlate)
                {
                    if (slotNumber == 1)
                    {
                        // Slot 1 ends offset left of the opening's right edge. With XStop 50,
                        // offset 0.5 and width 1, X runs from 48.5 to 49.5.
                        nMaxX = nMinX = rOpening.CoordXStop - sZone.CourtesyCutsettings.CourtesyCutOffset - slotWidthForSafetyCut;
                        nMinY = bpMaxY + sZone.CourtesyCutsettings.CourtesyCutOffset;
                        nMinZ = zStart;
                        nMaxX = nMinX + slotWidthForSafetyCut;
                        nMaxY = nMinY + slotHeightForSafetyCut;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (slotNumber == 1)
                    {
                        nMaxX = nMinX = rOpening.CoordXStop - sZone.CourtesyCutsettings.CourtesyCutOffset - slotWidthForSafetyCut;
                        nMinY = rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                        nMinZ = zStart;
                        nMaxX = nMinX + slotWidthForSafetyCut;
                        nMaxY = nMinY + slotHeightForSafetyCut;
                    }
                    else
                    {
                        // Slot 2 spans the length size leftward from the offset right edge; with
                        // XStop 50, offset 0.5 and length 4, X runs from 45.5 to 49.5.
                        nMaxX = nMinX = rOpening.CoordXStop - sZone.CourtesyCutsettings.CourtesyCutOffset - sZone.CourtesyCutsettings.CourtesycutLengthSize;
                        nMinY = rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                        nMinZ = zStart;
                        nMaxX = nMinX + sZone.CourtesyCutsettings.CourtesycutLengthSize;
                        nMaxY = nMinY + slotHeightForSafetyCut;
                        // When the full length stays below the safety cut line, slot 2 is
                        // shortened by the width size so it stops at slot 1's left edge, from 45.5
                        // to 48.5 in the example. The comparison here is the opposite of the one
                        // used on the left side.
                        if ((rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesycutLengthSize) < sZone.CourtesyCutsettings.SafetyCutBottomOffsetPlate)
                        {
                            nMaxX = nMaxX - (sZone.CourtesyCutsettings.CourtesyCutWidthSize);
                        }
                    }
                }
                // As on the left side, only a slot whose top stays strictly below the safety cut
                // line is written.
                if (nMaxY < sZone.CourtesyCutsettings.SafetyCutBottomOffsetPlate)
                {
                    AppendToSB(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
                }
            }
        }

        /// <summary>
        /// Writes one rectangle that spans the opening's full width inset by the offset on both
        /// sides. It runs from the safety cut line up to the opening top minus the offset.
        /// </summary>
        private static void CreateSheetZoneSafetyCutCourtesyCut(SheetZoneObj sZone, BoardObj rOpening, float zStart, float bpMinX, float bpMinY, StringBuilder sb, string cornerSide)
        {
            float nMinX, nMaxY, nMinY, nMaxX, nMinZ;
            float h = 0;
            nMinX = rOpening.CoordXStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
            // The bottom edge sits exactly on SafetyCutBottomOffsetPlate, with no offset added,
            // and is treated as an absolute Y like the opening coordinates.
            nMinY = sZone.CourtesyCutsettings.SafetyCutBottomOffsetPlate;
            nMinZ = zStart;
            nMaxX = rOpening.CoordXStop - sZone.CourtesyCutsettings.CourtesyCutOffset;

            nMaxY = rOpening.CoordYStop - sZone.CourtesyCutsettings.CourtesyCutOffset;

            AppendToSB(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
        }

        /// <summary>
        /// Returns true when the point's X lies within the zone's X range and its Y within the
        /// zone's Y range, both inclusive within distanceTolerance.
        /// </summary>
        private static bool TestOpeningCornertOverlapSheetZone(float coordXStart, float coordYStart, float coordZStart, SheetZoneObj sZone)
        {
            var overlap = false;
            if (FloatingPointExtensions.IsBetweenOrEqual(coordXStart, sZone.CoordXStart, sZone.CoordXStop, distanceTolerance)
                && FloatingPointExtensions.IsBetweenOrEqual(coordYStart, sZone.CoordYStart, sZone.CoordYStop, distanceTolerance))
            {
                overlap = true;
            }
            return overlap;
        }

        /// <summary>
        /// Computes one leg of an L-shaped courtesy cut inset by the offset from the named opening
        /// corner. Slot 1 is width size wide and length size tall, and slot 2 swaps the two. Any
        /// cornerSide other than the four handled names writes nothing.
        /// </summary>
        private static void CreateSheetZoneCourtesyCutLines(SheetZoneObj sZone, BoardObj rOpening, float zStart, float bpMinX, float bpMinY, float bpMaxY, StringBuilder sb, string cornerSide, int slotNumber, bool optionaltouchBottomPlate = false)
        {
            float nMinX, nMaxY, nMinY, nMaxX, nMinZ;
            float h = 0;
            float courtesyCutWidth = (float)sZone.CourtesyCutsettings.CourtesyCutWidthSize;
            float courtesyCutHeight = (float)sZone.CourtesyCutsettings.CourtesycutLengthSize;
            // For slot 2, courtesyCutHeight holds the width size, and the code below uses it to
            // skip past slot 1.
            if (slotNumber == 2)
            {
                courtesyCutWidth = (float)sZone.CourtesyCutsettings.CourtesycutLengthSize;
                courtesyCutHeight = (float)sZone.CourtesyCutsettings.CourtesyCutWidthSize;
            }
            if (cornerSide == "BottomLeft")
            {
                nMinX = rOpening.CoordXStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                //Check if Opening starts close to bottom plate
                nMinY = optionaltouchBottomPlate ? bpMaxY + sZone.CourtesyCutsettings.CourtesyCutOffset : rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                nMinZ = zStart;
                nMaxX = nMinX + courtesyCutWidth;
                nMaxY = nMinY + courtesyCutHeight;
                //Second slot starts after the first one
                if (slotNumber == 2)
                {
                    // maxX was already set from the swapped width, so only the start moves. With
                    // XStart 10, offset 0.5, width 1 and length 4, slot 1 X is 10.5 to 11.5 and
                    // slot 2 X is 11.5 to 14.5.
                    nMinX += courtesyCutHeight;
                }
                AppendToSB(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
            }
            else if (cornerSide == "TopLeft")
            {
                nMinX = rOpening.CoordXStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                // Top corners hang downward: the top edge is the opening top minus the offset, and
                // the bottom edge is one cut height lower.
                nMaxY = rOpening.CoordYStop - sZone.CourtesyCutsettings.CourtesyCutOffset;
                nMinY = nMaxY - courtesyCutHeight;
                nMinZ = zStart;
                nMaxX = rOpening.CoordXStart + sZone.CourtesyCutsettings.CourtesyCutOffset + courtesyCutWidth;
                //Second slot starts after the first one
                if (slotNumber == 2)
                {
                    nMinX += courtesyCutHeight;
                }
                AppendToSB(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
            }
            else if (cornerSide == "TopRight")
            {
                nMinX = rOpening.CoordXStop - sZone.CourtesyCutsettings.CourtesyCutOffset - courtesyCutWidth;
                nMaxY = rOpening.CoordYStop - sZone.CourtesyCutsettings.CourtesyCutOffset;
                nMinY = nMaxY - courtesyCutHeight;
                nMinZ = zStart;
                nMaxX = rOpening.CoordXStop - sZone.CourtesyCutsettings.CourtesyCutOffset;
                //Second slot starts after the first one
                if (slotNumber == 2)
                {
                    // On the right side the end moves instead of the start. With XStop 50, offset
                    // 0.5, width 1 and length 4, slot 2 X is 45.5 to 48.5, ending at slot 1's left
                    // edge of 48.5.
                    nMaxX = nMaxX - courtesyCutHeight;
                }
                AppendToSB(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
            }
            else if (cornerSide == "BottomRight")
            {
                nMinX = rOpening.CoordXStop - sZone.CourtesyCutsettings.CourtesyCutOffset - courtesyCutWidth;
                // As at bottom left, touching the bottom plate lifts the cut to start offset above
                // bpMaxY.
                nMinY = optionaltouchBottomPlate ? bpMaxY + sZone.CourtesyCutsettings.CourtesyCutOffset : rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                nMinZ = zStart;
                nMaxX = nMinX + courtesyCutWidth;
                nMaxY = nMinY + courtesyCutHeight;
                //Second slot starts after the first one
                if (slotNumber == 2)
                {
                    nMaxX = nMaxX - courtesyCutHeight;
                }
                AppendToSB(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
            }
        }
        /// <summary>
        /// Computes the point written for a circular courtesy cut at the named corner. X is inset
        /// by the offset plus the radius from the corner. Y is the bottom plus the offset for
        /// bottom corners, or the top minus the offset and the diameter for top corners.
        /// </summary>
        private static void CreateSheetZoneCircleCourtesyCut(SheetZoneObj sZone, BoardObj rOpening, float zStart, float bpMinX, float bpMinY, float bpMaxY, StringBuilder sb, string cornerSide, bool optionaltouchBottomPlate = false)
        {
            float nMinX, nMaxY, nMinY, nMaxX, nMinZ;
            // h carries the radius, and AppendToSBCircle writes it negated.
            float h = sZone.CourtesyCutsettings.CourtesyCutDiameter / 2f;
            if (cornerSide == "BottomLeft")
            {
                // With XStart 10, YStart 20, offset 0.5 and diameter 2 away from the bottom plate,
                // the written point is (11.5, 20.5) with h of 1.
                nMinX = rOpening.CoordXStart + sZone.CourtesyCutsettings.CourtesyCutOffset + sZone.CourtesyCutsettings.CourtesyCutDiameter / 2f;
                nMinY = optionaltouchBottomPlate ? bpMaxY + sZone.CourtesyCutsettings.CourtesyCutOffset : rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                nMinZ = zStart;
                nMaxX = nMinX + sZone.CourtesyCutsettings.CourtesyCutDiameter;
                nMaxY = nMinY + sZone.CourtesyCutsettings.CourtesyCutDiameter;
                AppendToSBCircle(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
            }
            else if (cornerSide == "TopLeft")
            {
                nMinX = rOpening.CoordXStart + sZone.CourtesyCutsettings.CourtesyCutOffset + sZone.CourtesyCutsettings.CourtesyCutDiameter / 2f;
                // With YStop 80, offset 0.5 and diameter 2, the written Y is 77.5.
                nMinY = rOpening.CoordYStop - sZone.CourtesyCutsettings.CourtesyCutOffset - sZone.CourtesyCutsettings.CourtesyCutDiameter;
                nMinZ = zStart;
                nMaxX = nMinX + sZone.CourtesyCutsettings.CourtesyCutDiameter;
                nMaxY = nMinY + sZone.CourtesyCutsettings.CourtesyCutDiameter;
                AppendToSBCircle(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
            }
            else if (cornerSide == "TopRight")
            {
                nMinX = rOpening.CoordXStop - sZone.CourtesyCutsettings.CourtesyCutOffset - sZone.CourtesyCutsettings.CourtesyCutDiameter / 2f;
                nMinY = rOpening.CoordYStop - sZone.CourtesyCutsettings.CourtesyCutOffset - sZone.CourtesyCutsettings.CourtesyCutDiameter;
                nMinZ = zStart;
                nMaxX = nMinX + sZone.CourtesyCutsettings.CourtesyCutDiameter;
                nMaxY = nMinY + sZone.CourtesyCutsettings.CourtesyCutDiameter;
                AppendToSBCircle(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
            }
            else if (cornerSide == "BottomRight")
            {
                nMinX = rOpening.CoordXStop - sZone.CourtesyCutsettings.CourtesyCutOffset - sZone.CourtesyCutsettings.CourtesyCutDiameter / 2f;
                nMinY = optionaltouchBottomPlate ? bpMaxY + sZone.CourtesyCutsettings.CourtesyCutOffset : rOpening.CoordYStart + sZone.CourtesyCutsettings.CourtesyCutOffset;
                nMinZ = zStart;
                nMaxX = nMinX + sZone.CourtesyCutsettings.CourtesyCutDiameter;
                nMaxY = nMinY + sZone.CourtesyCutsettings.CourtesyCutDiameter;
                AppendToSBCircle(nMinX - bpMinX, nMaxX - bpMinX, nMinY - bpMinY, nMaxY - bpMinY, nMinZ, h, ref sb, sZone);
            }
        }
        /// <summary>
        /// Writes a circle block from minX, minY, the zone's Z range and h; the other coordinate
        /// arguments do not appear in the output.
        /// </summary>
        private static void AppendToSBCircle(float minX, float maxX, float minY, float maxY, float minZ, float h, ref StringBuilder sb, SheetZoneObj sZone)
        {
            // The entry line sits at the zone's top Z, CoordZStop. Its last field is the literal 0
            // and is not passed through strToF1000ths.
            sb.AppendLine(string.Format("ROB:{0,8}:{1,8}:{2,8}:{3,8};",
               strToF1000ths(minX, false),
               strToF1000ths(minY, false),
               strToF1000ths(sZone.CoordZStop, false),
               0));
            // The second line goes to the zone's bottom Z with the negated radius as its last
            // field.
            sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};",
               strToF1000ths(minX, false),
               strToF1000ths(minY, false),
               strToF1000ths(sZone.CoordZStart, false),
               strToF1000ths(-h, false)));
            // A third line at the same point with 0 in the last field follows before the block is
            // closed.
            sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};",
              strToF1000ths(minX, false),
              strToF1000ths(minY, false),
              strToF1000ths(sZone.CoordZStart, false),
              strToF1000ths(0, false)));
            sb.AppendLine("ROE;");
            sb.AppendLine("");
        }

        /// <summary>
        /// Writes a rectangle block: an entry line at (minX, minY) on the zone's top Z, then five
        /// RL lines at minZ that trace the outline and return to the start.
        /// </summary>
        private static void AppendToSB(float minX, float maxX, float minY, float maxY, float minZ, float h, ref StringBuilder sb, SheetZoneObj sZone)
        {

            sb.AppendLine(string.Format("ROB:{0,8}:{1,8}:{2,8}:{3,8};",
               strToF1000ths(minX, false),
               strToF1000ths(minY, false),
               strToF1000ths(sZone.CoordZStop, false),
               0));
            // The outline order is (minX,minY), (minX,maxY), (maxX,maxY), (maxX,minY) and back to
            // (minX,minY), each carrying h, which every caller in this file sets to 0.
            sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};",
               strToF1000ths(minX, false),
               strToF1000ths(minY, false),
               strToF1000ths(minZ, false),
               strToF1000ths(h, false)));
            sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};",
              strToF1000ths(minX, false),
              strToF1000ths(maxY, false),
              strToF1000ths(minZ, false),
              strToF1000ths(h, false)));
            sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};",
             strToF1000ths(maxX, false),
             strToF1000ths(maxY, false),
             strToF1000ths(minZ, false),
             strToF1000ths(h, false)));
            sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};",
             strToF1000ths(maxX, false),
             strToF1000ths(minY, false),
             strToF1000ths(minZ, false),
             strToF1000ths(h, false)));
            // Repeating the starting corner closes the loop before "ROE;" ends the block.
            sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};",
             strToF1000ths(minX, false),
             strToF1000ths(minY, false),
             strToF1000ths(minZ, false),
             strToF1000ths(h, false)));
            sb.AppendLine("ROE;");
            sb.AppendLine("");
        }
        /// <summary>
        /// Here we write the lifting points to the rout file
        /// </summary>
        /// <param name="pnl">floor panel object</param>
        /// <param name="sb">stringbuilder containing the rout file</param>
        /// <param name="options">PlugIn options</param>
        public static void WriteFloorLiftingPoints(FloorPanelObj pnl, ref StringBuilder sb, SchemeDef options)
        {
            //Write Rout Lifting Points
            if (options.FileVersion.Equals("4.0") && options.RoutLiftingPoints)
            {
                // Lifting points are matched per decking member, so a point inside the ranges of
                // two members is written once for each.
                foreach (var mbr in pnl.Decking)
                {
                    // A point is kept when its X and Y fall within the member's X and Y ranges
                    // using IsBetween with distanceTolerance.
                    var liftingPoints = pnl.LiftingPoints.Where(LP => LP.Point.X.IsBetween(mbr.CoordXStart, mbr.CoordXStop, distanceTolerance) &&
                        LP.Point.Y.IsBetween(mbr.CoordYStart, mbr.CoordYStop, distanceTolerance)).ToList();
                    foreach (var lp in liftingPoints)
                    {
                        // Rectangular and square points share one path; any other shape is skipped
                        // without output.
                        switch (lp.Shape)
                        {
                            case ObstructionShape.Circular:
                                var circularLpRoutLines = CreateDeckingCircularLiftingPointRoutLines(mbr, lp);
                                WriteFloorCircularLiftingPointRoutLines(sb, circularLpRoutLines);
                                break;
                            case ObstructionShape.Rectangular:
                            case ObstructionShape.Square:
                                var rectLpRoutLines = CreateDeckingRectangularLiftingPointRoutLines(mbr, lp);
                                WriteFloorRectangularLiftingPointRoutLines(sb, rectLpRoutLines);
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes the first rout line as the entry line, using its index as the last field, and
        /// every later line as an RL line using its h. An empty list still writes "ROE;" and the
        /// blank line.
        /// </summary>
        private static void WriteFloorRectangularLiftingPointRoutLines(StringBuilder sb, List<RoutLineObj> routLines)
        {
            var i = 0;
            foreach (var rl in routLines)
            {
                i++;
                var x = strToF1000ths(rl.StartingPoint.X, false);
                var y = strToF1000ths(rl.StartingPoint.Y, false);
                var z = strToF1000ths(rl.StartingPoint.Z, false);
                var h = strToF1000ths(rl.h, false);
                var idx = strToF1000ths(rl.index, false);
                if (i == 1)
                {
                    sb.AppendLine(string.Format("ROB:{0,8}:{1,8}:{2,8}:{3,8};",
                     x, y, z, idx));
                }
                else
                {
                    sb.AppendLine(string.Format("RL:{0,8}:{1,8}:{2,8}:{3,8};",
                     x, y, z, h));
                }
            }
            sb.AppendLine("ROE;");
            sb.AppendLine("");
        }

        /// <summary>
        /// Builds the rectangle outline for a lifting point centred on p.Point, with Length along X
        /// and Width along Y. With centre (100, 50), length 4 and width 2, the corners span X 98 to
        /// 102 and Y 49 to 51.
        /// </summary>
        private static List<RoutLineObj> CreateDeckingRectangularLiftingPointRoutLines(FloorMemberObj mbr, LiftingPointObj p)
        {
            List<RoutLineObj> routLines = new List<RoutLineObj>();
            var lHalf = p.Length / 2;
            var wHalf = p.Width / 2;
            // The first entry is the start corner at the member's top Z, CoordZStop, and becomes
            // the entry line when written.
            routLines.Add(new RoutLineObj()
            {
                StartingPoint = new Point3DObj(p.Point.X - lHalf, p.Point.Y - wHalf, mbr.CoordZStop),
                index = 0,
                h = 0f
            });
            // The remaining four entries are at the member's bottom Z and go counter-clockwise
            // from the start corner back to it, closing the outline.
            routLines.Add(new RoutLineObj()
            {
                StartingPoint = new Point3DObj(p.Point.X - lHalf, p.Point.Y + wHalf, mbr.CoordZStart),
                index = 0,
                h = 0f
            });
            routLines.Add(new RoutLineObj()
            {
                StartingPoint = new Point3DObj(p.Point.X + lHalf, p.Point.Y + wHalf, mbr.CoordZStart),
                index = 0,
                h = 0f
            });
            routLines.Add(new RoutLineObj()
            {
                StartingPoint = new Point3DObj(p.Point.X + lHalf, p.Point.Y - wHalf, mbr.CoordZStart),
                index = 0,
                h = 0f
            });
            routLines.Add(new RoutLineObj()
            {
                StartingPoint = new Point3DObj(p.Point.X - lHalf, p.Point.Y - wHalf, mbr.CoordZStart),
                index = 0,
                h = 0f
            });
            return routLines;
        }
        /// <summary>
        /// Returns two entries, both at (X minus radius, Y minus radius) with h set to minus the
        /// radius: the first at the member's top Z and the second at its bottom Z.
        /// </summary>
        private static List<RoutLineObj> CreateDeckingCircularLiftingPointRoutLines(FloorMemberObj mbr, LiftingPointObj p)
        {
            List<RoutLineObj> routLines = new List<RoutLineObj>();
            routLines.Add(new RoutLineObj()
            {
                StartingPoint = new Point3DObj(p.Point.X - p.Radius, p.Point.Y - p.Radius, mbr.CoordZStop),
                index = 0,
                h = -p.Radius
            });
            routLines.Add(new RoutLineObj()
            {
                StartingPoint = new Point3DObj(p.Point.X - p.Radius, p.Point.Y - p.Radius, mbr.CoordZStart),
                index = 0,
                h = -p.Radius
            });
            return routLines;
        }
        /// <summary>
        /// After each member's nail line is calculated successfully, and continuous glue lines are
        /// enabled, stretches the last decking nailing line to cover the member's full extent,
        /// clipped to the decking. Nothing is returned; the change is made on decking.NailingLines.
        /// </summary>
        private static void CalculateMemberGlueLines(List<FloorMemberObj> members, FloorMemberObj decking, SpacingAndOffsets spacingAndOffsets, SchemeDef options)
        {
            var membersCount = decking.NailingLines.Count;
            foreach (var m in members)
            {
                // A member whose nail line calculation returns false leaves the nailing lines
                // unchanged.
                if (FloorFastenerHelper.CalculateMemberNailLine(m, decking, spacingAndOffsets, false))
                {
                    if (options.UseContinuousGlueLines)
                    {
                        if (decking.NailingLines.Any())
                        {
                            membersCount = decking.NailingLines.Count;
                            // The last entry of NailingLines is the one adjusted, read again after
                            // each successful calculation.
                            var currentLine = decking.NailingLines[membersCount - 1];
                            if (m.PartIsVertical == 1)
                            {
                                // Vertical members set the Y range, clamped to the decking with a
                                // 0.125 tolerance. With decking Y 0 to 96, a member from -2 to 100
                                // gives 0 to 96, and a member from 10 to 50 gives 10 to 50.
                                currentLine.NailLineStartY = m.CoordYStart.IsLessThan(decking.CoordYStart, 0.125f) ? decking.CoordYStart : m.CoordYStart;
                                currentLine.NailLineEndY = m.CoordYStop.IsGreaterThan(decking.CoordYStop, 0.125f) ? decking.CoordYStop : m.CoordYStop;
                            }
                            else if (m.PartIsHorizontal == 1)
                            {
                                // Horizontal members clamp the X range the same way; a member
                                // flagged neither vertical nor horizontal changes nothing.
                                currentLine.NailLineStartX = m.CoordXStart.IsLessThan(decking.CoordXStart, 0.125f) ? decking.CoordXStart : m.CoordXStart;
                                currentLine.NailLineEndX = m.CoordXStop.IsGreaterThan(decking.CoordXStop, 0.125f) ? decking.CoordXStop : m.CoordXStop;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when any member of any group has an ID whose ToString text equals id
        /// exactly and case-sensitively; empty groups return false. Each member is cast to
        /// IEntityID, so a member that does not implement it throws InvalidCastException.
        /// </summary>
        public static bool IsMemberInAssemblyGroups(IEnumerable<IAssemblyGroup> assemblyGroups,string id)
        {
            return assemblyGroups.Any(a => a.Members.Any(m => ((IEntityID)m).ID.ToString().Equals(id)));
        }
        public static bool IsMemberInAssemblyGroups(IEnumerable<IAssemblyGroup> assemblyGroups, Guid id)
        {
            // Same search as the string overload, but compares the IDs themselves with Equals
            // instead of their text.
            return assemblyGroups.Any(a => a.Members.Any(m => ((IEntityID)m).ID.Equals(id)));
        }
    }
}
