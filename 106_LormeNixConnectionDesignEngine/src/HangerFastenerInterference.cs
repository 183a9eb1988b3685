/*
 * Decides whether a new hanger fixing on blocking or nogging can sit beside the hangers already in
 * options.ExistingConnections without their fasteners clashing. CheckFastenerInterference finds
 * the supporting element that contains the connection centre and walks the existing records.
 * ConsiderRecord keeps only nearby records in the same element, and GetConnectionSeparation
 * measures the clear gap between fixing edges along X. When that gap is at or below the minimum,
 * fixings on other faces go on to the fastener depth and top flange checks, while fixings on the
 * same face fail outright; each failure is written to the DesignFailureLog.
 */
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Pieces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ConnectionDesign.Engine
{
    internal sealed class HangerFastenerInterference
    {
        /// <summary>
        /// Minimum clear gap between neighbouring fixing edges, in the units of the X coordinates;
        /// a gap at or below it, within the distance tolerance, triggers the interference checks.
        /// </summary>
        private static readonly float _minSeperation = 1.5f;

        internal bool CheckFastenerInterference(HangerDataManager dataManager, HangerDesignOptions options, EngineeredConnection connection, HangerAttributeData hangerAttributeData, FixingAttributeData fixingAttributeData, DesignFailureLog failureLog)
        {
            // Starts as true, so a connection that skips the guard below or meets no close
            // neighbour passes.
            bool isDesignPassed = true;
            // Only the first supporting construct is examined; its element, face, thickness and
            // application type drive every later check.
            EngineeredConstruct supportingConstruct = connection.SupportingConstructs[0];
            float distanceTolerance = DesignOptionsHandler.GetDistanceTolerance(options);
            HangerDataManager exisitingDataManager;
            // Null when no element ring contains the centre, which skips all checks and passes the
            // design.
            ConstructElement constructElement = GetElement(supportingConstruct.ElementCollection, connection.Centre, distanceTolerance);

            if (constructElement != null
                && options.ExistingConnections.Any()
                && ((supportingConstruct.ApplicationType == ApplicationType.Blocking)
                    || (supportingConstruct.ApplicationType == ApplicationType.Nogging))
                && (hangerAttributeData.ProductType == ConnectorProductFilterType.Hangers))
            {
                // Holds the centre X; the edges below subtract and add half the overall width, so
                // centre 100 and width 40 give edges 80 and 120.
                float currentFixingLeft = connection.Centre.X;
                float currentFixingWidth = fixingAttributeData.FixingDimensionData.OverallWidth * 0.5f;

                // Check the neighbour fixings first
                float currentFixingLeftSide = currentFixingLeft - currentFixingWidth;
                float currentFixingRightSide = currentFixingLeft + currentFixingWidth;

                foreach (HangerDesignRecord designRecord in options.ExistingConnections)
                {
                    LormeNixRegion lormeNixRegion = DesignOptionsHandler.GetDesignRegion(options);
                    string manufacturerName = designRecord.ManufacturerName;
                    // Records that carry the full name are looked up under "NP" instead.
                    if (manufacturerName == "Non-Proprietary")
                    {
                        manufacturerName = "NP";
                    }
                    // Each existing record may come from a different manufacturer, so its own data
                    // manager is fetched for each record rather than reusing dataManager.
                    exisitingDataManager = HangerDataCache.GetHangerDataManager(lormeNixRegion, options.Country, manufacturerName);

                    if (ConsiderRecord(exisitingDataManager, designRecord, connection.ConnectionID, connection.Centre, supportingConstruct.ConnectionFace, constructElement.Ring, distanceTolerance))
                    {
                        // Get the neighbour fixing dimension
                        FixingDesignRecord fixingDesignRecord = null;
                        // The neighbour's chosen fixing is the one whose title matches
                        // SelectedFixingTitle, ignoring case; if none matches, the record adds no
                        // checks.
                        foreach (FixingDesignRecord record in designRecord.FixingList)
                        {
                            if (string.Equals(record.FixingTitle, designRecord.SelectedFixingTitle, StringComparison.OrdinalIgnoreCase))
                            {
                                fixingDesignRecord = record;
                                break;
                            }
                        }

                        // Neighbours whose selected fixing failed its own design are ignored.
                        if ((fixingDesignRecord != null) && fixingDesignRecord.PassedDesign)
                        {
                            HangerFixing existingFixing = exisitingDataManager.FindHangerFixingRecord(fixingDesignRecord.FixingId);
                            HangerDimension existingFixingDimension = exisitingDataManager.GetDimension(existingFixing.Id);

                            float connectionSeparation = GetConnectionSeparation(currentFixingLeft, currentFixingLeftSide, currentFixingRightSide, designRecord, existingFixing, existingFixingDimension);

                            // Compare gives zero or less when the separation is at or below the
                            // minimum within tolerance, and this includes negative separations
                            // where the fixings overlap.
                            if (Tolerance.Compare(connectionSeparation, _minSeperation, distanceTolerance) <= 0)
                            {
                                // When the construct's face lacks the neighbour's face flag, the
                                // pair can still pass if the fasteners fit the thickness;
                                // otherwise the close neighbour is a conflict straight away.
                                if (!supportingConstruct.ConnectionFace.HasFlag(designRecord.ConnectionFace))
                                {
                                    float supportingThickness = supportingConstruct.TotalThickness;

                                    // The top flange result is joined with &= so both failures can
                                    // be logged; a plain assignment is enough here because the
                                    // loop breaks on the first failure, so the value is still
                                    // true.
                                    isDesignPassed = CheckFastenerQtyAndLength(exisitingDataManager, dataManager, supportingThickness, fixingAttributeData, existingFixing, designRecord.ConnectionId, failureLog);
                                    isDesignPassed &= CheckTopFlangeInterference(fixingAttributeData, existingFixingDimension, supportingThickness, designRecord.ConnectionId, failureLog);
                                }
                                else
                                {
                                    isDesignPassed = false;
                                    failureLog.AddGeneral(HangerDesignStatus.FastenerConflict, new string[] { designRecord.ConnectionId, _minSeperation.ToString(), connectionSeparation.ToString() });
                                }
                            }
                        }

                        if (!isDesignPassed)
                        {
                            break;
                        }
                    }
                }
            }

            return isDesignPassed;
        }

        /// <summary>
        /// Returns the first element whose non-empty ring, taken as a polygon, contains the centre
        /// within tolerance, or null when none does.
        /// </summary>
        private static ConstructElement GetElement(ConstructElementCollection elementCollection, Point2D connectionCentre, float distanceTolerance)
        {
            ConstructElement constructElement = null;

            foreach (ConstructElement element in elementCollection)
            {
                if (element.Ring.Vertices.Count > 0)
                {
                    Polygon2D polygon = ConditionHandler.PolyMemberFromRing(element.Ring).Polygon;

                    if (Polygon2DUtils.IsPointInPolygon(connectionCentre, polygon, distanceTolerance))
                    {
                        constructElement = element;
                        break;
                    }
                }
            }

            return constructElement;
        }

        /// <summary>
        /// Passes when the current fixing has no top flange depth; otherwise the two depths
        /// together must be strictly less than the supporting thickness. Example: 40 and 45 against
        /// 90 give 85 and pass, while 50 and 45 give 95 and fail.
        /// </summary>
        private static bool CheckTopFlangeInterference(FixingAttributeData fixingAttributeData, HangerDimension existingFixingDimension, float totalThickness, string connectionId, DesignFailureLog failureLog)
        {
            // Calculate existing top interference area, check firstly if we have a valid dimension, if not then assume it is 0,
            //    else get the Top flange depth
            float existingFixingTopInterferenceArea = (existingFixingDimension != null) ? existingFixingDimension.TopFlangeDepth : 0;

            // Calculate current top interference area
            float operativeFixingTopInterferenceArea = fixingAttributeData.FixingDimensionData.TopFlangeDepth;

            // update the total interference area
            float totalTopInterferenceArea = existingFixingTopInterferenceArea + operativeFixingTopInterferenceArea;

            bool isDesignPassed = true;
            if (!Tolerance.IsNearZero(operativeFixingTopInterferenceArea))
            {
                isDesignPassed = totalTopInterferenceArea < totalThickness;

                if (!isDesignPassed)
                {
                    failureLog.AddGeneral(HangerDesignStatus.FastenerInterferenceAtTop,
                                              new string[] { connectionId, totalThickness.ToString(), existingFixingTopInterferenceArea.ToString(), operativeFixingTopInterferenceArea.ToString() });
                }
            }

            return isDesignPassed;
        }

        /// <summary>
        /// Subtracts the left fixing's right edge from the right fixing's left edge. Example:
        /// current edges 80 to 120 and a neighbour at 70 with width 20 (edges 60 to 80) give 80
        /// minus 80, which is 0. A negative result means overlap, and a neighbour with no dimension
        /// counts as zero width.
        /// </summary>
        private static float GetConnectionSeparation(float connectionX, float fixingLefttSide, float fixingRightSide, HangerDesignRecord designRecord, HangerFixing existingFixing, HangerDimension existingFixingDimension)
        {
            float existingFixingHalfWidth = ((existingFixingDimension != null) ? existingFixingDimension.OverallWidth : 0) * 0.5f;
            float existingFixingLeftSide = designRecord.ConnectionLocation.X - existingFixingHalfWidth;
            float existingFixingRightSide = designRecord.ConnectionLocation.X + existingFixingHalfWidth;

            // calculate current neighbour clear distance 
            // first set the default as if connection is placed on the right hand side of current
            float leftNeighbourRightSide = (designRecord.ConnectionLocation.X < connectionX) ? existingFixingRightSide : fixingRightSide;
            float rightNeighbourLeftSide = (designRecord.ConnectionLocation.X < connectionX) ? fixingLefttSide : existingFixingLeftSide;

            return rightNeighbourLeftSide - leftNeighbourRightSide;
        }

        /// <summary>
        /// Keeps a neighbour only when it has fixings, is not a HUCK product, lies in the same
        /// element ring, has an X from 24 below to 24 above the connection X, has a different
        /// connection id ignoring case, and differs in location or face.
        /// </summary>
        private static bool ConsiderRecord(HangerDataManager exisitingDataManager, HangerDesignRecord designRecord, string connectionId, Point2D connectionPoint, ConnectionFace connectionFace, Ring elementRing, float distanceTolerance)
        {
            HangerGeneral exisitingHangerGeneral = exisitingDataManager.FindHangerGeneralRecord(designRecord.HangerId);

            if ((designRecord != null) && (designRecord.FixingList.Count > 0) && (exisitingHangerGeneral.ProductType != ConnectorProductFilterType.HUCK) &&
                Polygon2DUtils.IsPointInPolygon(designRecord.ConnectionLocation, ConditionHandler.PolyMemberFromRing(elementRing).Polygon, distanceTolerance))
            {
                if (ConditionHandler.IsMinMaxTestSuccessful(designRecord.ConnectionLocation.X, (connectionPoint.X - 24f), (connectionPoint.X + 24f), 0))
                {
                    if (!string.Equals(connectionId, designRecord.ConnectionId, StringComparison.OrdinalIgnoreCase))
                    {
                        return !designRecord.ConnectionLocation.Equals(connectionPoint) || (designRecord.ConnectionFace != connectionFace);
                    }
                }
            }

            return false;
        }

        private static bool CheckFastenerQtyAndLength(HangerDataManager exisitingDataManager, HangerDataManager dataManager, float supportingThickness, FixingAttributeData fixingAttributeData, HangerFixing existingFixing, string connectionId, DesignFailureLog failureLog)
        {
            bool isDesignPassed = true;
            int existingFastenerQty = GetFastenerQty(exisitingDataManager, existingFixing.SupportingConnectorIdList);
            int currentFastenerQty = GetFastenerQty(dataManager, fixingAttributeData.SupportingConnectors);

            float existingSupportingConnectorMaxLength = GetSupportingFaceFastenerLength(exisitingDataManager, existingFixing.SupportingConnectorIdList);
            float currentSupportingConnectorMaxLength = GetSupportingFaceFastenerLength(dataManager, fixingAttributeData.SupportingConnectors);

            // For the 6 pairs of end nails
            if ((existingFastenerQty <= 6) && (currentFastenerQty <= 6))
            {
                // With six or fewer supporting-side fasteners on each fixing, each longest
                // fastener is checked against the thickness on its own.
                isDesignPassed = existingSupportingConnectorMaxLength <= supportingThickness;
                isDesignPassed &= currentSupportingConnectorMaxLength <= supportingThickness;

                if (!isDesignPassed)
                {
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.ResultantConnectorIsNotDeepEnoughForSupportingMember, currentSupportingConnectorMaxLength, null, supportingThickness);
                }
            }
            else
            {
                // connectors interference
                float resultantConnectorLength = existingSupportingConnectorMaxLength + currentSupportingConnectorMaxLength;
                // With more fasteners, the two longest lengths are added and must not exceed the
                // thickness. Example: 50 and 45 against 90 give 95 and fail, though each would
                // pass alone in the branch above.
                isDesignPassed = supportingThickness >= resultantConnectorLength;

                if (!isDesignPassed)
                {
                    failureLog.AddGeneral(HangerDesignStatus.FastenerDepthConflict, new string[] { connectionId, supportingThickness.ToString(), existingSupportingConnectorMaxLength.ToString(), currentSupportingConnectorMaxLength.ToString() });
                }
            }

            return isDesignPassed;
        }

        /// <summary>
        /// Returns the greatest length among main or auxiliary supporting-side connectors, or 0
        /// when there are none. The Where and Select after ToList are deferred, so Any and Max each
        /// run them and repeat the connector lookups.
        /// </summary>
        private static float GetSupportingFaceFastenerLength(HangerDataManager exisitingDataManager, IEnumerable<Guid> connectorIds)
        {
            var supportingFaceConnectors = connectorIds.Select(x => exisitingDataManager.FindHangerFixingConnectorRecord(x))
                                                        .ToList()
                                                        .Where(x => x.HangerConnectionSide == HangerConnectionSide.MainSupporting || x.HangerConnectionSide == HangerConnectionSide.AuxSupporting)
                                                        .Select(x => exisitingDataManager.FindHangerConnectorRecord(x.ConnectorId));

            if (!supportingFaceConnectors.Any()) return 0f;
            return supportingFaceConnectors.Max(x => x.Length);
        }

        /// <summary>
        /// Adds ConnectorQty over the supporting-side fixing-connector records; an empty list gives
        /// 0.
        /// </summary>
        private static int GetFastenerQty(HangerDataManager dataManager, IEnumerable<Guid> connectorIdList)
        {
            return connectorIdList.Select(x => dataManager.FindHangerFixingConnectorRecord(x))
                                  .Where(x => x.HangerConnectionSide == HangerConnectionSide.MainSupporting || x.HangerConnectionSide == HangerConnectionSide.AuxSupporting)
                                  .Sum(x => x.ConnectorQty);
        }
    }
}
