/*
 * Rebuilds a roof truss's chord geometry from its reference lines and its top and bottom chord
 * planes. ReBuildTruss picks a reference line, narrows the top chord plane sets to those that
 * relate to the build segment, runs build_truss, and swaps the edge lines if a centred truss ended
 * up on the other side of its midline. For rafters it then recomputes the top chord setdown, and
 * it restores the saved plane sets once cleanup is done. The helpers turn an auto-typed truss into
 * a rafter, derive a rafter's missing chord plane from the other chord's two points, trim the
 * plane collections to a single plane, and lift bottom chord points to make a ceiling joist's top
 * chord. TCPlanes, BCPlanes, TCPoints and BCPoints are the state these methods share.
 */
using LormeNix.EntityTypes;
using LormeNix.ModeledTruss;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Truss;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;
using System;
using System.Diagnostics;
using System.Linq;

namespace Daldaren.Entity
{
    using TrussBuildType = Daldaren.Shared.DisplayProperties.Truss.TrussBuildType; // 273 names a truss model's build kind so too
    using PlaneType = Daldaren.ServiceInterfaces.PlaneType; // 239 names the plane kinds of its entity types so too
    using e_edge = Daldaren.Shared.DisplayProperties.TrussEdgeDefinition; // the truss properties' old edge enum, folded into it
    public partial class RoofTrussEntity : TrussEntity
    {
        private void CheckForAutoTypeToRafter(LineEqArray refLines, LineSeg tcBuildSeg, bool adjustToDecking)
        {
            // Only an AutoType truss that has top chord points, reference lines and a build
            // segment is ever converted; for any other truss the method does nothing.
            if (type == TrussType.AutoType && TCPoints.Count > 0 && refLines != null && tcBuildSeg != null)
            {
                bool bFlag = false;
                // The chords count as overlapping only if both ends project: the first bottom
                // chord point onto the top chord list (or the reverse), then the last points the
                // same way. If either end fails, or there are no bottom chord points, bFlag stays
                // false and the truss is treated as a single member.
                if (BCPoints.Count > 0)
                {
                    Point3D p = new Point3D();
                    bFlag = ProjectPointToPointList(BCPoints[0], TCPoints, ref p);
                    if (!bFlag)
                        bFlag = ProjectPointToPointList(TCPoints[0], BCPoints, ref p);
                    if (bFlag)
                    {
                        bFlag = ProjectPointToPointList(BCPoints[BCPoints.Count - 1], TCPoints, ref p);
                        if (!bFlag)
                            bFlag = ProjectPointToPointList(TCPoints[TCPoints.Count - 1], BCPoints, ref p);
                    }
                }
                var bCreateFromSingleEntity = !bFlag;
                // Even when the chords overlap, a manual, static-shape truss with exactly two
                // points on each chord still becomes a rafter if its model class data reports a
                // single member. The model class is set here whatever that result is.
                if (!bCreateFromSingleEntity && this.BuildType == TrussBuildType.Manual && this.Properties.ShapeStatus == ShapeClass.StaticShape && BCPoints.Count == 2 && TCPoints.Count == 2)
                {
                    var modelClassData = (ITrussTypeClassData)EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeClassData", true);
                    this.SetModelClass(modelClassData);
                    if (modelClassData.IsSingleMember == true)
                        bCreateFromSingleEntity = true;
                }
                if (bCreateFromSingleEntity)
                {
                    // The order matters: SetBtmChdPlnForRafter only acts when exactly one top
                    // chord plane remains, so the extra planes are removed first. The top chord
                    // points are recomputed after the new bottom chord plane exists, and only then
                    // does the rafter-specific build run.
                    this.type = TrussType.RoofRafter;
                    this.RemoveMultiTCPlanes();
                    // If the top chord points are not exactly two, or they form a vertical
                    // segment, no plane is made and the bottom chord planes stay as they were.
                    SetBtmChdPlnForRafter(new Point3DArray(TCPoints), Properties.TopChordDepth + Properties.BottomChordDepth);
                    this.CalculateTopChordPointList(ref tcBuildSeg, ref refLines, adjustToDecking, false);
                    RafterTrussBuildHelper.DoRafterSpecificBuildProcess(this);
                }
            }
        }

        /// <summary>
        /// Rebuilds TCPoints by raising each bottom chord point by the chord depth measured along
        /// the slope. If there are fewer than two bottom chord points, TCPoints is left empty.
        /// </summary>
        private void BuildTopChordPointsListForCeilingJoist()
        {
            if (!IsCeilingJoist())
                return;
            
            TCPoints.Clear();
            bool first = true;
            for (int i = 0; i < BCPoints.Count - 1; i++)
            {
                int j = i + 1;
                float dX = BCPoints[j].X - BCPoints[i].X;
                float dY = BCPoints[j].Y - BCPoints[i].Y;
                float dZ = BCPoints[j].Z - BCPoints[i].Z;
                float length2D = (float)Math.Sqrt(dX * dX + dY * dY);
                float lengthM = (float)Math.Sqrt(length2D * length2D + dZ*dZ);

                float offsetDepth = 0.0f;
                // The offset equals BCDepth divided by the cosine of the slope. For example, dX 4, dY 0
                // and dZ 3 give length2D 4 and lengthM 5, so a BCDepth of 2 becomes an offset of
                // 2.5. A vertical segment has zero plan length and gets no offset.
                if (length2D != 0.0f)
                    offsetDepth = BCDepth * (lengthM / length2D);
                // Only the first segment adds its start point. Each later point takes the offset
                // of the segment that ends at it, so on a bent chord an interior point gets the
                // offset of the segment before it.
                if (first)
                {
                    TCPoints.Add(new Point3D(BCPoints[i].X, BCPoints[i].Y, BCPoints[i].Z + offsetDepth));
                    first = false;
                }
                TCPoints.Add(new Point3D(BCPoints[j].X, BCPoints[j].Y, BCPoints[j].Z + offsetDepth));
            }
        }

        public override bool ReBuildTruss()
        {
            // Both flags are cleared first, so a rebuild that is already running does not ask for
            // another.
            firewoodCheckUpdated = false;
            rebuild = false;
            var refD = 0;
            LineEq refLine;

            // For a non-centre edge, tLineA is the reference line. For a centred truss, the
            // midline between tLineA and tLineB is used, and refD records which side of it tLineA
            // lies on.
            if (Edge != e_edge.Center)
                refLine = new LineEq(tLineA);
            else
            {
                refLine = new LineEq(new FPoint((tLineA[0].X + tLineB[0].X) / 2, (tLineA[0].Y + tLineB[0].Y) / 2),
                                     new FPoint((tLineA[1].X + tLineB[1].X) / 2, (tLineA[1].Y + tLineB[1].Y) / 2));
                refD = (int)refLine.Fsign(tLineA[0]);
            }

            LineSeg tSeg;
            bool adjustPlanes;
            TrussPlaneCollection oldsetPlanes = null;
            TrussPlaneCollection oldaltsetPlanes = null;
            LineSeg bSeg;

            var planesList = CalcRefLineList(refLine);

            if (GetTCandBCSegs(planesList, out tSeg, out bSeg))
            {
                // Refined by the intersection between BuildSeg and the Top Chord incase of multiple Top Chord planes.
                TrussPlaneCollection setplanes = GetBuildSegRelatedPlanes(this.TCPlanes, tSeg);
                // When only some of the planes relate to the build segment, the full collection is
                // kept in oldsetPlanes. The narrowed set is then in use only until the end of this
                // method.
                if (setplanes.Count != this.TCPlanes.Count)
                {
                    oldsetPlanes = this.TCPlanes;
                    this.TCPlanes = setplanes;
                }

                TrussPlaneCollection altreflines = GetBuildSegRelatedPlanes(this.AltTCPlanes, tSeg);

                if (altreflines.Count != this.AltTCPlanes.Count)
                {
                    oldaltsetPlanes = this.AltTCPlanes;
                    this.AltTCPlanes = altreflines;
                }
            }

            // The value build_truss returns says whether planes were adjusted. It drives the
            // profile notification and is also the method's result.
            adjustPlanes = this.build_truss(refLine);

            if (Edge == e_edge.Center)
            {
                // If tLineA now lies on the other side of the midline than before the build,
                // tLineA and tLineB are swapped and the bevel collections are flipped to match.
                // When the bevel helper is not initialized, the points are projected onto the new
                // tLineA instead.
                var refD1 = refLine.Fsign(tLineA[0]);
                if (refD1 != refD)
                {
                    LineSeg tmpLine = tLineA;
                    tLineA = tLineB;
                    tLineB = tmpLine;

                    BCBevelHelper.FlipBevelCollections();
                    if (!BCBevelHelper.Initialized)
                    {
                        ProjectPoints(new LineEq(tLineA));
                    }
                }
            }

            if (IsRoofRafter())
            {
                var setDown = new SetdownInfo();
                // A rafter's top chord setdown is recomputed only when there is exactly one top
                // chord plane, it is set down, and there is exactly one bottom chord plane.
                if (TopChordPlanes.Count == 1 && TopChordPlanes[0].SetDownInterface.IsSetDown() && BottomChordPlanes.Count == 1)
                {
                    var setTopPlane = TopChordPlanes[0] as TrussPlane;
                    if (setTopPlane != null)
                    {
                        var setBottomPlane = BottomChordPlanes[0] as TrussPlane;
                        if (setBottomPlane != null)
                        {
                            _ = setTopPlane.SetDownInfo.GetVDistance;
                            setTopPlane.SetDownInfo = new SetdownInfo();
                            var plane = tLineC.Get3DLineSeg(ElevationReferenceHeight).VerticalPlane();
                            var intrSetdn = 0.0f;
                            LineEq3D line_setDown;
                            LineEq3D line_setUp;
                            // Both chord planes are cut by a vertical plane through tLineC at the
                            // reference height, and the distance between the two cut lines is the
                            // gap between the chords. If either cut fails, that gap stays 0.
                            if (setTopPlane.PlaneEqn.Intersect(plane, out line_setDown) && (setBottomPlane.PlaneEqn.Intersect(plane, out line_setUp)))
                            {
                                bool ok;
                                intrSetdn = line_setDown.ShortestDistanceBetween(line_setUp, out ok);
                            }

                            var pitchAngle = setTopPlane.PlaneEqn.CalculatePitch(AngleUnits.Radians);
                            // The lift is half the top chord width times the tangent of its pitch.
                            // For example, width 4 at a 45° pitch gives 2; a centred edge doubles
                            // it to 4, and a bottom chord edge sets it to 0.
                            var TCWidthLift = TcMaterialsWidth / 2 * (float)Math.Tan(pitchAngle);
                            switch (Properties.Edge)
                            {
                                case TrussEdgeDefinition.BottomChord:
                                    {
                                        TCWidthLift = 0.0f;
                                        break;
                                    }
                                case TrussEdgeDefinition.Center:
                                    {
                                        TCWidthLift *= 2.0f;
                                        break;
                                    }
                            }

                            float depth = TcMaterialsDepth;
                            if (IsStackedRafter)
                                depth *= 2.0f;

                            // For example, a gap of 10 with depth 3 and lift 2 gives a setdown of
                            // 5. A stacked rafter doubles the depth, so with depth 6 the setdown
                            // becomes 2.
                            var setDownHeightFinnal = intrSetdn - (depth + TCWidthLift);

                            setDown.SetValues(0.0f, SetdownInfo.SetdownMethod.PerpendicularSDM, SetdownInfo.SetdownChord.TopChord, setDownHeightFinnal, Properties.HipInfillOverframeType);
                            setTopPlane.SetDownInfo = setDown;
                        }
                    }
                }
            }

            var tProfile = this.TrussProfile;
            // The truss profile change is reported only when build_truss adjusted planes.
            if (adjustPlanes)
                this.DesignDataCache.AddUpdateNotification(this, ModeledTrussChangeType.TrussProfile);

            CleanUpAfterRebuild();
            // The full plane sets saved before the build are put back only after cleanup has run
            // on the narrowed ones.
            if (oldsetPlanes != null)
                TCPlanes = oldsetPlanes;
            if (oldaltsetPlanes != null)
                AltTCPlanes = oldaltsetPlanes;

            return adjustPlanes;
        }

        private void RemoveMultiTCPlanes()
        {
            // Removes from the end so the indices still to visit stay valid, and keeps only the
            // plane at index 0. Empty and single-plane collections are left unchanged.
            for (int i = TCPlanes.Count - 1; i > 0; i--)
                TCPlanes.RemoveAt(i);
        }

        private void RemoveMultiBCPlanes()
        {
            for (int i = BCPlanes.Count - 1; i > 0; i--)
                BCPlanes.RemoveAt(i);
        }

        private void SetPlanesForHangingBeam()
        {
            // Absolute bottom chord planes are dropped before trimming. After trimming, at most
            // one plane is left on each chord.
            for (int i = BCPlanes.Count - 1; i > -1; i--)
            {
                if ((BCPlanes[i] as TrussPlane).PlaneType == TrussPlaneType.Absolute)
                    BCPlanes.RemoveAt(i);
            }
            RemoveMultiBCPlanes();
            RemoveMultiTCPlanes();

            var refDist = DefaultBCHeight - BCDrop;
            // When there is no top chord plane, it is made crDepth above the remaining bottom
            // chord plane. If no bottom chord plane is left either, both are made horizontal. For
            // example, DefaultBCHeight 100 and BCDrop 10 give refDist 90, and TrussDepth 30 with
            // AllTCDrop 5 gives crDepth 25 and topDist 115.
            if (TCPlanes.Count == 0)
            {
                var crDepth = Properties.TrussDepth - AllTCDrop;
                if (BCPlanes.Count == 1)
                {
                    TCPlanes.Add(new TrussPlane(BCPlanes[0].Plane().ParallelPlane(-crDepth)));
                    return;
                }
                var topDist = refDist + crDepth;
                var plane = new Plane3D(0, 0, 1, -topDist);
                TCPlanes.Add(new TrussPlane(plane));

                plane = new Plane3D(0, 0, 1, -refDist);
                BCPlanes.Add(new TrussPlane(plane));
            }
        }

        /// <summary>
        /// To process bottom chord plane for rafter truss
        /// </summary>
        private bool SetBtmChdPlnForRafter(Point3DArray topChordPoints, float topBtmChrdsMatDepth)
        {
            // tcVec crossed with the horizontal vector perpendicular to it gives a normal that is
            // perpendicular to the chord and lies in its vertical plane. The new plane therefore
            // contains the top chord line and tilts only along it. A vertical chord is rejected
            // because its cross product with the vertical would be zero.
            if (this.TCPlanes.Count == 1 && this.TCPlanes[0] != null &&
                  topChordPoints.Count == 2 && !new LineSeg3D(topChordPoints[0], topChordPoints[1]).IsVertical())
            {
                this.BCPlanes.Clear();
                Vector3D planeVetical = new Vector3D(0, 0, 1); //vetical vector 
                Vector3D tcVec = new Vector3D(topChordPoints[0], topChordPoints[1]); // vector along LineSeg along Top Chord
                Vector3D vecHLine = tcVec.CrossProduct(planeVetical); // vector for horizontal line which creats a plane
                var setDownTC = new TrussPlane(new Plane3D(tcVec.CrossProduct(vecHLine), topChordPoints[0]));

                var setDownValue = 0.0f;
                if (setDownTC.SetDownInfo.IsSetDown())
                {
                    setDownValue += (float)setDownTC.SetDownInfo.GetDistance;
                }
                // The bottom chord plane is set down vertically by the combined chord depth, plus
                // any setdown the new plane already reports.
                setDownTC.SetDownInfo.SetValues(setDownValue + topBtmChrdsMatDepth, SetdownInfo.SetdownMethod.RealVerticalSDM, SetdownInfo.SetdownChord.BottomChord, 0.0, Properties.HipInfillOverframeType);
                this.BCPlanes.Add(setDownTC);
                return true;
            }
            return false;
        }

        /// <summary>
        /// To process top chord plane for rafter truss
        /// </summary>
        private bool SetTopChdPlnForRafter(Point3DArray bottomChordPoints, float topBtmChrdsMatDepth)
        {
            // This mirrors SetBtmChdPlnForRafter: the top chord plane is built from the two bottom
            // chord points and given a negative vertical setdown of the combined depth, so it sits
            // above the bottom chord.
            if (this.BCPlanes.Count == 1 && this.BCPlanes[0] != null &&
                bottomChordPoints.Count == 2 && !new LineSeg3D(bottomChordPoints[0], bottomChordPoints[1]).IsVertical())
            {
                this.TCPlanes.Clear();
                Vector3D planeVetical = new Vector3D(0, 0, 1); //vetical vector 
                Vector3D bcVec = new Vector3D(bottomChordPoints[0], bottomChordPoints[1]); // vector along LineSeg along Bottom Chord
                Vector3D vecHLine = bcVec.CrossProduct(planeVetical); // vector for horizontal line which creats a plane
                var setupBC = new TrussPlane(new Plane3D(bcVec.CrossProduct(vecHLine), bottomChordPoints[0]));

                setupBC.SetDownInfo.SetValues(-topBtmChrdsMatDepth, SetdownInfo.SetdownMethod.RealVerticalSDM, SetdownInfo.SetdownChord.TopChord, 0.0, Properties.HipInfillOverframeType);
                this.TCPlanes.Add(setupBC);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calls to this method are dropped unless DEBUG is defined. It walks the top chord planes
        /// of an all-top-dropped truss, skips captivator planes, and stops at the first plane that
        /// has no setdown and is not an absolute plane marked ExtraForSetDown.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugOnly_ValidateDroppedTrusses()
        {
            if (this.IsAllTopDropped)
            {
                var tcplanes = this.GetAllTopChordPlanes();
                foreach (TrussPlane plane in tcplanes)
                {
                    if (plane.DefinedFromPlane && plane.ContainedIPlane.Properties.Type == PlaneType.Captivator)
                        continue;

                    if (!plane.SetDownInfo.IsSetDown() && !(plane.PlaneType == TrussPlaneType.Absolute && plane.ExtraForSetDown))
                        break;
                }

                if (Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Lumberpro))
                    return; // don't really care if some planes have setdown set, as long as the planes are logically correct.
            }
        }
    }
}
