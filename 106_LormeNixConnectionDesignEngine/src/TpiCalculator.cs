/*
 * Applies depth and shear rules to hangers mounted on truss girder chords, working from the 2D
 * polygons of the supporting construct's elements. GirderChordDepthUS finds the chord element
 * holding the connection centre, the bearings under it and the distance to the nearer member end,
 * then picks one of two formulas for the factor Ku and checks it in CheckGirderTpiRule, recording
 * the inputs as trace notes. ModifyGirderCountryReactions instead caps the download or uplift by a
 * capacity derived from the same depth ratio. The helpers share only their inputs; no state is
 * kept between calls.
 */
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;


namespace LormeNix.ConnectionDesign.Engine
{
    internal static class TpiCalculator
    {
        #region Methods

        /// <summary>
        /// Returns true without checking when the connection sits within one chord depth of a
        /// splitting bearing, when the effective depth exceeds 85% of the chord depth, or when the
        /// load is below the threshold of the chosen branch.
        /// </summary>
        internal static bool GirderChordDepthUS(EngineeredConstruct supportingConstruct, EngineeredConstructCollection supportedConstructs,
                                               EngineeredLoad load, HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, Point2D connectionCenter)
        {
            bool isConnectionValid = true;
            List<ConstructBearing> supportingBearings = GetSupportingBearings(supportingConstruct, connectionCenter);
            float chordDepth = GetBottomChordDepth(supportingConstruct, connectionCenter);
            // Bearings under the chord are taken as carrying the connection, so the check is
            // skipped near them.
            if (!IsConnectionNearSupportingBearing(supportingBearings, connectionCenter, chordDepth))
            {
                float hef = fixingAttributes.EffectiveHeight;
                // Effective height of the fixing plus the drop from the supporting construct's
                // lower connection point to the lowest supported member.
                float d = GetEffectiveDepthOfMember(supportingConstruct, supportedConstructs, hef);
                if (d <= .85f * chordDepth)
                {
                    // Web thickness counted in the shear area is capped at 3.
                    float b = Math.Min(supportingConstruct.TotalThickness, 3);
                    float c = .5f * chordDepth;  //c1 when hanger is inseted into the top bearing, so c = hdim/2 
                    // Allowable shear is scaled by the load duration, as in the ranking used to
                    // choose the load.
                    float Fv = supportingConstruct.Fv * load.Duration;
                    float Awebs = b * d;
                    float P = load.ForceDown.Value;
                    float Ku;
                    // y1 is the effective depth below c; with d 5 and chord depth 7.25, c is 3.625
                    // and y1 is 1.375.
                    float y1 = d - c;
                    float dist = DistanceFromClosestEndOfMember(supportingConstruct, connectionCenter);
                    // Away from the member ends, or when a bearing lies between the connection and
                    // the nearer end, the unscaled Ku applies above a load of 800; otherwise the
                    // scaled Ku applies above 400.
                    if (dist >= 5 * chordDepth || IsBearingCloserToEdge(supportingConstruct, supportingBearings, connectionCenter, dist))
                    {
                        if (P > 800)
                        {
                            // Example: Fv 115, Awebs 7.5 (b 1.5, d 5), P 1000 gives Ku = 1 - 1725
                            // / 3000 = 0.425, so y1 must exceed c times 0.652.
                            Ku = 1 - 2 * Fv * Awebs / 3 / P;
                            isConnectionValid = CheckGirderTpiRule(y1, c, Ku, d);
                            fixingAttributes.TraceNotes.Add(string.Format(Engine.Properties.Resources.tpiFormatA, y1, c, Fv, Awebs, P));
                        }
                    }
                    else if (P > 400)
                    {
                        // Near the end the shear term is multiplied by the square of d over chord
                        // depth, which reduces it because d is at most 0.85 of the chord depth
                        // here.
                        Ku = 1 - 2 * Fv * Awebs / 3 / P * (float)Math.Pow(d / chordDepth, 2);
                        isConnectionValid = CheckGirderTpiRule(y1, c, Ku, d);
                        fixingAttributes.TraceNotes.Add(string.Format(Engine.Properties.Resources.tpiFormatB, y1, c, Fv, Awebs, P, d, chordDepth));
                    }
                }
            }
            return isConnectionValid;
        }

        /// <summary>
        /// Passes when the point at the fixing's effective height above the connection centre lies
        /// in the same element polygon as the centre itself, which keeps the hanger within one
        /// chord element.
        /// </summary>
        internal static bool TpiGeometryPreCheck(EngineeredConstruct supportingConstruct, FixingAttributeData fixingAttributes, Point2D connectionCenter)
        {
            bool isProperLocation = true;
            // A single-element construct has nothing to cross, so it passes without a polygon
            // search.
            if (supportingConstruct.ElementCollection.Count > 1)
            {
                Point2D webTop = new Point2D(connectionCenter.X, connectionCenter.Y + fixingAttributes.EffectiveHeight);
                Polygon2D polyWebTop = null;
                Polygon2D polyChord = null;
                foreach (ConstructElement element in supportingConstruct.ElementCollection)
                {
                    Polygon2D elementPoly = ConnectionDesignHelper.ClockwiseElementPoly(element);
                    if (Polygon2DUtils.IsPointInPolygon(webTop, elementPoly))
                    {
                        polyWebTop = elementPoly;
                    }
                    if (Polygon2DUtils.IsPointInPolygon(connectionCenter, elementPoly))
                    {
                        polyChord = elementPoly;
                    }
                    if (polyWebTop != null && polyChord != null)
                    {
                        break;
                    }
                }
                // Compares the polygon references found for the two points; if neither point lies
                // in any element, both stay null and the check passes.
                if (polyWebTop != polyChord)
                {
                    isProperLocation = false;
                }
            }
            return isProperLocation;
        }

        /// <summary>
        /// Measures along X from zero or from the span, whichever is nearer, so the member is taken
        /// to start at X 0; a zero span gives distance 0, which sends the caller to the near-end
        /// branch.
        /// </summary>
        private static float DistanceFromClosestEndOfMember(EngineeredConstruct supportingConstruct, Point2D connectionCenter)
        {
            float dist = 0f;
            float span = GetSpan(supportingConstruct, connectionCenter);
            if (span != 0)
            {
                float maxDist = span / 2;
                if (connectionCenter.X > maxDist)
                {
                    dist = span - connectionCenter.X; 
                }
                else
                {
                    dist = connectionCenter.X;
                }
            }
            return dist;
        }

        /// <summary>
        /// Horizontal extent of the element holding the connection; the loop does not stop, so when
        /// elements overlap the last one containing the point wins, and 0 is returned when none
        /// does.
        /// </summary>
        private static float GetBottomChordSpan(EngineeredConstruct supportingConstruct, Point2D connectionCenter)
        {
            float span = 0;
            foreach (ConstructElement element in supportingConstruct.ElementCollection)
            {
                Polygon2D elementPoly = ConnectionDesignHelper.ClockwiseElementPoly(element);
                if (Polygon2DUtils.IsPointInPolygon(connectionCenter, elementPoly))
                {
                    IEnumerable<float> xValues = element.Ring.Vertices.Select(point => point.X);
                    span = xValues.Max() - xValues.Min();
                }
            }
            return span;
        }

        /// <summary>
        /// Depth of the first element polygon that contains the connection centre, or 0 when none
        /// does.
        /// </summary>
        private static float GetBottomChordDepth(EngineeredConstruct supportingConstruct, Point2D connectionCenter)
        {
            float depth = 0f;
            foreach (ConstructElement element in supportingConstruct.ElementCollection)
            {
                Polygon2D elementPoly = ConnectionDesignHelper.ClockwiseElementPoly(element);
                if (Polygon2DUtils.IsPointInPolygon(connectionCenter, elementPoly))
                {
                    depth = element.Depth;
                    break;
                }
            }
            return depth;
        }

        /// <summary>
        /// Among the supported constructs with a lower connection point, the one with the highest Y
        /// is used. Example: hef 3.5, that member at Y 10 and the supporting construct at Y 8 give
        /// 3.5 + 2 = 5.5. Without both lower points the result is hef alone.
        /// </summary>
        private static float GetEffectiveDepthOfMember(EngineeredConstruct supportingConstruct, EngineeredConstructCollection supportedConstructs, float hef)
        {
            EngineeredConstruct supportedMember = supportedConstructs[0];
            float distToLowestSupportedMember = 0f;
            if (supportedMember.LowerConnectionPoint.HasValue)
            {
                if (supportingConstruct.LowerConnectionPoint.HasValue)
                {
                    foreach (EngineeredConstruct construct in supportedConstructs)
                    {
                        if (construct.LowerConnectionPoint.HasValue && supportedMember.LowerConnectionPoint.Value.Y < construct.LowerConnectionPoint.Value.Y)
                        {
                            supportedMember = construct;
                        }
                    }
                    if (supportingConstruct.LowerConnectionPoint.HasValue && supportedMember.LowerConnectionPoint.HasValue)
                    {
                        distToLowestSupportedMember = supportedMember.LowerConnectionPoint.Value.Y - supportingConstruct.LowerConnectionPoint.Value.Y;
                    }
                }
            }
            return hef + distToLowestSupportedMember;
        }

        /// <summary>
        /// With a positive Ku the rule compares y1 against c times the square root of Ku, for
        /// example c 4 and Ku 0.25 require y1 above 2; a zero or negative Ku instead requires d to
        /// be at least c.
        /// </summary>
        private static bool CheckGirderTpiRule(float y1, float c, float Ku, float d)
        {
            return (Ku > 0) ? y1 > c * (float)Math.Pow(Ku, .5) : d >= c;
        }

        /// <summary>
        /// Runs only for the NA region and then always returns true after lowering download for
        /// chords, or uplift for other construct types, to the computed capacity; the ref values
        /// are never raised.
        /// </summary>
        internal static bool ModifyGirderCountryReactions(EngineeredConstruct construct, FixingAttributeData fixingAttributes, HangerDesignOptions options, float dol, int iModFactor, ref float download, ref float upLift)
        {
            bool modifiedTPI = false;
            if (options.GetDesignRegion() == LormeNixRegion.NA)
            {
                float hef = (float)fixingAttributes.EffectiveHeight;
                float depth = construct.ElementDepth;
                // Building codes that pass the range check cap the element thickness at 3; others
                // use the full thickness.
                float tENet = IsTPI2002OrLaterBuildCodeLormeNixUS(options.BuildingCode) ? Math.Min(construct.ElementThickness, 3) : construct.ElementThickness;
                float areaWeb = tENet * depth;
                float Fv = construct.Fv * dol;
                // y1_d is the distance from mid-depth to the effective height in units of half the
                // depth: depth 8 and hef 6 give d1 4 and y1_d 0.5.
                float d1 = .5f * depth; //d1 Assumes that the hanger is inseted into the top bearing, so d1 = hdim / 2
              
                float y1_d = (hef - d1) / d1;
                // Lower bound on the capacity, picked by the active unit system and halved when
                // the modification factor exceeds 1.
                float tAt4depth = UnitsAPI.Instance.InternalUnits == InternalUnits.Imperial ? 800 : 3558.56f;
                if (iModFactor > 1)
                {
                    tAt4depth /= 2;
                }
                float tAtCurrentdepth;
                // With depth 8, hef 6 and factor 1, kv is 0.75; with y1_d 0.5 the divisor 1 - 0.25
                // is also 0.75, so the capacity becomes 0.6667 * Fv * areaWeb.
                float kv_Factor = (float)Math.Pow(hef / depth, iModFactor);
                float forceTolerance = options.GetForceTolerance();
                // The tolerance keeps the divisor away from zero; at or beyond that limit the
                // capacity is set so large that the original reaction is kept.
                if (Math.Abs(y1_d) < 1 - forceTolerance)
                {
                    tAtCurrentdepth = 0.6667f * Fv * areaWeb * kv_Factor / (1 - y1_d * y1_d);
                }
                else
                {
                    tAtCurrentdepth = 1e20F;
                }
                // The capacity is never below the floor, so at most it lowers the reaction to that
                // floor.
                tAtCurrentdepth = Math.Max(tAtCurrentdepth, tAt4depth);

                if (construct.ConstructType == ConstructType.Chord)
                {
                    download = Math.Min(download, tAtCurrentdepth);
                }
                else
                {
                    upLift = Math.Min(upLift, tAtCurrentdepth);
                }
                modifiedTPI = true;
            }
            return modifiedTPI;
        }

        /// <summary>
        /// Range tests on the BuildCode values, so they depend on the enum keeping each family's
        /// members in consecutive order.
        /// </summary>
        private static bool IsTPI2002OrLaterBuildCodeLormeNixUS(int buildingCode)
        {
            bool isNA_NDS = (buildingCode >= (int)BuildCode.LormeNixUS_NDS_05 && buildingCode <= (int)BuildCode.LormeNixUS_NDS_15)
                || (buildingCode >= (int)BuildCode.LormeNixUS_NDS_18 && buildingCode <= (int)BuildCode.LormeNixUS_NDS_A18)
                || (buildingCode >= (int)BuildCode.LormeNixUS_CM_05 && buildingCode <= (int)BuildCode.LormeNixUS_CM_15)
                || (buildingCode >= (int)BuildCode.LormeNixUS_CM_18 && buildingCode <= (int)BuildCode.LormeNixUS_CM_1131);
            bool isNA_NDS_456 = (buildingCode >= (int)BuildCode.LormeNixUS_NDS_05_456 && buildingCode <= (int)BuildCode.LormeNixUS_NDS_A18_456);
            bool isNA_BC = buildingCode >= (int)BuildCode.LormeNixBC && buildingCode <= (int)BuildCode.LormeNixBC_CM_1131;
            return (isNA_NDS || isNA_NDS_456) || isNA_BC;
        }

        /// <summary>
        /// Collects splitting-preventing bearings that sit under the element holding the connection
        /// centre or under neighbouring elements of the same slope that share a vertical edge with
        /// it; an empty list is returned when the centre lies in no element.
        /// </summary>
        private static List<ConstructBearing> GetSupportingBearings(EngineeredConstruct construct, Point2D connectionCenter)
        {
            var result = new List<ConstructBearing>();
            var polys = new List<Polygon2D>();
            ConstructElement containingElement = null;

            foreach (ConstructElement element in construct.ElementCollection)
            {
                Polygon2D elementPoly = ConnectionDesignHelper.ClockwiseElementPoly(element);
                if (Polygon2DUtils.IsPointInPolygon(connectionCenter, elementPoly))
                {
                    containingElement = element;
                    polys.Add(elementPoly);
                    break;
                }
            }

            if (containingElement != null)
            {
                foreach (ConstructElement element in construct.ElementCollection)
                {
                    if (element != containingElement && Tolerance.IsNearEqual(element.Slope, containingElement.Slope))
                    {
                        Polygon2D poly1 = ConnectionDesignHelper.ClockwiseElementPoly(element);
                        Polygon2D poly2 = ConnectionDesignHelper.ClockwiseElementPoly(containingElement);
                        Polygon2D clippedPoly = new Polygon2D();
                        // A clip result of exactly two points with equal X marks a shared vertical
                        // boundary, so only such a neighbour is added.
                        Polygon2DUtils.iNumPtClipdPoly(poly1, poly2, clippedPoly, Tolerance.Distance);
                        if (clippedPoly.Count == 2)
                        {
                            if (Tolerance.IsNearEqual(clippedPoly[0].X, clippedPoly[1].X))
                            {
                                polys.Add(poly1);
                            }
                        }
                    }
                }

                // A bearing counts when its top-left or top-right corner falls in any collected
                // polygon; the inner break keeps each bearing from being added twice.
                foreach (ConstructBearing bearing in construct.Bearings)
                {
                    if (bearing.PreventsSplitting)
                    {
                        foreach (Polygon2D poly in polys)
                        {
                            if (Polygon2DUtils.IsPointInPolygon(new Point2D(bearing.Rectangle.left, bearing.Rectangle.top), poly) ||
                                Polygon2DUtils.IsPointInPolygon(new Point2D(bearing.Rectangle.right, bearing.Rectangle.top), poly))
                            {
                                result.Add(bearing);
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when the connection centre is within one chord depth along X of the left or right
        /// edge of any supporting bearing; an empty list gives false.
        /// </summary>
        private static bool IsConnectionNearSupportingBearing(List<ConstructBearing> supportingBearings, Point2D connectionCenter, float chordDepth)
        {
            bool nearBearing = false;
            if (supportingBearings.Count > 0)
            {
                foreach (ConstructBearing bearing in supportingBearings)
                {
                    float distFromL = Math.Abs(connectionCenter.X - bearing.Rectangle.left);
                    float distFromR = Math.Abs(connectionCenter.X - bearing.Rectangle.right);
                    float minDist = Math.Min(distFromL, distFromR);
                    {
                        if (minDist <= chordDepth)
                        {
                            nearBearing = true;
                            break;
                        }
                    }
                }
            }
            return nearBearing;
        }

        /// <summary>
        /// Uses the same end as DistanceFromClosestEndOfMember: X 0 when the centre is in the first
        /// half of the span, otherwise the span. A bearing whose nearer edge is strictly closer to
        /// that end than the connection gives true.
        /// </summary>
        private static bool IsBearingCloserToEdge(EngineeredConstruct supportingConstruct, List<ConstructBearing> supportingBearings, Point2D connectionCenter, float connectionDist)
        {
            bool bearingCloser = false;
            if (supportingBearings.Count > 0)
            {
                float span = GetSpan(supportingConstruct, connectionCenter);
                float closestEdge = connectionCenter.X > (span / 2) ? span : 0;
                foreach (ConstructBearing bearing in supportingBearings)
                {
                    float distFromL = Math.Abs(bearing.Rectangle.left - closestEdge);
                    float distFromR = Math.Abs(bearing.Rectangle.right - closestEdge);
                    float minDist = Math.Min(distFromL, distFromR);
                    {
                        if (minDist < connectionDist)
                        {
                            bearingCloser = true;
                            break;
                        }
                    }
                }
            }
            return bearingCloser;
        }

        /// <summary>
        /// The construct's own span wins when positive; otherwise the extent of the chord element
        /// holding the connection is used.
        /// </summary>
        private static float GetSpan(EngineeredConstruct supportingConstruct, Point2D connectionCenter)
        {
            float span = (supportingConstruct.Span > 0) ? supportingConstruct.Span : GetBottomChordSpan(supportingConstruct, connectionCenter);
            return span;
        }
        #endregion Methods  
    }
}
