/*
 * Rewires a truss that was copied from another truss so that its internal references point at its
 * own objects instead of the source's. Members are matched by position: the member at index i in
 * the source member list pairs with the member at index i in the destination list. MLine,
 * MLinePoint and Variable objects are cloned lazily, and each clone is cached in a map keyed by
 * the source object. Source objects referenced from several places therefore share one clone in
 * the destination. AssignReferences fills the static lists and maps, walks each subsystem in a
 * fixed order and then nulls that state, so calls must not overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.Modifications;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.Bearings;
using LormeNix.DesignData;
using LormeNix.TrussBase;

namespace LormeNix.Truss
{
    public class TrussCloneUtils
    {
        /// <summary>
        /// Source member list used by GetCounterPartMember to find a member's index; set only for
        /// the duration of a public call.
        /// </summary>
        static private MemberList _membersSrc;
        /// <summary>
        /// Destination member list read at the index found in _membersSrc; it must be parallel to
        /// _membersSrc in count and order.
        /// </summary>
        static private MemberList _membersDst;
        /// <summary>
        /// Maps each source Variable to its clone, so a variable shared by several line parameters
        /// stays shared in the destination.
        /// </summary>
        static private Hashtable _variableMap;
        /// <summary>
        /// Maps each source MLine to its clone; member MLines, end cuts, floor zones, dimensions
        /// and line parameters all draw from this one cache.
        /// </summary>
        static private Hashtable _mlineMap;
        /// <summary>
        /// Maps each source MLinePoint to its clone, whose two lines are themselves resolved
        /// through _mlineMap.
        /// </summary>
        static private Hashtable _mLinePointMap;

        /// <summary>
        /// Every destination collection walked below is indexed with the source's loop index, so
        /// each must already match its source in length and order, or indexing fails or pairs the
        /// wrong items.
        /// </summary>
        static public void AssignReferences(Truss trussSrc, Truss trussDst)
        {
            _membersSrc = trussSrc.Pieces.Members;
            _membersDst = trussDst.Pieces.Members;

            // Fresh maps per run, so clones made for an earlier destination truss are never handed
            // to this one.
            _variableMap = new Hashtable();

            _mlineMap = new Hashtable();

            _mLinePointMap = new Hashtable();

            // Runs first: member MLines are cloned here, and the later steps (floor zones, design
            // data, dimensions) reuse those same clones from the cache.
            AssignTrussPartsReferences(trussSrc.Pieces, trussDst.Pieces);

            AssignFloorDetailsReferences(trussSrc.Modifications.FloorDetails, trussDst.Modifications.FloorDetails);

            AssignFloorZonesReferences(trussSrc.Modifications.WebbingZones, trussDst.Modifications.WebbingZones);

            AssignDesignDataReferences(trussSrc.DesignDataBuilder, trussDst.DesignDataBuilder);

            AssignSplicesReferences(trussSrc.Pieces.Splices, trussDst.Pieces.Splices);

            AssignPiggyBackSettingsReferences(trussSrc.Modifications.PiggyBackReferenceLines, trussDst.Modifications.PiggyBackReferenceLines);

            AssignDimensionReferences(trussSrc.Information.Dimensions, trussDst.Information.Dimensions);

            AssignBearingReferences(trussSrc.Bearings, trussDst.Bearings);
            
            AssignHingeDetailInfoReferences(trussSrc.Pieces.HingeDetailInfoArray, trussDst.Pieces.HingeDetailInfoArray);

            // Releasing the static state stops both trusses being held alive after the call, and
            // makes any later private-helper use without setup fail on null.
            _membersSrc = null;

            _membersDst = null;

            _variableMap = null;

            _mlineMap = null;

            _mLinePointMap = null;
        }

        /// <summary>
        /// Sets only the member lists, not the clone maps, so this entry point supports member
        /// lookup alone; for example, a source member at index 3 yields destination member 3.
        /// </summary>
        static public LormeNix.Pieces.Member GetCounterPartMember(LormeNix.Pieces.Member memberSrc, Truss trussSrc, Truss trussDst)
        {
            _membersSrc = trussSrc.Pieces.Members;
            _membersDst = trussDst.Pieces.Members;

            LormeNix.Pieces.Member ret = GetCounterPartMember(memberSrc);

            _membersSrc = null;
            _membersDst = null;

            return ret;
        }

        static private LormeNix.Pieces.Member GetCounterPartMember(LormeNix.Pieces.Member memberSrc)
        {
            // A null member short-circuits to -1, and IndexOf also gives -1 for a member not in
            // the source list; both cases return null.
            int index = memberSrc == null ? -1 : _membersSrc.IndexOf(memberSrc);

            if (index >= 0)
            {
                return _membersDst[index];
            }

            return null;
        }

        /// <summary>
        /// Returns the cached clone if one exists; otherwise it clones the variable once and
        /// records it, so a second request for the same source variable returns the same object.
        /// </summary>
        static private Variable CloneVariable(Variable variableSrc)
        {
            if (variableSrc == null)
            {
                return null;
            }

            // Hashtable's indexer returns null for a missing key, which is what signals that no
            // clone exists yet.
            Variable variableDst = (Variable)_variableMap[variableSrc];

            if (variableDst == null)
            {
                variableDst = (Variable)variableSrc.Clone();
                _variableMap.Add(variableSrc, variableDst);
            }

            return variableDst;
        }

        /// <summary>
        /// An MLine with no owning member is not cloned and comes back as null, so the destination
        /// slot is cleared rather than left pointing at the source line.
        /// </summary>
        static private MLine CloneMLine(MLine mlineSrc)
        {
            if (mlineSrc == null || mlineSrc.member == null)
            {
                return null;
            }

            MLine mlineDst = (MLine)_mlineMap[mlineSrc];

            if (mlineDst == null)
            {
                mlineDst = (MLine)mlineSrc.Clone();
                // The clone's member is re-pointed to the destination counterpart; if the source
                // member is not in the source list, this becomes null.
                mlineDst.member = GetCounterPartMember(mlineSrc.member);

                // The clone is recorded only after its member is fixed, so every later lookup of
                // this source line receives the completed clone.
                _mlineMap.Add(mlineSrc, mlineDst);
            }

            return mlineDst;
        }

        static private MLinePoint CloneMLinePoint(MLinePoint mLinePointSrc)
        {
            if (mLinePointSrc == null)
            {
                return null;
            }

            MLinePoint plDst = (MLinePoint)_mLinePointMap[mLinePointSrc];

            if (plDst == null)
            {
                plDst = (MLinePoint)mLinePointSrc.Clone();
                // Both end lines go through CloneMLine, so a polygon point shares its line objects
                // with the member MLines cloned elsewhere in the same run.
                plDst.mline0 = CloneMLine(mLinePointSrc.mline0);
                plDst.mline1 = CloneMLine(mLinePointSrc.mline1);

                _mLinePointMap.Add(mLinePointSrc, plDst);
            }

            return plDst;
        }

        /// <summary>
        /// Only the sub-record selected by the source's type is rewired; the other sub-records on
        /// the destination, and any types not listed here, keep whatever the copy gave them.
        /// </summary>
        static private void AssignLineParameterReferences(LineParameter paramSrc, LineParameter paramDst)
        {
            if (paramSrc == null || paramDst == null)
            {
                return;
            }

            if (paramSrc.type == LineType.line)
            {
                paramDst.a.line1 = CloneMLine(paramSrc.a.line1);
                paramDst.a.offset.variable = CloneVariable(paramSrc.a.offset.variable);
            }
            else if (paramSrc.type == LineType.delta)
            {
                // A delta parameter refers to two lines plus a percentage, and all three are
                // replaced.
                paramDst.d.line1 = CloneMLine(paramSrc.d.line1);
                paramDst.d.line2 = CloneMLine(paramSrc.d.line2);
                paramDst.d.Percentage.variable = CloneVariable(paramSrc.d.Percentage.variable);
            }
            else if (paramSrc.type == LineType.ho ||
                     paramSrc.type == LineType.vo)
            {
                paramDst.hv.offset.variable = CloneVariable(paramSrc.hv.offset.variable);
            }
            else if (paramSrc.type == LineType.plumboutline)
            {
                paramDst.p.line1 = CloneMLine(paramSrc.p.line1);
                paramDst.p.line2 = CloneMLine(paramSrc.p.line2);
                paramDst.p.line3 = CloneMLine(paramSrc.p.line3);
                paramDst.p.offset.variable = CloneVariable(paramSrc.p.offset.variable);
            }
            else if (paramSrc.type == LineType.planesheaving)
            {
                paramDst.ps.line1 = CloneMLine(paramSrc.ps.line1);
                paramDst.ps.line2 = CloneMLine(paramSrc.ps.line2);
                paramDst.ps.slope.variable = CloneVariable(paramSrc.ps.slope.variable);
                paramDst.ps.VerticalOffset.variable = CloneVariable(paramSrc.ps.VerticalOffset.variable);
            }
            else if (paramSrc.type == LineType.perpendicularpoint)
            {
                paramDst.pp.line1 = CloneMLine(paramSrc.pp.line1);
                paramDst.pp.line2 = CloneMLine(paramSrc.pp.line2);
                paramDst.pp.line3 = CloneMLine(paramSrc.pp.line3);
                paramDst.pp.line4 = CloneMLine(paramSrc.pp.line4);
                paramDst.pp.offset.variable = CloneVariable(paramSrc.pp.offset.variable);
            }
            else if (paramSrc.type == LineType.parallelpoint)
            {
                paramDst.ppp.line1 = CloneMLine(paramSrc.ppp.line1);
                paramDst.ppp.line2 = CloneMLine(paramSrc.ppp.line2);
                paramDst.ppp.line3 = CloneMLine(paramSrc.ppp.line3);
                paramDst.ppp.line4 = CloneMLine(paramSrc.ppp.line4);
                paramDst.ppp.length.variable = CloneVariable(paramSrc.ppp.length.variable);
            }
            else if (paramSrc.type == LineType.specialcut_fixedlength)
            {
                paramDst.sc_fixedlength.line1 = CloneMLine(paramSrc.sc_fixedlength.line1);
                paramDst.sc_fixedlength.line2 = CloneMLine(paramSrc.sc_fixedlength.line2);
                paramDst.sc_fixedlength.line3 = CloneMLine(paramSrc.sc_fixedlength.line3);
                paramDst.sc_fixedlength.length.variable = CloneVariable(paramSrc.sc_fixedlength.length.variable);
            }
            else if (paramSrc.type == LineType.parallelpointsqueeze)
            {
                paramDst.pps.line1 = CloneMLine(paramSrc.pps.line1);
                paramDst.pps.line2 = CloneMLine(paramSrc.pps.line2);
                paramDst.pps.line3 = CloneMLine(paramSrc.pps.line3);
                paramDst.pps.line4 = CloneMLine(paramSrc.pps.line4);
            }
            else if (paramSrc.type == LineType.specialcut)
            {
                paramDst.sc.line1 = CloneMLine(paramSrc.sc.line1);
                paramDst.sc.line2 = CloneMLine(paramSrc.sc.line2);
                paramDst.sc.line3 = CloneMLine(paramSrc.sc.line3);
                paramDst.sc.line4 = CloneMLine(paramSrc.sc.line4);
                paramDst.sc.horzWidth.variable = CloneVariable(paramSrc.sc.horzWidth.variable);
            }
            else if (paramSrc.type == LineType.squeeze ||
                     paramSrc.type == LineType.squeeze_bearingcans ||
                     paramSrc.type == LineType.squeeze_bottomchord)
            {
                paramDst.sq.line1 = CloneMLine(paramSrc.sq.line1);
                paramDst.sq.line2 = CloneMLine(paramSrc.sq.line2);
                paramDst.sq.line3 = CloneMLine(paramSrc.sq.line3);
                paramDst.sq.line4 = CloneMLine(paramSrc.sq.line4);
                paramDst.sq.offset.variable = CloneVariable(paramSrc.sq.offset.variable);
            }
            else if (paramSrc.type == LineType.spacingtable)
            {
                paramDst.st.line1 = CloneMLine(paramSrc.st.line1);
                paramDst.st.line2 = CloneMLine(paramSrc.st.line2);
                paramDst.st.spacing.variable = CloneVariable(paramSrc.st.spacing.variable);
            }
        }

        /// <summary>
        /// Pairs members by index, fixes every member-to-member link, then replaces each member's
        /// line collections and line parameters with destination clones.
        /// </summary>
        static private void AssignMemberListReferences(MemberList memberListSrc, MemberList memberListDst)
        {
            // The source cache is cleared before its MLines are read here.
            memberListSrc.ClearReferenceLineCache();

            for (int i = 0; i < memberListSrc.Count; i++)
            {
                Member mbrSrc = memberListSrc[i];
                Member mbrDst = memberListDst[i];

                // Parent and next-member links are remapped by index; links to members outside the
                // source list become null.
                mbrDst.Parent = GetCounterPartMember(mbrSrc.Parent);
                mbrDst.NextMember = GetCounterPartMember(mbrSrc.NextMember);

                LineMember lineMbrSrc = mbrSrc as LineMember;
                LineMember lineMbrDst = mbrDst as LineMember;
                // The child link is fixed only when the members at both positions are LineMembers;
                // otherwise it is left as copied.
                if (lineMbrSrc != null && lineMbrDst != null)
                {
                    lineMbrDst.Child = GetCounterPartMember(lineMbrSrc.Child);
                }

                MetalWebMember metalWebMbrSrc = mbrSrc as MetalWebMember;
                MetalWebMember metalWebMbrDst = mbrDst as MetalWebMember;
                // The overlap link is fixed only when both members are MetalWebMembers.
                if (metalWebMbrSrc != null && metalWebMbrDst != null)
                {
                    metalWebMbrDst.MemberOverlapsPosi = GetCounterPartMember(metalWebMbrSrc.MemberOverlapsPosi);
                }
 
                for (int j = 0; j < mbrSrc.MLine.Count; j++)
                {
                    // Entries are overwritten in place, so each destination member's MLine list
                    // must already have as many slots as the source's.
                    mbrDst.MLine[j] = CloneMLine(mbrSrc.MLine[j]);
                }

                for (int j = 0; j < mbrSrc.EndCuts.Count; j++)
                {
                    mbrDst.EndCuts[j] = CloneMLine(mbrSrc.EndCuts[j]);
                }

                for (int j = 0; j < mbrSrc.PolygonLines.Count; j++)
                {
                    // Polygon lines are MLinePoints, cloned through their own cache so that shared
                    // points stay shared.
                    mbrDst.PolygonLines[j] = CloneMLinePoint(mbrSrc.PolygonLines[j]);
                }

                AssignLineParameterReferences(mbrSrc.LineParams, mbrDst.LineParams);
            }

            // The destination cache is cleared after its lines have been swapped, so nothing
            // cached before the swap remains.
            memberListDst.ClearReferenceLineCache();
        }

        static private void AssignGussetsReferences(List<GussetPart> gussetsSrc, List<GussetPart> gussetsDst)
        {
            if (gussetsSrc == null || gussetsDst == null)
            {
                return;
            }

            for (int i = 0; i < gussetsSrc.Count; i++)
            {
                GussetPart gussetSrc = gussetsSrc[i];
                GussetPart gussetDst = gussetsDst[i];

                for (int j = 0; j < gussetSrc.MemberArray.Count; j++)
                {
                    MemberFastening memberFatSrc = gussetSrc.MemberArray[j];

                    gussetDst.MemberArray[j].Member = GetCounterPartMember(memberFatSrc.Member);
                }
            }
        }

        /// <summary>
        /// A missing scab set on either side is skipped; when both are present, member and joint
        /// fastenings are remapped by position.
        /// </summary>
        static private void AssignScabFasteningsReferences(LormeNix.Pieces.ScabFastenings scabsSrc, LormeNix.Pieces.ScabFastenings scabsDst)
        {
            if (scabsSrc != null &&
                scabsDst != null)
            {
                for (int j = 0; j < scabsSrc.MemberFastenings.Count; j++)
                {
                    scabsDst.MemberFastenings[j].Member = GetCounterPartMember(scabsSrc.MemberFastenings[j].Member);
                }

                for (int j = 0; j < scabsSrc.JointFastenings.Count; j++)
                {
                    scabsDst.JointFastenings[j].Member = GetCounterPartMember(scabsSrc.JointFastenings[j].Member);
                }
            }
        }

        /// <summary>
        /// Also remaps member boltings, which scab fastenings do not have; either side being null
        /// skips all of it.
        /// </summary>
        static public void AssignPlyToPlyFasteningsReferences(PlyToPlyFastenings plytoplySrc, PlyToPlyFastenings plytoplyDst)
        {
            if (plytoplySrc != null &&
                plytoplyDst != null)
            {
                for (int j = 0; j < plytoplySrc.MemberFastenings.Count; j++)
                {
                    plytoplyDst.MemberFastenings[j].Member = GetCounterPartMember(plytoplySrc.MemberFastenings[j].Member);
                }

                for (int j = 0; j < plytoplySrc.JointFastenings.Count; j++)
                {
                    plytoplyDst.JointFastenings[j].Member = GetCounterPartMember(plytoplySrc.JointFastenings[j].Member);
                }

                for (int j = 0; j < plytoplySrc.MemberBoltings.Count; j++)
                {
                    plytoplyDst.MemberBoltings[j].Member = GetCounterPartMember(plytoplySrc.MemberBoltings[j].Member);
                }
            }
        }

        /// <summary>
        /// Each of the three ply-to-ply groups and the three scab-style groups (scabs, bearing
        /// blocks, lumber repairs) goes through the same position-based remapping.
        /// </summary>
        static private void AssignFasteningsReferences(FasteningPartList fasteningsSrc, FasteningPartList fasteningsDst)
        {
            if (fasteningsSrc == null || fasteningsDst == null)
            {
                return;
            }

            AssignPlyToPlyFasteningsReferences(fasteningsSrc.PlyToPlyTopChords, fasteningsDst.PlyToPlyTopChords);
            AssignPlyToPlyFasteningsReferences(fasteningsSrc.PlyToPlyBottomChords, fasteningsDst.PlyToPlyBottomChords);
            AssignPlyToPlyFasteningsReferences(fasteningsSrc.PlyToPlyWebs, fasteningsDst.PlyToPlyWebs);

            AssignScabFasteningsReferences(fasteningsSrc.Scabs, fasteningsDst.Scabs);
            AssignScabFasteningsReferences(fasteningsSrc.BearingBlocks, fasteningsDst.BearingBlocks);
            AssignScabFasteningsReferences(fasteningsSrc.LumberRepairs, fasteningsDst.LumberRepairs);
        }
        
        static private void AssignTrussPartsReferences(TrussParts partsSrc, TrussParts partsDst)
        {
            // Members are remapped before fastenings so that every MLine clone made for a member
            // exists before any later step requests it.
            AssignMemberListReferences(partsSrc.Members, partsDst.Members);
            AssignFasteningsReferences(partsSrc.Fastenings, partsDst.Fastenings);

            // Trimmable member links become null when the source has none or the member is not in
            // the source list.
            partsDst.LeftTrimmableMember = GetCounterPartMember(partsSrc.LeftTrimmableMember);
            partsDst.RightTrimmableMember = GetCounterPartMember(partsSrc.RightTrimmableMember);
        }

        static private void AssignFloorDetailsReferences(FloorDetailList floorDetailsSrc, FloorDetailList floorDetailsDst)
        {
            for (int k = 0; k < floorDetailsSrc.Count; k++)
            {
                FloorDetail detSrc = floorDetailsSrc[k];
                FloorDetail detDst = floorDetailsDst[k];

                // Detail member slots are overwritten in place, by index, with destination
                // counterparts.
                for (int j = 0; j < detSrc.DetailMembers.Count; j++)
                {
                    detDst.DetailMembers[j] = GetCounterPartMember(detSrc.DetailMembers[j]);
                }
            }
        }

        static private void AssignFloorZonesReferences(FloorZoneList floorZonesSrc, FloorZoneList floorZonesDst)
        {
            for (int k = 0; k < floorZonesSrc.Count; k++)
            {
                FloorZone zoneSrc = floorZonesSrc[k];
                FloorZone zoneDst = floorZonesDst[k];

                // Edge lines come from the shared MLine cache, so a zone line that is also a
                // member line resolves to that same clone.
                zoneDst.LineLeft = CloneMLine(zoneSrc.LineLeft);
                zoneDst.LineRight = CloneMLine(zoneSrc.LineRight);

                for (int j = 0; j < zoneSrc.LineTop.Length; j++)
                {
                    zoneDst.LineTop[j] = CloneMLine(zoneSrc.LineTop[j]);
                }

                for (int j = 0; j < zoneSrc.LineBottom.Length; j++)
                {
                    zoneDst.LineBottom[j] = CloneMLine(zoneSrc.LineBottom[j]);
                }

                for (int j = 0; j < zoneSrc.LineWebStart.Length; j++)
                {
                    zoneDst.LineWebStart[j] = CloneMLine(zoneSrc.LineWebStart[j]);
                }

                // The opposite region is held as MLines and cloned the same way as the other zone
                // lines.
                for (int j = 0; j < zoneSrc.OppositePosiRegion.Length; j++)
                {
                    zoneDst.OppositePosiRegion[j] = CloneMLine(zoneSrc.OppositePosiRegion[j]);
                }
            }
        }

        static private void AssignDesignDataReferences(LormeNix.DesignData.TrussDesignData designDataSrc, LormeNix.DesignData.TrussDesignData designDataDst)
        {
            // The horizontal dimension origin line comes from the MLine cache, so it matches the
            // line clones made for members.
            designDataDst.lnpHorzDimOrigin = CloneMLine(designDataSrc.lnpHorzDimOrigin);
            designDataDst.sLoading1Data.MbrPerimeter = GetCounterPartMember(designDataSrc.sLoading1Data.MbrPerimeter);
            // The selected truss type is taken straight from the source and is not looked up or
            // cloned.
            designDataDst.SelectedTypeTruss = designDataSrc.SelectedTypeTruss;
        }

        static private void AssignSplicesReferences(SplicePartList splicesSrc, SplicePartList splicesDst)
        {
            for (int k = 0; k < splicesSrc.Count; k++)
            {
                SpliceInfo spSrc = splicesSrc[k];
                SpliceInfo spDst = splicesDst[k];

                // All four splice links are remapped by member index; any link not found in the
                // source list becomes null.
                spDst.Mp1 = GetCounterPartMember(spSrc.Mp1);
                spDst.Mp2 = GetCounterPartMember(spSrc.Mp2);
                spDst.SpliceMember = GetCounterPartMember(spSrc.SpliceMember);
                spDst.PlumbMember = GetCounterPartMember(spSrc.PlumbMember);
            }
        }

        static private void AssignPiggyBackSettingsReferences(PiggyBackReferenceLines piggybackSrc, PiggyBackReferenceLines piggybackDst)
        {
            // Each cast assumes the counterpart at the matched index is a LineMember; a null
            // counterpart stays null.
            piggybackDst.LeftTopChordButtCutReferenceLine =
                (LineMember)GetCounterPartMember(piggybackSrc.LeftTopChordButtCutReferenceLine);
            piggybackDst.LeftBottomChordButtCutReferenceLine =
                (LineMember)GetCounterPartMember(piggybackSrc.LeftBottomChordButtCutReferenceLine);
            piggybackDst.RightTopChordButtCutReferenceLine =
                (LineMember)GetCounterPartMember(piggybackSrc.RightTopChordButtCutReferenceLine);
            piggybackDst.RightBottomChordButtCutReferenceLine =
                (LineMember)GetCounterPartMember(piggybackSrc.RightBottomChordButtCutReferenceLine);
            piggybackDst.TailOffsetLineMember =
                (LineMember)GetCounterPartMember(piggybackSrc.TailOffsetLineMember);
        }

        /// <summary>
        /// The dimension entries are cast to AlmedexDimension, so every entry in both collections must
        /// be one.
        /// </summary>
        static private void AssignDimensionReferences(LormeNix.Information.DimensionCollection dimensionsSrc, LormeNix.Information.DimensionCollection dimensionsDst)
        {
            if (dimensionsSrc == null || dimensionsDst == null)
            {
                return;
            }

            for (int i = 0; i < dimensionsSrc.Count; i++)
            {
                AlmedexDimension diSrc = (AlmedexDimension)dimensionsSrc[i];
                AlmedexDimension diDst = (AlmedexDimension)dimensionsDst[i];

                // Both endpoint arrays are overwritten in place, so each destination dimension's
                // arrays need at least the source's length.
                for (int j = 0; j < diSrc.MlinePt1.Length; j++)
                {
                    diDst.MlinePt1[j] = CloneMLine(diSrc.MlinePt1[j]);
                }

                for (int j = 0; j < diSrc.MlinePt2.Length; j++)
                {
                    diDst.MlinePt2[j] = CloneMLine(diSrc.MlinePt2[j]);
                }
            }
        }

        static private void AssignBearingReferences(BearingCollection bearingsSrc, BearingCollection bearingsDst)
        {
            for (int i = 0; i < bearingsSrc.Count; i++)
            {
                AlmedexBearing brSrc = bearingsSrc[i];
                AlmedexBearing brDst = bearingsDst[i];

                // The interface-typed links are cast to Member for the index lookup and back to
                // their interface types afterwards; a null link passes through both casts as null.
                brDst.SnapEdgeMbr = (ITrussMember)GetCounterPartMember((LormeNix.Pieces.Member)brSrc.SnapEdgeMbr);
                brDst.LeftSideRefMbr = (IPiece)GetCounterPartMember((LormeNix.Pieces.Member)brSrc.LeftSideRefMbr);
                brDst.RightSideRefMbr = (IPiece)GetCounterPartMember((LormeNix.Pieces.Member)brSrc.RightSideRefMbr);
            }
        }
        
        static private void AssignHingeDetailInfoReferences(HingeDetailInfoList hingeLstSrc, HingeDetailInfoList hingeLstDst)
        {
            for (int i = 0; i < hingeLstSrc.Count; i++)
            {
                HingeDetailInfo hingeInfoSrc = hingeLstSrc[i];
                HingeDetailInfo hingeInfoDst = hingeLstDst[i];

                // The as cast yields null when the counterpart is not a WoodMember, the same
                // result as a missing counterpart.
                hingeInfoDst.PrimaryMember = GetCounterPartMember(hingeInfoSrc.PrimaryMember) as WoodMember;
                hingeInfoDst.SecondaryMember = GetCounterPartMember(hingeInfoSrc.SecondaryMember) as WoodMember;
                hingeInfoDst.GapMember = GetCounterPartMember(hingeInfoSrc.GapMember);
                hingeInfoDst.PerpendicularLine = GetCounterPartMember(hingeInfoSrc.PerpendicularLine);
                hingeInfoDst.OriginMbr = GetCounterPartMember(hingeInfoSrc.OriginMbr) as WoodMember;
                hingeInfoDst.HingeHeightLine = GetCounterPartMember(hingeInfoSrc.HingeHeightLine);
                hingeInfoDst.HingeRadiusLine1 = GetCounterPartMember(hingeInfoSrc.HingeRadiusLine1);
                hingeInfoDst.HingeRadiusLine2 = GetCounterPartMember(hingeInfoSrc.HingeRadiusLine2);
                // This loop is bounded by the destination's Misc length, unlike the others, so the
                // source array must be at least that long.
                for (int j = 0; j < hingeInfoDst.Misc.Length; j++)
                {
                    hingeInfoDst.Misc[j] = GetCounterPartMember(hingeInfoSrc.Misc[j]);
                }
            }
        }
    }
}
