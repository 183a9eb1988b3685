/*
 * Builds the nail spots on a panel's bottom and top plates. The constructor gathers the boards of
 * the panel and of its sub-assemblies whose family member is in _familyMemberTarget. CreateNPAList
 * takes one part and a shared list passed by ref, and either appends new spots or merges the
 * part's nail slots into entries at the same plate Y and a close X. Repeated calls therefore build
 * one list. CleanNPAList sorts such a list by X, slot index and first Z offset, and folds together
 * entries at the same X. Slot indexes are integers whose digits name the nail slots used.
 */
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.PlugIn.CDTCommon
{
    public class PlateNailingGenerator
    {       
        readonly PanelObj thisPanel;
        /// <summary>
        /// Scheme settings given at construction. CreateNPAList reads its minimum member length and
        /// thickness from here, but takes the file version and nail settings from its options
        /// argument.
        /// </summary>
        private readonly SchemeDef _options;
        /// <summary>
        /// Tolerance passed to the FloatingPointExtensions comparisons. Some direct comparisons,
        /// such as the depth-under-5 and thickness-under-1.4 tests, do not use it.
        /// </summary>
        private readonly float _tolerance;

        private List<BoardObj> _touchingStudsList;
        #region Properties

        /// <summary>
        /// Family members that touch the plates and need nailing.
        /// </summary>
        List<int> _familyMemberTarget = new List<int>() { 6, 47, 48, 49 };

        /// <summary>
        ///   Family members that only get one nail.
        /// </summary>
        List<int> _TargettedBoardMemberSToOneNail = new List<int>() { 2 };

        #endregion
        public PlateNailingGenerator(PanelObj panel, SchemeDef options, float tolerance)
        {
            _tolerance = tolerance;
            _options = options;
            thisPanel = panel;

            // Field initializers run before the constructor body, so _familyMemberTarget is
            // already filled here. The panel's top-level boards are listed first, then each
            // sub-assembly's boards.
            _touchingStudsList = (from board in panel.Boards
                                  where _familyMemberTarget.Contains(board.FamilyMember)
                                  select board).ToList();

            _touchingStudsList.AddRange((from sub in panel.SubAssemblies
                                         from board in sub.Boards
                                         where _familyMemberTarget.Contains(board.FamilyMember)
                                         select board).ToList());
        }


        #region New Production Aid Changes

        /// <summary>
        /// Create the production aid NPA nailings list.
        /// </summary>
        /// <param name="npaList">Contains List of NPA Nails for Bottom and Top plates</param>
        /// <param name="IsBottomPlate">True - Bottom Plate , False - Top Plate</param>
        /// <param name="part">Board Object</param>
        /// <param name="spacingPosition">Hold the virtual studs for PlateNailing</param>
        /// <param name="YAbsolutePosition">Holds the value for Y Position of virtual stud position.</param>
        /// <param name="nailOffsets">Returns the array of Nail offsets.</param>
        public void CreateNPAList(ref List<NPANailing> npaList, bool IsBottomPlate, BoardObj part, Dictionary<string, float> spacingPosition,
           float plateMinX, float plateMaxX,
           float plateMinY, float plateMaxY,
           float plateMinZ, float plateMaxZ, float YAbsolutePosition, out float[] nailOffsets,
           bool isDummyBeamPart, float dummyOffsetLeft, float dummyOffsetRight, SchemeDef options)
        {
            // The out value must be set on every path. It stays null when the part is restricted,
            // or when a vertical part is too thin to nail.
            nailOffsets = null;
            bool isDeltaZero = false;
            // A part whose Y extent is under the minimum length but whose X extent reaches the
            // minimum thickness gets at most one slot, and only when it is an end member.
            bool isNailingWidthLessThenThreshold = (part.CoordYStop - part.CoordYStart < _options.MinimumMemberLengthToNailValue) &&
                                                    (part.CoordXStop - part.CoordXStart >= _options.MinimumMemberThicknessToNailValue);
            // An end member starts at the plate's minimum X or stops at its maximum X, within
            // tolerance. For a dummy beam part the ends are widened by the dummy offsets: with
            // plateMinX 10 and dummyOffsetLeft 2, a part starting at X 8 counts as an end member.
            bool isEndMember = (FloatingPointExtensions.IsEqual(part.CoordXStart, plateMinX, _tolerance) ||
                 FloatingPointExtensions.IsEqual(part.CoordXStop, plateMaxX, _tolerance));
            if(isDummyBeamPart && !isEndMember)
            {
                isEndMember = FloatingPointExtensions.IsEqual(part.CoordXStart, plateMinX - dummyOffsetLeft, _tolerance) ||
                 FloatingPointExtensions.IsEqual(part.CoordXStop, plateMaxX + dummyOffsetRight, _tolerance);
            }

            // The gap between part and plate must be zero. For the bottom plate the gap is the
            // part's Y start minus the plate's maximum Y; for the top plate it is the plate's
            // minimum Y minus the part's Y stop. A stud starting at Y 1.5 on a bottom plate ending
            // at 1.5 gives 0 and goes on.
            if (IsBottomPlate)
                isDeltaZero = RestrictNPACreation(part, part.CoordYStart - plateMaxY);
            else
                isDeltaZero = RestrictNPACreation(part, plateMinY - part.CoordYStop);

            if (isDeltaZero)
                return;

            // A vertical part gets spots at its own X. A horizontal or angled part gets one spot
            // per virtual stud position inside its X range.
            if (part.PartIsVertical.Equals((int)EnumBoardIsVertical.eBoardIsVertical_Yes))
            {
                //If nailing is not needed then return.
                if (part.CoordXStop - part.CoordXStart < _options.MinimumMemberThicknessToNailValue)
                    return;

                NPANailing thisNPANailing = new NPANailing();
                thisNPANailing.IsForBottomPlate = IsBottomPlate;
                thisNPANailing.XAbsolutePosition = part.CoordXStart;
                thisNPANailing.YAbsolutePosition = YAbsolutePosition;
                thisNPANailing.NailingPartThickness = part.ActualThickness;
                // Sets the slot index from the part's Z overlap with the plate. It also fills
                // nailOffsets, which the branches below reuse.
                thisNPANailing.ZPositionIndex = CreateNPAZPositionIndex(part, plateMinZ, plateMaxZ, options, out nailOffsets);
                // Parts that are short in Y or in _TargettedBoardMemberSToOneNail are cut to slot
                // 1 when they are end members and skipped otherwise. A dummy beam part is skipped
                // when it is not an end member and cut to slot 1 when it is.
                if (isEndMember && (isNailingWidthLessThenThreshold || _TargettedBoardMemberSToOneNail.Contains(part.FamilyMember)))
                {
                    thisNPANailing.ZPositionIndex = 1;
                }
                else if ((!isEndMember && isDummyBeamPart)
                    || isNailingWidthLessThenThreshold
                    || _TargettedBoardMemberSToOneNail.Contains(part.FamilyMember))
                {
                    return;
                }
                else if (isDummyBeamPart)
                {
                    thisNPANailing.ZPositionIndex = 1;
                }

                List<float> posYArray = new List<float>();

                //---- If member is flat
                bool isFlatMember = part.PartOrientation.Equals((int)EnumBoardOrientation.eBoardOrientation_FlatWise)
                    && thisNPANailing.ZPositionIndex > 0 && (part.CoordXStop - part.CoordXStart) > part.ActualThickness;
                // A flat-wise part wider in X than its thickness is nailed across its width, and
                // one Z offset at its mid-depth decides the slot. For example, X 0 to 5.5 with
                // edge offset 0.75 and a 2X6 count of 3 gives X positions 0.75, 2.75 and 4.75.
                if (isFlatMember)
                {
                    float memberWidth = part.CoordXStop - part.CoordXStart;
                    posYArray.AddRange(CreateNPANailingOffsets(part, memberWidth, options, part.CoordXStart, part.CoordXStop, _tolerance));
                    float[] flatMemberNailOffsets = new float[] { (part.CoordZStart + part.CoordZStop) / 2 };
                    // The mid-depth Z gives slot 1 when it is at least as near plateMinZ as
                    // plateMaxZ. Otherwise it gives the 2X4 or 2X6 nail count, and it gives 0 when
                    // it lies outside the plate.
                    thisNPANailing.ZPositionIndex = CreateNPAZPositionIndexForFlatMembers(plateMinZ, plateMaxZ, flatMemberNailOffsets, options);
                    thisNPANailing.NailingPartThickness = 0;

                    foreach (float xPos in posYArray)
                    {
                        thisNPANailing.XAbsolutePosition = xPos;
                        bool IsSameAbsXPosFound = false;
                        float halfPartThickness = part.ActualThickness / 2;
                        string sequence = thisNPANailing.ZPositionIndex.ToString();

                        // The list is scanned from the end, and an exact match anywhere in the
                        // window sets IsSameAbsXPosFound.
                        for (int i = npaList.Count - 1; i >= 0; i--)
                        {
                            bool posYEqualsZero = FloatingPointExtensions.IsEqual(npaList[i].YAbsolutePosition, YAbsolutePosition, _tolerance);
                            // Version 4.0 compares a listed X with xPos within 0.625 either way.
                            // Version 3.0 compares it with xPos shifted left by half the part
                            // thickness, the same shift used when storing new 3.0 spots below. For
                            // any other version neither test holds, so nothing merges.
                            bool IsSimilarPosYFoundFed = options.FileVersion == "4.0" && FloatingPointExtensions.IsBetween(npaList[i].XAbsolutePosition, xPos - 0.625f, xPos + 0.625f, _tolerance);
                            bool IsSimilarPosXFoundFed_ = options.FileVersion == "3.0" && FloatingPointExtensions.IsBetween(npaList[i].XAbsolutePosition, xPos - halfPartThickness - 0.625f, xPos - halfPartThickness + 0.625f, _tolerance);
                            if (  (IsSimilarPosYFoundFed || IsSimilarPosXFoundFed_) && posYEqualsZero && thisNPANailing.ZPositionIndex > 0 && npaList[i].ZPositionIndex > 0)
                            {
                                // Only an exact X match stops a new spot from being added, while
                                // entries that are merely close still get this part's slots merged
                                // in.
                                IsSameAbsXPosFound = IsSameAbsXPosFound || FloatingPointExtensions.IsEqual(npaList[i].XAbsolutePosition, thisNPANailing.XAbsolutePosition, _tolerance);

                                // A merge runs only when the slot indexes differ, so equal indexes
                                // leave the entry's offsets unchanged.
                                if (npaList[i].ZPositionIndex != thisNPANailing.ZPositionIndex)
                                    NPAUpdateFastenerOffsets(npaList[i], flatMemberNailOffsets, sequence);
                            }

                        }

                        if (!IsSameAbsXPosFound)
                        {
                            NPANailing newNPA = new NPANailing();
                            // A 3.0 file stores X shifted left by half the part thickness: xPos
                            // 2.75 with thickness 1.5 gives 2.0.
                            newNPA.XAbsolutePosition = options.FileVersion == "4.0" ? xPos : xPos - halfPartThickness;
                            newNPA.YAbsolutePosition = YAbsolutePosition;
                            newNPA.ZPositionIndex = thisNPANailing.ZPositionIndex;
                            newNPA.IsForBottomPlate = thisNPANailing.IsForBottomPlate;
                            newNPA.NailingPartThickness = thisNPANailing.NailingPartThickness;
                            // All new spots from this part share one offsets array.
                            // NPAUpdateFastenerOffsets replaces an entry's array rather than
                            // writing into it.
                            newNPA.ZNailOffsets = flatMemberNailOffsets;

                            // Slot 0 means the nail Z falls outside the plate, so no spot is
                            // added.
                            if(newNPA.ZPositionIndex > 0)
                                npaList.Add(newNPA);
                        }
                    }
                }
                else
                {
                    // This branch is reached when the part is not flat-wise, has slot 0, or spans
                    // no more in X than its thickness. It gets a spot at its X start, and a
                    // flat-wise part with a slot also gets one at its X stop minus its thickness.
                    posYArray.Add(part.CoordXStart);

                    if (part.PartOrientation.Equals((int)EnumBoardOrientation.eBoardOrientation_FlatWise)
                        && thisNPANailing.ZPositionIndex > 0)
                    {
                        posYArray.Add(part.CoordXStop - part.ActualThickness);
                    }

                    try
                    {
                        foreach (float xPos in posYArray)
                        {
                            thisNPANailing.XAbsolutePosition = xPos;
                            bool IsSameAbsXPosFound = false;
                            string sequence = thisNPANailing.ZPositionIndex.ToString();
                            // These are the Z offsets from CreateNPAZPositionIndex, so a merge
                            // widens the listed entry to this part's outer Z offsets.
                            float[] flatMemberNailOffsets = nailOffsets;

                            
                            for (int i = npaList.Count - 1; i >= 0; i--)
                            {
                                bool posYEqualsZero = FloatingPointExtensions.IsEqual(npaList[i].YAbsolutePosition, YAbsolutePosition, _tolerance);
                                // Both versions use the same 0.625 window around xPos here,
                                // without the half-thickness shift of the flat branch. Other
                                // versions never match.
                                bool IsSimilarPosYFound = FloatingPointExtensions.IsBetween(npaList[i].XAbsolutePosition, xPos - 0.625f, xPos + 0.625f, _tolerance);
                                bool IsSimilarPosYFoundFed = options.FileVersion == "4.0" && IsSimilarPosYFound;
                                bool IsSimilarPosXFoundFed_ = options.FileVersion == "3.0" && IsSimilarPosYFound;
                                if ((IsSimilarPosYFoundFed || IsSimilarPosXFoundFed_) && posYEqualsZero && thisNPANailing.ZPositionIndex > 0 && npaList[i].ZPositionIndex > 0)
                                {
                                    IsSameAbsXPosFound = IsSameAbsXPosFound || FloatingPointExtensions.IsEqual(npaList[i].XAbsolutePosition, thisNPANailing.XAbsolutePosition, _tolerance);

                                    // Verify if nail offsets (1,2,3,4) are the same.  If not update them and set a new ZPosition
                                    if (npaList[i].ZPositionIndex != thisNPANailing.ZPositionIndex)
                                        NPAUpdateFastenerOffsets(npaList[i], flatMemberNailOffsets, sequence);
                                }

                            }

                            if (!IsSameAbsXPosFound)
                            {
                                NPANailing newNPA = new NPANailing();
                                newNPA.XAbsolutePosition = xPos;
                                newNPA.YAbsolutePosition = YAbsolutePosition;
                                newNPA.ZPositionIndex = thisNPANailing.ZPositionIndex;
                                newNPA.IsForBottomPlate = thisNPANailing.IsForBottomPlate;
                                newNPA.NailingPartThickness = thisNPANailing.NailingPartThickness;
                                newNPA.ZNailOffsets = nailOffsets;


                                if (newNPA.ZPositionIndex > 0)
                                    npaList.Add(newNPA);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else     // Member is horizontal or at an angle
            {
                // One slot index and one set of Z offsets serve every virtual stud this part
                // covers.
                int idx = CreateNPAZPositionIndex(part, plateMinZ, plateMaxZ, options, out nailOffsets);
                int indexPos = -1;

                foreach (KeyValuePair<string, float> virtualStud in spacingPosition)
                {
                    // A virtual stud belongs to this part when its X is at or after the part's X
                    // start within tolerance, and strictly before its X stop. A part from 0 to 48
                    // with studs at 0, 16, 32 and 48 gets spots at 0, 16 and 32.
                    if (FloatingPointExtensions.IsGreaterThanOrEqual(virtualStud.Value, part.CoordXStart, _tolerance) && virtualStud.Value < part.CoordXStop)
                    {
                        bool IsSameAbsXPosFound = false;
                        string sequence = idx.ToString();

                        // The whole list is scanned forward, and every matching entry is updated,
                        // not only the first.
                        for (int i = 0; i < npaList.Count; i++)
                        {
                            // After the loop indexPos points at the last list entry, not at a
                            // match.
                            indexPos = i;
                            // A match here needs the same Y and X within tolerance and both slot
                            // indexes above 0. A 4.0 file also needs equal Z offsets element by
                            // element. A 3.0 file matches on position alone, and other versions
                            // never match.
                            if (FloatingPointExtensions.IsEqual(npaList[i].YAbsolutePosition, YAbsolutePosition, _tolerance) && FloatingPointExtensions.IsEqual(npaList[i].XAbsolutePosition, virtualStud.Value, _tolerance)
                                && idx > 0 && npaList[i].ZPositionIndex > 0)
                            {
                                if (options.FileVersion == "3.0" || (options.FileVersion == "4.0" && HasSameZNailOffset(npaList[i], nailOffsets)))
                                {                                   
                                    IsSameAbsXPosFound = true;
                                    if (npaList[i].ZPositionIndex != idx)
                                        NPAUpdateFastenerOffsets(npaList[i], nailOffsets, sequence);
                                }
                            }
                        }

                        if (!IsSameAbsXPosFound)
                        {
                            NPANailing newNPA = new NPANailing();
                            newNPA.XAbsolutePosition = virtualStud.Value;
                            newNPA.YAbsolutePosition = YAbsolutePosition;
                            newNPA.ZPositionIndex = idx;
                            newNPA.IsForBottomPlate = IsBottomPlate;
                            newNPA.NailingPartThickness = part.ActualThickness;
                            newNPA.ZNailOffsets = nailOffsets;

                            if (newNPA.ZPositionIndex > 0)
                                npaList.Add(newNPA);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Creates format of nailing list in ascending value of X value.
        /// </summary>
        /// <param name="nailings"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public List<NPANailing> CleanNPAList(List<NPANailing> nailings, SchemeDef options)
        {
            List<NPANailing> sortedNPAList = new List<NPANailing>();
            // SortNPAList sorts the passed list in place, so the caller's list is reordered as
            // well.
            nailings = SortNPAList(nailings);
            foreach (NPANailing nail in nailings)
            {
                // The first sorted entry is always kept, and each later entry is compared only
                // with the last kept one. For files other than 3.0, an entry is dropped only when
                // both its X and its Z offsets equal that entry's.
                if (!sortedNPAList.Any())
                    sortedNPAList.Add(nail);
                else if(options.FileVersion.Equals("3.0")) //If XPos are the same then combine their ZPosition.
                {
                    // In a 3.0 file, an entry at the same X as the last kept one is folded into it
                    // and dropped. The two slot indexes are unioned by the digits 1 to 4 in
                    // ascending order, so 12 and 24 give 124. The kept entry's Z offsets stay as
                    // they are.
                    bool isSamePosition = (FloatingPointExtensions.IsEqual(sortedNPAList.Last().XAbsolutePosition, nail.XAbsolutePosition, _tolerance));
                    if (isSamePosition)
                    {
                        string newZPos = string.Empty;
                        newZPos += sortedNPAList.Last().ZPositionIndex.ToString().Contains("1") || nail.ZPositionIndex.ToString().Contains("1") ? "1" : "";
                        newZPos += sortedNPAList.Last().ZPositionIndex.ToString().Contains("2") || nail.ZPositionIndex.ToString().Contains("2") ? "2" : "";
                        newZPos += sortedNPAList.Last().ZPositionIndex.ToString().Contains("3") || nail.ZPositionIndex.ToString().Contains("3") ? "3" : "";
                        newZPos += sortedNPAList.Last().ZPositionIndex.ToString().Contains("4") || nail.ZPositionIndex.ToString().Contains("4") ? "4" : "";

                        // When neither index holds any digit from 1 to 4, the kept index is left
                        // unchanged.
                        if (!string.IsNullOrEmpty(newZPos))
                            sortedNPAList.Last().ZPositionIndex = int.Parse(newZPos);
                    }
                    else
                        sortedNPAList.Add(nail);
                }
                else
                    if (!FloatingPointExtensions.IsEqual(sortedNPAList.Last().XAbsolutePosition, nail.XAbsolutePosition, _tolerance) ||
                        !HasSameZNailOffset(sortedNPAList.Last(), nail.ZNailOffsets))
                        sortedNPAList.Add(nail);
            }

            return sortedNPAList;
        }

        /// <summary>
        /// Merges a part's slots into an existing entry by the union of digits 1 to 4; the offsets
        /// change only when that union is not empty. Both offset arrays must hold at least one
        /// value, because First and Last throw on an empty sequence.
        /// </summary>
        private static void NPAUpdateFastenerOffsets(NPANailing nPANailing,float[] flatMemberNailOffsets, string sequence)
        {
            sequence += nPANailing.ZPositionIndex.ToString();
            string newZPos = string.Empty;
            // For example, sequence "3" plus entry 12 gives "312", which is rebuilt as 123.
            newZPos += sequence.Contains("1") ? "1" : "";
            newZPos += sequence.Contains("2") ? "2" : "";
            newZPos += sequence.Contains("3") ? "3" : "";
            newZPos += sequence.Contains("4") ? "4" : "";

            if (!string.IsNullOrEmpty(newZPos))
            {
                nPANailing.ZPositionIndex = int.Parse(newZPos);

                // Keep the lowest first offset and the highest last offset.

                int hold = nPANailing.ZNailOffsets.Length;
                float value = nPANailing.ZNailOffsets.First();
                float lastValue = nPANailing.ZNailOffsets.Last();
                // The merged entry keeps two offsets: the smaller of the two first offsets, and
                // the larger of the two last offsets.
                nPANailing.ZNailOffsets = new float[2];
                nPANailing.ZNailOffsets[0] = Math.Min(value, flatMemberNailOffsets.First());
                nPANailing.ZNailOffsets[1] = Math.Max(lastValue, flatMemberNailOffsets.Last());
            }
        }

        /// <summary>
        /// Compares offsets position by position within tolerance, so both arrays must be in the
        /// same order. A length difference fails at once.
        /// </summary>
        private bool HasSameZNailOffset(NPANailing nPANailing, float[] nailOffsets)
        {
            if (nPANailing.ZNailOffsets.Length != nailOffsets.Length)
                return false;

            for (int i = 0; i < nPANailing.ZNailOffsets.Length; i++)
            {
                if (FloatingPointExtensions.IsNotEqual(nPANailing.ZNailOffsets[i], nailOffsets[i], _tolerance))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Determine the Fastener Position for flat members.
        /// </summary>
        /// <param name="plateMinZ"></param>
        /// <param name="plateMaxZ"></param>
        /// <param name="nailOffsets"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        private int CreateNPAZPositionIndexForFlatMembers(float plateMinZ, float plateMaxZ, float[] nailOffsets, SchemeDef options)
        {
            // Each offset inside the plate's Z range adds one digit. The digit is 1 when the
            // offset is at least as near plateMinZ as plateMaxZ; otherwise it is the 2X4 nail
            // count for a plate under 5 deep, or the 2X6 count. No digits gives 0. With plate Z 0
            // to 3.5 and an offset of 2.5, the offset is nearer 3.5, so the result is the 2X4
            // count.
            string value = string.Empty;

            for (int i = 0; i < nailOffsets.Length; i++)
            {
                float delta = Math.Abs(plateMaxZ - plateMinZ);

                if (FloatingPointExtensions.IsBetweenOrEqual(nailOffsets[i], plateMinZ, plateMaxZ, _tolerance))
                {
                    if (Math.Abs(nailOffsets[i] - plateMinZ) > Math.Abs(nailOffsets[i] - plateMaxZ))
                        value += String.Format("{0}", (delta < 5f ? options.Framing2X4NumberOfNails : options.Framing2X6NumberOfNails));
                    else
                        value += String.Format("{0}", 1);
                }
            }

            if (value == string.Empty)
                value = "0";

            return int.Parse(value);
        }

        /// <summary>
        /// Clips the part's Z range to the plate's, spreads nail offsets across the overlap and
        /// turns them into slot digits. With several offsets, each one inside the overlap adds its
        /// 1-based position, so three offsets inside give 123. A single offset gives 1 when it is
        /// nearer plateMinZ. Otherwise 4.0 files use the 2X4 or 2X6 count, and other versions use
        /// 2, or, for a plate at least 5 deep, 2 or 3 by nearness to the middle.
        /// </summary>
        private int CreateNPAZPositionIndex(BoardObj part, float plateMinZ, float plateMaxZ, SchemeDef options, out float[] nailOffsets)
        {
            string value = string.Empty;

            //Get min and max position of plate.
            float plateMin = Math.Max(part.CoordZStart, plateMinZ);
            float plateMax = Math.Min(part.CoordZStop, plateMaxZ);
            float thickness = plateMax - plateMin;

            nailOffsets = CreateNPANailingOffsets(part, thickness, options, plateMin, plateMax, _tolerance);

            if (nailOffsets.Length == 1)
            {
                // For example, with plate Z 0 to 5.5 and one offset at 4.0, the offset is nearer
                // 5.5. A 3.0 file then checks the middle, 2.75, which is 1.25 away against 1.5
                // from 5.5, giving 2.
                if (Math.Abs(nailOffsets[0] - plateMinZ) < Math.Abs(nailOffsets[0] - plateMaxZ))
                    value += String.Format("{0}", 1);
                else if(options.FileVersion == "4.0")     // Nail nearer the far side: use the number of nails for the plate size
                    value += String.Format("{0}", (thickness < 5f ? options.Framing2X4NumberOfNails : options.Framing2X6NumberOfNails));
                else  //3.0 Special case 2X6 top plate
                    if (Math.Abs(plateMinZ - plateMaxZ) >= 5f)
                    {
                        float plateMidZ = (plateMinZ + plateMaxZ) / 2;
                        if (Math.Abs(nailOffsets[0] - plateMidZ) < Math.Abs(nailOffsets[0] - plateMaxZ))
                            value += String.Format("{0}", 2);
                        else
                            value += String.Format("{0}", 3);
                    }
                    else
                        value += String.Format("{0}", 2);
            }
            else
            {
                for (int i = 0; i < nailOffsets.Length; i++)
                {
                    if (FloatingPointExtensions.IsBetweenOrEqual(nailOffsets[i], plateMin, plateMax, _tolerance))
                    {
                        value += String.Format("{0}", i + 1);
                    }
                }
            }

            if (value == string.Empty)
                value = "0";

            return int.Parse(value);
        }


        /// <summary>
        /// Spreads nails over the range CoordZStart to CoordZStop, which is an X range when called
        /// for flat members. A double-member walking chord gets one nail at the middle. Other parts
        /// get the 2X4 or 2X6 count, depending on whether the range is under 5, with the first and
        /// last nails set in by FramingNailOffsetFromEdge. When those two coincide, only one nail
        /// is kept. The count must be at least 2 for index 1 to exist.
        /// </summary>
        private float[] CreateNPANailingOffsets(BoardObj part, float panelThickness, SchemeDef options, float CoordZStart, float CoordZStop, float tolerance)
        {
            float[] nailOffsets = null;
            int numberOfNails;
            if (part.FamilyMember == (int)SchemeDef.BoardFamilyMemberTypes.ekDoubleMemberWalkingChord)
            {
                numberOfNails = 1;
                nailOffsets = new float[numberOfNails];
                nailOffsets[0] = (CoordZStart + CoordZStop) / 2;

            }
            else
            {
                numberOfNails = panelThickness < 5f ? options.Framing2X4NumberOfNails : options.Framing2X6NumberOfNails;
                nailOffsets = new float[numberOfNails];
                nailOffsets[0] = CoordZStart + options.FramingNailOffsetFromEdge;
                nailOffsets[1] = CoordZStop - options.FramingNailOffsetFromEdge;

                if (FloatingPointExtensions.IsEqual(nailOffsets[0], nailOffsets[1], tolerance)) 
                {
                    numberOfNails = 1;
                    float hold = nailOffsets[0];
                    nailOffsets = new float[1];
                    nailOffsets[0] = hold;
                }
            }
            if (numberOfNails > 2)
            {
                int j = 2;
                // Inner nails are spaced at the gap divided by count minus 1 and added while they
                // stay before the last nail. With 0.75 and 4.75 and 3 nails, the step is 2, which
                // adds 2.75.
                float change = (nailOffsets[1] - nailOffsets[0]) / (numberOfNails - 1);

                while (FloatingPointExtensions.IsGreaterThan(nailOffsets[1], nailOffsets[0] + (j - 1) * change, tolerance))
                {
                    nailOffsets[j] = nailOffsets[0] + (j - 1) * change;
                    j++;
                }
            }
            // Sorting also moves the last edge nail from index 1 to the end of the array.
            return nailOffsets.OrderBy(o => o).ToArray();
        }

        /// <summary>
        /// If the delta distance is not 0, then restrict NPA Card.
        /// NOTE: If member is vertical and part of a sub assembly then it is restricted only if distance is more than 1.5.
        /// If member is not vertical and thinner than 1.4, then restrict NPA Card.
        /// </summary>
        /// <param name="part"></param>
        /// <param name="deltaDistance"></param>
        /// <returns></returns>
        private bool RestrictNPACreation(BoardObj part, float deltaDistance)
        {
            bool restrictNPACard = FloatingPointExtensions.IsNotZero(deltaDistance, _tolerance);

            if (part.PartIsVertical == (int)EnumBoardIsVertical.eBoardIsVertical_Yes)
            {
                if (FloatingPointExtensions.IsNotZero(deltaDistance, _tolerance))
                {
                    restrictNPACard = true;
                    // A gap of 1.0 restricts other vertical parts but not these cripple members. A
                    // negative gap is never above 1.5, so such a member with a negative gap is not
                    // restricted either.
                    bool isPartSubAssemblyMember = part.OCMFamilyMember == (int)PanelParser.OCMComponentFamily.ekOCMCompFamilyCentreMemberCrippleLeft ||
                                                  part.OCMFamilyMember == (int)PanelParser.OCMComponentFamily.ekOCMCompFamilyCentreMemberCrippleRight ||
                                                  part.OCMFamilyMember == (int)PanelParser.OCMComponentFamily.ekOCMCompFamilyCentreMemberWithCrippleCenter;
                    if(isPartSubAssemblyMember)
                        restrictNPACard = FloatingPointExtensions.IsGreaterThan(deltaDistance, 1.5f, _tolerance);
                }
            }
            else
            {
                //As per INF-3010 no horizontal nails on thin boards
                restrictNPACard = restrictNPACard || part.ActualThickness < 1.4;
            }

            return restrictNPACard;
        }

        /// <summary>
        /// Sorting list of horizontal and vertical nails in ascending order.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>

        private List<NPANailing> SortNPAList(List<NPANailing> list)
        {
            // Sorts in place by X, treating X values within tolerance as equal, then by slot
            // index, then by first Z offset when both entries have offsets. Entries at one X
            // therefore sit next to each other, which is what CleanNPAList's last-entry comparison
            // relies on.
            list.Sort((x, y) =>
            {
                int comparisonResult = FloatingPointExtensions.IsEqual(x.XAbsolutePosition, y.XAbsolutePosition, _tolerance) ? 0 : x.XAbsolutePosition.CompareTo(y.XAbsolutePosition);
                if (comparisonResult == 0)
                {
                    comparisonResult = x.ZPositionIndex.CompareTo(y.ZPositionIndex);
                    if (comparisonResult == 0 && x.ZNailOffsets != null && x.ZNailOffsets.Any() && y.ZNailOffsets != null && y.ZNailOffsets.Any())
                    {
                        float xOffset = x.ZNailOffsets.First();
                        float yOffset = y.ZNailOffsets.First();
                        comparisonResult = FloatingPointExtensions.IsEqual(xOffset, yOffset, _tolerance) ? 0 : xOffset.CompareTo(yOffset);
                    }

                }
                return comparisonResult;
            });

            return list;
           
        }
    }
        
        #endregion
}
