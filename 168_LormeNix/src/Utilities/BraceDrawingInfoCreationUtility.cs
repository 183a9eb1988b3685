/*
 * Turns a truss's bracing data into shapes to draw. Each BraceDrawingInfo holds a polygon and, for
 * some kinds, line segments for cross or dash marks, tagged as lateral, web eliminator, temporary
 * (used for every stabilizer), TI or web scab. The constructor must run first: it stores the
 * Canadian-code flag and the brace width and depth from desinfo.ini in static fields that all
 * instances share and each new construction overwrites. CreateBraceDrawingInfo clears one list
 * held by the instance, walks the chords, their panels, joints, lateral braces and fabricated
 * members, and each Create* helper appends to that list, which is then returned. The helpers pick
 * the physical members under a brace, find the member face the brace sits against by intersecting
 * lines, and offset along or across that face by the brace width and depth; the
 * TrussBracedMemberType argument decides which members qualify.
 */
using System;
using System.Linq;
using LormeNix.Defaults;
using System.IO;
using LormeNix.Geometry;
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Units;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;
using System.Collections.Generic;
using LormeNix.Configuration;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Information;
using LormeNix.Pieces;
using FabMemberType = LormeNix.FabricatedItems.MemberType;

namespace LormeNix.Utilities
{
    internal class BraceDrawingInfoCreationUtility
    {
        /// <summary>
        /// Shared output list: CreateBraceDrawingInfo clears it and returns this same object, so a
        /// list returned by one call is emptied and refilled by the next call on the same instance.
        /// </summary>
        List<IBraceDrawingInfo> braceDrawingInfoList = new List<IBraceDrawingInfo>();
        /// <summary>
        /// BRACE_ABOVE and BRACE_BELOW serve as the sign iLoc in CreateAnEliminator, choosing which
        /// extreme member face is used and which way the offsets along fAngleDeg point.
        /// </summary>
        private const int BRACE_ABOVE = 1;
        private const int BRACE_BELOW = -1;
        private const int CENTER = 0;
        private enum AngleUnit { RADIANS, DEGREES };
        /// <summary>
        /// Names the face of a member polygon asked for in EstablishEdgeBraced and
        /// GetStartOfLongSide.
        /// </summary>
        private enum PolyEdge { TOP, BOTTOM, LEFT, RIGHT };
        /// <summary>
        /// Static, so all instances share these three values; the constructor sets them, and the
        /// last instance built decides them for every instance.
        /// </summary>
        private static bool bCanadianEng;
        private static float bracingWidth;
        private static float bracingDepth;

        internal BraceDrawingInfoCreationUtility(Truss.Truss trussObject)
        {
            // The Canadian flag later decides whether designed bottom chords still get permanent
            // stabilizers, and on which face a right-hand CS_WEB diagonal eliminator is drawn.
            bCanadianEng = BuildingCodeSettingsUtilsNA.IsCanadianBuildingCode(trussObject.Defaults.BuildingCodeSettings.BuildingCode);
            // The out arguments are the static fields themselves, so GetBracingSizes writes them
            // directly.
            GetBracingSizes(out bracingWidth, out bracingDepth);
        }

        /// <summary>
        /// Reads brace width and depth from the [DesignInfo] section of desinfo.ini. The scan only
        /// moves forward: after the section tag it looks for the first line starting with
        /// BracingWidth, then for a BracingDepth line after that, so a depth line placed before the
        /// width line is not found. Neither search stops at the next section. A missing file, tag
        /// or key leaves a value at 0, and any 0 switches both values to the defaults 5 and 3.
        /// </summary>
        private void GetBracingSizes(out float bracingWidth, out float bracingDepth)
        {
            bracingWidth = 0;
            bracingDepth = 0;
            string desinfoPath = ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.TrussConfigFile, "desinfo.ini");
            if (!File.Exists(desinfoPath)) { bracingWidth = 5; bracingDepth = 3; return; }
            using (StreamReader sr = new StreamReader(desinfoPath))
            {
                string line = sr.ReadLine();
                while (line != null && line != "[DesignInfo]")
                    line = sr.ReadLine(); //read until find tag(we are done in this case)
                string[] items = null;
                char[] delimiter = { '=' };
                line = sr.ReadLine();
                while (line != null && !line.StartsWith("BracingWidth"))
                    line = sr.ReadLine();
                if (line != null)
                {
                    // A line such as BracingWidth=4 splits on '=' into two items and gives 4;
                    // Convert.ToInt32 throws FormatException when the text after '=' is not an
                    // integer, and a line without '=' leaves the value at 0.
                    items = line.Split(delimiter);
                    if (items.Length > 1)
                        bracingWidth = Convert.ToInt32(items[1]);
                }

                // Reading goes on from the line after BracingWidth; if the width search already
                // hit the end of the file, ReadLine keeps returning null and the depth stays 0.
                line = sr.ReadLine();
                while (line != null && !line.StartsWith("BracingDepth"))
                    line = sr.ReadLine();
                if (line != null)
                {
                    items = line.Split(delimiter);
                    if (items.Length > 1)
                        bracingDepth = Convert.ToInt32(items[1]);
                }
            }
            // Both values fall back together, so a file with only one non-zero entry still yields
            // 5 by 3.
            if (bracingWidth == 0 || bracingDepth == 0)
            {
                bracingWidth = 5;
                bracingDepth = 3;
            }
        }

        /// <summary>
        /// Builds the whole list for one truss in a fixed order: for each chord its permanent
        /// stabilizers, temporary stabilizers and panel eliminators, then joint stabilizers, wood
        /// lateral braces, TI shapes and web scab shapes. memberType goes to every helper, and each
        /// helper drops a brace whose members do not fit that type.
        /// </summary>
        internal List<IBraceDrawingInfo> CreateBraceDrawingInfo(Truss.Truss trussObject, TrussBracedMemberType memberType)
        {
            braceDrawingInfoList.Clear();
            for (int j = 0; j < trussObject.AnalysisModel.chords.Count; j++)
            {
                // Permanent stabilizers need the exact type PERM_STABILIZER or
                // PERM_STABILIZER_GABLE; temporary ones need at least one location and a type
                // whose hundreds bucket, as GetBracingMethod computes it, is TEMP_BRACING.
                EngrChord chord = trussObject.AnalysisModel.chords[j];

                //Create Permanent Brace Drawing info
                if (chord.Bracing.BraceInfoPermanent.BraceType == BracingTypeFlag.PERM_STABILIZER || chord.Bracing.BraceInfoPermanent.BraceType == BracingTypeFlag.PERM_STABILIZER_GABLE)
                    CreatePermStabilizerBraces(trussObject, chord, memberType);

                //Create Temporary Brace Drawing info
                if (chord.Bracing.BraceInfoTemporary.LocationCount > 0 && BraceDrawingInfoCreationUtility.GetBracingMethod(chord.Bracing.BraceInfoTemporary.BraceType) == BracingTypeFlag.TEMP_BRACING)
                    CreateTempStabilizerBraces(trussObject, chord, memberType);

                for (int i = 0; i < chord.panels.Count; i++)
                {
                    EngrPanel panel = chord.panels[i];
                    // Eliminators are drawn per panel, and veneer panels never get one.
                    if (panel.iTypeDesign != PanelDesignType.VENEER)
                    {
                        if (panel.BracingPermanent.BrType == BracingTypeFlag.WSWEB_ELIM_DIAG || panel.BracingPermanent.BrType == BracingTypeFlag.WSWEB_ELIM_CROSS)
                            CreateEliminatorBraces(trussObject, chord, panel, memberType);
                    }
                }
            }
            // Joint stabilizers are made only for a designed truss that has chords.
            if (trussObject.AnalysisModel.chords.Count > 0 && trussObject.IsDesigned)
            {
                for (int i = 0; i < trussObject.AnalysisModel.joints.Count; i++)
                {
                    EngrJoint joint = trussObject.AnalysisModel.joints[i];
                    // Both tests must pass: the type's hundreds bucket must equal TEMP_BRACING and
                    // the type itself must be PERM_STABILIZER; true is passed so the joint's
                    // permanent bracing data is used.
                    if (BraceDrawingInfoCreationUtility.GetBracingMethod(joint.BracingPermanent.BracingType) == BracingTypeFlag.TEMP_BRACING)
                    {
                        if (joint.BracingPermanent.BracingType == BracingTypeFlag.PERM_STABILIZER)
                            CreateStabilizerJointBraces(trussObject, joint, true, memberType);
                    }
                }
            }
            // Every lateral brace goes through CreateWoodLateralBraces, which filters by member
            // type itself.
            for (int i = 0; i < trussObject.Information.LateralBraces.Count; i++)
            {
                LateralBrace brace = trussObject.Information.LateralBraces[i];
                CreateWoodLateralBraces(trussObject, brace, memberType);
            }
            CreateTIBraces(trussObject, memberType);
            CreateScabWebBraces(trussObject, memberType);
            return braceDrawingInfoList;
        }

        /// <summary>
        /// Draws a lateral brace as a four-corner outline with an X. Braces on either chord are
        /// skipped for Web requests, and braces on neither chord are skipped for ChordHigh
        /// requests; any other member type takes both kinds.
        /// </summary>
        private void CreateWoodLateralBraces(Truss.Truss trussObject, LateralBrace lateralBrace, TrussBracedMemberType memberType)
        {
            if (lateralBrace.OnBotChord || lateralBrace.OnTopChord)
            {
                if (memberType == TrussBracedMemberType.Web)
                    return;
            }
            else
            {
                if (memberType == TrussBracedMemberType.ChordHigh)
                    return;
            }
            // Corners 0 and 3 are taken as stored; corners 1 and 2 are holder points 1 and 2
            // mirrored through corners 0 and 3. For example, corner 0 at (10,0) with holder 1 at
            // (10,2) gives corner 1 at (10,-2). Point2D is a value type (it is used as Point2D?),
            // so fields of the array elements can be set without creating them first.
            Point2D[] brPoint = new Point2D[4];
            brPoint[0] = lateralBrace.BracePointHolder[0];
            brPoint[3] = lateralBrace.BracePointHolder[3];
            Point2D brPointHolder1 = lateralBrace.BracePointHolder[1];
            Point2D brPointHolder2 = lateralBrace.BracePointHolder[2];

            float deltaX = 0;
            float deltaY = 0;
            deltaX = brPointHolder1.x - brPoint[0].x;
            brPoint[1].x = brPoint[0].x - deltaX;
            deltaY = brPointHolder1.y - brPoint[0].y;
            brPoint[1].y = brPoint[0].y - deltaY;
            deltaX = brPointHolder2.x - brPoint[3].x;
            brPoint[2].x = brPoint[3].x - deltaX;
            deltaY = brPointHolder2.y - brPoint[3].y;
            brPoint[2].y = brPoint[3].y - deltaY;
            // The two diagonals join corner 0 to corner 2 and corner 1 to corner 3, forming the
            // cross over the outline.
            Polygon2D polygon = new Polygon2D(brPoint);
            LineSeg2D dia1 = new LineSeg2D();
            dia1.Start = new Point2D(brPoint[0].x, brPoint[0].y);
            dia1.End = new Point2D(brPoint[2].x, brPoint[2].y);
            LineSeg2D dia2 = new LineSeg2D();
            dia2.Start = new Point2D(brPoint[1].x, brPoint[1].y);
            dia2.End = new Point2D(brPoint[3].x, brPoint[3].y);
            List<LineSeg2D> diaLineSeg = new List<LineSeg2D>();
            diaLineSeg.Add(dia1);
            diaLineSeg.Add(dia2);
            braceDrawingInfoList.Add(new BraceDrawingInfo(polygon, diaLineSeg, BraceDrawingType.Lateral));
        }
        /// <summary>
        /// Draws the eliminator bars across one web panel, and only when every member of the panel
        /// fits memberType. The direction comes from the first physical member's edge between
        /// polygon points PointsOnEnd0-1 and PointsOnEnd0; a vertical edge makes CreateAnEliminator
        /// compare x instead of y.
        /// </summary>
        private void CreateEliminatorBraces(Truss.Truss trussObject, EngrChord chord, EngrPanel panel, TrussBracedMemberType memberType)
        {
            bool fVertical = false;
            Point2D ptStart, ptEnd;
            List<Member> mpList = new List<Member>();
            if (!AppendUniqueMembersInPanelToList(panel, mpList, memberType))
                return; //at least one member didn't qualify

            Member pMp = panel.engrMbrs[0].mpArray[0];
            ptStart = pMp.Polygon[pMp.PointsOnEnd0 - 1];
            ptEnd = pMp.Polygon[pMp.PointsOnEnd0];
            if (ptStart.x == ptEnd.x)
                fVertical = true;
            // ArrangePoints orders the edge from left to right, so GetAngle sees dX >= 0 and
            // returns 0 to 90 or above 270 up to 360 degrees.
            ArrangePoints(ref ptStart, ref ptEnd);

            float fAngleDeg = GetAngle(ptStart, ptEnd, AngleUnit.DEGREES);
            // Adding 90 turns the edge direction across the member; results above 360 wrap, so an
            // edge at 300 degrees gives 390, then 30.
            fAngleDeg += 90;
            if (fAngleDeg > 360)
                fAngleDeg -= 360;
            float fAngleRad = Tolerance.DegreesToRadians(fAngleDeg);

            //Compute and create the eliminator Drawing Info
            if (panel.BracingPermanent.BrType == BracingTypeFlag.WSWEB_ELIM_DIAG || panel.BracingPermanent.BrType == BracingTypeFlag.WSWEB_ELIM_CROSS)
            {
                // A panel whose eliminator check failed gets no drawing.
                if (!panel.CumulativePanelFailFlags.IsEliminatorFailed)
                {
                    ptStart = panel.jpStart.fpt;
                    ptEnd = panel.jpEnd.fpt;
                    float fLength = Point2DUtils.GetDistPointPoint(ptStart, ptEnd);
                    // elimFraction is the share cut from each end of the panel so that the middle
                    // part equals EliminatorLength: a 100-unit panel with a 60-unit eliminator
                    // gives (100 - 60) / (2 * 100) = 0.2.
                    float elimFraction = (fLength - panel.BracingPermanent.EliminatorLength) / (2 * fLength);

                    // With offset 0, ModifyPtsToOffset moves the points to 20 and 80 along that
                    // 100-unit panel, the two ends of the eliminator.
                    ModifyPtsToOffset(ref ptStart, ref ptEnd, elimFraction, 0);
                    // ln1 and ln2 cross the member at those two ends; CreateAnEliminator
                    // intersects them with the member faces.
                    Line ln1 = Lines.CalcLinePointAngle(ptStart, fAngleRad, 0);
                    Line ln2 = Lines.CalcLinePointAngle(ptEnd, fAngleRad, 0);
                    // Under the Canadian code, a right-hand CS_WEB diagonal eliminator goes on the
                    // BRACE_BELOW face instead of the BRACE_ABOVE face.
                    if (bCanadianEng && panel.iTypeDesign == PanelDesignType.CS_WEB && panel.iLeft_or_Right == Location.Right && panel.BracingPermanent.BrType == BracingTypeFlag.WSWEB_ELIM_DIAG)
                    {
                        //faceout surface top Left  and bottom right eliminators on on side and top right and bottom left on the other for Canadian
                        CreateAnEliminator(trussObject, mpList, ln1, ln2, fAngleDeg, fVertical, bracingDepth, BRACE_BELOW);
                    }
                    else
                    {
                        CreateAnEliminator(trussObject, mpList, ln1, ln2, fAngleDeg, fVertical, bracingDepth, BRACE_ABOVE);
                    }
                    // A cross eliminator adds a second bar on the BRACE_BELOW face, so it has bars
                    // on both faces.
                    if (panel.BracingPermanent.BrType == BracingTypeFlag.WSWEB_ELIM_CROSS)
                    {
                        CreateAnEliminator(trussObject, mpList, ln1, ln2, fAngleDeg, fVertical, bracingDepth, BRACE_BELOW);
                    }
                }
            }
        }
        /// <summary>
        /// Builds one eliminator outline of six points plus a dashed line. Each member gives two
        /// long edges: the edge from point PointsOnEnd0-1 to point PointsOnEnd0, and the closing
        /// edge from the last point to point 0. ln1 is intersected with each edge and the extreme
        /// hit wins: when vertical, lowest x for BRACE_ABOVE and highest x for BRACE_BELOW;
        /// otherwise highest y for BRACE_ABOVE and lowest y for BRACE_BELOW. That hit becomes
        /// corner 4, and its edge line becomes lnLast.
        /// </summary>
        private void CreateAnEliminator(Truss.Truss trussObject, List<Member> mpArray, Line ln1, Line ln2, float fAngleDeg, bool fVertical, float fOffset, int iLoc)
        {
            Point2D[] polyPoints = new Point2D[6];

            Point2D ptIntr = new Point2D();
            Line lnLast = null;
            // Start values of plus or minus 1e20 let the first intersection always win.
            float fCloseMax = (float)(iLoc == BRACE_ABOVE ? -1e20 : 1e20);
            float fFarMax = (float)(iLoc == BRACE_ABOVE ? 1e20 : -1e20);
            for (int i = 0; i < mpArray.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {   //one for each edge of the member
                    Point2D ptStart, ptEnd;
                    if (j == 0)
                    {
                        ptStart = mpArray[i].Polygon[mpArray[i].PointsOnEnd0 - 1];
                        ptEnd = mpArray[i].Polygon[mpArray[i].PointsOnEnd0];
                    }

                    else
                    {
                        ptStart = mpArray[i].Polygon[mpArray[i].Polygon.Count - 1];
                        ptEnd = mpArray[i].Polygon[0];
                    }

                    ArrangePoints(ref ptStart, ref ptEnd);
                    Lines.iCalcLinePointPoint2(out Line ln3, ptStart, ptEnd);
                    Point2DUtils.IntersectLines(out ptIntr, ln1, ln3);

                    if (fVertical)
                    {
                        if ((iLoc == BRACE_ABOVE && ptIntr.x < fFarMax) || (iLoc == BRACE_BELOW && ptIntr.x > fFarMax))
                        {
                            fFarMax = ptIntr.x;
                            polyPoints[4] = ptIntr;
                            lnLast = ln3;
                        }
                    }
                    else
                    {
                        if ((iLoc == BRACE_ABOVE && ptIntr.y > fCloseMax) || (iLoc == BRACE_BELOW && ptIntr.y < fCloseMax))
                        {
                            fCloseMax = ptIntr.y;
                            polyPoints[4] = ptIntr;
                            lnLast = ln3;
                        }
                    }
                }
            }

            // Corner 5 is where ln2 meets the same chosen face, so corners 4 and 5 span the
            // eliminator along that face.
            Point2DUtils.IntersectLines(out polyPoints[5], ln2, lnLast);

            // Corners 0 and 3 sit half of fOffset back from corners 4 and 5 along fAngleDeg, and
            // iLoc flips the direction. Corners 1 and 2 sit a full fOffset forward from 0 and 3,
            // which puts them half of fOffset past the face. For iLoc 1, fAngleDeg 90 and fOffset
            // 3, corner 0 is corner 4 moved 1.5 down and corner 1 is corner 4 moved 1.5 up.
            polyPoints[0].x = polyPoints[4].x - iLoc * (fOffset / 2) * (float)Math.Cos(Tolerance.DegreesToRadians(fAngleDeg));
            polyPoints[0].y = polyPoints[4].y - iLoc * (fOffset / 2) * (float)Math.Sin(Tolerance.DegreesToRadians(fAngleDeg));
            polyPoints[3].x = polyPoints[5].x - iLoc * (fOffset / 2) * (float)Math.Cos(Tolerance.DegreesToRadians(fAngleDeg));
            polyPoints[3].y = polyPoints[5].y - iLoc * (fOffset / 2) * (float)Math.Sin(Tolerance.DegreesToRadians(fAngleDeg));
            polyPoints[1].x = polyPoints[0].x + iLoc * (fOffset) * (float)Math.Cos(Tolerance.DegreesToRadians(fAngleDeg));
            polyPoints[1].y = polyPoints[0].y + iLoc * (fOffset) * (float)Math.Sin(Tolerance.DegreesToRadians(fAngleDeg));
            polyPoints[2].x = polyPoints[3].x + iLoc * (fOffset) * (float)Math.Cos(Tolerance.DegreesToRadians(fAngleDeg));
            polyPoints[2].y = polyPoints[3].y + iLoc * (fOffset) * (float)Math.Sin(Tolerance.DegreesToRadians(fAngleDeg));

            // The polygon takes all six points in index order 0 to 5.
            Polygon2D polygon = new Polygon2D(polyPoints);
            List<LineSeg2D> diaLines = new List<LineSeg2D>();
            LineSeg2D slashLine0 = new LineSeg2D(polyPoints[4], polyPoints[5]);
            diaLines.Add(slashLine0);
            Point2D stPoint0 = new Point2D();
            Point2D endPoint0 = new Point2D();
            // The dashed line runs between the midpoint of corners 0 and 4 and the midpoint of
            // corners 3 and 5, a quarter of fOffset off the face.
            stPoint0.x = (polyPoints[0].x + polyPoints[4].x) / 2;
            stPoint0.y = (polyPoints[0].y + polyPoints[4].y) / 2;
            endPoint0.x = (polyPoints[3].x + polyPoints[5].x) / 2;
            endPoint0.y = (polyPoints[3].y + polyPoints[5].y) / 2;
            // edgeLength is that line's length in feet, so incrementValue is a one-foot step along
            // it.
            float edgeLength = (Point2DUtils.GetDistPointPoint(stPoint0, endPoint0) / UnitsAPI.ConvertToInternal(1f, LengthMeasurementUnit.Feet));
            Point2D incrementValue = new Point2D();
            incrementValue.x = (endPoint0.x - stPoint0.x) / edgeLength;
            incrementValue.y = (endPoint0.y - stPoint0.y) / edgeLength;
            Point2D temPoint = new Point2D();
            temPoint.x = stPoint0.x;
            temPoint.y = stPoint0.y;
            // j goes up twice per pass, which gives one-foot dashes with one-foot gaps, starting
            // one foot in. For edgeLength 5.5 the limit is 4, and dashes cover 1 to 2 and 3 to 4
            // feet. A line shorter than 2 feet gets no dashes. Point2D copies by value, so ptStart
            // keeps its value when temPoint moves on.
            for (int j = 0; j < (int)(edgeLength) - 1; j++)
            {
                temPoint.x = temPoint.x + incrementValue.x;
                temPoint.y = temPoint.y + incrementValue.y;
                Point2D ptStart = temPoint;
                ++j;
                temPoint.x = temPoint.x + incrementValue.x;
                temPoint.y = temPoint.y + incrementValue.y;
                Point2D ptEnd = temPoint;
                LineSeg2D slashLine = new LineSeg2D(ptStart, ptEnd);
                diaLines.Add(slashLine);
            }
            braceDrawingInfoList.Add(new BraceDrawingInfo(polygon, diaLines, BraceDrawingType.WebEliminator));
        }
        /// <summary>
        /// Places temporary stabilizers at evenly spaced stations along a chord, between the chord
        /// ends held in mp1, mp2, iPolyPt1 and iPolyPt2. The station count is LocationCount plus
        /// one empty slot for each end that is not braced, so the spacing counts those ends but
        /// nothing is drawn at them.
        /// </summary>
        private void CreateTempStabilizerBraces(Truss.Truss trussObject, EngrChord chord, TrussBracedMemberType memberType)
        {
            //Only permanent brace to be in Design area
            float fSpacer = 1.5f;   //brace spacing edge to edge horz or vert
            List<Member> mpList = new List<Member>();
            if (!GetAllMbrsInChord(chord, mpList, memberType))
                return;
            Point2D fpt1 = chord.mp1.Polygon[chord.iPolyPt1];
            Point2D fpt2 = chord.mp2.Polygon[chord.iPolyPt2];
            Line edge = Lines.CalcLinePointPoint2D(fpt1, fpt2);
            float fBestLoc;
            float fLength = Point2DUtils.GetDistPointPoint(fpt1, fpt2);
            // The usable length leaves out both end offsets, and stations are measured from fpt1
            // starting at OffsetEnd1.
            fLength -= chord.Bracing.OffsetEnd1 + chord.Bracing.OffsetEnd2;
            ChordBracingInfo braceInfo = chord.Bracing.BraceInfoTemporary;
            int j = braceInfo.LocationCount;
            if (!chord.Bracing.BraceAtEnd1) j++;
            if (!chord.Bracing.BraceAtEnd2) j++;
            // Example: LocationCount 2 with neither end braced gives j = 4; slots 0 and 3 are
            // skipped, and braces sit at OffsetEnd1 + L/3 and OffsetEnd1 + 2L/3. With both ends
            // braced, j = 2 and braces sit at OffsetEnd1 and OffsetEnd1 + L.
            for (int i = 0; i < j; i++)
            {
                if ((chord.Bracing.BraceAtEnd1 || i != 0) && (chord.Bracing.BraceAtEnd2 || i != j - 1))
                {
                    if (i > 0)
                        fBestLoc = chord.Bracing.OffsetEnd1 + fLength * ((float)i / (float)(j - 1));
                    else
                        fBestLoc = chord.Bracing.OffsetEnd1;
                    // Half a brace width is added or taken off, depending on which chord end lies
                    // further right.
                    if (fpt1.x > fpt2.x)
                        fBestLoc += bracingWidth * 0.5f;
                    else
                        fBestLoc -= bracingWidth * 0.5f;
                    // Steps back to the first brace of the group so that the group is centred on
                    // the station; (BracesPerLocation - 1) / 2 is integer division. With spacing s
                    // = 1.5 widths, 3 braces start at -s and sit at -s, 0 and s; 2 braces start at
                    // -s/2 and sit at -s/2 and s/2; 4 braces start at -1.5s.
                    fBestLoc -= ((braceInfo.BracesPerLocation - 1) / 2) * (fSpacer * bracingWidth) + ((braceInfo.BracesPerLocation + 1) % 2) * (bracingWidth * fSpacer * 0.5f);
                    for (int k = 0; k < braceInfo.BracesPerLocation; k++)
                    {
                        // Each brace is placed from a line built perpendicular to the chord edge
                        // from fpt1 and fBestLoc; fVertical comes from the first line of
                        // chord.mp1.
                        Line perp = Lines.CalcLinePerpPointD(edge, fpt1, fBestLoc);
                        CreateAStabilizer(trussObject, mpList, perp, Lines.IsLineVertical(chord.mp1.MLine[0].ln));
                        fBestLoc += fSpacer * bracingWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Places permanent stabilizers on a chord, one run of consecutive unsheathed panels at a
        /// time. lastSheathed holds the first unsheathed panel of the current run. A run ends at a
        /// panel whose end joint has a type in the TEMP_BRACING bucket, at the last panel, or
        /// before a sheathed panel. Its brace count is the largest NumberOfBracesUsed seen since
        /// the previous run ended.
        /// </summary>
        private void CreatePermStabilizerBraces(Truss.Truss trussObject, EngrChord chord, TrussBracedMemberType memberType)
        {
            List<Member> mpList = new List<Member>();
            Point2D fpt1, fpt2;
            float fSpacer = 1.5f;   //brace spacing edge to edge horz or vert
            // Designed bottom chords are left to the lateral braces, except under the Canadian
            // code when the first panel is not veneer.
            if ((trussObject.IsDesigned) && chord.iType == ChordType.BOTTOM)
            {
                //don't create braces for bottom chords, use permanent lateral brace instead(info in to AnalysisModel.mLateralBraceArray )
                if (!bCanadianEng || chord.panels[0].iTypeDesign == PanelDesignType.VENEER)
                    return;
            }

            if (!GetAllMbrsInChord(chord, mpList, memberType))
                return;

            bool bGoodChord = true;
            // When either end member is unset, EstablishEdgeBraced picks the braced face and
            // writes mp1, mp2 and the end indices into the chord; false means an end member was
            // missing, and nothing is drawn.
            if (chord.mp1 == null || chord.mp2 == null)
                bGoodChord = EstablishEdgeBraced(chord, null);
            if (bGoodChord)
            {
                // fpt1 becomes the chord end nearer the start joint, so distances along the edge
                // are measured from the start-joint side.
                float fDist1 = Point2DUtils.GetDistPointPoint(chord.jpStart.fpt, chord.mp1.Polygon[chord.iPolyPt1]);
                float fDist2 = Point2DUtils.GetDistPointPoint(chord.jpStart.fpt, chord.mp2.Polygon[chord.iPolyPt2]);
                if (fDist1 < fDist2)
                {
                    fpt1 = chord.mp1.Polygon[chord.iPolyPt1];
                    fpt2 = chord.mp2.Polygon[chord.iPolyPt2];
                }
                else
                {
                    fpt1 = chord.mp2.Polygon[chord.iPolyPt2];
                    fpt2 = chord.mp1.Polygon[chord.iPolyPt1];
                }
                Line edge = Lines.CalcLinePointPoint2D(fpt1, fpt2);
                int iNumBraces = 0;
                ChordBracingInfo braceInfo = chord.Bracing.BraceInfoPermanent;
                EngrPanel lastSheathed = null;

                for (int j = 0; j < chord.panels.Count; j++)
                {
                    EngrPanel panel = chord.panels[j];
                    if (lastSheathed == null && !panel.IsPanelSheathed)
                    {
                        lastSheathed = panel;
                    }
                    iNumBraces = Math.Max(iNumBraces, panel.BracingPermanent.NumberOfBracesUsed);
                    if (BraceDrawingInfoCreationUtility.GetBracingMethod(panel.jpEnd.BracingPermanent.BracingType)
                        == BracingTypeFlag.TEMP_BRACING || j + 1 >= chord.panels.Count || chord.panels[j + 1].IsPanelSheathed)
                    {
                        // A run with no brace count, or with no unsheathed panel, is dropped.
                        if (iNumBraces > 0 && lastSheathed != null)
                        {
                            fDist1 = Point2DUtils.GetDistPointPoint(chord.jpStart.fpt, chord.mp1.Polygon[chord.iPolyPt1]);
                            fDist2 = Point2DUtils.GetDistPointPoint(chord.jpStart.fpt, chord.mp2.Polygon[chord.iPolyPt2]);
                            // A run that starts mid-chord begins at the foot of the perpendicular
                            // from its first panel's start joint onto the edge, while a run that
                            // starts at the first panel begins at the chord end; the run's far end
                            // is found the same way.
                            if (lastSheathed != chord.panels[0])
                            {
                                Line perp = Lines.CalcLinePerpPointD(edge, lastSheathed.jpStart.fpt, 0);
                                Point2DUtils.IntersectLines(out fpt1, perp, edge);
                            }
                            else
                            {
                                if (fDist1 < fDist2)
                                    fpt1 = chord.mp1.Polygon[chord.iPolyPt1];
                                else
                                    fpt1 = chord.mp2.Polygon[chord.iPolyPt2];
                            }
                            if (j + 1 < chord.panels.Count)
                            {
                                Line perp = Lines.CalcLinePerpPointD(edge, panel.jpEnd.fpt, 0);
                                Point2DUtils.IntersectLines(out fpt2, perp, edge);
                            }
                            else
                            {
                                if (fDist1 < fDist2)
                                    fpt2 = chord.mp2.Polygon[chord.iPolyPt2];
                                else
                                    fpt2 = chord.mp1.Polygon[chord.iPolyPt1];
                            }
                            float fUsableSpace = Point2DUtils.GetDistPointPoint(fpt1, fpt2);
                            int iEndBraceAdjustments = 0;
                            float fChordOffset = 0;
                            // Extra slots make the spacing count the run's ends without drawing
                            // there. At the near end a slot is added, and slot 0 is skipped
                            // through iEndBraceAdjustments, unless the run starts at the first
                            // panel, that chord end is braced and the run reaches the last panel.
                            // A run that starts at the first panel also loses that end's offset
                            // from the usable space and starts its stations at that offset.
                            if (lastSheathed == chord.panels[0])
                            {
                                bool bBrace;
                                if (fDist1 < fDist2)
                                {
                                    fChordOffset = chord.Bracing.OffsetEnd1;
                                    bBrace = chord.Bracing.BraceAtEnd1;
                                }
                                else
                                {
                                    fChordOffset = chord.Bracing.OffsetEnd2;
                                    bBrace = chord.Bracing.BraceAtEnd2;
                                }
                                fUsableSpace -= fChordOffset;

                                if (!bBrace || j + 1 < chord.panels.Count)
                                {
                                    iNumBraces++;
                                    iEndBraceAdjustments = 1;
                                }
                            }
                            else
                            {
                                iNumBraces++;
                                iEndBraceAdjustments = 1;
                            }

                            // iLast is taken before the far-end slot is added, so that slot is
                            // never drawn.
                            int iLast = iNumBraces;
                            // The far-end slot is left out only when the run covers the last
                            // panel, that chord end is braced and the run started at the first
                            // panel.
                            if (j + 1 >= chord.panels.Count)
                            {
                                float fChordOffsetPanel = 0;
                                bool bBracePanel = false;
                                if (fDist1 < fDist2)
                                {
                                    fChordOffsetPanel = chord.Bracing.OffsetEnd2;
                                    bBracePanel = chord.Bracing.BraceAtEnd2;
                                }
                                else
                                {
                                    fChordOffsetPanel = chord.Bracing.OffsetEnd1;
                                    bBracePanel = chord.Bracing.BraceAtEnd1;
                                }
                                fUsableSpace -= fChordOffsetPanel;
                                if (!bBracePanel || lastSheathed != chord.panels[0])
                                {
                                    iNumBraces++;
                                }
                            }
                            else
                            {
                                iNumBraces++;
                            }


                            // Example: a run between two mid-chord joints with a count of 2 gets 4
                            // slots, and slots 1 and 2 are drawn at U/3 and 2U/3 from fpt1. A
                            // single run over the whole chord with both ends braced and a count of
                            // 3 gets 3 slots, drawn at the start offset and then U/2 and U further
                            // on, where U already leaves out both end offsets.
                            float fBestLoc = 0;
                            for (int i = iEndBraceAdjustments; i < iLast; i++)
                            {
                                if (i > 0)
                                    fBestLoc = fChordOffset + fUsableSpace * (float)i / (float)(iNumBraces - 1);
                                else fBestLoc = fChordOffset;
                                if (fpt1.x > fpt2.x)
                                    fBestLoc += bracingWidth * 0.5f;
                                else
                                    fBestLoc -= bracingWidth * 0.5f;
                                // Same group centring as for the temporary stabilizers.
                                fBestLoc -= ((braceInfo.BracesPerLocation - 1) / 2) * fSpacer * bracingWidth + ((braceInfo.BracesPerLocation + 1) % 2) * bracingWidth * fSpacer * 0.5f;
                                for (int k = 0; k < braceInfo.BracesPerLocation; k++)
                                {
                                    Line perp = Lines.CalcLinePerpPointD(edge, fpt1, fBestLoc);
                                    CreateAStabilizer(trussObject, mpList, perp, Lines.IsLineVertical(chord.mp1.MLine[0].ln));
                                    fBestLoc += fSpacer * bracingWidth;
                                }

                            }
                        }
                        // Closing a run always resets these two values, whether or not braces were
                        // drawn for it.
                        lastSheathed = null;
                        iNumBraces = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Picks which long face of the chord's end members carries the braces and stores the ends
        /// in the chord. The bottom face is used when any panel is a left-hand CS_WEB, and the top
        /// face otherwise. The first member of the first panel and the last member of the last
        /// panel are compared. If the last one's chosen face is off the line of the first one's
        /// face, a single member supplies both ends; otherwise each end may switch to its member's
        /// other corner. Returns false only when an end member has no physical member.
        /// </summary>
        private static bool EstablishEdgeBraced(EngrChord chord, EngrJoint joint)
        {
            PolyEdge edge;
            bool fCS_Top = false;
            for (int i = 0; i < chord.panels.Count; i++)
            {
                EngrPanel panel = chord.panels[i];
                if (panel.iTypeDesign == PanelDesignType.CS_WEB && panel.iLeft_or_Right == Location.Left)
                    fCS_Top = true;
            }
            EngrMember engr1 = Get1stEngineeringMemberInChord(chord);
            EngrMember engr2 = GetLastEngineeringMemberInChord(chord);
            Member mp1 = null;
            if (engr1.mpArray.Count > 0)
                mp1 = engr1.mpArray[0];
            Member mp2 = null;
            if (engr2.mpArray.Count > 0)
                mp2 = engr2.mpArray[0];
            if (mp1 == null)
                return false;
            if (mp2 == null)
                return false;
            if (!fCS_Top)
                edge = PolyEdge.TOP;
            else
                edge = PolyEdge.BOTTOM;
            int GoodEndMp1 = GetStartOfLongSide(mp1.Polygon,mp1.PointsOnEnd0, mp1.Polygon.Count, edge);
            int GoodEndMp2;
            if (mp1 != mp2)
                GoodEndMp2 = GetStartOfLongSide(mp2.Polygon, mp2.PointsOnEnd0, mp2.Polygon.Count, edge);
            else
                GoodEndMp2 = GoodEndMp1;
            // Each long side starts at either PointsOnEnd0-1 or the last point; iStart is the
            // corner at the other end of that side, which is PointsOnEnd0 or 0.
            int iStart1 = GoodEndMp1 == (mp1.Polygon.Count - 1) ? 0 : mp1.PointsOnEnd0;
            int iStart2 = GoodEndMp2 == (mp2.Polygon.Count - 1) ? 0 : mp2.PointsOnEnd0;
            float fMax1 = 0;
            float fMax2 = 0;
            float fMax3 = 0;
            bool bJnt1 = false;
            bool bJnt2 = false;
            // Heights of the last member's corners relative to the first member's face line test
            // whether the two faces are collinear.
            Line ln = Lines.CalcLinePointPoint2(mp1.Polygon[GoodEndMp1], mp1.Polygon[iStart1]);
            float fTpLeftJnt1 = Lines.GetLineDistAbovePoint(ln, mp1.Polygon[GoodEndMp1]);
            float fTpLeftJnt2 = Lines.GetLineDistAbovePoint(ln, mp2.Polygon[GoodEndMp2]);
            float fTpLeftJnt22 = Lines.GetLineDistAbovePoint(ln, mp2.Polygon[iStart2]);
            if (joint != null)
            {
                bJnt1 = joint.mpArray.Contains(mp1);
                bJnt2 = joint.mpArray.Contains(mp2);
            }
            // The second test, with the default tolerance, only counts when the joint holds one of
            // the two members. With a null joint, as CreatePermStabilizerBraces passes, both flags
            // are false, fMax1 and fMax2 stay 0, and the last member supplies both ends.
            if (!Tolerance.IsNearEqual(fTpLeftJnt1, fTpLeftJnt2, 0.0001f) || (!Tolerance.IsNearEqual(fTpLeftJnt1, fTpLeftJnt22) && (bJnt1 || bJnt2)))
            {
                if (bJnt1 && bJnt2)
                {
                    fMax1 = Point2DUtils.GetDistanceSquare(mp1.Polygon[GoodEndMp1], mp1.Polygon[iStart1]);
                    fMax2 = Point2DUtils.GetDistanceSquare(mp2.Polygon[GoodEndMp2], mp2.Polygon[iStart2]);
                }
                // When both members are at the joint, the one with the longer face wins; otherwise
                // the one at the joint wins. The winner's chosen corner and the other end of its
                // face become the two chord ends.
                if (fMax1 > fMax2 || (bJnt1 && !bJnt2))
                {
                    mp2 = mp1;
                    GoodEndMp2 = iStart1;
                }
                else
                {
                    mp1 = mp2;
                    GoodEndMp1 = iStart2;
                }
            }
            else
            {
                fMax1 = Point2DUtils.GetDistanceSquare(mp1.Polygon[GoodEndMp1], mp2.Polygon[GoodEndMp2]);
                fMax2 = Point2DUtils.GetDistanceSquare(mp1.Polygon[GoodEndMp1], mp2.Polygon[iStart2]);
                fMax3 = Point2DUtils.GetDistanceSquare(mp1.Polygon[iStart1], mp2.Polygon[GoodEndMp2]);
                // Squared distances compare the pairs of corners, and an end moves to its other
                // corner when that pair is longer than the pair of chosen corners. When a single
                // member forms the whole chord, the two corners of its face are the ends.
                if (mp1 != mp2)
                {
                    if (fMax2 > fMax1) GoodEndMp2 = iStart2;
                    if (fMax3 > fMax1) GoodEndMp1 = iStart1;
                }
                else
                {
                    GoodEndMp2 = iStart1;
                }
            }
            chord.mp1 = mp1;
            chord.mp2 = mp2;
            chord.iPolyPt1 = GoodEndMp1;
            chord.iPolyPt2 = GoodEndMp2;
            return true;
        }
        /// <summary>
        /// Adds a stabilizer group at a joint unless a chord meeting there, with locations of the
        /// chosen kind, already braces that end. The group goes on the chord picked by
        /// FindChordToBrace, from the point and offset given by FindStartPntAndOffset. bForceDraw
        /// makes every member's faces count, whether or not the perpendicular crosses the member.
        /// </summary>
        private void CreateStabilizerJointBraces(Truss.Truss trussObject, EngrJoint joint, bool permanentBrace, TrussBracedMemberType memberType)
        {
            //Only permanent brace to be in Design area
            List<Member> mpList = new List<Member>();
            Point2D fpt1, fpt2;
            float fSpacer = 1.5f;   //brace spacing edge to edge horz or vert
            List<EngrChord> ChdsToJnt = FindChordsAtJnt(trussObject, joint);
            bool bOkToBrace = true;
            // & evaluates both sides without short-circuit, and the loop still stops once
            // bOkToBrace is false.
            for (int i = 0; i < ChdsToJnt.Count & bOkToBrace; i++)
            {
                if (permanentBrace ? ChdsToJnt[i].Bracing.BraceInfoPermanent.LocationCount > 0
                                   : ChdsToJnt[i].Bracing.BraceInfoTemporary.LocationCount > 0)
                {
                    if (ChdsToJnt[i].jpStart == joint && ChdsToJnt[i].Bracing.BraceAtEnd1) bOkToBrace = false;
                    if (ChdsToJnt[i].jpEnd == joint && ChdsToJnt[i].Bracing.BraceAtEnd2) bOkToBrace = false;
                }
            }
            if (bOkToBrace)
            {
                FindChordToBrace(out EngrChord cpBrace, out fpt1, out fpt2, ChdsToJnt, joint);
                if (!GetAllMbrsInChord(cpBrace, mpList, memberType))
                    return;
                JointBracing braceInfo = permanentBrace ? joint.BracingPermanent : joint.BracingTemporary;
                // Total group width, with braces of bracingWidth whose starts are 1.5 widths
                // apart: 2 braces give (1 * 1.5 + 1) = 2.5 widths.
                float fBraceWidth = ((braceInfo.BracesPerLocation - 1) * fSpacer + 1) * bracingWidth;
                FindStartPntAndOffset(out Point2D fptBrcLoc, out float fOffset, out Line lnEdge,
                                      ref fpt1, ref fpt2, fBraceWidth, joint, ChdsToJnt, cpBrace);
                // A negative offset places the group on the other side of the brace location.
                if (braceInfo.BracingType == BracingTypeFlag.PERM_STABILIZER)
                {
                    // Each brace moves one spacing further along the edge from the one before it.
                    for (int i = 0; i < braceInfo.BracesPerLocation; i++)
                    {
                        Line perp = Lines.CalcLinePerpPointD(lnEdge, fptBrcLoc, fOffset);
                        CreateAStabilizer(trussObject, mpList, perp, Lines.IsLineVertical(cpBrace.mp1.MLine[0].ln), true);
                        fOffset += fSpacer * bracingWidth;
                    }
                }
            }
        }
        /// <summary>
        /// Finds where along the chord face a joint stabilizer starts and which way the group runs.
        /// The start is the polygon point, among members of the other chords at the joint, that
        /// lies within a quarter of 5 inches of the face segment and is nearest the joint. Failing
        /// that, it is the foot of the perpendicular from the joint, or the nearer chord end when
        /// this joint is the chord joint closest to that end. If the perpendicular cannot meet the
        /// face, the joint point and one brace width are used.
        /// </summary>
        private static void FindStartPntAndOffset(out Point2D fptBrcLoc, out float fOffset, out Line lnEdge, ref Point2D fpt1,
                                                  ref Point2D fpt2, float fBrcWid, EngrJoint joint, List<EngrChord> ChdsToJnt, EngrChord cpBrace)
        {
            fptBrcLoc = new Point2D();
            float fMinOffset = UnitsAPI.ConvertToInternal(5f, LengthMeasurementUnit.Inch);  //5 inches on each side of brace location
            lnEdge = Lines.CalcLinePointPoint2(fpt1, fpt2);
            Line perp = Lines.CalcLinePerpPointD(lnEdge, joint.fpt, 0);
            fOffset = 0;
            Point2D fptPerpFace = new Point2D();
            if (Point2DUtils.IntersectLines(out fptPerpFace, perp, lnEdge))
            {
                Point2D fptClose;
                Point2D fptFar;
                float fEdgeClose = Point2DUtils.GetDistPointPoint(fptPerpFace, fpt1);
                float fEdgeFar = Point2DUtils.GetDistPointPoint(fptPerpFace, fpt2);
                if (fEdgeClose < fEdgeFar)
                {
                    fptClose = fpt1;
                    fptFar = fpt2;
                }
                else
                {
                    fptClose = fpt2;
                    fptFar = fpt1;
                }
                //does farjoint equal this chords, if so use FptClose
                EngrJoint farJoint = cpBrace.panels[0].jpStart;
                float fFarJntPerp = Point2DUtils.GetDistPointPoint(fptClose, farJoint.fpt);
                for (int i = 0; i < cpBrace.panels.Count; i++)
                {
                    EngrPanel panel = cpBrace.panels[i];
                    fEdgeFar = Point2DUtils.GetDistPointPoint(fptClose, panel.jpEnd.fpt);
                    if (fEdgeFar < fFarJntPerp)
                    {
                        fFarJntPerp = fEdgeFar;
                        farJoint = panel.jpEnd;
                    }
                }
                if (farJoint != joint)
                    fptClose = fptPerpFace;

                //find joint where brace is to be located
                Point2D possPoint = new Point2D();
                fptBrcLoc.x = fptPerpFace.x;
                fptBrcLoc.y = fptPerpFace.y;
                float fMinEdge = float.MaxValue;

                // Only members of the other chords that have this joint at one of their ends are
                // searched.
                for (int i = 0; i < ChdsToJnt.Count; i++)
                {
                    EngrChord cp = ChdsToJnt[i];
                    if (cp != cpBrace)
                    {
                        for (int j = 0; j < cp.panels.Count; j++)
                        {
                            EngrPanel panel = cp.panels[j];
                            if (panel.jpStart == joint || panel.jpEnd == joint)  // find out if starting or ending joint, pick the other joint for tip
                            {
                                for (int iMbr = 0; iMbr < panel.engrMbrs.Count; iMbr++)
                                {
                                    EngrMember engrMbr = panel.engrMbrs[iMbr];
                                    if (engrMbr.jpStart == joint || engrMbr.jpEnd == joint)
                                    {
                                        for (int iMem = 0; iMem < engrMbr.mpArray.Count; iMem++)
                                        {
                                            Member mp = engrMbr.mpArray[iMem];
                                            for (int which = 0; which < mp.Polygon.Count; which++)
                                            {
                                                possPoint.x = mp.Polygon[which].x;
                                                possPoint.y = mp.Polygon[which].y;
                                                if (LineSeg2DUtils.IsPointOnLseg(possPoint, fpt1, fpt2, fMinOffset / 4))  //nth given point is near the intersection of face, # of einch errors from roundoff #'s
                                                {
                                                    fEdgeFar = Point2DUtils.GetDistPointPoint(possPoint, joint.fpt);
                                                    if (fEdgeFar < fMinEdge)
                                                    {
                                                        fMinEdge = fEdgeFar;
                                                        fptBrcLoc.x = possPoint.x;
                                                        fptBrcLoc.y = possPoint.y;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (fMinEdge == float.MaxValue)  //did not find the furthest fpt, possibly due to mbr not on cp so use farjoint
                {
                    fptBrcLoc.x = fptClose.x;
                    fptBrcLoc.y = fptClose.y;
                }


                //distance difference in + and - direction
                float fDistAbove = Point2DUtils.GetDistPointPoint(fptBrcLoc, joint.fpt) / 2;
                // A test point is taken along the edge from the location, at half the distance
                // from the location to the joint. If it lies farther from the joint than the
                // location does, the positive direction leads away from the joint and the offset
                // becomes negative.
                perp = Lines.CalcLinePerpPointD(lnEdge, fptBrcLoc, fDistAbove);
                Point2D ptTest = new Point2D();
                Point2DUtils.IntersectLines(out ptTest, perp, lnEdge);
                float fTestDistance = Point2DUtils.GetDistPointPoint(ptTest, joint.fpt);
                float fLocation2JntDistance = Point2DUtils.GetDistPointPoint(fptBrcLoc, joint.fpt);
                if (fTestDistance > fLocation2JntDistance)
                {
                    fOffset = -fBrcWid;
                }
                else
                {
                    fOffset = fBrcWid;
                }
            }
            else
            {
                fptBrcLoc = joint.fpt;
                fOffset = bracingWidth;
            }
        }
        /// <summary>
        /// Picks which chord at the joint gets the brace and returns that chord's stored end
        /// points. The first chord is the starting choice, and each other chord with both end
        /// members set is compared by its end farther from the joint. Reaches within 5 inches of
        /// each other count as a tie: near-equal A on the first member lines goes to the higher top
        /// end, otherwise to the larger A. Outside a tie the longer reach wins. With no chords
        /// cpBrace stays null, and if the first chord lacks mp1 or mp2 no comparison is made.
        /// </summary>
        private static void FindChordToBrace(out EngrChord cpBrace, out Point2D fpt1, out Point2D fpt2, List<EngrChord> ChdsToJnt, EngrJoint joint)
        {
            cpBrace = null;
            fpt1 = new Point2D();
            fpt2 = new Point2D();
            if (ChdsToJnt.Count > 0)
            {
                cpBrace = ChdsToJnt[0];
                if (cpBrace.mp1 != null && cpBrace.mp2 != null)
                {
                    fpt1 = cpBrace.mp1.Polygon[cpBrace.iPolyPt1];
                    fpt2 = cpBrace.mp2.Polygon[cpBrace.iPolyPt2];
                    float fTestSame = UnitsAPI.ConvertToInternal(5f, LengthMeasurementUnit.Inch);  //5 inches
                    float fMax = Math.Max(Point2DUtils.GetDistPointPoint(joint.fpt, fpt1), Point2DUtils.GetDistPointPoint(joint.fpt, fpt2));
                    for (int i = 1; i < ChdsToJnt.Count; i++)
                    {
                        EngrChord cpTest = ChdsToJnt[i];
                        if (cpTest.mp1 != null && cpTest.mp2 != null)
                        {
                            Point2D fptTest1 = cpTest.mp1.Polygon[cpTest.iPolyPt1];
                            Point2D fptTest2 = cpTest.mp2.Polygon[cpTest.iPolyPt2];
                            float fMaxTest = Math.Max(Point2DUtils.GetDistPointPoint(joint.fpt, fptTest1), Point2DUtils.GetDistPointPoint(joint.fpt, fptTest2));
                            if (Tolerance.IsNearEqual(fMaxTest, fMax, fTestSame))
                            {
                                if (Tolerance.IsNearEqual(cpBrace.mp1.MLine[0].ln.A, cpTest.mp1.MLine[0].ln.A))
                                {
                                    Point2D fptMax = fpt1.y > fpt2.y ? fpt1 : fpt2;
                                    Point2D fptTestMax = fptTest1.y > fptTest2.y ? fptTest1 : fptTest2;
                                    if (fptTestMax.y > fptMax.y)
                                    {
                                        cpBrace = cpTest;
                                    }
                                }
                                else
                                {
                                    if (cpBrace.mp1.MLine[0].ln.A < cpTest.mp1.MLine[0].ln.A)
                                        cpBrace = cpTest;
                                }
                            }
                            else
                            {
                                if (fMaxTest > fMax)
                                    cpBrace = cpTest;
                            }
                            // The points and the reach follow the current choice, so later chords
                            // are compared against it.
                            if (cpTest == cpBrace)
                            {
                                fpt1 = fptTest1;
                                fpt2 = fptTest2;
                                fMax = fMaxTest;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A chord touches the joint when the joint is its start joint or the end joint of any of
        /// its panels; the chords keep their model order.
        /// </summary>
        private static List<EngrChord> FindChordsAtJnt(Truss.Truss trussObject, EngrJoint joint)
        {
            List<EngrChord> ChdsToJnt = new List<EngrChord>();
            for (int i = 0; i < trussObject.AnalysisModel.chords.Count; i++)
            {
                EngrChord cp = trussObject.AnalysisModel.chords[i];
                bool fFound = false;
                if (cp.jpStart == joint)
                    fFound = true;
                if (!fFound)
                {
                    for (int j = 0; j < cp.panels.Count && !fFound; j++)
                    {
                        if (cp.panels[j].jpEnd == joint)
                            fFound = true;
                    }
                }
                if (fFound)
                    ChdsToJnt.Add(cp);
            }
            return ChdsToJnt;
        }

        /// <summary>
        /// Draws one stabilizer rectangle, bracingWidth along the member and bracingDepth across
        /// it. iLoc is fixed at BRACE_ABOVE, so on non-vertical chords the highest crossing of
        /// lnPerp with a member face is kept, and on vertical chords the lowest x. A member counts
        /// only when its polygon points 0 and last lie on opposite sides of lnPerp, unless
        /// bForceDraw is set. Corner 0 stays at (0,0) when no face is crossed.
        /// </summary>
        private void CreateAStabilizer(Truss.Truss trussObject, List<Member> mpList, Line lnPerp, bool fVertical, bool bForceDraw = false)
        {
            int iLoc = BRACE_ABOVE;
            Point2D[] polyPoints = new Point2D[4];
            Point2D ptIntr1 = new Point2D();
            Line ln;
            float fCloseMax = (float)(iLoc == BRACE_ABOVE ? -1e20 : 1e20);
            float fFarMax = (float)(iLoc == BRACE_ABOVE ? 1e20 : -1e20);
            // The first member's Angle, in radians as Math.Cos and Math.Sin take it, sets the
            // orientation of the whole rectangle.
            float angle_rad = mpList[0].Angle;
            float cosValue = (float)Math.Cos(angle_rad);
            float sinValue = (float)Math.Sin(angle_rad);
            polyPoints[0].x = 0;
            polyPoints[0].y = 0;
            for (int i = 0; i < mpList.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {   //one for each edge of the member
                    Point2D ptStart, ptEnd;
                    if (j == 0)
                    {
                        ptStart = mpList[i].Polygon[mpList[i].PointsOnEnd0 - 1];
                        ptEnd = mpList[i].Polygon[mpList[i].PointsOnEnd0];
                    }
                    else
                    {
                        ptStart = mpList[i].Polygon[mpList[i].Polygon.Count - 1];
                        ptEnd = mpList[i].Polygon[0];
                    }
                    float fDist1 = Lines.GetLineDistAbovePoint(lnPerp, mpList[i].Polygon[0]);
                    float fDist2 = Lines.GetLineDistAbovePoint(lnPerp, mpList[i].Polygon[mpList[i].Polygon.Count - 1]);
                    if (bForceDraw || IsOppSign(fDist1, fDist2))
                    {
                        ArrangePoints(ref ptStart, ref ptEnd);
                        Lines.iCalcLinePointPoint2(out ln, ptStart, ptEnd);
                        Point2DUtils.IntersectLines(out ptIntr1, lnPerp, ln);
                        if (fVertical)
                        {
                            if ((iLoc == BRACE_ABOVE && ptIntr1.x < fFarMax) || (iLoc == BRACE_BELOW && ptIntr1.x > fFarMax))
                            {
                                fFarMax = ptIntr1.x;
                                polyPoints[0] = ptIntr1;
                            }
                        }
                        else
                        {
                            if ((iLoc == BRACE_ABOVE && ptIntr1.y > fCloseMax) || (iLoc == BRACE_BELOW && ptIntr1.y < fCloseMax))
                            {
                                fCloseMax = ptIntr1.y;
                                polyPoints[0] = ptIntr1;
                            }
                        }
                    }
                }
            }
            // Corner 1 is bracingDepth across the member (the direction turned 90 degrees
            // clockwise), and corners 2 and 3 are bracingWidth along it. With angle 0, width 5,
            // depth 3 and corner 0 at (10,20), the other corners are (10,17), (15,17) and (15,20).
            polyPoints[1].x = polyPoints[0].x + bracingDepth * sinValue;
            polyPoints[1].y = polyPoints[0].y - bracingDepth * cosValue;
            polyPoints[2].x = polyPoints[1].x + bracingWidth * cosValue;
            polyPoints[2].y = polyPoints[1].y + bracingWidth * sinValue;
            polyPoints[3].x = polyPoints[0].x + bracingWidth * cosValue;
            polyPoints[3].y = polyPoints[0].y + bracingWidth * sinValue;
            Polygon2D polygon = new Polygon2D();
            for (int i = 0; i < 4; i++)
            {
                polygon.Add(polyPoints[i]);
            }
            braceDrawingInfoList.Add(new BraceDrawingInfo(polygon, BraceDrawingType.Temporary));
        }
        /// <summary>
        /// For Web requests, copies the outline of each existing BC_TOP member as a TI shape; other
        /// requests add nothing.
        /// </summary>
        private void CreateTIBraces(Truss.Truss trussObject, TrussBracedMemberType memberType)
        {
            if (memberType == TrussBracedMemberType.Web)
            {
                var tiList = trussObject.Pieces.Members.AllMembers().Where(mem => mem.Exist == true);
                foreach (Member tiMember in tiList)
                {
                    if (tiMember.MemberType == FabMemberType.BC_TOP && tiMember.Polygon != null && tiMember.Polygon.Count > 0)
                    {
                        Polygon2D polygon = new Polygon2D(tiMember.Polygon);
                        braceDrawingInfoList.Add(new BraceDrawingInfo(polygon, BraceDrawingType.TI));
                    }
                }
            }
        }
        /// <summary>
        /// Works like CreateTIBraces, but for BC_SIDE members, which are tagged as web scabs.
        /// </summary>
        private void CreateScabWebBraces(Truss.Truss trussObject, TrussBracedMemberType memberType)
        {
            if (memberType == TrussBracedMemberType.Web)
            {
                var scabList = trussObject.Pieces.Members.AllMembers().Where(mem => mem.Exist == true);
                foreach (Member scabMember in scabList)
                {
                    if (scabMember.MemberType == FabMemberType.BC_SIDE && scabMember.Polygon != null && scabMember.Polygon.Count > 0)
                    {
                        Polygon2D polygon = new Polygon2D(scabMember.Polygon);
                        braceDrawingInfoList.Add(new BraceDrawingInfo(polygon, BraceDrawingType.WebScab));
                    }
                }
            }
        }

        /// <summary>
        /// clear out the specific flags, only return the method (TEMP or PERM)
        /// returns the 100s position of the flag
        /// </summary>
        private static BracingTypeFlag GetBracingMethod(BracingTypeFlag x)
        {
            // Drops the last two decimal digits, so a flag worth 237 becomes 200.
            return (BracingTypeFlag)((int)x - (int)x % 100);
        }
        /// <summary>
        /// Gets all the members from the chord engr member's mp array and puts them into a list
        /// the TrussBracedMemberType tells what flags indicated in what a member can be pulled from (top, bottom, or web)
        /// </summary>
        /// <param name="chord"></param>
        /// <param name="memberList"></param>
        /// <param name="memberType"></param>
        /// <returns>whether they all qualify according to the passed in flags, if not the function returns without getting them all </returns>
        private static bool GetAllMbrsInChord(EngrChord chord, List<Member> memberList, TrussBracedMemberType memberType)
        {
            // Each physical member is gathered once across all panels before the types are
            // checked, so memberList is full even when false comes back. Web requests need every
            // member to be VERT, and ChordHigh requests reject any VERT member.
            for (int j = 0; j < chord.panels.Count; j++)
            {
                EngrPanel panel = chord.panels[j];
                for (int k = 0; k < panel.engrMbrs.Count; k++)
                {
                    EngrMember engrMbr = panel.engrMbrs[k];
                    for (int l = 0; l < engrMbr.mpArray.Count; l++)
                    {
                        if (!memberList.Contains(engrMbr.mpArray[l]))
                            memberList.Add(engrMbr.mpArray[l]);
                    }
                }
            }
            if (memberList.Count < 1)   //don't create temp braces for chord w/o posissibilities
                return false;
            foreach (Member mp in memberList)
            {
                if (memberType == TrussBracedMemberType.Web && mp.MemberType != FabMemberType.VERT) //webs
                {
                    return false;
                }
                if (memberType == TrussBracedMemberType.ChordHigh && mp.MemberType == FabMemberType.VERT)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the first engineering member of the first panel, or null when the chord has no
        /// panels.
        /// </summary>
        private static EngrMember Get1stEngineeringMemberInChord(EngrChord pC)
        {
            EngrMember eng = null;
            EngrPanel pPs = pC.panels.Count > 0 ? pC.panels[0] : null;
            if (pPs != null)
            {
                eng = pPs.engrMbrs[0];
            }
            return eng;
        }
        /// <summary>
        /// Returns the last engineering member of the last panel, or null when there are no panels
        /// or that panel has none.
        /// </summary>
        private static EngrMember GetLastEngineeringMemberInChord(EngrChord pC)
        {
            EngrMember eng = null;
            EngrPanel pPs = pC.panels.Count > 0 ? pC.panels[pC.panels.Count - 1] : null;
            if (pPs != null && pPs.engrMbrs.Count > 0)
            {
                eng = pPs.engrMbrs[pPs.engrMbrs.Count - 1];
            }
            return eng;
        }
        /// <summary>
        /// Returns the index of the first point of the long side that faces WhichEdge. That is
        /// iEnd1Pts-1 for the side from iEnd1Pts-1 to iEnd1Pts, or iPts-1 for the closing side from
        /// the last point to point 0. A line through the closing side's midpoint crosses both
        /// sides, and the two intersections are compared.
        /// </summary>
        private static int GetStartOfLongSide(Polygon2D poly, int iEnd1Pts, int iPts, PolyEdge WhichEdge)
        {
            int iEndLong;
            //get horizonal or vertical line through long side
            Lines.iCalcLinePointPoint2(out Line ln1, poly[iEnd1Pts - 1], poly[iEnd1Pts]);
            Lines.iCalcLinePointPoint2(out Line ln2, poly[iPts - 1], poly[0]);
            Point2D mid = LineSeg2DUtils.GetLsegMidpoint(new LineSeg2D(poly[iPts - 1], poly[0]));

            Line lnWhr;
            // For a vertical member, TOP is read as RIGHT and BOTTOM as LEFT, and the crossing
            // line is horizontal. For a horizontal member, LEFT is read as BOTTOM and RIGHT as
            // TOP, and the crossing line is vertical. A sloped member crosses vertically for TOP
            // or BOTTOM and horizontally for LEFT or RIGHT. Example: a vertical member with sides
            // at x = 0 and x = 3.5, asked for TOP, returns the side at x = 3.5.
            if (Lines.IsVertical(ln1, 0.001f))
            {
                lnWhr = Lines.CalcLineHorz(mid.y);
                if (WhichEdge == PolyEdge.TOP)
                    WhichEdge = BraceDrawingInfoCreationUtility.PolyEdge.RIGHT;
                else if (WhichEdge == PolyEdge.BOTTOM)
                    WhichEdge = BraceDrawingInfoCreationUtility.PolyEdge.LEFT;
            }
            else if (Lines.IsLineHorz(ln1, 0.001f))
            {
                lnWhr = Lines.CalcLineVert(mid.x);
                if (WhichEdge == PolyEdge.LEFT)
                    WhichEdge = BraceDrawingInfoCreationUtility.PolyEdge.BOTTOM;
                else if (WhichEdge == PolyEdge.RIGHT)
                    WhichEdge = BraceDrawingInfoCreationUtility.PolyEdge.TOP;
            }
            else if (WhichEdge == PolyEdge.TOP || WhichEdge == PolyEdge.BOTTOM)
            {
                lnWhr = Lines.CalcLineVert(mid.x);
            }
            else
            {
                lnWhr = Lines.CalcLineHorz(mid.y);
            }

            //find intersection with crossing line and chk line
            Point2D? intr1 = Point2DUtils.IntersectLines(ln1, lnWhr);
            Point2D? intr2 = Point2DUtils.IntersectLines(ln2, lnWhr);
            // If either intersection is missing, the closing side is returned.
            if (WhichEdge == PolyEdge.TOP)
            {
                if (intr1.HasValue && intr2.HasValue && intr1.Value.y > intr2.Value.y)
                {   //and 1st pr second pt
                    iEndLong = iEnd1Pts - 1;
                }
                else
                    iEndLong = iPts - 1;
            }
            else if (WhichEdge == PolyEdge.BOTTOM)
            {
                if (intr1.HasValue && intr2.HasValue && intr1.Value.y < intr2.Value.y)
                {   //and 1st pr second pt
                    iEndLong = iEnd1Pts - 1;
                }
                else
                    iEndLong = iPts - 1;
            }
            else if (WhichEdge == PolyEdge.RIGHT)
            {
                if (intr1.HasValue && intr2.HasValue && intr1.Value.x > intr2.Value.x)
                {   //and 1st pr second pt
                    iEndLong = iEnd1Pts - 1;
                }
                else
                    iEndLong = iPts - 1;
            }
            else //LEFT EDGE
            {
                if (intr1.HasValue && intr2.HasValue && intr1.Value.x < intr2.Value.x)
                {   //and 1st pr second pt
                    iEndLong = iEnd1Pts - 1;
                }
                else
                    iEndLong = iPts - 1;
            }
            return iEndLong;
        }
        /// <summary>
        /// Zero has no sign here, so a value of exactly 0 gives false.
        /// </summary>
        internal static bool IsOppSign(float f1, float f2)
        {
            if ((f1 > 0 && f2 < 0) || (f1 < 0 && f2 > 0))
                return true;
            return false;
        }
        /// <summary>
        /// Orders two points by x, then by y when x is equal: (5,2) and (1,7) are swapped, and so
        /// are (1,7) and (1,2).
        /// </summary>
        private static void ArrangePoints(ref Point2D fpt1, ref Point2D fpt2)
        {
            Point2D fptSave;
            if (fpt1.x > fpt2.x)
            {
                fptSave = fpt2;
                fpt2 = fpt1;
                fpt1 = fptSave;
            }
            if ((fpt1.x == fpt2.x) && (fpt1.y > fpt2.y))
            {
                fptSave = fpt2;
                fpt2 = fpt1;
                fpt1 = fptSave;
            }
        }

        /// <summary>
        /// Moves two points inward along their segment after ordering them. With fOffset 0, each
        /// end is cut by fFraction of the length: length 100 and 0.2 give points at 20 and 80. With
        /// a positive fOffset the result is a segment of that length centred at fFraction of the
        /// way along: 100, 0.5 and 10 give 45 and 55.
        /// </summary>
        private static void ModifyPtsToOffset(ref Point2D fpt1, ref Point2D fpt2, float fFraction, float fOffset)
        {
            ArrangePoints(ref fpt1, ref fpt2);
            float fLengthPoints = Point2DUtils.GetDistPointPoint(fpt1, fpt2);
            float fPointToPointBarX, fPointToPointBarY;
            float fOffsetEnd = (fLengthPoints * fFraction) - (0.5f * fOffset);
            float fOffsetStart;
            if (fOffset > 0)
                fOffsetStart = fOffsetEnd + fOffset;
            else
                fOffsetStart = fLengthPoints - (fOffsetEnd);

            fPointToPointBarX = fpt2.x - fpt1.x;
            fPointToPointBarY = fpt2.y - fpt1.y;
            // fpt2 is set first because both updates need the unchanged fpt1.
            fpt2.x = fpt1.x + fOffsetStart * fPointToPointBarX / fLengthPoints;
            fpt2.y = fpt1.y + fOffsetStart * fPointToPointBarY / fLengthPoints;
            fpt1.x = fpt1.x + fOffsetEnd * fPointToPointBarX / fLengthPoints;
            fpt1.y = fpt1.y + fOffsetEnd * fPointToPointBarY / fLengthPoints;
        }

        /// <summary>
        /// returns angle in degrees or rad based on enum called
        /// </summary>
        private static float GetAngle(Point2D fPt1, Point2D fPt2, AngleUnit DegOrRad)
        {
            // Builds the angle from fPt1 to fPt2 out of the absolute slope and the quadrant of
            // (dX, dY), from 0 up to but not including 2 pi; identical points give 0. Example: dX
            // = -1 and dY = -1 give pi + atan(1), which is 225 degrees.
            float dY, dX, tY;
            float fAngle = 0;
            dX = fPt2.x - fPt1.x;
            dY = fPt2.y - fPt1.y;
            if (dX != 0)
            {
                tY = dY / dX;
                tY = Math.Abs(tY);
            }
            else tY = 0;

            if ((dX > 0) && (dY == 0))
            {
                fAngle = 0;
            }

            if ((dX > 0) && (dY > 0))
            {
                fAngle = (float)Math.Atan(tY);
            }

            if ((dX == 0) && (dY > 0))
            {
                fAngle = (float)(Math.PI / 2);
            }

            if ((dX < 0) && (dY > 0))
            {
                fAngle = (float)(Math.PI - Math.Atan(tY));
            }

            if ((dX < 0) && (dY == 0))
            {
                fAngle = (float)(Math.PI);
            }

            if ((dX < 0) && (dY < 0))
            {
                fAngle = (float)(Math.PI + Math.Atan(tY));
            }

            if ((dX == 0) && (dY < 0))
            {
                fAngle = (float)(Math.PI * 1.5);
            }

            if ((dX > 0) && (dY < 0))
            {
                fAngle = (float)(2 * Math.PI - Math.Atan(tY));
            }
            if (DegOrRad == AngleUnit.DEGREES)
                fAngle = Tolerance.RadiansToDegrees(fAngle);
            return fAngle;
        }
        /// <summary>
        /// Same gathering and type rule as GetAllMbrsInChord, but over one panel; members already
        /// in mpArray are not added again.
        /// </summary>
        private static bool AppendUniqueMembersInPanelToList(EngrPanel panel, List<Member> mpArray, TrussBracedMemberType memberType)
        {
            for (int k = 0; k < panel.engrMbrs.Count; k++)
            {
                EngrMember engrMbr = panel.engrMbrs[k];
                for (int l = 0; l < engrMbr.mpArray.Count; l++)
                {
                    if (!mpArray.Contains(engrMbr.mpArray[l]))
                        mpArray.Add(engrMbr.mpArray[l]);
                }
            }
            if (mpArray.Count < 1)   //don't elim's w/o potential
                return false;
            foreach (Member mp in mpArray)
            {
                if (memberType == TrussBracedMemberType.Web && mp.MemberType != FabMemberType.VERT) //webs
                {
                    return false;
                }
                if (memberType == TrussBracedMemberType.ChordHigh && mp.MemberType == FabMemberType.VERT)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
