/*
 * Classifies where other walls connect along this wood wall, builds Junction entities from groups
 * of connection objects, and works out how far sheathing is held back at each wall end where
 * another wall meets it. CreateJunction first runs GetJunctionLocationAttributes to settle the
 * junction type and the combined extent and faces of the connections. It then builds properties
 * for that type, applies the extent and faces to them, and registers the junction as a child
 * entity. The classifiers test mid-break before side-break, then side-break before corner, so a
 * connection that meets several tests takes the earliest. The two holdback calculations branch on
 * corner type, on whether the angle between primary lines is acute or obtuse, and on the sheathing
 * corner method, and combine small geometric helpers that measure distances from line
 * intersections.
 */
using System;

using Daldaren.Geometry;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

using Daldaren.ServiceInterfaces;

using Daldaren.Entity.SheetZones;

namespace Daldaren.Entity
{
    /// <summary>
    /// A wood based wall, sized by the user, but materials usually automatically generated.
    /// </summary>
    [Serializable]
    internal partial class WoodWall : CommonWall, IWoodWall
    {
        #region Junction Methods
        /// <summary>
        /// Gets the attributes about the junction location from the set of connection objects.
        /// </summary>
        /// <param name="connections">The connections which make up the junction.</param>
        /// <param name="primary">The primary side affected by the connections.</param>
        /// <param name="secondary">The secondary side affected by the connections.</param>
        /// <param name="start">The start of the junction.</param>
        /// <param name="end">The end of the junction.</param>
        /// <param name="type">The type of the junction to be created.</param>
        private void GetJunctionLocationAttributes(ConnectionObjectList connections, out bool primary, out bool secondary, out float start, out float end, ref JunctionType type)
        {
            // Both face flags start false and are set only by connections actually found. The
            // extent starts inverted, at positive and negative infinity, so the first junction
            // connection replaces both bounds. If the list holds no JunctionConnectionObject, the
            // bounds stay inverted, and the width computed later from them is negative infinity.
            primary = false;
            secondary = false;
            start = float.PositiveInfinity;
            end = float.NegativeInfinity;
            // Connections that are not JunctionConnectionObject fail the 'as' cast and are skipped
            // entirely. They affect neither the type, the extent nor the face flags.
            foreach (ConnectionObject conn in connections)
            {
                JunctionConnectionObject jco = conn as JunctionConnectionObject;
                // The type parameter is passed by ref, so the caller's value survives when no test
                // matches. Each junction connection that does match overwrites it, so the last
                // classified connection in the list decides the final type. The tests run in the
                // same priority order as GetJunctionType, with mid-break first, then side-break,
                // then corner.
                if (jco != null)
                {
                    //Add new handling of 'mid break' junction type.
                    if (IsStartMidBreakJunctionConnection(jco))
                    {
                        type = JunctionType.StartMidJunctionBreak;
                    }
                    else if (IsEndMidBreakJunctionConnection(jco))
                    {
                        type = JunctionType.EndMidJunctionBreak;
                    }
                    else if (IsSideBreakCornerJunctionConnection(jco, WallInputEnd.Start))
                    {
                        type = JunctionType.StartSideBreak;
                    }
                    else if (IsSideBreakCornerJunctionConnection(jco, WallInputEnd.End))
                    {
                        type = JunctionType.EndSideBreak;
                    }
                    else if (IsStartCornerJunctionConnection(jco))
                    {
                        type = JunctionType.StartCorner;
                    }
                    else if (IsEndCornerJunctionConnection(jco))
                    {
                        type = JunctionType.EndCorner;
                    }

                    // The extent is the union of all connection spans. For example, spans [2, 3]
                    // and [2.5, 4] give start 2 and end 4, which later become a butting panel
                    // width of 2.
                    if (jco.Start < start)
                    {
                        start = jco.Start;
                    }
                    if (jco.End > end)
                    {
                        end = jco.End;
                    }
                    // Each connection marks exactly one face. A non-primary connection counts as
                    // secondary, so a mix of connections can set both flags.
                    if (jco.PrimarySide)
                    {
                        primary = true;
                    }
                    else
                    {
                        secondary = true;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the Junction Location Attributes to the Junction Properties.
        /// </summary>
        /// <param name="props">The Junction Properties to update.</param>
        /// <param name="start">The start of the junction.</param>
        /// <param name="end">The end of the junction.</param>
        /// <param name="primary">The primary side affected by the connections.</param>
        /// <param name="secondary">The secondary side affected by the connections.</param>
        private void ApplyJunctionLocationAttributesToProperties(ref JunctionProperties props, float start, float end, bool primary, bool secondary)
        {
            // The face flags map to the facing type as follows. Only secondary gives Secondary,
            // only primary gives Primary, and both give Any. When neither flag is set, which
            // happens with no junction connections, primary is false, so the result is Secondary.
            if (!primary)
            {
                props.FlatFacingType = FlatFacingEnum.Secondary;
            }
            else if (!secondary)
            {
                props.FlatFacingType = FlatFacingEnum.Primary;
            }
            else
            {
                props.FlatFacingType = FlatFacingEnum.Any;
            }
            // The width is the span from the lowest connection start to the highest connection end
            // found by GetJunctionLocationAttributes.
            props.ButtingPanelWidth = end - start;
        }

        /// <summary>
        /// Attempts to create a simple (non-intersected) Junction of the specified type with the given connections.
        /// </summary>
        /// <param name="connections">The ConnectionObjects to be used in the Junction.</param>
        /// <param name="type">The JunctionType to create.</param>
        /// <returns>True if the Junction was created successfully, false if an error occurred.</returns>
        internal bool CreateJunction(ConnectionObjectList connections, JunctionType type)
        {
            // This overload is for callers that only need the success flag, so the created
            // junction is discarded.
            Junction junctionCreated;
            return CreateJunction(connections, type, out junctionCreated);
        }

        /// <summary>
        /// Attempts to create a simple (non-intersected) Junction of the specified type with the given connections.
        /// </summary>
        /// <param name="connections">The ConnectionObjects to be used in the Junction.</param>
        /// <param name="type">The JunctionType to create.</param>
        /// <returns>True if the Junction was created successfully, false if an error occurred.</returns>
        internal bool CreateJunction(ConnectionObjectList connections, JunctionType type, out Junction junctionCreated)
        {
            // The order of these steps matters. GetJunctionLocationAttributes may replace the
            // requested type before CreateJunctionProperties sees it, and the extent and face
            // values must exist before they are applied to the properties.
            bool primary;
            bool secondary;
            float start;
            float end;
            GetJunctionLocationAttributes(connections, out primary, out secondary, out start, out end, ref type);
            JunctionProperties properties = CreateJunctionProperties(type, connections);
            ApplyJunctionLocationAttributesToProperties(ref properties, start, end, primary, secondary);
            junctionCreated = new Junction(connections, type, properties);
            // Adding the junction as a child entity is what attaches it to this wall. The method
            // returns true whenever no exception is thrown on the way.
            AddEntity(junctionCreated);
            return true;
        }

        /// <summary>
        /// Looks through the connections for the wood wall on the other side of this one, and
        /// returns the material properties of the thickest such wall. For example, if walls of
        /// thickness 90 and 140 are both connected, the properties of the 140 wall are returned.
        /// </summary>
        public WoodWallMaterialProperties GetJunctionsButtingWallMaterialProperties(ConnectionObjectList conns)
        {
            WoodWallMaterialProperties props = null;
            WoodWall butting = null;
            // The threshold starts at 0, so only walls with positive thickness can be chosen. The
            // comparison is strict, so on equal thickness the first wall found is kept. If no wall
            // qualifies, null is returned.
            float thicknessToBeat = 0;
            foreach (ConnectionObject item in conns)
            {
                // Either end of a connection may be this wall. Both sides are cast, so a non-wood
                // wall on the other side yields null.
                WoodWall supportedOfConnection = item.Supported as WoodWall;
                WoodWall supportingOfConnection = item.Supporter as WoodWall;
                // Find other wall
                if (supportedOfConnection == this)
                {
                    butting = supportingOfConnection;
                }
                else if (supportingOfConnection == this)
                {
                    butting = supportedOfConnection;
                }
                // If it exists, see if it's thicker than any other walls connected to this wall
                if (butting != null)
                {
                    float thickness = butting.Thickness;
                    if (thickness > thicknessToBeat)
                    {
                        thicknessToBeat = thickness;
                        props = butting.Properties.MaterialProperties;
                    }
                }
            }
            return props;
        }

        /// <summary>
        /// Gets a JunctionType based on the positions of the start and end of the ConnectionObject.
        /// </summary>
        /// <param name="jco">JunctionConnectionObject to use in the calculations.</param>
        /// <returns>The JunctionType calculated.</returns>
        internal JunctionType GetJunctionType(JunctionConnectionObject jco)
        {
            // Butting is the fallback when the connection is neither a mid-break, a side-break nor
            // a corner at either end. The tests follow the same priority order as
            // GetJunctionLocationAttributes.
            JunctionType type = JunctionType.Butting;
            if (IsStartMidBreakJunctionConnection(jco))
            {
                type = JunctionType.StartMidJunctionBreak;
            }
            else if (IsEndMidBreakJunctionConnection(jco))
            {
                type = JunctionType.EndMidJunctionBreak;
            }
            else if (IsSideBreakCornerJunctionConnection(jco, WallInputEnd.Start))
            {
                type = JunctionType.StartSideBreak;
            }
            else if (IsSideBreakCornerJunctionConnection(jco, WallInputEnd.End))
            {
                type = JunctionType.EndSideBreak;
            }
            else if (IsStartCornerJunctionConnection(jco))
            {
                type = JunctionType.StartCorner;
            }
            else if (IsEndCornerJunctionConnection(jco))
            {
                type = JunctionType.EndCorner;
            }
            return type;
        }

        /// <summary>
        /// Determines if the connection on specified wall end forms a corner with another wall.
        /// </summary>
        /// <param name="jco">The ConnectonObject containing the intersection info with another wall.</param>
        public bool IsStartCornerJunctionConnection(JunctionConnectionObject jco)
        {
            bool retVal = false;
            // A start corner means the connection begins before a point lying tolerance past the
            // wall's start, and reaches to at least that point. A quarter of the distance
            // tolerance allows a little slack on the reach. For example, with startX 0 and a
            // tolerance of 10, a span of [-5, 12] qualifies. A span of [3, 8] does not, because
            // its end falls short of 10 minus epsilon.
            var startX = WallRegions.StartMostX;
            var tolerance = DefaultConstants.Walls.TolMidBreakJunctionOverlap;
            var epsilon = Units.ToleranceDistance / 4.0f;
            if (jco.Start < startX + tolerance && jco.End >= startX + tolerance - epsilon)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// A side-break corner is a corner at the chosen end where some connecting wood wall also
        /// passes IsCollinearForCombine against this wall at that end. The first such wall found is
        /// enough to return true.
        /// </summary>
        public bool IsSideBreakCornerJunctionConnection(JunctionConnectionObject jco, WallInputEnd endToUse)
        {
            if (endToUse == WallInputEnd.Start && IsStartCornerJunctionConnection(jco)
                || endToUse == WallInputEnd.End && IsEndCornerJunctionConnection(jco))
            {
                foreach (IWoodWall wall in this.ConnectingWalls.Filter(false, typeof(IWoodWall)))
                {
                    if (IsCollinearForCombine(this, wall, endToUse))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first side-break junction that has a connection which no longer passes the
        /// side-break test at that junction's end. Such a junction is one whose collinear partner
        /// is gone or no longer matches. Returns false with a null junction when there is none.
        /// </summary>
        public bool ContainsFloatingSideBreakJunction(out IJunction foundJunction)
        {
            foreach (IJunction junction in this.Junctions)
            {
                if (junction.JunctionType == JunctionType.EndSideBreak || junction.JunctionType == JunctionType.StartSideBreak)
                {
                    foreach (JunctionConnectionObject jco in junction.ConnectionObjects)
                    {
                        // An EndSideBreak junction is checked at the End of the wall, and every
                        // other side-break junction is checked at the Start.
                        if (!IsSideBreakCornerJunctionConnection(jco, junction.JunctionType == JunctionType.EndSideBreak ? WallInputEnd.End : WallInputEnd.Start))
                        {
                            foundJunction = junction;
                            return true;
                        }
                    }
                }
            }

            foundJunction = null;
            return false;
        }

        /// <summary>
        /// Determines if this wall contains a side break corner junction that may need to be realized because
        /// a connecting wall was combined with this one.
        /// </summary>
        /// <param name="foundJunction">Returns the side break junction that needs to be realized.</param>
        /// <returns>Returns true if wall has a side break junction that needs to be realized otherwise false.</returns>
        public bool ContainsUnrealizedSideBreakJunction(out IJunction foundJunction)
        {
            // This is the reverse of ContainsFloatingSideBreakJunction. It finds the first plain
            // corner junction that has a connection which now passes the side-break test, which
            // happens when a collinear, combinable wall has appeared at that end.
            foreach (IJunction junction in this.Junctions)
            {
                if (junction.JunctionType == JunctionType.StartCorner || junction.JunctionType == JunctionType.EndCorner)
                {
                    foreach (JunctionConnectionObject jco in junction.ConnectionObjects)
                    {
                        if (IsSideBreakCornerJunctionConnection(jco, junction.JunctionType == JunctionType.StartCorner ? WallInputEnd.Start : WallInputEnd.End))
                        {
                            foundJunction = junction;
                            return true;
                        }
                    }
                }
            }
            foundJunction = null;
            return false;
        }

        /// <summary>
        /// Two walls combine only when every check passes. They must be collinear at the given end,
        /// and their primary and secondary faces must be parallel and share an endpoint. Sheathing
        /// thickness, cladding gap, cladding thickness, top height and bottom height must all agree
        /// within ToleranceDistance. When both walls have the same runtime type, their property
        /// names must also match.
        /// </summary>
        public static bool IsCollinearForCombine(IWoodWall thisWall, IWoodWall otherWall, WallInputEnd endToUse)
        {
            WallInputEnd alignedWallEnd;
            // The aligned end reported by IsCollinear is not used by the later checks.
            bool collinear = thisWall.IsCollinear(otherWall, endToUse, out alignedWallEnd);
            if (collinear)
            {
                if (!AreCollinearWithSharedEndpoint(thisWall.PrimaryLineSegment, otherWall.PrimaryLineSegment))
                {
                    return false;
                }
                if (!AreCollinearWithSharedEndpoint(thisWall.SecondaryLineSegment, otherWall.SecondaryLineSegment))
                {
                    return false;
                }
                if (System.Math.Abs(thisWall.WallProperties.SheathingThickness - otherWall.WallProperties.SheathingThickness) > Units.ToleranceDistance) // getting sheet material
                {
                    return false;
                }
                if (System.Math.Abs(thisWall.WallProperties.CladdingGap - otherWall.WallProperties.CladdingGap) > Units.ToleranceDistance ||
                    System.Math.Abs(thisWall.WallProperties.CladdingThickness - otherWall.WallProperties.CladdingThickness) > Units.ToleranceDistance)
                {
                    return false;
                }
                // The name comparison applies only when both walls have the same concrete type.
                // Walls of different types can still combine if all the other checks pass.
                if (thisWall.GetType() == otherWall.GetType())
                {
                    if (thisWall.WallProperties.Name != otherWall.WallProperties.Name) // name
                    {
                        return false;
                    }
                }
                if (System.Math.Abs(thisWall.Properties.TopHeight - otherWall.Properties.TopHeight) > Units.ToleranceDistance) // top height
                {
                    return false;
                }
                if (System.Math.Abs(thisWall.Properties.BottomHeight - otherWall.Properties.BottomHeight) > Units.ToleranceDistance) // bottom height
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parallel segments that share a point lie on one line. All four endpoint pairings are
        /// tested because the two segments may run in opposite directions. For example, the end of
        /// one segment may coincide with the end of the other.
        /// </summary>
        private static bool AreCollinearWithSharedEndpoint(LineSeg seg1, LineSeg seg2)
        {
            if (seg1.IsParallel(seg2))
            {
                if (seg1[0].Equal(seg2[0], Units.ToleranceDistance)
                     || seg1[0].Equal(seg2[1], Units.ToleranceDistance)
                     || seg1[1].Equal(seg2[0], Units.ToleranceDistance)
                     || seg1[1].Equal(seg2[1], Units.ToleranceDistance))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if the connection on specified wall end forms a corner with another wall.
        /// </summary>
        /// <param name="jco">The ConnectonObject containing the intersection info with another wall.</param>
        public bool IsEndCornerJunctionConnection(JunctionConnectionObject jco)
        {
            // This mirrors IsStartCornerJunctionConnection at the far end. The connection must
            // extend beyond a point lying tolerance short of the wall end, and must begin at or
            // before that point, with epsilon as slack.
            bool retVal = false;
            var endX = WallRegions.EndMostX;
            var tolerance = DefaultConstants.Walls.TolMidBreakJunctionOverlap;
            var epsilon = Units.ToleranceDistance / 4.0f;
            if (jco.End > endX - tolerance && jco.Start <= endX - tolerance + epsilon)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Determines if the connection on specified wall end forms a mid-break junction with another wall.
        /// </summary>
        /// <param name="jco">The ConnectonObject containing the intersection info with another wall.</param>
        public bool IsStartMidBreakJunctionConnection(JunctionConnectionObject jco)
        {
            // A start mid-break requires the connection to reach at least tolerance on both sides
            // of the wall's start, within epsilon. For example, with startX 0 and a tolerance of
            // 10, a span of [-12, 15] qualifies, but [-5, 15] does not. Because the mid-break test
            // runs before the corner test, a connection that straddles the start this far is never
            // classed as a corner.
            bool retVal = false;
            float startX = WallRegions.StartMostX;
            var tolerance = DefaultConstants.Walls.TolMidBreakJunctionOverlap;
            var epsilon = Units.ToleranceDistance / 4.0f;
            if (jco.Start + tolerance <= startX + epsilon && jco.End - tolerance >= startX - epsilon)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Determines if the connection on specified wall end forms a mid-break junction with another wall.
        /// </summary>
        /// <param name="jco">The ConnectonObject containing the intersection info with another wall.</param>
        public bool IsEndMidBreakJunctionConnection(JunctionConnectionObject jco)
        {
            // This is the same straddle test as the start mid-break, applied at the wall's
            // end-most x. The connection must reach tolerance past endX on both sides.
            bool retVal = false;
            var endX = WallRegions.EndMostX;
            var tolerance = DefaultConstants.Walls.TolMidBreakJunctionOverlap;
            var epsilon = Units.ToleranceDistance / 4.0f;
            if (jco.Start + tolerance <= endX + epsilon && jco.End - tolerance >= endX - epsilon)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Determines if the connection on specified wall end forms a teeing junction with another wall.
        /// </summary>
        /// <param name="jco">The ConnectonObject containing the intersection info with another wall.</param>
        public bool IsTeeingJunctionConnection(JunctionConnectionObject jco)
        {
            bool retVal = false;

            // A tee is any connection that is a corner at neither end and lies strictly inside the
            // wall's x range. A span touching either end exactly is not counted as a tee.
            if (!IsStartCornerJunctionConnection(jco) && !IsEndCornerJunctionConnection(jco))
            {
                var startX = WallRegions.StartMostX;
                var endX = WallRegions.EndMostX;
                if (jco.Start > startX && jco.End < endX)
                {
                    retVal = true;
                }
            }

            return retVal;
        }
        #endregion

        #region Holdback Calculations
        /// <summary>
        /// Holdback is a signed distance at the given wall end. It is positive in some branches and
        /// negated in others, such as the internal perpendicular corners below. It stays 0 when
        /// there is no connecting wood wall, when the walls are collinear, or when no branch
        /// applies.
        /// </summary>
        internal void CalcStudWallEndHoldback(WallInputEnd wallEnd, out float holdback)
        {
            WallInputEnd wallEndConn;

            holdback = 0;

            WoodWall connWall = GetConnectingWall(wallEnd) as WoodWall;
            // The stud layout decides which face counts as the inner one. Outside layout pairs the
            // primary segment with the secondary line, and the other layout swaps them. The
            // connecting wall's inner and outer lines are chosen the same way, and are null when
            // no wood wall is connected.
            var isLocOutside = StudLayout == CommonStudProperties.StudLayout.Outside;
            var wallLineSegIn = isLocOutside ? PrimaryLineSegment : SecondaryLineSegment;
            var wallLineEqIn = isLocOutside ? SecondaryLine : PrimaryLine;

            var connWallLineEqIn = connWall == null ? null : isLocOutside ? connWall.SecondaryLine : connWall.PrimaryLine;
            var connWallLineEqOut = connWall == null ? null : isLocOutside ? connWall.PrimaryLine : connWall.SecondaryLine;

            if (connWall != null)
            {
                WallCornerType ct = GetCornerType(wallEnd);
                // The aligned end returned here is not used afterwards. Only the collinear result
                // matters, and it leaves the holdback at zero.
                if (IsCollinear(connWall, wallEnd, out wallEndConn))
                {
                    // if connecting wall collinear then no holdback calcs needed
                    holdback = 0;
                }
                else
                {
                    if (IsPerpendicularSheathingCorner(wallEnd, connWall))
                    {
                        if (IsExternalSheathingCorner(wallEnd, connWall))
                        {
                            // Worked through CalcSheathingDistFromLineEnd, which subtracts its
                            // offset only when a sheet zone exists. InsideOutside gives
                            // connWall.Thickness plus the distance minus that thickness, which is
                            // just the sheathing distance. Without a zone, it gives
                            // connWall.Thickness alone.
                            switch (ct)
                            {
                                case WallCornerType.OutsideDuo:
                                    // All corners pointing outwards, sheathings don't overlap, do nothing
                                    break;
                                case WallCornerType.InsideDuo:
                                    holdback = CalcSheathingDistFromLineEnd(wallEnd);
                                    break;
                                case WallCornerType.InsideOutside:
                                    holdback = connWall.Thickness + CalcSheathingDistFromLineEnd(wallEnd, connWall.Thickness);
                                    break;
                                case WallCornerType.OutsideInside:
                                    holdback = connWall.Thickness + CalcSheathingDistFromLineEnd(wallEnd);
                                    break;
                            }
                        }
                        else
                        {
                            // Corners are internal, both corners pointing inwards
                            // push away by sheathing width
                            switch (ct)
                            {
                                case WallCornerType.OutsideInside:
                                case WallCornerType.InsideOutside:
                                case WallCornerType.OutsideDuo:
                                    holdback = -CalcSheathingDistFromLineEnd(wallEnd);
                                    break;
                                case WallCornerType.InsideDuo:
                                    holdback = -connWall.Thickness - CalcSheathingDistFromLineEnd(wallEnd, connWall.Thickness);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        if (IsExternalSheathingCorner(wallEnd, connWall))
                        {
                            switch (ct)
                            {
                                case WallCornerType.OutsideDuo:
                                    // All corners pointing outwards, sheathings don't overlap, do nothing
                                    break;
                                case WallCornerType.InsideOutside:
                                    // For a stepped internal corner, the end is handled by
                                    // CalcSteppedMiter against the line of the end segment at this
                                    // end. The holdback is then reset to 0.
                                    if (IsSteppedInternalCorner(connWall))
                                    {
                                        var refLineSeg = wallEnd == WallInputEnd.End ? EndSegment : StartSegment;                                        
                                        CalcSteppedMiter(wallEnd, true, new LineEq(refLineSeg));
                                        holdback = 0f;
                                    }
                                    else
                                    {
                                        holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, connWall.SecondaryLine, Thickness, wallEnd);
                                    }
                                    break;
                                case WallCornerType.OutsideInside:
                                    // Determine whether angle between cavity lines is acute
                                    if (PrimaryLine.Angle(connWall.PrimaryLine) < Math.PI / 2.0)
                                    {
                                        // Outside-Inside acute corners on same internal faces
                                        if (Properties.SheathingProps.ExternalCornerMethod == ExternalCornerSheathingMethod.OneWallExtendsTrussFramingMethod)
                                        {
                                            // do nothing
                                        }
                                        else if (Properties.SheathingProps.ExternalCornerMethod == ExternalCornerSheathingMethod.OneWallExtends90DegreeMethod)
                                        {
                                            holdback = -CalcSheathingDistFromLineEnd(wallEnd);
                                        }
                                        else
                                        {
                                            holdback = CalcSheathingExternalCornerHoldback(connWall, wallEnd);
                                        }
                                    }
                                    else
                                    {
                                        if (Properties.SheathingProps.ExternalCornerMethod == ExternalCornerSheathingMethod.OneWallExtendsTrussFramingMethod ||
                                                  Properties.SheathingProps.ExternalCornerMethod == ExternalCornerSheathingMethod.OneWallExtends90DegreeMethod)
                                        {
                                            holdback = 0;
                                        }
                                        else
                                        {
                                            // Outside-Inside obtuse corners on same internal faces
                                            holdback = CalcConnectingWallDepthAtAngle(connWall, SecondaryLine);
                                        }
                                        // The obtuse path adds the uneven end length to whatever
                                        // base was chosen above. That base is 0 for either
                                        // one-wall-extends method, or the connecting wall's depth
                                        // along this wall's secondary line otherwise.
                                        holdback += CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, connWall.SecondaryLine, Thickness, wallEnd);
                                    }
                                    break;
                                case WallCornerType.InsideDuo:
                                    // Internal faces point inwards, external outward
                                    if (PrimaryLine.Angle(connWall.PrimaryLine) > Math.PI / 2.0)
                                    {
                                        // Total backwards auto-extends don't overlap
                                        if (Properties.SheathingProps.ExternalCornerMethod != ExternalCornerSheathingMethod.OneWallExtends90DegreeMethod)
                                        {
                                            // any member framing method
                                            holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, connWall.PrimaryLine, Thickness, wallEnd);
                                        }
                                        else
                                        {
                                            // 90 degree member framing method, sheathing extends back towards opposing sheathing                                            
                                            if (connWall.AutoSheetZone != null)
                                            {
                                                // Back-to-back internal corners with truss framing member contructions
                                                // Let auto-sheathing zone back-towards-opposing-sheathing method handle constructions with sheathing overlaps
                                                holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, new LineEq(connWall.AutoSheetZone.PlanOuterSegment), Thickness, wallEnd);
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        else if (IsInternalSheathingCorner(wallEnd, connWall))
                        {
                            switch (ct)
                            {
                                // Sheathing meet at acute internal corners
                                // Start holdback calcs for non-colinear wall
                                case WallCornerType.InsideOutside:
                                    // Determine whether angle between cavity lines is acute
                                    if (PrimaryLine.Angle(connWall.PrimaryLine) < Math.PI / 2.0)
                                    {
                                        // Inside-outside acute corners on same interior faces

                                        // Get shortest wall segment
                                        if (Properties.SheathingProps.InternalCornerMethod != InternalCornerSheathingMethod.OneWallExtendsTrussFramingMethod)
                                        {
                                            holdback = CalcUnevenLengthOfWallEnd(wallLineSegIn, wallLineEqIn, connWallLineEqIn, Thickness, wallEnd);
                                        }
                                        else
                                        {
                                            // Illagel construction allow sheathing to go up to opposing sheathing
                                            if (connWall.AutoSheetZone != null)
                                            {
                                                holdback = CalcUnevenLengthOfWallEnd(wallLineSegIn, wallLineEqIn, new LineEq(connWall.AutoSheetZone.PlanOuterSegment), Thickness, wallEnd);
                                            }
                                        }
                                    }
                                    break;
                                case WallCornerType.InsideDuo:

                                    // Acute InsideDuo gives the negated uneven length to the
                                    // connecting inner line. Under the truss method, it gives the
                                    // positive length to the connecting outer line. Obtuse corners
                                    // take minus the connecting wall's depth measured along this
                                    // wall's primary line.
                                    if (PrimaryLine.Angle(connWall.PrimaryLine) < Math.PI / 2.0)
                                    {
                                        // Inside-Inside corners pointing in opposite directions                                       

                                        // Get shortest wall segment
                                        if (Properties.SheathingProps.InternalCornerMethod != InternalCornerSheathingMethod.OneWallExtendsTrussFramingMethod)
                                        {
                                            holdback = -CalcUnevenLengthOfWallEnd(wallLineSegIn, wallLineEqIn, connWallLineEqIn, Thickness, wallEnd);
                                        }
                                        else
                                        {
                                            // Interior auto-sheathing extends towards opposing sheathing, retreat from the opposing sheathing
                                            holdback = CalcUnevenLengthOfWallEnd(wallLineSegIn, wallLineEqIn, connWallLineEqOut, Thickness, wallEnd);
                                        }
                                    }
                                    else
                                    {
                                        // Find depth of exterior wall at interior wall's angle
                                        holdback = -CalcConnectingWallDepthAtAngle(connWall, PrimaryLine);
                                    }
                                    break;
                            }

                            // This second stage runs only when both walls have sheet zones, and it
                            // adjusts the framing holdback worked out above. The truss method
                            // changes it only for obtuse InsideOutside, OutsideInside and
                            // OutsideDuo corners, and leaves the rest untouched.
                            if (AutoSheetZone != null && connWall.AutoSheetZone != null)
                            {
                                if (Properties.SheathingProps.InternalCornerMethod != InternalCornerSheathingMethod.OneWallExtendsTrussFramingMethod)
                                {
                                    // Find sheathing uneven distance, once done then proceed into sheathing calcs
                                    if (ct == WallCornerType.InsideDuo)
                                    {
                                        //First find uneven length below framing, then calc sheathing again
                                        //need to take into account sheathing thickness as well as wall thickness
                                        var ep = PrimaryLine.Intersect(connWall.PrimaryLine);
                                        FPoint otherEp;
                                        if (wallEnd == WallInputEnd.End)
                                        {
                                            otherEp = PrimaryLineSegment.StartPoint;
                                        }
                                        else
                                        {
                                            otherEp = PrimaryLineSegment.EndPoint;
                                        }
                                        var newSeg = new LineSeg(otherEp, ep);
                                        holdback = holdback - CalcUnevenLengthOfWallEnd(newSeg, new LineEq(AutoSheetZone.PlanOuterSegment), new LineEq(connWall.AutoSheetZone.PlanOuterSegment), SheathingThickness, wallEnd);
                                        holdback -= Properties.SheathingProps.InternalCornerHoldback;
                                    }
                                    else
                                    {
                                        holdback = holdback - CalcSheathingDistFromLineEnd(wallEnd);
                                    }
                                }
                                else
                                {
                                    // This is an illegal construction
                                    if ((ct == WallCornerType.InsideOutside && (PrimaryLine.Angle(connWall.PrimaryLine) >= Math.PI / 2.0)) ||
                                        ct == WallCornerType.OutsideInside || ct == WallCornerType.OutsideDuo)
                                    {
                                        holdback = holdback - CalcSheathingDistFromLineEnd(wallEnd);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is a simpler counterpart of CalcStudWallEndHoldback that never looks at stud layout
        /// or stepped corners, and always measures along the primary segment and secondary line.
        /// The holdback stays 0 when there is no connecting wood wall. It also stays 0 for
        /// perpendicular corners other than external OutsideInside.
        /// </summary>
        internal void CalcFixedOffsetHoldback(WallInputEnd wallEnd, out float holdback)
        {
            holdback = 0;

            WoodWall wall2 = GetConnectingWall(wallEnd) as WoodWall;
            if (wall2 != null)
            {
                WallCornerType ct = GetCornerType(wallEnd);
                if (IsPerpendicularSheathingCorner(wallEnd, wall2))
                {
                    if (IsExternalSheathingCorner(wallEnd, wall2))
                    {
                        if (ct != WallCornerType.OutsideInside)
                        {
                            // No holdbacks for perpendicular external sheathing corners other than Outside-Inside
                            return;
                        }
                        else
                        {
                            // Sheet out to detailed fixed offset line on connecting wall
                            holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, wall2.SecondaryLine, Thickness, wallEnd);
                        }
                    }
                }
                else
                {
                    // For external corners that are not perpendicular, OutsideInside always sheets
                    // to the connecting wall's secondary line. InsideOutside does so only when
                    // obtuse, and InsideDuo only when obtuse, with InsideDuo measuring to the
                    // primary line or, under the 90-degree method with a zone, to the zone's outer
                    // segment.
                    if (IsExternalSheathingCorner(wallEnd, wall2))
                    {
                        switch (ct)
                        {
                            // Sheet until opposing sheathing
                            case WallCornerType.OutsideDuo:
                                // Both walls pointing outwards
                                break;
                            case WallCornerType.OutsideInside:
                                holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, wall2.SecondaryLine, Thickness, wallEnd);
                                break;
                            case WallCornerType.InsideOutside:
                                if (PrimaryLine.Angle(wall2.PrimaryLine) > Math.PI / 2.0)
                                {
                                    // Inside-Outside obtuse corners
                                    holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, wall2.SecondaryLine, Thickness, wallEnd);
                                }
                                break;
                            case WallCornerType.InsideDuo:
                                if (PrimaryLine.Angle(wall2.PrimaryLine) > Math.PI / 2.0)
                                {
                                    // Inside-Inside obtuse corners
                                    if (wall2.AutoSheetZone != null && Properties.SheathingProps.ExternalCornerMethod == ExternalCornerSheathingMethod.OneWallExtends90DegreeMethod)
                                    {
                                        holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, new LineEq(wall2.AutoSheetZone.PlanOuterSegment), Thickness, wallEnd);
                                    }
                                    else
                                    {
                                        holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, wall2.PrimaryLine, Thickness, wallEnd);
                                    }
                                }
                                break;
                        }
                    }
                    else if (IsInternalSheathingCorner(wallEnd, wall2))
                    {
                        // For internal corners, Outside corner types return a holdback of 0.
                        // Inside corner types get a holdback only when the primary lines meet at
                        // an acute angle.
                        switch (ct)
                        {
                            case WallCornerType.OutsideInside:
                            case WallCornerType.OutsideDuo:
                                return;
                            case WallCornerType.InsideDuo:
                                if (PrimaryLine.Angle(wall2.PrimaryLine) < Math.PI / 2.0)
                                {
                                    holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, wall2.SecondaryLine, Thickness, wallEnd);
                                }
                                break;
                            case WallCornerType.InsideOutside: // Inside-Outside corners on same interior faces
                                if (PrimaryLine.Angle(wall2.PrimaryLine) < Math.PI / 2.0)
                                {
                                    // Internal auto sheathing ends up on interior face
                                    if (wall2.AutoSheetZone != null && Properties.SheathingProps.InternalCornerMethod == InternalCornerSheathingMethod.OneWallExtendsTrussFramingMethod)
                                    {
                                        holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, new LineEq(wall2.AutoSheetZone.PlanOuterSegment), Thickness, wallEnd);
                                    }
                                    else
                                    {
                                        holdback = CalcUnevenLengthOfWallEnd(PrimaryLineSegment, SecondaryLine, wall2.PrimaryLine, Thickness, wallEnd);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Intersects the two lines to find the corner point, and takes the segment from the chosen
        /// end of the longer segment to that point. It returns |thickness / tan(angle)|, where the
        /// angle is the one between that segment and the longer segment, in radians. For example, a
        /// thickness of 90 at 45 degrees gives 90, and at 60 degrees gives about 52. As the angle
        /// nears 90 degrees the result nears 0, and as it nears 0 the result grows without bound.
        /// </summary>
        private float CalcUnevenLengthOfWallEnd(LineSeg longerLineSeg, LineEq lineEq1, LineEq lineEq2, float thickness, WallInputEnd wallEnd)
        {
            FPoint ep = lineEq1.Intersect(lineEq2);

            LineSeg newSeg;
            if (wallEnd == WallInputEnd.End)
            {
                newSeg = new LineSeg(longerLineSeg.EndPoint, ep);
            }
            else
            {
                newSeg = new LineSeg(longerLineSeg.StartPoint, ep);
            }

            LineEq le1 = new LineEq(longerLineSeg);
            LineEq le2 = new LineEq(newSeg);

            double ang = le1.Angle(le2);
            float holdback = (float)System.Math.Abs(thickness / System.Math.Tan(ang));

            return holdback;
        }

        /// <summary>
        /// Returns the distance between the points where the given line crosses the connecting
        /// wall's primary and secondary segments. This is the wall's depth measured along that
        /// line, which exceeds its thickness when the line crosses at a slant. The boolean results
        /// of the Intersect calls are not checked.
        /// </summary>
        private float CalcConnectingWallDepthAtAngle(IWall connWall, LineEq lineEq)
        {
            FPoint pEp;
            FPoint sEp;

            connWall.PrimaryLineSegment.Intersect(lineEq, out pEp);
            connWall.SecondaryLineSegment.Intersect(lineEq, out sEp);

            return pEp.Distance(sEp);
        }

        private float CalcSheathingDistFromLineEnd(WallInputEnd wallEnd)
        {
            return CalcSheathingDistFromLineEnd(wallEnd, 0.0f);
        }

        /// <summary>
        /// Returns the distance from this wall's primary segment endpoint to the matching endpoint
        /// of the sheet zone's inner segment, minus the offset. The result is negative when the
        /// offset exceeds that distance. Without a sheet zone it returns 0 and ignores the offset,
        /// which is why the thickness-plus-offset sums in the holdback code collapse differently
        /// with and without a zone.
        /// </summary>
        private float CalcSheathingDistFromLineEnd(WallInputEnd wallEnd, float offset)
        {
            var retVal = 0.0f;
            if (AutoSheetZone != null)
            {
                FPoint sheathEP;
                FPoint wallEP;
                if (wallEnd == WallInputEnd.Start)
                {
                    sheathEP = AutoSheetZone.PlanInnerSegment.StartPoint;
                    wallEP = PrimaryLineSegment.StartPoint;
                }
                else
                {
                    sheathEP = AutoSheetZone.PlanInnerSegment.EndPoint;
                    wallEP = PrimaryLineSegment.EndPoint;
                }

                retVal = wallEP.Distance(sheathEP);
                retVal -= offset;
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Only acts when the wall belongs to a level. In both branches, every existing filler is
        /// removed first. A single new filler is then added unless the insulation material is None,
        /// which leaves the wall with no filler at all.
        /// </summary>
        void IWoodWall.UpdateWallCavityFiller()
        {
            WallCavityFiller wcf = null;

            if (ContainingLevel != null)
            {
                // When insulation is None, all fillers are removed. Otherwise existing fillers are
                // replaced by a single new filler.
                if (Properties.WallCavityFillerProps.InsulationMaterialIsNone)
                {
                    foreach (WallCavityFiller w in WallCavityFillerEntities)
                    {
                        RemoveEntity(w);
                    }
                }
                else
                {
                    foreach (WallCavityFiller w in WallCavityFillerEntities)
                    {
                        RemoveEntity(w);
                    }
                    wcf = new WallCavityFiller();
                    AddEntity(wcf);
                }
            }
        }
    }
}
