namespace LormeNix.TrussHelper.NorthAmericaPlugin {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.Analogs.Analysis;
    using LormeNix.BuildingCode.NorthAmerica;
    using LormeNix.Defaults;
    using LormeNix.EntityTypes;
    using LormeNix.FabricatedItems;
    using LormeNix.Geometry;
    using LormeNix.Geometry.Utilities;
    using LormeNix.ModeledTruss;
    using LormeNix.Parts;
    using LormeNix.Pieces;
    using LormeNix.Truss;
    using LormeNix.TrussBase;
    public partial class TrussHelper : AlmedexTrussHelpers {
        /// <summary>
        /// Gets the trus JSIs.
        /// </summary>
        /// <param name="itruss">The itruss.</param>
        /// <returns>
        /// Returns a dictionary of AnalogJointId and fJSI.
        /// </returns>
        public override Dictionary<int, float> GetTrussJSIs(ITruss itruss) {
            Dictionary<int, float> jsis = new Dictionary<int, float>();



            var truss = itruss as Truss;
            if((truss != null) && truss.DesignDataBuilder != null) {
                // Only joints with a selected plate are reported. When AnalogJointID repeats, the
                // first joint's JSI wins and later duplicates are ignored.
                foreach(var joint in truss.DesignDataBuilder.pJoint) {
                    if(joint.plateSelected != null) {
                        if(!jsis.ContainsKey(joint.AnalogJointID)) {
                            jsis.Add(joint.AnalogJointID, joint.stress.fJSI_QF1);
                        }
                    }
                }
            }

            return jsis;
        }

        /// <summary>
        /// Determines whether the current user is a valid professional user
        /// </summary>
        public override bool IsProfessionalUser() {
            return ProfessionalLicense.IsExpertEngineeringUser;
        }

        /// <summary>
        /// Applies the new design condition.
        /// </summary>
        /// <param name="iTruss">The truss to apply the condition.</param>
        /// <param name="idToApply">The id to apply.</param>
        /// <param name="previouslyAppliedID">Outputs the previously applied ID.</param>
        /// <param name="currentDesignTag">Outputs the current DesignTag.</param>
        public override bool ApplyNewDesignCondition(IDesignTruss iTruss, Guid idToApply, out Guid previouslyAppliedID, out string currentDesignTag) {
            var truss = iTruss as Truss;
            if((truss != null) && truss.IsMultiConditionEnabled) {
                // First() throws if no condition is currently applied, so multi-condition trusses
                // are expected to always have one. The previous ID is read before the new
                // condition replaces it.
                previouslyAppliedID = truss.GetIdsForAppliedCondition().First();
                truss.ApplyConditionForId(idToApply);
                currentDesignTag = truss.CurrentlyAppliedDesignConditionString;
                return true;
            }
            previouslyAppliedID = Guid.Empty;
            currentDesignTag = string.Empty;
            return false;
        }

        /// <summary>
        /// Sets the last edit user.
        /// </summary>
        /// <param name="iTruss">The truss to save.</param>
        /// <param name="lastEditDate">The last edit date.</param>
        /// <param name="lastEditUser">The last edit user.</param>
        public override bool SetLastLibraryDateAndUser(ITruss iTruss, DateTime lastEditDate, string lastEditUser) {
            var truss = iTruss as Truss;
            if(truss != null) {
                truss.LibraryEditDate = lastEditDate;
                truss.LibraryEditUser = lastEditUser;
            }
            else {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the last edit user from the library.
        /// </summary>
        /// <param name="iTruss">The truss in the library.</param>
        /// <param name="lastEditDate">Gets the last edit date.</param>
        /// <param name="lastEditUser">Gets the last edit user.</param>
        public override bool GetLastLibraryDateAndUser(ITruss iTruss, out DateTime lastEditDate, out string lastEditUser) {
            var truss = iTruss as Truss;
            // A null LibraryEditUser means no library edit was stored, so the date is not reported
            // either.
            if((truss != null) && (truss.LibraryEditUser != null)) {
                lastEditDate = truss.LibraryEditDate;
                lastEditUser = truss.LibraryEditUser;
                return true;
            }
            lastEditDate = DateTime.MinValue;
            lastEditUser = string.Empty;
            return false;
        }

        /// <summary>
        /// Gets the dimension measuring point.
        /// </summary>
        /// <param name="iTruss">The ii truss.</param>
        /// <returns>The point to measure.</returns>
        public override Point2D GetDimensionMeasuringPoint(ITruss iTruss) {
            Truss truss = iTruss as Truss;
            if(truss != null) {
                // This assumes DesignDataBuilder is non-null for any Truss. When there is no
                // horizontal dimension origin, the default Point2D is returned.
                MLine dimOrigin = truss.DesignDataBuilder.lnpHorzDimOrigin;
                if(dimOrigin != null) {
                    return dimOrigin.member.Polygon[0];
                }
            }
            return default(Point2D);
        }

        /// <summary>
        /// Determines if a span location for flat cut end.
        /// </summary>
        /// <param name="iTruss">The ii truss.</param>
        /// <param name="isLeftEnd">if leftend of truss</param>
        /// <param name="spanMeasuringPoint">The point to measure span.</param>
        /// <returns>True if span location adjustment is made.</returns>
        public override bool HasFlatCutEndTopChord(ITruss iTruss, bool isLeftEnd, out Point2D spanMeasuringPoint) {
            Point2D leftSpanMeasuringPoint;
            bool leftHasFlatCutEnd;
            Point2D rightSpanMeasuringPoint;
            bool leftIsAdjusted;
            bool rightHasFlatCutEnd;
            bool rightIsAdjusted;

            var truss = iTruss as Truss;

            if((truss != null) && TrussHelperTrussUtils.AdjustSpanPointsForFlatCutEndTopChord(truss, out leftSpanMeasuringPoint, out leftHasFlatCutEnd, out leftIsAdjusted, out rightSpanMeasuringPoint, out rightHasFlatCutEnd, out rightIsAdjusted)) {
                // The out point is taken from the requested end even when that end has no flat
                // cut; the return value alone tells whether the cut exists.
                spanMeasuringPoint = isLeftEnd ? leftSpanMeasuringPoint : rightSpanMeasuringPoint;
                if(isLeftEnd) {
                    return leftHasFlatCutEnd;
                }
                else {
                    return rightHasFlatCutEnd;
                }
            }
            spanMeasuringPoint = default(Point2D);
            return false;
        }

        /// <summary>
        /// Gets the span extents from the design data.
        /// </summary>
        /// <param name="iTruss">The truss.</param>
        /// <param name="leftMostX">The left most X position.</param>
        /// <param name="rightMostX">The right most X position.</param>
        /// <returns>True if we got the span ends.</returns>
        public override bool GetTrussSpanEnds(ITruss iTruss, out float leftMostX, out float rightMostX) {
            leftMostX = 0.0f;
            rightMostX = 0.0f;
            var truss = iTruss as Truss;
            // Both outputs stay at zero when the cast fails or the utility reports failure.
            return (truss != null) && TrussHelperTrussUtils.GetTrussSpanEnds(truss, out leftMostX, out rightMostX);
        }


        /// <summary>
        /// Gets the infill areas (no blocking members within).
        /// </summary>
        /// <param name="pTruss">The truss.</param>
        /// <returns>The infill areas.</returns>
        public override List<IInfill> GetInfillAreas(ITruss pTruss) {
            List<IInfill> anInfill = new List<IInfill>();

            Truss truss = pTruss as Truss;
            if(truss != null) {
                for(int infillCount = 0; infillCount < truss.StructureInformation.StructureInfillAreas.Count; infillCount++) {
                    anInfill.Add((IInfill)truss.StructureInformation.StructureInfillAreas[infillCount]);
                }
            }

            return anInfill;
        }

        /// <summary>
        /// Gets the member width.
        /// </summary>
        /// <param name="mp">The member.</param>
        /// <returns>The width value.</returns>
        public float GetMemberWidth(Member mp) {
            if(mp != null && mp.Material != null) {
                // The width is the member depth. A missing member or material yields
                // float.MaxValue, so minimum searches skip it.
                return mp.MemberDepth;
            }
            else {
                return float.MaxValue;
            }
        }

        /// <summary>
        /// Gets the member thickness.
        /// </summary>
        /// <param name="mp">The member.</param>
        /// <returns>The thickness value.</returns>
        public float GetMemberThickness(Member mp) {
            if(mp != null && mp.Material != null) {
                // As with width, float.MaxValue marks an unknown thickness.
                return mp.MemberThickness;
            }
            else {
                return float.MaxValue;
            }
        }


        /// <summary>
        /// Get a roof pitch in degrees at a given x truss location.
        /// </summary>
        /// <param name="pTruss">The Truss.</param>
        /// <param name="xLocation">X truss location.</param>
        /// <param name="defaultValue">a default if not value found.</param>
        /// <returns></returns>
        public float GetRoofPitchAtX(Truss pTruss, float xLocation, float defaultValue) {
            foreach(IPressureZoneData PZ in pTruss.DesignDataBuilder.PressureZoneData) {
                // Zone ends may be stored in either order, so they are swapped to make start no
                // greater than end. Bounds are inclusive, and the first matching zone wins where
                // zones share an edge.
                float start = PZ.Location.First().X;
                float end = PZ.Location.Last().X;
                if(start > end) {
                    float t = start;
                    start = end;
                    end = t;
                }
                if((start <= xLocation) && (end >= xLocation)) {
                    // The pitch is returned as an absolute value, so left and right slopes give
                    // the same positive angle.
                    return Math.Abs(PZ.PitchInDegrees);
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Sets the span carried by a girder truss to the largest span of the
        /// non-girder trusses it supports.
        /// </summary>
        /// <param name="SupportingTruss">The truss under test.</param>
        /// <param name="modeledSupportedTrusses">Potential supported trusses.</param>
        public void SetSpanCarriedInfo(Truss SupportingTruss, List<IModeledTrussFrame> modeledSupportedTrusses) {
            double spanCarried = 0;

            List<string> Filenames = new List<string>();
            // A non-girder truss skips the loop, so its SpanCarried is reset to zero.
            if(SupportingTruss.IsGirder) {
                foreach(IModeledTrussFrame SupportedMT in modeledSupportedTrusses) {
                    Truss t = SupportedMT.TrussDesign as Truss;
                    // Each supported truss name counts once, the girder's own name is skipped, and
                    // other girders are excluded. Only non-girder supported trusses feed the
                    // carried span.
                    if((t != null) && !Filenames.Contains(t.Name) && (String.Compare(SupportingTruss.Name, t.Name) != 0) && !t.IsGirder) {
                        spanCarried = Math.Max(t.Span, spanCarried);
                        Filenames.Add(t.Name);
                    }
                }
            }

            // write to Information, even if it is zero.
            SupportingTruss.Information.SpanCarried = spanCarried;
        }

        /// <summary>
        /// Get a roof pitch in degrees  at a given x truss location.
        /// </summary>
        /// <param name="pTruss">The Truss.</param>
        /// <param name="lowerXLocation">The lower X value.</param>
        /// <param name="higherXLocation">The higher X value.</param>
        /// <param name="defaultValue">a default if not value found.</param>
        /// <returns>The value.</returns>
        public float GetRoofPitchAtSegment(Truss pTruss, float lowerXLocation, float higherXLocation, float defaultValue) {
            // The pitch is sampled at the segment midpoint. For example, X 4 to 10 samples X 7.
            float xCoordinate = lowerXLocation + (higherXLocation - lowerXLocation) / 2;
            return this.GetRoofPitchAtX(pTruss, xCoordinate, defaultValue);
        }

        /// <summary>
        /// Gets the roof pitch at chord. This will return the pitch at x position half way along the chord.
        /// If program is inspecting a top chord this pitch would be the main slope.
        /// </summary>
        /// <param name="pTruss">The p truss.</param>
        /// <param name="chd">The CHD.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The pitch.</returns>
        public float GetRoofPitchAtChord(Truss pTruss, EngrChord chd, float defaultValue) {
            float lowerXPosition = Math.Min(chd.StartJoint.fpt.X, chd.EndJoint.fpt.X);
            float higherXPosition = Math.Max(chd.StartJoint.fpt.X, chd.EndJoint.fpt.X);
            return this.GetRoofPitchAtSegment(pTruss, lowerXPosition, higherXPosition, defaultValue);
        }

        /// <summary>
        /// Get the pitch of the first flat chord found.. That where the pitch =0;
        /// </summary>
        /// <param name="pTruss">The truss.</param>
        /// <param name="defaultValue">The defaut.</param>
        /// <returns>The pitch.</returns>
        public float GetRoofPitchAtFlat(Truss pTruss, float defaultValue) {
            foreach(EngrChord chd in pTruss.AnalysisModel.chords) {
                // Chords with fAngle below 0.1 count as flat, which also includes any negative
                // angle. Only the first such chord is used.
                if(chd.fAngle < 0.1f) {
                    return this.GetRoofPitchAtChord(pTruss, chd, defaultValue);
                }
            }

            return defaultValue;
        }


        /// <summary>
        /// This routine gets the extreme points of a member. This is where we created
        /// a separate fnction for extremes because  side slope member doesnt know vertical
        /// extremes yet it has been added. also the truss may not te able to.
        /// </summary>
        /// <param name="mp">The member.</param>
        /// <param name="fpfptExtreme">The extreme x and y.</param>
        /// <param name="iWhichExtreme">0 = x min, 1 = x max, 2 = y min, 3 = y max, 4 = x min and x max.</param>
        /// <returns>the extreme</returns>
        public float GetMemberExtremePoint(Member mp, out Point2D fpfptExtreme, int iWhichExtreme) {
            return TrussHelperMemberUtils.GetMemberExtremePoint(mp, out fpfptExtreme, iWhichExtreme);
        }

        /// <summary>
        /// Gets the outer trus span.
        /// </summary>
        /// <param name="truss">The design truss.</param>
        /// <returns>The outer truss span.</returns>
        public float GetTrussOuterSpan(Truss truss) {
            // The start values of 1000 act as an upper bound for the leftmost X; a truss whose
            // members all lie beyond X = 1000 gives a span measured from 1000, not from its true
            // left edge.
            float leftMost = 1000f;
            float rightMost = 1000f;
            float rightMostMember = 0;
            float leftMostMember = 0;
            for(Member mp = truss.Pieces.FirstTrussMember; mp != null; mp = mp.NextMember) {
                if(mp.Exist && (mp.Polygon.Count > 2)) {
                    Point2D extremePoint;
                    // Despite its name, rightMost holds the member's minimum X (extreme 0), and
                    // rightMostMember holds its maximum X (extreme 1). Members that fail the
                    // existence or polygon test keep the previous member's values, so they never
                    // widen the span.
                    rightMost = TrussHelperMemberUtils.GetMemberExtremePoint(mp, out extremePoint, 0);
                    rightMostMember = TrussHelperMemberUtils.GetMemberExtremePoint(mp, out extremePoint, 1);
                }
                if(rightMost < leftMost) {
                    leftMost = rightMost;
                }
                if(rightMostMember > leftMostMember) {
                    leftMostMember = rightMostMember;
                }
            }
            // The outer span is the largest maximum X minus the smallest minimum X across
            // qualifying members. For example, members spanning X 2 to 14 and X 10 to 30 give 30 -
            // 2 = 28.
            return leftMostMember - leftMost;
        }

        /// <summary>
        /// Synchronize the modeled truss ID and the design truss ID.
        /// </summary>
        /// <param name="modelTruss">The truss to sync up.</param>
        /// <returns>True if the method succeeds.</returns>
        public override bool SyncModeledTrussWithTrussObject(IModeledTruss modelTruss) {
            if(modelTruss != null && modelTruss.TrussDesign != null && modelTruss.JobSettingsContainer != null) {
                Truss truss = modelTruss.TrussDesign as Truss;
                if(truss != null) {
                    // The old ID is swapped for the modelled one in IDList, so the list never
                    // keeps both. The JobSettingsContainer check only gates the sync; it is not
                    // read here.
                    Guid orig = truss.ID;
                    truss.ID = modelTruss.ID;
                    if(truss.IDList.Contains(orig)) {
                        truss.IDList.Remove(orig);
                    }
                    truss.IDList.Add(modelTruss.ID);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the turboweb length.
        /// </summary>
        /// <param name="mp">The Member Piece.</param>
        /// <returns>The actual height limited to the Member Depth.</returns>
        public override float GetTurbowebLength(Member mp) {
            float turboWebLength = base.GetTurbowebLength(mp);
            SolidMember solidMember = mp as SolidMember;
            // A base length at or below the member depth is replaced by the solid member's centre
            // line length; longer base lengths are kept.
            if((solidMember != null) && (turboWebLength <= mp.MemberDepth)) {
                turboWebLength = solidMember.CenterLineLength;
            }
            return turboWebLength;
        }

        /// <summary>
        /// Set the number of connectors required to satisfy the design for ply to ply connections.
        /// </summary>
        /// <param name="truss">The truss.</param>
        public void SetPlyToPlyFasteningsQuantity(Truss truss) {
            List<MemberFastening> ConnectionsPlyToPly = new List<MemberFastening>();
            var fasteningList = truss.Pieces.Fastenings;
            if(fasteningList != null) {
                if(fasteningList.PlyToPlyBottomChords != null) {
                    ConnectionsPlyToPly.AddRange(fasteningList.PlyToPlyBottomChords.MemberFastenings);
                    ConnectionsPlyToPly.AddRange(fasteningList.PlyToPlyBottomChords.JointFastenings);
                }

                if(fasteningList.PlyToPlyTopChords != null) {
                    ConnectionsPlyToPly.AddRange(fasteningList.PlyToPlyTopChords.MemberFastenings);
                    ConnectionsPlyToPly.AddRange(fasteningList.PlyToPlyTopChords.JointFastenings);
                }

                if(fasteningList.PlyToPlyWebs != null) {
                    ConnectionsPlyToPly.AddRange(fasteningList.PlyToPlyWebs.MemberFastenings);
                    ConnectionsPlyToPly.AddRange(fasteningList.PlyToPlyWebs.JointFastenings);
                }
            }

            foreach(var plyToPly in ConnectionsPlyToPly) {
                // Each fastening is estimated alone, in a one-item list with a fresh accumulator,
                // so its Quantity reflects only its own connectors and never a running total.
                var accumalatorByReference = 0;
                List<IMemberFastening> iTempFasteningsList = new List<IMemberFastening>() { plyToPly };

                PlyToPlyConnectorEstimate(truss, iTempFasteningsList, false, false, false, true, true, ref accumalatorByReference);

                plyToPly.Quantity = accumalatorByReference;
            }
        }

        /// <summary>
        /// Create a new instance of the TrussTypeData class based on a truss object and
        /// legacy truss type.
        /// </summary>
        /// <param name="truss">The source truss object.</param>
        /// <param name="trussType">Legacy truss type.</param>
        /// <returns>An ITrussTypeData object.</returns>
        public static ITrussTypeData CreateTrussTypeData(Truss truss, LormeNix.Defaults.TrussTypeEnum trussType) {
            ITrussTypeData trussTypeData = null;

            if(truss != null) {
                // The data object is created by interface name, so a missing registration returns
                // null and null is passed back.
                trussTypeData = EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeData") as ITrussTypeData;
                if(trussTypeData != null) {
                    SetUsageAndRegionData(truss, trussTypeData);
                    SetTrussTypeBasicData(truss, trussTypeData);

                    bool useSpan = false;
                    // SetMemberSegmentData decides useSpan, so it must run before
                    // SetTrussTypeExtraData, which reads it.
                    SetMemberSegmentData(truss, trussTypeData, ref useSpan);
                    SetTrussTypeExtraData(truss, trussTypeData, useSpan);

                    SetSupportedEntityData(truss, trussTypeData);
                    SetSupportingEntityData(truss, trussTypeData, false);

                    SetLegacyTrussTypeData(truss, trussType, trussTypeData);
                }
            }

            return trussTypeData;
        }

        /// <summary>
        /// Get the usage category from the input method for now.
        /// </summary>
        /// <param name="truss">The truss to query.</param>
        /// <returns>The usage category.</returns>
        public static EntityTypeUsageCategory GetTrusseUsageCategory(Truss truss) {
            // The input method takes precedence over the application type; the switch is reached
            // only for other input methods.
            if(truss.Defaults.GeneralSettings.InputMethod == InputMethod.Rafter) {
                return EntityTypeUsageCategory.Roof;
            }
            else if(truss.Defaults.GeneralSettings.InputMethod == InputMethod.Truss) {
                return EntityTypeUsageCategory.Truss;
            }

            switch(truss.Defaults.GeneralSettings.TrussApplicationType) {
                case TrussApplicationType.Normal:
                    return EntityTypeUsageCategory.Truss;
                case TrussApplicationType.MonoHippCarryout:
                    return EntityTypeUsageCategory.Truss;
                case TrussApplicationType.Rafter:
                    return EntityTypeUsageCategory.Roof;
                case TrussApplicationType.Girder:
                    return EntityTypeUsageCategory.Girder;
                default:
                    return EntityTypeUsageCategory.Unknown;
            }
        }

        /// <summary>
        /// Gets the related splice members, starting with the initial member.
        /// </summary>
        /// <param name="member">The initial member.</param>
        /// <param name="pieces">The pieces.</param>
        /// <returns>The related splices.</returns>
        public static List<Member> GetRelatedSpliceMembers(Member member, TrussParts pieces) {
            List<Member> relatedMembers = new List<Member>();
            // The starting member is always first in the list, followed by whatever the recursive
            // overload adds.
            relatedMembers.Add(member);
            GetRelatedSpliceMembers(member, pieces, relatedMembers);
            return relatedMembers;
        }


        /// <summary>
        /// Gets the actual LineSegs for the low and high chord sections.
        /// </summary>
        /// <param name="mp">The member.</param>
        /// <param name="lowLine">The lower line.</param>
        /// <param name="highLine">The higher line.</param>
        /// <returns>True for success.</returns>
        public static bool GetLowHighLineSegs(Member mp, out LineSeg2D lowLine, out LineSeg2D highLine) {
            Polygon2D pfpt = mp.Polygon;
            lowLine = new LineSeg2D();
            highLine = new LineSeg2D();
            if(pfpt.Count > 2) {
                // Whether the centre line lies above the span line decides which polygon edge is
                // the low side. The polygon is read as one run of PointsOnEnd0 points followed by
                // the remaining points, so PointsOnEnd0 must be at least 1 and below Count.
                bool startOfModelLow = Lines.fGetLineDistAbove(mp.MLine[LineLocn.Center].ln, mp.MLine[LineLocn.Span].ln) > 0;
                int iPointsOnEnd0 = mp.PointsOnEnd0; // this is the end of the high cut. On web chords it will be the end too.
                // In the low-start case, the low line joins the first and last polygon points, and
                // the high line joins points PointsOnEnd0 and PointsOnEnd0 - 1. In the other case
                // the two lines swap.
                lowLine[0] = startOfModelLow ? pfpt[0] : pfpt[iPointsOnEnd0];
                lowLine[1] = startOfModelLow ? pfpt[pfpt.Count - 1] : pfpt[iPointsOnEnd0 - 1];

                highLine[0] = startOfModelLow ? pfpt[iPointsOnEnd0] : pfpt[0];
                highLine[1] = startOfModelLow ? pfpt[iPointsOnEnd0 - 1] : pfpt[pfpt.Count - 1];
            }
            // A polygon of two points or fewer yields false, and both out segments are left as
            // empty LineSeg2D instances.
            return pfpt.Count > 2;
        }

        /// <summary>
        /// This routine will try to find the fartherest end points for linesegments from the collection
        /// assuming they are all colinear.
        /// </summary>
        /// <param name="members">The list of members.</param>
        /// <returns>The linseg.</returns>
        public static LineSeg2D GetColinearMembersOuterSegment(IEnumerable<Member> members) {
            LineSeg2D lseg = null;
            if(members != null) {
                // try to get the line occupied by the pieces supporting.
                List<LineSeg2D> linesegs = new List<LineSeg2D>();
                foreach(Member supportingMember in members) {
                    // Segments are normalized before comparison so that the start and end matching
                    // below works on a consistent direction.
                    LineSeg2D outerSegment = NormalizedSegment(GetMemberOuterSegment(supportingMember));
                    if(outerSegment != null) {
                        if(linesegs.Count == 0) {
                            linesegs.Add(outerSegment);
                        }
                        else {
                            bool areColinear = true;
                            for(int ls = 0; ls < linesegs.Count && areColinear; ls++) {
                                LineSeg2D otherLineSeg = linesegs[ls];
                                // A segment is kept only if it is colinear with, and not identical
                                // to, every segment kept so far. The first usable member sets the
                                // reference line, so later segments off that line are dropped.
                                if(!Geometry.Utilities.LineSeg2DUtils.AreLsegsColinear(outerSegment, otherLineSeg, Tolerance.DegreesToRadians(Tolerance.Angle),
                                                                  Tolerance.Distance) ||
                                   Geometry.Utilities.LineSeg2DUtils.AreSame(outerSegment, otherLineSeg)) {
                                    areColinear = false;
                                }
                            }

                            if(areColinear) {
                                linesegs.Add(outerSegment);
                            }
                        }
                    }
                }

                // then the truss is using this line occupute by multiple trusses.
                if(linesegs.Count > 1) {
                    LineSeg2D firstLseg = null;
                    LineSeg2D lastLseg = null;
                    // The chain's first segment is one whose start touches no other segment's
                    // start or end, and its last segment is one whose end touches nothing. The
                    // result runs from the first one's start to the last one's end. If either end
                    // cannot be found, for example when the segments form a closed chain, lseg
                    // stays null.
                    foreach(LineSeg2D ls1 in linesegs) {
                        bool foundOtherStart = false;
                        bool foundOtherEnd = false;
                        foreach(LineSeg2D ls2 in linesegs) {
                            if(ls1 != ls2) {
                                if(Point2DUtils.AreSamePoint(ls1.Start, ls2.Start) ||
                                    Point2DUtils.AreSamePoint(ls1.Start, ls2.End)) {
                                    foundOtherStart = true;
                                }

                                if(Point2DUtils.AreSamePoint(ls1.End, ls2.Start) ||
                                    Point2DUtils.AreSamePoint(ls1.End, ls2.End)) {
                                    foundOtherEnd = true;
                                }
                            }
                        }

                        if(!foundOtherStart && firstLseg == null) {
                            firstLseg = ls1;
                        }
                        if(!foundOtherEnd && lastLseg == null) {
                            lastLseg = ls1;
                        }

                        if((firstLseg != null) && (lastLseg != null)) {
                            lseg = new LineSeg2D(firstLseg.Start, lastLseg.End);
                            break;
                        }
                    }
                }
                else if(linesegs.Count == 1) {
                    lseg = linesegs[0];
                }
            }
            return lseg;
        }

        /// <summary>
        /// Gets the outer line segmentm of a member.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>The line seg.</returns>
        public static LineSeg2D GetMemberOuterSegment(Member member) {
            LineSeg2D lseg = null;
            LineSeg2D lowLine;
            LineSeg2D highLine;
            if((member != null) && GetLowHighLineSegs(member, out lowLine, out highLine)) {
                // Only top chords, top chord extensions and bottom chords give an outer segment.
                // Top chords use the high line and bottom chords the low line; every other member
                // type returns null.
                if(member.MemberType == MemberType.TopChord || member.MemberType == MemberType.TopChordExtension) {
                    lseg = highLine;
                }
                else if(member.MemberType == MemberType.BottomChord) {
                    lseg = lowLine;
                }
            }

            return lseg;
        }

        /// <summary>
        /// Determines whether [is block the or end vertical] [the specified member].
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>true if block or end vertical </returns>
        public static bool IsBlockOrEndVertical(Member member) {
            // Members are matched by these exact internal labels, or by the Block member type.
            return ((member != null) &&
                (member.InternalLabel == "EV1" ||
                member.InternalLabel == "EV2" ||
                member.InternalLabel == "EL1" ||
                member.InternalLabel == "ER1" ||
                (member.MemberType == MemberType.Block)));
        }
    }
}
