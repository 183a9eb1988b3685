using System;
using System.Linq;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Materials.EngMaterialsAPI;
using LormeNix.Objects.Analog.Analysis;
using LormeNix.Objects.Bearings;
using LormeNix.Objects.Defaults;
using LormeNix.Objects.Loads;
using LormeNix.Objects.Parts;
using LormeNix.Parts;
using LormeNix.Geometry.Utilities;
using LormeNix.Pieces;
using LormeNix.Pieces.Objects;
using LormeNix.Truss;
using LormeNix.DisplayProperties;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    using TrussMember = LormeNix.Parts.TrussMember;
    public static partial class TrussHelperMemberUtils
    {

        #region Constants
        const int LEFT = 0;
        const int RIGHT = 1;

        const int EP_LEFTMOST = 0;
        const int EP_RIGHTMOST = 1;
        const int EP_HIGHEST = 2;
        const int EP_LOWEST = 3;
        
        const int SORT_LEFTRIGHT = 1;
        const int SORT_RIGHTLEFT = 2;
        const float f100thInch = 0.01f;
        const float LINE_TOLERANCE = 0.001f;
        #endregion


        #region "Exported Sorting functions"
        /***************************************************************************
         *	FUNCTION	:	CompareMembers
         *	PURPOSE		:	Compares two members for sorting purposes.
         *	ARGUMENTS	:	MEMBER *member1 and *member2 - pointers to members to compare
         *				int sortMethod - indicates which end of the 
         *				truss should be used first in the sorting method.
         *				(valid inputs are SORT_LEFTRIGHT or SORT_RIGHTLEFT
         ******************************************************************************/

        public static int CompareMembers(Pieces.Member member1, Pieces.Member member2, int sortMethod)
        {
            float dist1, dist2;
            int retVal = 0;       //  <0 if member 1 is "less than" member 2
            Point2D pntExtreme;     //  If we are sorting left to right we are looking for
            // Any sortMethod other than SORT_LEFTRIGHT or SORT_RIGHTLEFT returns 0, so every pair
            // of members compares as equal.
            switch (sortMethod)
            {
                // position of leftmost point.

                case SORT_LEFTRIGHT:

                    dist1 = GetMemberExtremePoint(member1, out pntExtreme, EP_LEFTMOST);
                    dist2 = GetMemberExtremePoint(member2, out pntExtreme, EP_LEFTMOST);
                    // Left edges within a hundredth of an inch count as equal, and the right edges
                    // break the tie. If those are also within a hundredth, the result is 0.
                    if (Math.Abs(dist1 - dist2) < f100thInch)
                    {
                        dist1 = GetMemberExtremePoint(member1, out pntExtreme, EP_RIGHTMOST);
                        dist2 = GetMemberExtremePoint(member2, out pntExtreme, EP_RIGHTMOST);
                        if (Math.Abs(dist1 - dist2) < f100thInch)
                            retVal = 0;
                        else
                            retVal = (dist1 < dist2) ? 1 : -1;  // compare right dist of members
                    }
                    else
                        retVal = (dist1 < dist2) ? 1 : -1;   // compare left dist of members

                    break;

                // position of rightmost point.

                case SORT_RIGHTLEFT:
                    dist1 = GetMemberExtremePoint(member1, out pntExtreme, EP_RIGHTMOST);
                    dist2 = GetMemberExtremePoint(member2, out pntExtreme, EP_RIGHTMOST);
                    // Right edges within a hundredth of an inch count as equal, and the left edges
                    // break the tie. If those are also within a hundredth, the result is 0.
                    if (Math.Abs(dist1 - dist2) < f100thInch)
                    {
                        dist1 = GetMemberExtremePoint(member1, out pntExtreme, EP_LEFTMOST);
                        dist2 = GetMemberExtremePoint(member2, out pntExtreme, EP_LEFTMOST);
                        if (Math.Abs(dist1 - dist2) < f100thInch)
                            retVal = 0;
                        else
                            retVal = (dist1 > dist2) ? 1 : -1;  // compare left dist of members
                    }
                    else
                        retVal = (dist1 > dist2) ? 1 : -1;   // compare right dist of members
                    break;
            }
            return retVal;
        }


        /***************************************************************************
         *	FUNCTION	:	GetMemberExtremePoint
         *	PURPOSE		:	Returns the extreme point (highest, lowest, leftmost or
         *				rightmost) of a member and the distance from this extreme
         *				point to the bottom left corner
         *	ARGUMENTS	:	MEMBER *mp - pointer to the member
         *				FPOINT *ptExtreme - reference pointer to the extreme
         *				point
         *				int whichExtreme - an identifier indicating which
         *				extreme point should be found.
         *				(valid inputs are EP_LEFTMOST or EP_RIGHTMOST)
         ******************************************************************************/
        public static float GetMemberExtremePoint(Pieces.Member mp, out Point2D pntExtreme, int whichExtreme)
        {
            int ii;
            float dist = 0f;
            // The polygon must have at least one point, or indexing point 0 throws. On ties the
            // earliest point wins, because only strictly greater or strictly smaller values
            // replace it.
            pntExtreme = mp.Polygon[0];

            switch (whichExtreme)
            {
                case EP_HIGHEST:
                    for (ii = 1; ii < mp.Polygon.Count; ii++)
                    {
                        if (mp.Polygon[ii].y > pntExtreme.y)
                            pntExtreme = mp.Polygon[ii];
                    }
                    dist = pntExtreme.y;
                    break;
                case EP_LOWEST:
                    for (ii = 1; ii < mp.Polygon.Count; ii++)
                    {
                        if (mp.Polygon[ii].y < pntExtreme.y)
                            pntExtreme = mp.Polygon[ii];
                    }
                    dist = pntExtreme.y;
                    break;
                case EP_LEFTMOST:
                    for (ii = 1; ii < mp.Polygon.Count; ii++)
                    {
                        if (mp.Polygon[ii].x < pntExtreme.x)
                            pntExtreme = mp.Polygon[ii];
                    }
                    dist = pntExtreme.x;
                    break;
                case EP_RIGHTMOST:
                    for (ii = 1; ii < mp.Polygon.Count; ii++)
                    {
                        if (mp.Polygon[ii].x > pntExtreme.x)
                            pntExtreme = mp.Polygon[ii];
                    }
                    dist = pntExtreme.x;
                    break;
            }
            // An unknown whichExtreme returns 0, with the first polygon point as the extreme.
            return dist;
        }
        #endregion

        #region "Exported Line and Member finding functions"
        /***************************************************************************
        *	FUNCTION	:	ParseMemberLabel
        *	PURPOSE		:	Splits a member label and location specifier 
        *				into the two components.
        *	ARGUMENTS	:	char *memberLabelAndLocation - the full label
        *				char *memberLabel - member label portion or label
        *				buffer with size of at least LABEL_CHARS + 1
        *				LINE_LOCN *whichLine - pointer to line locn which
        *				will be one of the following
        *				PRIMARY_LINE, SECONDARY_LINE_POS, SECONDARY_LINE_NEG,
        *				(or value of -1 indicating error 
        *				value for nIndex was passed in).
        ******************************************************************************/
        public static void ParseMemberLabel(string memberLabelAndLocation, out string memberLabel, out LineLocn whichLine)
        {
            int finalCharPos;
            finalCharPos = memberLabelAndLocation.Length;
            // An empty label throws here, because there is no last character to read. A trailing
            // '+' or '-' is removed and selects the line; any other ending leaves the whole label
            // and selects the primary line.
            switch (memberLabelAndLocation[finalCharPos - 1])
            {
                case '+':
                    whichLine = LineLocn.Top;
                    memberLabel = memberLabelAndLocation.Substring(0, finalCharPos - 1);
                    break;
                case '-':
                    whichLine = LineLocn.Bottom;
                    memberLabel = memberLabelAndLocation.Substring(0, finalCharPos - 1);
                    break;
                default:
                    whichLine = LineLocn.Center;
                    memberLabel = memberLabelAndLocation.Substring(0, finalCharPos);
                    break;
            }
        }

        /***************************************************************************
         *	FUNCTION	:	GetSplicedMember
         *	PURPOSE		:	Given a truss and a member,
         *				return the split member.  This code uses splice info, 
         *              so it only will work if the member has been split.
         *	ARGUMENTS	:	TRUSS *pTrussObj - truss pointer
         *				char *label - the member label
         *	RETURNS		:	MEMBER * - pointer to spliced member
         ******************************************************************************/

        public static Pieces.Member GetSplicedMember(Truss.Truss truss, string label)
        {
            for (int ii = 0; ii < truss.Pieces.Splices.Count; ii++)
            {
                // The match is ordinal and case-sensitive against the original label. The first
                // splice found wins, and its first piece is returned.
                if (string.Compare(truss.Pieces.Splices[ii].OrigLabel, label) == 0)
                    return truss.Pieces.Splices[ii].Mp1;
            }
            return null;
        }


        /***************************************************************************
         *	FUNCTION	:	GetMember
         *	PURPOSE		:	Return member of the truss given the member label.
         *	ARGUMENTS	:	TRUSS *pTrussObj - truss pointer
         *				char *label - the member label
         *	RETURNS		:	MEMBER * - pointer to located member
         ******************************************************************************/

        public static Pieces.Member GetMember(Truss.Truss truss, string label, bool alsoLookAtExternalLabel = false)
        {
            return GetMemberByLabel<Pieces.Member>(truss, label, alsoLookAtExternalLabel);
        }

        public static Pieces.Member GetOutmostVerticalMember(Truss.Truss truss, string side)
        {
            Pieces.Member result = null;

            // The starting value is the opposite extreme, so the first qualifying member always
            // replaces it. Any side other than "LEFT", in any case, is treated as the right side.
            float dist = (side == "LEFT") ? float.MaxValue : float.MinValue;
            Point2D pntExtreme = new Point2D(0, 0);

            for (Pieces.Member mp = truss.Pieces.FirstTrussMember; mp != null; mp = mp.NextMember)
            {

                // Members are taken from the member list and must be vertical top chords within a
                // hundredth of an inch.
                if (mp.MemberType == MemberType.MTYPE_TOP_CHORD &&
                    Lines.IsVertical(mp.Line[LineLocn.Center], f100thInch))
                {
                    if (side == "LEFT")
                    {
                        float val = GetMemberExtremePoint(mp, out pntExtreme, EP_LEFTMOST);

                        if (dist > val)
                        {
                            dist = val;
                            result = mp;
                        }
                    }
                    else
                    {
                        float val = GetMemberExtremePoint(mp, out pntExtreme, EP_RIGHTMOST);

                        if (dist < val)
                        {
                            dist = val;
                            result = mp;
                        }
                    }
                }   // if it's a top vertical
            }   // for all members

            return result;
        }

        public static Pieces.Member GetNextToOutmostVerticalMember(Truss.Truss truss, Pieces.Member excludedMember, string side)
        {
            Pieces.Member result = null;

            float dist = (side == "LEFT") ? float.MaxValue : float.MinValue;
            Point2D pntExtreme = new Point2D(0, 0);
            // Midspan is half the design span, measured in the same x coordinates as the member
            // polygons.
            float midspanLoc = (float)truss.DesignDataBuilder.fSpan * 0.5f;

            for (Pieces.Member mp = truss.Pieces.FirstTrussMember; mp != null; mp = mp.NextMember)
            {

                if (mp.Exist && mp != excludedMember && mp.MemberType == MemberType.MTYPE_TOP_CHORD &&
                    Lines.IsVertical(mp.Line[LineLocn.Center], f100thInch))
                {
                    if (side == "LEFT")
                    {
                        float val = GetMemberExtremePoint(mp, out pntExtreme, EP_LEFTMOST);

                        // A candidate must also sit on its own side of midspan, so the search
                        // never reaches across to the other half of the truss for the next
                        // vertical.
                        if (dist > val && val < midspanLoc)
                        {
                            dist = val;
                            result = mp;
                        }
                    }
                    else
                    {
                        float val = GetMemberExtremePoint(mp, out pntExtreme, EP_RIGHTMOST);

                        if (dist < val && val > midspanLoc)
                        {
                            dist = val;
                            result = mp;
                        }
                    }
                }   // if it's a top vertical
            }   // for all members

            return result;
        }


        /***************************************************************************
         *	FUNCTION	:	GetLine
         *	PURPOSE		:	Return line of a member.
         *	ARGUMENTS	:	TRUSS *pTrussObj - truss pointer
         *				char *memberLabelAndLocation - the label and L/P code of
         *				the member that we want
         *	RETURNS		:	MLINE * - pointer to line of located member
         ******************************************************************************/

        public static MLine GetLine(Truss.Truss pTrussObj, string memberLabelAndLocation)
        {
            // Only labels that start with a letter are looked up; anything else returns null. An
            // empty string throws on this index.
            if (Char.IsLetter(memberLabelAndLocation[0]))
            {
                string memberLabel;
                LineLocn nLine;

                ParseMemberLabel(memberLabelAndLocation, out memberLabel, out nLine);
                Pieces.Member mp = GetMember(pTrussObj, memberLabel, false);
                if (mp != null)
                    return mp.MLine[nLine];
            }

            return null;
        }

        #endregion

        #region "support functions ported from LormeNix.AxialCalculator.NorthAmericaPlugin.Utilities.TrussUtility"

        public static void GetMinMax(Truss.Truss truss, bool foldedUp, bool adjustForStubs, out Point2D minPoint, out Point2D maxPoint)
        {
            minPoint = new Point2D();
            maxPoint = new Point2D();
            bool isFirst = true;
            // dont really need an OfType filter but has to be there to get out of the selectMany way
            foreach (IWoodMember woodMember in truss.Pieces.Members.AllPieces().OfType<Pieces.Member>()
                .Where(mp => mp.Exist && (mp.InfiniteEnd == MemberEnds.None) && mp.Polygon.Count > 2 && (mp as IWoodMember) != null)
                .Select(mp => (IWoodMember)mp))
            {
                // When not folded up, fold members are skipped, and foldable members are measured
                // with their folded-down polygon.
                if (foldedUp || woodMember.MemberType != MemberType.MTYPE_FOLD)
                {
                    Polygon2D poly = woodMember.Polygon;
                    if (!foldedUp && woodMember.IsFoldableMember)
                    {
                        if (woodMember is Pieces.IFoldableMember foldReady)
                        {
                            poly = foldReady.GetFoldedDownPolygon2D(poly);
                        }
                    }
                    // The box is seeded from the first measured point instead of from zeros. A
                    // truss with no qualifying member leaves both points at the default Point2D.
                    if (isFirst)
                    {
                        minPoint.X = poly[0].X;
                        minPoint.Y = poly[0].Y;
                        maxPoint.X = poly[0].X;
                        maxPoint.Y = poly[0].Y;
                        isFirst = false;
                    }
                    minPoint.X = Math.Min(minPoint.X, poly.Min(pt => pt.X));
                    minPoint.Y = Math.Min(minPoint.Y, poly.Min(pt => pt.Y));
                    maxPoint.X = Math.Max(maxPoint.X, poly.Max(pt => pt.X));
                    maxPoint.Y = Math.Max(maxPoint.Y, poly.Max(pt => pt.Y));
                }
            }
            // Stub offsets are applied only when the named stub member exists, and only for simple
            // or vertical/horizontal line types.
            if (adjustForStubs)
            {
                MLine lineStub1 = GetLine(truss, "STB1");
                MLine lineStub2 = GetLine(truss, "STB2");
                if (lineStub1 != null)  // move min x to the end of stud1
                {
                    if (lineStub1.mp.LineType == LineType.LINETYPE_SIMPLE)
                    {
                        float stubOffset = lineStub1.mp.LineParams.a.offset.value;
                        minPoint.x -= stubOffset;
                    }
                    else if (lineStub1.mp.LineType == LineType.LINETYPE_VRT_HORZ)
                    {
                        float stubOffset = lineStub1.mp.LineParams.hv.offset.value;
                        minPoint.x -= stubOffset;
                    }
                }
                if (lineStub2 != null)  // move max x to the end of stud2
                {
                    if (lineStub2.mp.LineType == LineType.LINETYPE_SIMPLE)
                    {
                        float stubOffset = lineStub2.mp.LineParams.a.offset.value;
                        maxPoint.x -= stubOffset;
                    }
                    else if (lineStub2.mp.LineType == LineType.LINETYPE_VRT_HORZ)
                    {
                        float stubOffset = lineStub2.mp.LineParams.hv.offset.value;
                        maxPoint.x -= stubOffset;
                    }
                }
            }
        }

        /// <summary>
        /// finds the lowest by Y value point of any of the truss's bottom chords
        /// </summary>
        /// <param name="pTrussObj"></param>
        /// <returns></returns>
        public static Point2D? GetLowestBottomChordPoint(Truss.Truss pTrussObj)
        {
            Point2D? result = null;
            for (Pieces.Member mp = pTrussObj.Pieces.FirstTrussMember; mp != null; mp = mp.NextMember)
            {
                if (mp.Polygon.Count > 2 && mp.Exist && mp.InfiniteEnd == MemberEnds.None && mp.MemberType == MemberType.MTYPE_BOTTOM_CHORD)
                {
                    for (int ii = 0; ii < mp.Polygon.Count; ii++)
                    {
                        if (result != null)
                        {
                            // Equal values do not replace the current point, so the first point
                            // found at the lowest y is kept. The result is null if no bottom chord
                            // qualifies.
                            if (result.Value.y <= mp.Polygon[ii].y)
                                continue;
                        }
                        result = mp.Polygon[ii];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// finds the highest by Y value point of any of the truss's top chords
        /// </summary>
        /// <param name="pTrussObj"></param>
        /// <returns></returns>
        public static Point2D? GetHighestTopChordPoint(Truss.Truss pTrussObj)
        {
            Point2D? result = null;
            for (Pieces.Member mp = pTrussObj.Pieces.FirstTrussMember; mp != null; mp = mp.NextMember)
            {
                if (mp.Polygon.Count > 2 && mp.Exist && mp.InfiniteEnd == MemberEnds.None && mp.MemberType == MemberType.MTYPE_TOP_CHORD)
                {
                    for (int ii = 0; ii < mp.Polygon.Count; ii++)
                    {
                        if (result != null)
                        {
                            // Equal values do not replace the current point, so the first point
                            // found at the highest y is kept. The result is null if no top chord
                            // qualifies.
                            if (result.Value.y >= mp.Polygon[ii].y)
                                continue;
                        }
                        result = mp.Polygon[ii];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Index of end cut being used by the memberCut, against the memberAgainst. 
        /// If memberCut is not cut against memberAgainst, it will return -1.
        /// </summary>
        /// <param name="pMemberCut"></param>
        /// <param name="pMemberAgainst"></param>
        /// <returns></returns>
        public static int GetEndCutIndexOfTheCuttingMember(Pieces.Member pMemberCut, Pieces.Member pMemberAgainst)
        {
            bool bIsMemberCutAgainstMember = false;

            if (pMemberCut == null || pMemberAgainst == null)
            {
                return (-1);
            }
            int ii = 0;
            // Only the first six end cut slots are searched, and the loop stops at the first slot
            // that points to pMemberAgainst.
            for (; ii < 6 && !bIsMemberCutAgainstMember; ii++)
            {
                if (pMemberCut.EndCuts[ii] != null)
                {
                    bIsMemberCutAgainstMember = (pMemberCut.EndCuts[ii].mp == pMemberAgainst);
                }
            }

            if (!bIsMemberCutAgainstMember)
            {
                return (-1);
            }

            // The loop increments ii once more after the match, so ii - 1 is the matching end cut
            // slot, in the range 0 to 5.
            return (ii - 1);
        }

        /// <summary>
        /// Returns true if memberCut has an end cut against memberAgainst.
        /// </summary>
        /// <param name="pMemberCut"></param>
        /// <param name="pMemberAgainst"></param>
        /// <returns></returns>
        public static bool IsMemberCutAgainstMember(Pieces.Member pMemberCut, Pieces.Member pMemberAgainst)
        {
            return (GetEndCutIndexOfTheCuttingMember(pMemberCut, pMemberAgainst) != (-1));
        }


        public static float GetMemberLength(Pieces.Member member)
        {
            // Only truss members have a length here; any other member type, or null, gives 0.
            if (member is TrussMember)
            {
                Parts.TrussMember tpmp = (TrussMember)member;

                return tpmp.GetMemberLength();
            }

            return 0;
        }

        /// <summary>
        /// calculate the length along the member's primary line from the leftmost extreme vertex of the member
        /// to the rightmost extreme vertex of the member
        /// Arguments indexStartPt and indexEndPt are optional
        /// </summary>
        /// <param name="member"></param>
        /// <param name="indexStartPt"></param>
        /// <param name="indexEndPt"></param>
        /// <returns></returns>
        public static float GetMemberLengthAndExtremePts(Pieces.Member member, out int indexStartPt, out int indexEndPt)
        {
            if (member != null && member.InfiniteEnd == MemberEnds.None)
            {
                Polygon2D poly = member.Polygon;
                if (poly.Count > 2)
                {
                    Line lnPrimaryLine = member.MLine[LineLocn.Center].ln;
                    float perpDistMin = float.MaxValue;
                    float perpDistMax = float.MinValue;
                    int iIndexMin = int.MaxValue;
                    int iIndexMax = int.MaxValue;
                    Line lnPerp = new Line();
                    for (int ii = 0; ii < poly.Count; ii++)
                    {
                        // Each vertex gets a perpendicular through it to the primary line; that
                        // perpendicular's C term orders the vertices along the line, so the
                        // smallest and largest C mark the two ends.
                        Lines.CalcLinePerpPoint(out lnPerp, lnPrimaryLine, poly[ii], 0.0f);
                        if (lnPerp.C < perpDistMin)
                        {
                            perpDistMin = lnPerp.C;
                            iIndexMin = ii;
                        }
                        if (lnPerp.C > perpDistMax)
                        {
                            perpDistMax = lnPerp.C;
                            iIndexMax = ii;
                        }
                    }
                    // The start point is whichever extreme vertex lies among the first
                    // PointsOnEnd0 polygon points, so start and end follow the member's end 0
                    // rather than the direction of the primary line.
                    indexStartPt = (iIndexMin < member.PointsOnEnd0) ? iIndexMin : iIndexMax;
                    indexEndPt = (indexStartPt == iIndexMin) ? iIndexMax : iIndexMin;

                    // Length is the spread of those C values. For example, C values of 12.5 and
                    // 60.5 give a length of 48, whatever the member's width.
                    return perpDistMax - perpDistMin;
                }
            }
            // Infinite-ended members, null members and polygons of two points or fewer all report
            // a length of 0 with both indexes at 0.
            indexStartPt = 0;
            indexEndPt = 0;
            return 0;
        }

        public static float GetMemberInventoryLength(Pieces.Member mp)
        {
            float length = GetMemberLength(mp);
            // The length is rounded to the nearest 1/16 before the stock length lookup, so float
            // noise in the geometry cannot push a member into the next stock length.
            length = RoundToFraction(length, 1f / 16f);
            // The usage passed here is secondary for Turboweb cut members and primary for all
            // others.
            return MaterialApi.Costs.GetMaterialStockLength(mp.Material, mp.ConsiderList, length,
                (Usage)GetMbrCostLenUsage(mp), true, EngMaterialApi.Instance.Facility);

        }

        public static int GetMbrCostLenUsage(Pieces.Member mp)
        {
            if (!IsTurbowebCut(mp))
                return (int)Usage.PrimaryUse;

            return (int)Usage.SecondaryUse;

        }

        static private bool IsTurbowebCut(Pieces.Member mp2)
        {
            WoodMember mp = mp2 as WoodMember;

            return (mp != null && (mp.End1.IsTurboWebCut || mp.End2.IsTurboWebCut));
        }

        static private float RoundToFraction(float fValue, float fFraction)
        {
            float fReturnValue = 0;
            float b = Math.Sign(fValue);
            fValue = Math.Abs(fValue);

            if (fFraction > 0)
                fReturnValue = (float)(Math.Floor(fValue / fFraction + 0.5) * fFraction * b);
            return fReturnValue;
        }


        /// <summary>
        /// return member density of the IMaterial of the member
        /// </summary>
        /// <param name="mp"></param>
        /// <returns>
        /// the density if it can be determined, or 0 if the material is a metal web
        /// or float.MaxValue if not determined for any other reason
        /// </returns>
        public static float GetMemberDensity(Pieces.Member mp)
        {
            if (mp != null)
            {
                IMaterial material = mp.Material;
                // Metal webs have density 0. Metal stud members whose material is not wood use the
                // density of a fixed wood material code. Anything else, and a null member, gives
                // float.MaxValue.
                if (material is IMetalWeb)            // metal stud
                {
                    return 0;
                }

                if (material is IWoodMaterial)
                {
                    return ((IWoodMaterial)material).Density;
                }
                else if (mp.MemberType == MemberType.MTYPE_STUD_METAL)
                {
                    material = MaterialApi.Definitions.FindMaterial(MATERIAL_TYPE.MATTYPE_TIMBER, "000210");
                    return ((IWoodMaterial)material).Density;
                }
                else
                {
                    return float.MaxValue;
                }
            }
            return float.MaxValue;
        }

        /// <summary>
        /// Gets the TrimmableEnd data point for member. If trimmable it refers valid forTrimmableEnd Index 1 and pcTrimEnds
        /// to the left end and the right end respectively. For forTrimmableEnd Index 0 it is 1<=>Right, 2<=>Left
        /// </summary>
        /// <param name="pcTrimEnds"></param>
        /// <param name="iWhichEnd"></param>
        /// <returns></returns>
        public static float GetTrimmableDataLength(TrimmableEnds pcTrimEnds, int iWhichEnd)
        {
            float flength = 0;
            if (pcTrimEnds != null)
            {
                // An end value of 1 selects the left end. Any other value, or a missing left end,
                // reads the right end, and 0 is returned when neither is available.
                if (iWhichEnd == 1 && pcTrimEnds.LeftEnd != null)
                {
                    flength = pcTrimEnds.LeftEnd.BlockLength;
                }
                else if (pcTrimEnds.RightEnd != null)
                {
                    flength = pcTrimEnds.RightEnd.BlockLength;
                }
            }
            return flength;
        }

        /// <summary>
        /// Summary:
        /// Gets the TrimmableEnd data point for width. If trimmable end it refers valid forTrimmableEnd to the
        /// left end and right end respectively
        /// </summary>
        /// <param name="pcTrimEnds"></param>
        /// <param name="iWhichEnd"></param>
        /// <returns></returns>
        public static float GetTrimmableDataWidth(TrimmableEnds pcTrimEnds, int iWhichEnd)
        {
            float fWidth = 0f;
            if (pcTrimEnds != null)
            {
                if (iWhichEnd == 1 && pcTrimEnds.LeftEnd != null)
                {
                    fWidth = pcTrimEnds.LeftEnd.BlockWidth;
                    // For these block brands only, the trimmed length is taken off the block
                    // width. The result is floored at 0.
                    if ((pcTrimEnds.LeftEnd.TrimmableEndBrand == "2x10 Block") || (pcTrimEnds.LeftEnd.TrimmableEndBrand == "2x12 Block") || (pcTrimEnds.LeftEnd.TrimmableEndBrand == "2x10 Block with Vertical Web") || (pcTrimEnds.LeftEnd.TrimmableEndBrand == "2x12 Block with Vertical Web"))
                    {
                        fWidth = fWidth - pcTrimEnds.LeftEnd.TrimmedLength;
                    }
                }
                else if (pcTrimEnds.RightEnd != null)
                {
                    fWidth = pcTrimEnds.RightEnd.BlockWidth;
                    if ((pcTrimEnds.RightEnd.TrimmableEndBrand == "2x10 Block") || (pcTrimEnds.RightEnd.TrimmableEndBrand == "2x12 Block") || (pcTrimEnds.RightEnd.TrimmableEndBrand == "2x10 Block with Vertical Web") || (pcTrimEnds.RightEnd.TrimmableEndBrand == "2x12 Block with Vertical Web"))
                    {
                        fWidth = fWidth - pcTrimEnds.RightEnd.TrimmedLength;
                    }
                }
            }

            if (fWidth > 0)
            {
                return fWidth;
            }
            return 0;
        }

        /// <summary>
        /// Summary:
        /// Gets the TrimmableEnd data point for thickness. If trimmable end it refers valid forTrimmableEnd to
        /// the left end and right end respectively
        /// </summary>
        /// <param name="pcTrimEnds"></param>
        /// <param name="iWhichEnd"></param>
        /// <returns></returns>
        public static float GetTrimmableDataThickness(TrimmableEnds pcTrimEnds, int iWhichEnd)
        {
            float fThickness = 0f;
            if (pcTrimEnds != null)
            {
                if (iWhichEnd == 1 && pcTrimEnds.LeftEnd != null)
                {
                    fThickness = pcTrimEnds.LeftEnd.BlockThickness;
                }
                else if (pcTrimEnds.RightEnd != null)
                {
                    fThickness = pcTrimEnds.RightEnd.BlockThickness;
                }
            }
            return fThickness;
        }


        /***************************************************************************
		 *	FUNCTION	:	IsFiller
		 *	PURPOSE		:	Returns true if the member's internal label starts with
         *                  the first letter of "FA".
		 *	ARGUMENTS	:	MEMBER *mp - pointer to the member 
		 *	RETURNS		:	true if the member is a filler, false otherwise
		 ******************************************************************************/
        public static bool IsFiller(Pieces.Member mp)
        {
            // Only the first character is compared, so any internal label starting with 'F'
            // counts. This is case-sensitive and culture-aware.
            return string.Compare(mp.InternalLabel, 0, "FA", 0, 1) == 0;
        }

        /***************************************************************************
         FUNCTION	:	GetTurboWebPoly
         PURPOSE		:	Returns the outline polygon of a member with Turboweb cut ends
         ARGUMENTS	:	WoodMember mp - the member
         RETURNS		:	the polygon, with each non-square Turboweb cut end replaced by
         an arc around its centre; empty if the member is not a Turboweb cut
         ******************************************************************************/
        public static Polygon2D GetTurboWebPoly(WoodMember mp)
        {
            Polygon2D poly = new Polygon2D();
            // A member that is not Turboweb cut gets an empty polygon, not its ordinary outline.
            if (!mp.IsTurbowebCut)   // make sure it's a Turboweb Cut
                return poly;

            // The arc is built from 30 degree steps. The loop sweeps through half a turn, so it
            // adds 7 points per cut end, with LINE_TOLERANCE letting the last step land on the end
            // angle despite float error.
            float theta = (float)(Math.PI / 6);		// 30 degree steps

            // radius from Turboweb center to corner or line

            float rad = Point2DUtils.GetDistPointPoint(mp.TurboWeb[0].FptOptiCentre, mp.TurboWeb[0].FptUpper);
            if (mp.TurboWeb[0].IsTurboWebCut && !mp.TurboWeb[0].IsSquare)
            {
                // Angle is in the interval [-M_PI, M_PI]
                float lSegAngle1 = Geometry.Utilities.LineSeg2DUtils.GetLsegAngle2(mp.TurboWeb[1].FptOptiCentre, mp.TurboWeb[0].FptOptiCentre, f100thInch) + (float)(Math.PI / 2);

                for (float dAngle = lSegAngle1; dAngle >= lSegAngle1 - (float)(Math.PI) - LINE_TOLERANCE; dAngle -= theta)
                {
                    Point2D fptArc1 = new Point2D();
                    fptArc1.x = mp.TurboWeb[0].FptOptiCentre.x + rad * (float)Math.Cos(dAngle);
                    fptArc1.y = mp.TurboWeb[0].FptOptiCentre.y + rad * (float)Math.Sin(dAngle);
                    poly.Add(fptArc1);
                }
            }
            else
            {
                // A square or uncut end keeps its own polygon points. Points before PointsOnEnd0
                // belong to end 0 and the rest to end 1, so the outline keeps its order.
                for (int ii = 0; ii < mp.PointsOnEnd0; ii++)
                    poly.Add(mp.Polygon[ii]);
            }


            // repeat for second end
            if (mp.TurboWeb[1].IsTurboWebCut && !mp.TurboWeb[1].IsSquare)
            {
                // Angle is in the interval [-M_PI, M_PI]
                float lSegAngle2 = Geometry.Utilities.LineSeg2DUtils.GetLsegAngle2(mp.TurboWeb[0].FptOptiCentre, mp.TurboWeb[1].FptOptiCentre, f100thInch) + (float)(Math.PI / 2);


                for (float dAngle = lSegAngle2; dAngle >= lSegAngle2 - (float)(Math.PI) - LINE_TOLERANCE; dAngle -= theta)
                {
                    Point2D fptArc2 = new Point2D();
                    fptArc2.x = mp.TurboWeb[1].FptOptiCentre.x + rad * (float)Math.Cos(dAngle);
                    fptArc2.y = mp.TurboWeb[1].FptOptiCentre.y + rad * (float)Math.Sin(dAngle);
                    poly.Add(fptArc2);
                }
            }
            else
            {
                for (int ii = mp.PointsOnEnd0; ii < mp.Polygon.Count; ii++)
                    poly.Add(mp.Polygon[ii]);
            }
            return poly;
        }
        #endregion
        #region Other

        /// <summary>
        /// Returns true if the two members are perpendicular to each other
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="mpA"></param>
        /// <param name="mpB"></param>
        /// <returns></returns>
        public static bool IsMemberAPerpendicularToMemberB(Truss.Truss truss, Pieces.Member mpA, Pieces.Member mpB)
        {
            bool bIsOrthogonalFirst = false;
            bool bIsOrthogonalSecond = false;
            float fCloseTolerance = LINE_TOLERANCE;
            // If either member is null, both flags stay false and the result is false.
            if (mpA != null && mpB != null)
            {
                // The sign of the top slope chooses which sign pairing of the line coefficients
                // counts as perpendicular. Both coefficient pairs must match within
                // LINE_TOLERANCE, so lines with coefficients of different scale are not matched.
                if (truss.Defaults.Basics.TopSlope >= 0)
                {
                    bIsOrthogonalFirst = Geometry.Utilities.Tolerance.IsNearEqual(
                        mpA.MLine[LineLocn.Center].ln.A,
                        mpB.MLine[LineLocn.Center].ln.B,
                        fCloseTolerance);

                    bIsOrthogonalSecond = Geometry.Utilities.Tolerance.IsNearEqual(
                        mpA.MLine[LineLocn.Center].ln.B,
                        -mpB.MLine[LineLocn.Center].ln.A,
                        fCloseTolerance);
                }
                else
                {
                    bIsOrthogonalFirst = Geometry.Utilities.Tolerance.IsNearEqual(
                        mpA.MLine[LineLocn.Center].ln.A,
                        -mpB.MLine[LineLocn.Center].ln.B,
                        fCloseTolerance);

                    bIsOrthogonalSecond = Geometry.Utilities.Tolerance.IsNearEqual(
                        mpA.MLine[LineLocn.Center].ln.B,
                        mpB.MLine[LineLocn.Center].ln.A,
                        fCloseTolerance);
                }
            }
            //  Perpendicular lines have opposite slope
            return bIsOrthogonalFirst && bIsOrthogonalSecond;
        }


        /***************************************************************************
       *	FUNCTION	:	IsMemberFictitious
       *	PURPOSE		:	Given a pointer to a member, return true if the input
       *				member is a MP_SOLID_MEMBER that is marked as a fictitious
       *				member (bIsFictitious = 1), else return false
       *	ARGUMENTS	:	MEMBER *mp - pointer to the member
       *	RETURNS		:	true - if member is a MP_SOLID_MEMBER and bIsFictitious = 1
       *				false - if member is not a MP_SOLID_MEMBER or bIsFictitious = 0
       ******************************************************************************/
        public static bool IsMemberFictitious(Pieces.Member mp)
        {
            // A null member or one that is not a solid member is never fictitious.
            if (mp != null && mp is SolidMember)
            {
                Parts.SolidMember smp = (SolidMember)mp;
                return smp.IsMemberFictitious();
            }
            return false;
        }

        // this function returns TRUE if the member mp is a valid wood member
        // i.e., member exists on the truss, has the normal posi style, and has a polygon of more than two points
        public static bool IsValidWoodMember(Pieces.Member mp)
        {
            // Requires the normal positioning style in addition to existence, and at least three
            // polygon points.
            return ((mp != null) && mp.Exist && mp.PosiStyle == PosiStyle.NO_POSI && mp.Polygon.Count>2);

        }

        /***************************************************************************
         *	FUNCTION	:	IsMemberVertical
         *	PURPOSE		:	Indicates if a member (the vertical line component of
         *				a two-line member) is vertical
         *	ARGUMENTS	:	pointer to a member and a tolerance value
         *	RETURNS		:	true if member is vertical, else return false
         ******************************************************************************/

        public static bool IsMLineVertical(MLine mline, float tolerance)
        {
            if (mline != null)
                return (Lines.IsLineVertical(mline.ln, tolerance));
            return false;
        }


        /// <summary>
        /// Uses the default LINE_TOLERANCE of 0.001.
        /// </summary>
        public static bool IsMLineVertical(MLine mline)
        {
            return IsMLineVertical(mline, LINE_TOLERANCE);
        }


        /// <summary>
        /// Tests only the primary line; a null member is never vertical.
        /// </summary>
        public static bool IsMemberVertical(Pieces.Member member)
        {
            if (member != null)
                return (IsMLineVertical(member.MLine[LineLocn.Center], LINE_TOLERANCE));
            return false;
        }
        public static bool IsMemberVertical(Pieces.Member member, float tolerance)
        {
            if (member != null)
                return (IsMLineVertical(member.MLine[LineLocn.Center], tolerance));
            return false;
        }

        public static bool IsMLineHorizontal(MLine mline, float tolerance)
        {
            if (mline != null)
                return (Lines.IsLineHorizontal(mline.ln, tolerance));
            return false;
        }

        public static bool IsMLineHorizontal(MLine mline)
        {
            return IsMLineHorizontal(mline, LINE_TOLERANCE);
        }


        /// <summary>
        /// Tests only the primary line; a null member is never horizontal.
        /// </summary>
        public static bool IsMemberHorizontal(Pieces.Member member)
        {
            if (member != null)
                return (IsMLineHorizontal(member.MLine[LineLocn.Center], LINE_TOLERANCE));
            return false;
        }
        public static bool IsMemberHorizontal(Pieces.Member member, float tolerance)
        {
            if (member != null)
                return (IsMLineHorizontal(member.MLine[LineLocn.Center], tolerance));
            return false;

        }

        public static bool GetLowHighLines(Pieces.Member member, out MLine lowerMemberEdge, out MLine higherMemberEdge)
        {
            lowerMemberEdge = null;
            higherMemberEdge = null;
            if (member != null)
            {
                // The edge with a positive distance above the other is treated as the higher edge;
                // on a distance of exactly 0, line 1 is taken as the lower edge.
                if (Lines.fGetLineDistAbove(member.MLine[LineLocn.Top].ln, member.MLine[LineLocn.Bottom].ln) > 0.0f)
                {
                    lowerMemberEdge = member.MLine[LineLocn.Bottom];
                    higherMemberEdge = member.MLine[LineLocn.Top];
                }
                else
                {
                    lowerMemberEdge = member.MLine[LineLocn.Top];
                    higherMemberEdge = member.MLine[LineLocn.Bottom];
                }
            }
            // The return value only reports whether a member was given; the out edges are null
            // when it is false.
            return (member != null);

        }
        #endregion
    }
}
