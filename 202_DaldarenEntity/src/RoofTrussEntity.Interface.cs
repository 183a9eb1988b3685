using System;
using System.Collections.Generic;
using LormeNix.Settings;
using Daldaren.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.MemberProblemEvaluation;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Accessory;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using TrussType = LormeNix.ModeledTruss.TrussType;
    public partial class RoofTrussEntity : TrussEntity, ITruss, ISupportRoofAccessories, IRoofTruss
    {
        #region Struts

        public void AutoStrutRoofTruss(IConnectionList conns, HitTestDetail.End endToStrut)
        {
            // PTC must be non-null here.
            var polyCount = TrussProfile.PTC.Count;

            // Fewer than two top-chord profile points give nothing to measure, so no strut is
            // added.
            if (polyCount < 2)
            {
                return;
            }

            bool singleSupporter = false;
            IStructural strutSupporter = null;
            float strutEndOverhangLength = 0;

            if (Type == TrussType.RoofRafter)
            {
                float rafterOverhangThreshold = UnitsFactory.DefaultInstance.DistanceToInternal(350F, LengthUnits.MM);

                //Check to make sure that the rafter is not a hip
                var rafterStartPoint = TrussProfile.PTC[0];

                // A horizontal run under 350 mm is treated as a hip rafter and is never auto
                // strutted.
                if (Math.Abs(TrussProfile.PTC[polyCount - 1].X - rafterStartPoint.X) < rafterOverhangThreshold)
                {
                    return;
                }

                if (IsStructuralFasciaSupportAtEnd(endToStrut == HitTestDetail.End.Start, conns))
                {
                    return;
                }

                if (GetRafterLeftRightConnections(conns, ignoreFascia: true, out var leftConn, out var rightConn))
                {
                    // A missing side, or the same connection on both sides, means a single
                    // supporter. The ratio check is then skipped.
                    if (leftConn == null || rightConn == null || Equals(leftConn, rightConn))
                    {
                        singleSupporter = true;
                    }
                    else
                    {
                        if (leftConn != rightConn)
                        {
                            if (!IsSupporterSuitableForStrutCreation(endToStrut == HitTestDetail.End.Start ? leftConn.Supporter : rightConn.Supporter))
                            {
                                return;
                            }
                        }

                        // The overhang at the strutted end comes from the bearing positions, not
                        // from the truss's stored overhang.
                        CalculateSpanInfoFromBearings(leftConn, rightConn, out float backspanSpan, out float leftOverhangMaybe, out float rightOverhangMaybe);

                        strutEndOverhangLength = endToStrut == HitTestDetail.End.Start ? leftOverhangMaybe : rightOverhangMaybe;

                        if (!CheckAutoStrutRatio(endToStrut, backspanSpan, strutEndOverhangLength))
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // A rafter with no usable connections is not strutted.
                    return;
                }
            }
            else
            {
                if (IsStructuralFasciaSupportAtEnd(endToStrut == HitTestDetail.End.Start, conns))
                {
                    return;
                }

                float referenceSpan = 0;

                if (endToStrut == HitTestDetail.End.Start)
                {
                    strutEndOverhangLength = LeftOverHang;
                    // By default the reference span is the full span less the cantilever and
                    // overhang on the strutted end.
                    referenceSpan = Span(true) - LeftCantilever - strutEndOverhangLength;
                }
                else
                {
                    strutEndOverhangLength = RightOverHang;
                    referenceSpan = Span(true) - RightCantilever - strutEndOverhangLength;
                }

                if (GetLeftRightConnections(conns, true, out var leftConn, out var rightConn))
                {
                    if (leftConn != null && rightConn != null)
                    {
                        CalculateSpanInfoFromBearings(leftConn, rightConn, out float backspanSpan, out float leftOverhangMaybe, out float rightOverhangMaybe);

                        //Check for a better reference span
                        if (endToStrut == HitTestDetail.End.Start)
                        {
                            if (rightOverhangMaybe < strutEndOverhangLength)
                            {
                                referenceSpan = backspanSpan;
                                strutEndOverhangLength = rightOverhangMaybe;
                            }
                        }
                        else if (endToStrut == HitTestDetail.End.End)
                        {
                            if (leftOverhangMaybe < strutEndOverhangLength)
                            {
                                referenceSpan = backspanSpan;
                                strutEndOverhangLength = leftOverhangMaybe;
                            }
                        }
                    }
                }
  
                if (!CheckAutoStrutRatio(endToStrut, referenceSpan, strutEndOverhangLength))
                {
                    return;
                }

                // The supporter found here only sets the single-supporter flag. A null supporter
                // leaves it false.
                if (GetHighEndSupporter(conns, endToStrut, out strutSupporter, out bool backspanOnly) && strutSupporter != null)
                {
                    singleSupporter = backspanOnly;
                }
            }

            // Auto strutting always goes through StrutGeneralTruss as a non-hip truss, passing the
            // overhang worked out above.
            StrutGeneralTruss(endToStrut, singleSupporter, false, true, strutEndOverhang: strutEndOverhangLength);
        }
        /// <summary>
        /// Implements manual strutting for the truss
        /// </summary>
        /// <param name="endToStrut">end of the truss to use strut</param>
        public bool ManualStrut(HitTestDetail.End endToStrut)
        {
            // Toggles an existing strut off. MANUAL goes to NO_STRUT and AUTOMATIC goes to
            // FORCE_NO_STRUT, so later auto strutting leaves that end alone. It returns false only
            // when the state changed. FORCE_NO_STRUT, or an end that was never strutted, returns
            // true with no change.
            if (endToStrut == HitTestDetail.End.End && RightStrutType != StrutType.NO_STRUT)
            {
                if (RightStrutType == StrutType.FORCE_NO_STRUT)
                {
                    return true;
                }

                if (RightStrutType == StrutType.MANUAL_STRUT)
                {
                    RightStrutType = StrutType.NO_STRUT;
                }
                else if (RightStrutType == StrutType.AUTOMATIC_STRUT)
                {
                    RightStrutType = StrutType.FORCE_NO_STRUT;
                }

                EntityChanged(this, EntityChangeType.Messaging);
                return false;
            }
            else if (endToStrut == HitTestDetail.End.Start && LeftStrutType != StrutType.NO_STRUT)
            {
                if (LeftStrutType == StrutType.FORCE_NO_STRUT)
                {
                    return true;
                }

                if (LeftStrutType == StrutType.MANUAL_STRUT)
                {
                    LeftStrutType = StrutType.NO_STRUT;
                }
                else if (LeftStrutType == StrutType.AUTOMATIC_STRUT)
                {
                    LeftStrutType = StrutType.FORCE_NO_STRUT;
                }

                EntityChanged(this, EntityChangeType.Messaging);
                return false;
            }

            return true;
        }

        //Check the input angle with the ratio and apply the struts if needed
        private bool CheckAutoStrutRatio(HitTestDetail.End strutEnd, float supportedBackSpan, float strutEdnOverhang)
        {
            //In the past we have called the same method for the pitch and bevel ratio checkings depending on the truss type.
            //Also we have used the truss to determine its self whether it has bevel bottom angle or not.
            //However, we could come to the situations that we need to apply the bevel ratio for pitch truss and apply the ratio for scissor truss.
            //Therefore, to make the code clearer and readable, create this method to called to apply the 1:1.5 ration checking.
            return CheckOneToOnePointFiveBackSpanRatio(strutEnd, supportedBackSpan, strutEdnOverhang);
        }
        /// <summary>
        /// Check the input angle with the 1:1.5 ratio and apply the struts if needed
        /// </summary>
        /// <param name="strutEnd">struts end position</param>
        /// <param name="supportedBackSpan">input span</param>
        /// <param name="strutEdnOverhang">strut end overhang</param>
        private bool CheckOneToOnePointFiveBackSpanRatio(HitTestDetail.End strutEnd, float supportedBackSpan, float strutEdnOverhang)
        {
            // The cantilever on the strutted end counts toward the overhang side of the ratio.
            float refSpan = 0;

            if (strutEnd == HitTestDetail.End.Start)
            {
                refSpan = LeftCantilever + strutEdnOverhang;
            }
            else
            {
                refSpan = RightCantilever + strutEdnOverhang;
            }

            // input angle >= minimum backScan angle
            if (refSpan * 1.5f >= supportedBackSpan)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Evaluates whether a given roof truss is the only inbound supporter to another roof truss.
        /// </summary>
        /// <param name="conns">The connections of the roof truss to possibly support.</param>
        /// <param name="EndSupporter">The roof truss to check as the only supporter.</param>
        /// <returns><b>true</b> if the given roof truss is the only inbound supporter for the given roof truss's connections; otherwise, <b>false</b>.</returns>
        private bool IsOnlySupport(IConnectionList conns, RoofTrussEntity EndSupporter)
        {
            // Verify there is an EndSupporter to evaluate.
            if (EndSupporter == null)
            {
                return false;
            }

            // Verify there are connections to analyze.
            if (conns.Count > 0)
            {
                // Any wall or beam supporter fails at once. Otherwise exactly one roof truss may
                // support this one, and it must be the same instance as EndSupporter.
                int inboundRoofTrussCount = 0;
                RoofTrussEntity soleRoofTrussSupporter = null;

                // Calculate the number of inbound connections.
                foreach (IConnection conn in conns)
                {
                    // Verify the connection is active and has a supported and supporter, because it may be so many other things...
                    if (conn.Status != ConnectionStatus.Deleted && conn.Supported != null && conn.Supporter != null && conn.Supported.StructureType == StructuralType.RoofTruss)
                    {
                        // Verify that the connection's supporter is not a wall or beam.
                        if (conn.Supporter.IsWall() || conn.Supporter.IsBeam())
                        {
                            return false;
                        }

                        // Verify that the connection's supporter is a roof truss.
                        if (conn.Supporter.IsRoofTruss())
                        {
                            ++inboundRoofTrussCount;
                            soleRoofTrussSupporter = (RoofTrussEntity)conn.Supporter;
                        }
                    }
                }
                // When several roof truss supporters exist, the count rules them out even if the
                // last one matches.
                return (inboundRoofTrussCount == 1) && (soleRoofTrussSupporter == EndSupporter);
            }
            return false;
        }

        /// <summary>
        /// General truss Strut
        /// </summary>
        /// <param name="endToStrut">truss end to strut, either left or right</param>
        /// <param name="bSupportedByHipOnly">hip girder supports only the truss if = true</param>
        /// <param name="isHipTruss">indicates if it is a hip truss</param>
        public bool StrutGeneralTruss(HitTestDetail.End endToStrut, bool bSupportedByHipOnly, bool isHipTruss, bool autoStrut = false, float? strutEndOverhang = null)
        {
            var differenceInHeights = LeftHeelHeight() - RightHeelHeight();
            bool onlyLeftEndShouldBeStruted = (differenceInHeights <= Units.ToleranceDistance);
            bool heelsAreStructurallyTheSame = LeftHeelHeight().IsEqual(RightHeelHeight(), Units.ToleranceDistance);

            // Heels equal within tolerance allow either end to be strutted. Otherwise only the
            // lower heel's end qualifies: a left heel not higher than the right allows only Start,
            // and a higher left heel allows only End. For example, heels of 100 and 150 give a
            // difference of -50, so only Start may be strutted.
            if ((onlyLeftEndShouldBeStruted && endToStrut != HitTestDetail.End.Start && !heelsAreStructurallyTheSame) || (!onlyLeftEndShouldBeStruted && endToStrut != HitTestDetail.End.End && !heelsAreStructurallyTheSame))
            {
                return false;
            }

            // *** changed the criteria for strutting by looking only into the bottom chord tributary width because the truss may not have the tributary width to start with.
            if (Properties.BottomChordTributaryWidth > UnitsFactory.DefaultInstance.DistanceToInternal(1250F, LengthUnits.MM))
            {
                return false;
            }
            // When the truss is supported only from the backspan, the minimum-overhang limit is
            // waived. Unless an explicit overhang is passed in, the overhang is then taken as
            // zero.
            bool bBackSpanCriteria = bSupportedByHipOnly;     //Check for hip girder if it is the backspan supporter
            float refSpan = 0;
            float weight = UnitsFactory.DefaultInstance.DistanceToInternal(350, LengthUnits.MM);
            float minCanti = UnitsFactory.DefaultInstance.DistanceToInternal(200, LengthUnits.MM);
            float strutEndOverhangLength = 0;

            if (strutEndOverhang != null)
            {
                strutEndOverhangLength = strutEndOverhang.Value;
            }
            else if (bBackSpanCriteria)
            {
                strutEndOverhangLength = 0;
            }
            else
            {
                strutEndOverhangLength = endToStrut == HitTestDetail.End.Start ? LeftOverHang : RightOverHang;
            }

            if (isHipTruss)
            {
                refSpan = UnitsFactory.DefaultInstance.DistanceToInternal(1350, LengthUnits.MM);
            }
            else
            {
                refSpan = UnitsFactory.DefaultInstance.DistanceToInternal(950, LengthUnits.MM);
            }

            // Manual calls mark the end MANUAL_STRUT and auto calls mark it AUTOMATIC_STRUT.
            // ManualStrut later treats these two differently.
            StrutType strutType = StrutType.MANUAL_STRUT;

            if (autoStrut)
            {
                strutType = StrutType.AUTOMATIC_STRUT;
            }

            float tolerance = Units.ToleranceDistance;

            if (endToStrut == HitTestDetail.End.Start)
            {
                // For Start, three things must hold. The overhang is at least 350 mm, or the truss
                // is backspan-supported only. The overhang is no more than refSpan (950 mm, or
                // 1350 mm for a hip). The left cantilever is no more than 200 mm. All comparisons
                // use the distance tolerance.
                if ((bBackSpanCriteria || (strutEndOverhangLength.IsGreaterThanOrEqual(weight, tolerance))) && (strutEndOverhangLength.IsLessThanOrEqual(refSpan, tolerance) && LeftCantilever.IsLessThanOrEqual(minCanti, tolerance)))
                {
                    LeftStrutType = strutType;
                    EntityChanged(this, EntityChangeType.Messaging);
                    return true;
                }
            }
            else if (bBackSpanCriteria || (strutEndOverhangLength.IsGreaterThanOrEqual(weight, tolerance)))
            {
                if (strutEndOverhangLength.IsLessThanOrEqual(refSpan, tolerance) && (RightCantilever.IsLessThanOrEqual(minCanti, tolerance)))
                {
                    RightStrutType = strutType;
                    EntityChanged(this, EntityChangeType.Messaging);
                    return true;
                }
            }
            return false;
        }

        //checks for hip trusses if they need to be struted and strut them
        private void AutoStrutHip()
        {
            // Runs only when neither end has any strut state, so a FORCE_NO_STRUT set by the user
            // is kept.
            if (LeftStrutType == StrutType.NO_STRUT && RightStrutType == StrutType.NO_STRUT && IsHipTruss())
            {
                HitTestDetail.End end = HitTestDetail.End.Start;

                // Hips are strutted at the lower heel, which matches the end StrutGeneralTruss
                // accepts. Equal heels choose Start.
                if (LeftHeelHeight() > RightHeelHeight())
                {
                    end = HitTestDetail.End.End;
                }

                StrutGeneralTruss(end, false, true, true);
            }
        }

        private bool PlaneSlopeMatches(Plane3D planeEqn)
        {
            if (planeEqn != null)
            {
                // The plane normal is reduced to its horizontal part and normalised. A near-zero
                // cross product with the truss line direction means the plane slopes along this
                // truss.
                FPoint thisTrussNormal = new FPoint(planeEqn.A, planeEqn.B).NormalizedVector();
                FPoint dirVector = tLineC.LineDirection;
                if (Math.Abs(GlobalGeometry.CrossProduct(thisTrussNormal, dirVector)) < Units.ToleranceDistance) // if plane normal and other truss's normal are at a 0 angle
                {
                    return true;
                }
            }
            return false;
        }

        private bool GetHighEndSupporter(IConnectionList conns, HitTestDetail.End strutEnd, out IStructural highEndSupporter, out bool singleSupporter)
        {
            highEndSupporter = null;
            singleSupporter = false;

            IStructural supported = conns.ConnectionEntity;

            if (supported == null || (!(supported is IRoofTrussBase)))
            {
                return false;
            }

            // The proximity check uses the tlinec point at the opposite end from the one being
            // strutted: EndPoint for Start and StartPoint for End.
            FPoint tlinecEndOrigin = tlinec.EndPoint;
            if (strutEnd == HitTestDetail.End.End)
            {
                tlinecEndOrigin = tlinec.StartPoint;
            }

            bool returnStatus = false;
            float maxHeight = float.MinValue;

            if (conns.Count > 0)
            {
                float tolerance = UnitsFactory.DefaultInstance.DistanceToInternal(36F, LengthUnits.Inches);
                foreach (IConnection conn in conns)
                {
                    // Deleted connections and connections that support other entities are ignored.
                    if (conn.Status != ConnectionStatus.Deleted && conn.Supported == supported && conn.Supporter != null)
                    {
                        // On the first matching connection this is true, and every later match
                        // sets it false. It therefore ends true only when exactly one connection
                        // supports this truss.
                        singleSupporter = !returnStatus;
                        returnStatus = true;

                        bool found = true;

                        //Potential for shifted connections, so cross check the actual connections distance with the polythings
                        foreach (Point3D p3d in conn.PolyThing)
                        {
                            if (tlinecEndOrigin.DistanceSq(p3d.Point2D()) > tolerance)
                            {
                                found = false;
                                break;
                            }
                        }

                        if (found)
                        {
                            var maxZ = conn.PolyThing.MaxZ();

                            // Among the near connections, the supporter with the highest MaxZ
                            // wins. Ties within tolerance keep the earlier connection.
                            if (maxZ.IsGreaterThan(maxHeight, Units.ToleranceDistance))
                            {
                                maxHeight = maxZ;
                                // The cast throws if a matching connection is not an
                                // ITrussTypingConnection.
                                highEndSupporter = ((ITrussTypingConnection)conn).SupporterEntity;
                            }
                        }
                    }
                }
            }

            // True means at least one supporting connection exists, even when none was near enough
            // to set highEndSupporter.
            return returnStatus;
        }

        private bool GetRafterLeftRightConnections(IConnectionList conns, bool ignoreFascia, out IConnection leftConnection, out IConnection rightConnection)
        {
            return GetLeftRightConnections(conns, ignoreFascia, out leftConnection, out rightConnection, requireRafterCheck: true);
        }

        private bool GetRafterLeftRightSupportConnections(IConnectionList conns, bool ignoreFascia, out IConnection leftConnection, out IConnection rightConnection)
        {
            return GetLeftRightSupportConnections(conns, ignoreFascia, out leftConnection, out rightConnection, requireRafterCheck: true);
        }

        private bool GetLeftRightConnections(IConnectionList conns, bool ignoreFascia, out IConnection leftConnection, out IConnection rightConnection, bool requireRafterCheck = false)
        {
            return GetLeftRightSupportConnections(conns, ignoreFascia: true, out leftConnection, out rightConnection, requireRafterCheck);
        }

        private bool GetLeftRightSupportConnections(IConnectionList conns, bool ignoreFascia, out IConnection leftConnection, out IConnection rightConnection, bool requireRafterCheck = false)
        {
            leftConnection = null;
            rightConnection = null;

            IStructural supported = conns.ConnectionEntity;
            // Earthed entities, and non-rafters when the rafter check is required, produce no
            // connections.
            if (supported == null || (requireRafterCheck && !supported.IsRafter()) || supported.Earthed)
            {
                return false;
            }

            float tolerance = Units.ToleranceDistance;
            float rightPt = float.MinValue;
            float leftPt = float.MaxValue;
            foreach (IConnection conn in conns)
            {
                if (conn.Status != ConnectionStatus.Deleted && conn.Supported == supported && conn.Supporter != null)
                {
                    if (!ignoreFascia || !conn.Supporter.IsFascia())
                    {
                        // The active bearings are fetched again for every qualifying connection.
                        var activeBearings = GetActiveBearings();

                        bool connectionSupportedByGirderBearing = false;

                        // Only supporters that also appear on an active bearing take part in the
                        // left/right choice.
                        foreach (IBearing bearing in activeBearings)
                        {
                            if (Equals(bearing.Connection.Supporter, conn.Supporter))
                            {
                                connectionSupportedByGirderBearing = true;
                                break;
                            }
                        }
                        if (connectionSupportedByGirderBearing == false) continue;

                        //So instead of using the first left polyline segment (which can often be the top of a connection), we'll use the whole list now.
                        //tlinec is used as our reference line for rafters - because they could be leaning.
                        var refPt = tlinec.StartPoint;
                        // Every poly point is measured against the tlinec start. The nearest point
                        // picks the left connection and the farthest picks the right, so one
                        // connection can be both.
                        foreach (Point3D p3D in conn.PolyThing)
                        {
                            float distSq = refPt.DistanceSq(p3D.Point2D());

                            if (distSq.IsLessThan(leftPt, tolerance))
                            {
                                leftConnection = conn;
                                leftPt = distSq;
                            }
                            if (distSq.IsGreaterThan(rightPt, tolerance))
                            {
                                rightConnection = conn;
                                rightPt = distSq;
                            }
                        }
                    }
                }
            }

            // True when either side was found. Callers must still handle a null on the other side.
            return (leftConnection != null || rightConnection != null);
        }

        /// <summary>
        /// Returns whether the given hip truss supports other roof trusses on any of its outgoing connections.
        /// </summary>
        /// <param name="conns">The connection list.</param>
        /// <param name="strutEnd">The strut end.</param>
        public bool HipSupportsOtherTrusses(IConnectionList conns, HitTestDetail.End strutEnd)
        {
            if (conns.Count > 0)
            {
                foreach (IConnection conn in conns)
                {
                    // Only live connections where this truss is the supporter and a roof truss is
                    // supported count. The strutEnd argument does not affect the result.
                    if (conn.Status != ConnectionStatus.Deleted && conn.Supported != null && conn.Supporter != null && conn.Supporter == this && conn.Supported.StructureType == StructuralType.RoofTruss)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion Struts


        public EntitySegment ClosestEntitySegment(FPoint refPoint)
        {
            // this deals with points that are outside the bounding region of the roofttruss
            float distA = tLineA.DistanceSq(refPoint);
            float distB = tLineB.DistanceSq(refPoint);

            // Ties go to TLineA.
            if (distA.IsLessThanOrEqual(distB, Units.ToleranceDistance))
            {
                return new EntitySegment(this, TrussLineID.TLineA);
            }

            return new EntitySegment(this, TrussLineID.TLineB);
        }
        /// <summary>
        /// Gets the edges. Edge to be defined in CCW direction. A to B to C to ... to A
        /// </summary>
        /// <returns>LineEqArray of 2 edges</returns>
        public LineEqArray Edges
        {
            get
            {
                // A new array is built on each access.
                return new LineEqArray()
                {
                    new LineEq(tLineA),
                    new LineEq(tLineB)
                };
            }
        }

        public bool IsBackspanStartInvolvedInR10
        {
            get { return false; }
        }

        public bool IsBackspanEndInvolvedInR10
        {
            get { return false; }
        }

        public LineSeg BackspanStartSupportLine
        {
            get { return null; }
        }

        public LineSeg BackspanEndSupportLine
        {
            get { return null; }
        }

        public bool CanSupportOutlooker
        {
            get { return true; }
        }

        #region IBackspanSupport Members

        bool IBackspanSupport.IsTopDefinedByPlane(Plane3D plane, out List<LineSeg> segments)
        {
            segments = new List<LineSeg>();
            bool ret = false;

            // Every coincident top-chord plane adds its chord as a 2D segment, so several segments
            // can be returned.
            foreach (TrussPlane truss in TCPlanes)
            {
                if (truss.Plane(false).IsCoincident(plane))
                {
                    segments.Add(new LineSeg(truss.ChordSegment[0].Point2D(), truss.ChordSegment[1].Point2D()));
                    ret = true;
                }
            }

            return ret;
        }

        bool IBackspanSupport.IsTopDefinedByPlane(IPlane plane)
        {
            return TCPlanes.Contains(plane);
        }

        public IPlane FlatTopReferencePlane
        {
            get
            {
                // With no horizontal top segment there is no flat reference plane.
                LineSeg3D line = this.GetHighestHorizontalTopLineSegment();
                if (line == null)
                {
                    return null;
                }
                foreach (TrussPlane truss in TCPlanes)
                {
                    // IsEqualTo returns -1 when the segment does not match this chord.
                    if (line.IsEqualTo(truss.ChordSegment) != -1)
                    {
                        return truss.ContainedIPlane;
                    }
                }
                return null;
            }
        }

        public IPlane SlopeTopReferencePlane1
        {
            get
            {
                int index = this.GetHighestSafePointIndex;
                // An index of 0 means the peak is at the first point, so there is no plane before
                // it. Both slope planes are then null.
                if (index > 0)
                {
                    // This is the top-chord plane leading up to the highest point.
                    return TCPlanes[index - 1].ContainedIPlane;
                }
                return null;
            }
        }

        public IPlane SlopeTopReferencePlane2
        {
            get
            {
                int index = this.GetHighestSafePointIndex;
                if (index > 0)
                {
                    // This is the top-chord plane leading down from the highest point.
                    return TCPlanes[index].ContainedIPlane;
                }
                return null;
            }
        }

        private int GetHighestSafePointIndex
        {
            get
            {
                Daldaren.Geometry.Point3DArray topChord = this.PiggybackSafeTCPoints;
                int highestIndex = 0;
                for (int i = 1; i < this.TCPlanes.Count; i++)
                {
                    // Points within tolerance of the current highest replace it, so on a flat top
                    // the last such index wins. The loop reads PiggybackSafeTCPoints up to
                    // TCPlanes.Count - 1, so it needs at least that many points.
                    if (topChord[i].Z > topChord[highestIndex].Z - Units.ToleranceDistance)
                    {
                        highestIndex = i;
                    }
                }
                return highestIndex;
            }
        }
        /// <summary>
        /// Given a line drawn at  any height, figure out the offset  distance a and b the starting and end locations
        /// </summary>
        /// <param name="entityDetail">pathofline</param>
        public float HorizontalOffset(EntitySegment entityDetail)
        {
            // The offset is measured from the line through the first two points of tLineA to the
            // given segment's 2D line.
            LineEq line1 = new LineEq(tLineA[0], tLineA[1]);
            LineEq line2 = entityDetail.Eq2D;
            return line1.ParallelDist(line2);
        }
        #endregion
    }
}
