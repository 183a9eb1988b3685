/*
 * Converts design-model entities into integration framing-model data: truss connection details,
 * wall and floor-panel text annotations, wall junction labels and user dimensions, estimated
 * wood-wall member counts, roof planes and attached objects. Every distance and angle goes through
 * UnitsFactory.DefaultInstance (DistanceToSuite, AngleToSuite) before it is stored. Most methods
 * fill a target object passed in by the caller, and they reset its list or label fields first, so
 * calling them again replaces earlier results instead of adding to them. CreatePlane records a
 * failure in createInfo.BrokenRules and returns null instead of throwing. The AddAttachables
 * overloads all end in the five-parameter version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Aggregates.Job;
using Daldaren.Aggregates.PlanView;
using Daldaren.BaseTypes.Extensions.Plane;
using Daldaren.Entity;
using Daldaren.Entity.Interfaces;
using Daldaren.Estimation;
using Daldaren.Extensions.Engineering;
using Daldaren.FramingModel;
using Daldaren.Geometry;
using Daldaren.Integration.Utilities.Converters;
using Daldaren.Optimizers.Engine.Interfaces.Entities;
using Daldaren.Plan;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Rules;
using static System.Double;
using Point = System.Drawing.Point;
using Engineering = Daldaren.Engineering;
using Geometry = LormeNix.Geometry;
using MarkupInterfaces = LormeNix.Integration.FramingModel.MarkupInterfaces;
using LormeNix.EntityTypes;
using LormeNix.TrussBase;

namespace LormeNix.Structure.Integration
{
    using Integration = LormeNix.Integration;
    using Engineering = Daldaren.Engineering;

    public partial class ModelExtractor : LormeNix.Integration.FramingModel.IModelManager
    {
        /// <summary>
        /// Builds a ConnectionDetails from one member connection, using adjustedStart and
        /// adjustedEnd as the line endpoints when they are given and the member's own endpoints
        /// otherwise.
        /// </summary>
        private ConnectionDetails CreateConnectionDetails(Daldaren.Engineering.IMemberConnectionBase connectionMember, FPoint adjustedStart = null, FPoint adjustedEnd = null)
        {
            // The cast yields null for anything that is not an IMemberConnection, and the next
            // line dereferences it with the null-forgiving operator, so callers must pass an
            // IMemberConnection.
            var memberConnection = connectionMember as Daldaren.Engineering.IMemberConnection;

            // True for every ConnectingFaceType except Multi.
            var areChildrenSupportedAndSupporterCutMono = memberConnection!.ConnectingFaceType != ContactFaceType.Multi;

            bool isChild = memberConnection.Role == Engineering.MemberRole.TrussChild;

            // Set when either waling-plate test on the actual connection holds.
            var hasWalingPlateAttachedWhichSupportsChildTruss = memberConnection.ActualConnection.IsTrussSupportedThroughAttachedWalingPlate() || memberConnection.ActualConnection.IsTrussSupporterProjectedThroughWalingPlate();
            // Stays TrussMember unless the connecting entity type is one of the wall or floor
            // types checked below.
            ConnectionDetails.TypeOfEntity typeOfEntity = ConnectionDetails.TypeOfEntity.TrussMember;

            var type = connectionMember.ConnectingEntityType;
            if (type == Engineering.MemberProblemType.Wall || type == Engineering.MemberProblemType.CommonWall)
            {
                typeOfEntity = ConnectionDetails.TypeOfEntity.Wall;
            }
            else if (type == Engineering.MemberProblemType.FloorBearingWall || type == Engineering.MemberProblemType.FloorRim)
            {
                typeOfEntity = ConnectionDetails.TypeOfEntity.FloorMember;
            }
            // For a truss child the supported member type replaces the supporter type, and the one
            // string is passed both as text and, parsed, as an enum.
            string supporterMemberType = memberConnection.ActualConnection.SupporterTrussMemberType;
            if(isChild)
            {
                supporterMemberType = memberConnection.ActualConnection.SupportedTrussMemberType;
            }
            // A null string or one that names no enum member fails TryParse, and the type falls
            // back to Jack.
            if(!Enum.TryParse(supporterMemberType, out EntityTypeMember supporterEntityMemberType))
            {
                supporterEntityMemberType = EntityTypeMember.Jack;
            }

            // ??= only fills a parameter the caller left null, so points the caller passes are
            // never overwritten.
            adjustedStart ??= connectionMember.GetBegPoint();
            adjustedEnd ??= connectionMember.GetEndPoint();

            var supporterStart = new Geometry::Point2D();
            var supporterEnd = new Geometry::Point2D();

            // X and Y are converted one by one into a new Point2D, because the result type is a
            // separate geometry type from FPoint.
            supporterStart.X = UnitsFactory.DefaultInstance.DistanceToSuite(adjustedStart.X);
            supporterStart.Y = UnitsFactory.DefaultInstance.DistanceToSuite(adjustedStart.Y);
            
            supporterEnd.X = UnitsFactory.DefaultInstance.DistanceToSuite(adjustedEnd.X);
            supporterEnd.Y = UnitsFactory.DefaultInstance.DistanceToSuite(adjustedEnd.Y);

            return new ConnectionDetails(connectionMember.ConnectingEntityName, supporterMemberType, isChild, areChildrenSupportedAndSupporterCutMono, hasWalingPlateAttachedWhichSupportsChildTruss, 
                supporterStart, supporterEnd, typeOfEntity, supporterEntityMemberType);
        }

        /// <summary>
        /// Rebuilds the wall's text annotations from the markup annotations found among the source
        /// wall's entities.
        /// </summary>
        private void AddAnnotations(Integration.FramingModel.Wall targetWall, IWall sourceWall)
        {
            // Clearing first means a second call on the same wall does not duplicate annotations.
            targetWall.TextAnnotationsList.Clear();
            // Joins two filtered sequences: markup annotations taken from the wall's entities, and
            // markup annotations taken from its object blocks. The cast below requires every
            // yielded entity to be an IMarkupAnnotation.
            foreach (var entity in sourceWall.Entities.Filter(false, typeof(IMarkupAnnotation)).Concat(sourceWall.Entities.Filter(false, typeof(IObjectBlock)).Filter(true, typeof(IMarkupAnnotation))))
            {
                var markupAnnotation = (IMarkupAnnotation)entity;
                // Wall annotations always get TopLeft alignment. The floor-panel overload passes
                // the annotation's own TextAlignment instead.
                var textAnnotation = new MarkupInterfaces.TextAnnotation(
                        markupAnnotation.TextPlain,
                        new System.Drawing.PointF(UnitsFactory.DefaultInstance.DistanceToSuite(markupAnnotation.TextLocation.X), UnitsFactory.DefaultInstance.DistanceToSuite(markupAnnotation.TextLocation.Y)),
                        System.Drawing.ContentAlignment.TopLeft,
                        UnitsFactory.DefaultInstance.AngleToSuite(markupAnnotation.AngleRadians),
                        markupAnnotation.FontName,
                        UnitsFactory.DefaultInstance.DistanceToSuite(markupAnnotation.FontSize),
                        markupAnnotation.FontStyle,
                        markupAnnotation.FontColor);

                targetWall.TextAnnotationsList.Add(textAnnotation);
            }
        }

        /// <summary>
        /// Rebuilds a floor panel container's text annotations in the same way as the wall
        /// overload, but keeps each annotation's own text alignment.
        /// </summary>
        private void AddAnnotations(Integration.FramingModel.FloorPanelContainer floorPanelContainerData, IFloorPanel floorPanel)
        {
            
            // Only a FloorPanelEntity exposes Entities. For any other IFloorPanel the method
            // returns early and leaves the container's existing list as it was.
            if (floorPanel is not FloorPanelEntity floorPanelEntity) return;
            // A new list is assigned rather than cleared, so earlier contents are dropped even if
            // the property was null before.
            floorPanelContainerData.TextAnnotationsList = new List<MarkupInterfaces.ITextAnnotation>();
            foreach (var entity in floorPanelEntity.Entities.Filter(false, typeof(IMarkupAnnotation))
                                                    .Concat(floorPanelEntity.Entities
                                                    .Filter(false, typeof(IObjectBlock))
                                                    .Filter(true, typeof(IMarkupAnnotation))))
            {
                var markupAnnotation = (IMarkupAnnotation)entity;
                MarkupInterfaces.TextAnnotation textAnnotation = new (
                        markupAnnotation.TextPlain,
                        new System.Drawing.PointF(UnitsFactory.DefaultInstance.DistanceToSuite(markupAnnotation.TextLocation.X), UnitsFactory.DefaultInstance.DistanceToSuite(markupAnnotation.TextLocation.Y)),
                        markupAnnotation.TextAlignment,
                        UnitsFactory.DefaultInstance.AngleToSuite(markupAnnotation.AngleRadians),
                        markupAnnotation.FontName,
                        UnitsFactory.DefaultInstance.DistanceToSuite(markupAnnotation.FontSize),
                        markupAnnotation.FontStyle,
                        markupAnnotation.FontColor);

                floorPanelContainerData.TextAnnotationsList.Add(textAnnotation);
            }
        }

        /// <summary>
        /// Picks, for each end of the wall, the elevation-view junction label whose defining point
        /// lies nearest that end.
        /// </summary>
        private void AddJunctionLabels(Integration.FramingModel.Wall targetWall, IWall sourceWall, FramingModelCreationInfo createInfo)
        {
            // Both labels start empty, so a wall with no junction labels, or none near an end,
            // ends up with empty strings rather than stale values.
            targetWall.LeftJunctionLabel = string.Empty;
            targetWall.RightJunctionLabel = string.Empty;
            var leftPt = (System.Drawing.PointF)sourceWall.CenterSegment.StartPoint;
            var rightPt = (System.Drawing.PointF)sourceWall.CenterSegment.EndPoint;
            // When the wall starts at its right end, the centre segment's endpoints are swapped so
            // leftPt and rightPt match the wall's left and right sides.
            if (sourceWall.StartsAtRightEnd)
            {
                leftPt = (System.Drawing.PointF)sourceWall.CenterSegment.EndPoint;
                rightPt = (System.Drawing.PointF)sourceWall.CenterSegment.StartPoint;
            }
            // The points and the point-to-text pairs are filled in the same order. The point array
            // is used for the nearest-point search and the pairs for getting the text back.
            var allJunctionLabels = new List<KeyValuePair<FPoint, string>>();
            var allPoints = new FPointArray();
            foreach (var jLabel in JunctionLabelUtilities.GetJunctionLabels(createInfo.Job, sourceWall, ViewType.ElevationView))
            {
                allPoints.Add((FPoint)jLabel.DefiningPoint);
                allJunctionLabels.Add(new((FPoint)jLabel.DefiningPoint, jLabel.Label.Text));
            }
            if (allPoints.Count > 0)
            {
                // Finds, separately for each end, the defining point nearest that end.
                var closestIndexLeft = allPoints.IndexOfClosestPoint((FPoint)leftPt);
                var defPtLeft = allPoints[closestIndexLeft];
                var closestIndexRight = allPoints.IndexOfClosestPoint((FPoint)rightPt);
                var defPtRight = allPoints[closestIndexRight];

                // A label is kept only if its point is strictly nearer the end it was picked for
                // than the other end. For a wall from (0,0) to (10,0) with a single label at
                // (2,0), the left end gets it (2 < 8), and the right end's nearest point is that
                // same (2,0), which fails 8 < 2, so the right label stays empty. A point exactly
                // at mid-wall gets neither side.
                if (defPtLeft.Distance((FPoint)leftPt) < defPtLeft.Distance((FPoint)rightPt))
                {
                    // Finds the text again by matching the chosen point and takes the first match.
                    // The ?? turns a null label text into an empty string.
                    targetWall.LeftJunctionLabel = allJunctionLabels.Where(kvp => kvp.Key == defPtLeft).FirstOrDefault().Value ?? string.Empty;
                }
                if (defPtRight.Distance((FPoint)rightPt) < defPtRight.Distance((FPoint)leftPt))
                {
                    targetWall.RightJunctionLabel = allJunctionLabels.Where(kvp => kvp.Key == defPtRight).FirstOrDefault().Value ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Rebuilds the wall's user dimensions from its linear, non-temporary dimension entities.
        /// </summary>
        private void AddUserDimensions(Integration.FramingModel.Wall targetWall, IWall sourceWall)
        {
            targetWall.UserDimensionsList.Clear();
            foreach (var entity in sourceWall.Entities)
            {
                // Temporary and angular dimensions are skipped, so only persistent straight
                // dimensions are exported.
                if (entity is IDimension dimension && !dimension.IsTemporaryDimension && !dimension.IsAngularDimension)
                {
                    // Label text, label position, text angle, font name and size, and the measured
                    // start and end points come from the dimension. Alignment BottomCenter,
                    // Regular style and Black are fixed for every exported dimension.
                    var integrationUserDimension = new MarkupInterfaces.SimpleDimension(
                        dimension.Label.Text,
                        new System.Drawing.PointF(UnitsFactory.DefaultInstance.DistanceToSuite(dimension.Label.Location.X), UnitsFactory.DefaultInstance.DistanceToSuite(dimension.Label.Location.Y)),
                        System.Drawing.ContentAlignment.BottomCenter,
                        UnitsFactory.DefaultInstance.AngleToSuite(dimension.Label.TextAngle),
                        dimension.Label.Font.Name,
                        UnitsFactory.DefaultInstance.DistanceToSuite(dimension.Label.Font.Size),
                        System.Drawing.FontStyle.Regular,
                        System.Drawing.Color.Black,
                        new System.Drawing.PointF(UnitsFactory.DefaultInstance.DistanceToSuite(dimension.StartPoint.X), UnitsFactory.DefaultInstance.DistanceToSuite(dimension.StartPoint.Y)),
                        new System.Drawing.PointF(UnitsFactory.DefaultInstance.DistanceToSuite(dimension.EndPoint.X), UnitsFactory.DefaultInstance.DistanceToSuite(dimension.EndPoint.Y)));

                    targetWall!.UserDimensionsList!.Add(integrationUserDimension);
                }
            }
        }

        /// <summary>
        /// Fills each ply-specific member count on the wood wall data by running the estimate
        /// calculator registered for that member type.
        /// </summary>
        private void CalculateWoodWallMemberTypeQuantities(Integration.FramingModel.WoodWall woodWallData, IWoodWall woodWall)
        {
            // Each calculator gets a sequence holding only this wall, so each count covers this
            // one wall.
            var sourceWalls = new List<IEntity>() { woodWall };

            woodWallData.SinglePlyCriticalStudsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _singlePlyCriticalStudsCalculatorId);
            woodWallData.DoublePlyCriticalStudsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _doublePlyCriticalStudsCalculatorId);
            woodWallData.TriplePlyCriticalStudsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _triplePlyCriticalStudsCalculatorId);
            woodWallData.SinglePlyNailingStudsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _singlePlyNailingStudsCalculatorId);
            woodWallData.DoublePlyNailingStudsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _doublePlyNailingStudsCalculatorId);
            woodWallData.TriplePlyNailingStudsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _triplePlyNailingStudsCalculatorId);
            woodWallData.SinglePlyKingStudsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _singlePlyOpeningKingStudsCalculatorId);
            woodWallData.DoublePlyKingStudsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _doublePlyOpeningKingStudsCalculatorId);
            woodWallData.TriplePlyKingStudsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _triplePlyOpeningKingStudsCalculatorId);
            woodWallData.SinglePlyTrimmersQty = CalculateWoodWallMemberTypeQty(sourceWalls, _singlePlyOpeningTrimmersCalculatorId);
            woodWallData.DoublePlyTrimmersQty = CalculateWoodWallMemberTypeQty(sourceWalls, _doublePlyOpeningTrimmersCalculatorId);
            woodWallData.TriplePlyTrimmersQty = CalculateWoodWallMemberTypeQty(sourceWalls, _triplePlyOpeningTrimmersCalculatorId);
            woodWallData.SinglePlyHeadersQty = CalculateWoodWallMemberTypeQty(sourceWalls, _singlePlyOpeningHeadersCalculatorId);
            woodWallData.DoublePlyHeadersQty = CalculateWoodWallMemberTypeQty(sourceWalls, _doublePlyOpeningHeadersCalculatorId);
            woodWallData.TriplePlyHeadersQty = CalculateWoodWallMemberTypeQty(sourceWalls, _triplePlyOpeningHeadersCalculatorId);
            woodWallData.SinglePlyWindowSillsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _singlePlyOpeningSillsCalculatorId);
            woodWallData.DoublePlyWindowSillsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _doublePlyOpeningSillsCalculatorId);
            woodWallData.TriplePlyWindowSillsQty = CalculateWoodWallMemberTypeQty(sourceWalls, _triplePlyOpeningSillsCalculatorId);
            woodWallData.SinglePlyFillerBottomNailersQty = CalculateWoodWallMemberTypeQty(sourceWalls, _singlePlyOpeningFillerBtmNailersCalculatorId);
            woodWallData.DoublePlyFillerBottomNailersQty = CalculateWoodWallMemberTypeQty(sourceWalls, _doublePlyOpeningFillerBtmNailersCalculatorId);
            woodWallData.TriplePlyFillerBottomNailersQty = CalculateWoodWallMemberTypeQty(sourceWalls, _triplePlyOpeningFillerBtmNailersCalculatorId);
            woodWallData.SingleStripBracingQty = CalculateWoodWallMemberTypeQty(sourceWalls, _wallSingleStripBracingCalculatorId);
            woodWallData.CrossStripBracingQty = CalculateWoodWallMemberTypeQty(sourceWalls, _wallCrossStripBracingCalculatorId);
        }

        /// <summary>
        /// Runs the estimate calculator with the given id over the walls. If no calculator is
        /// registered under that id, the count is 0.
        /// </summary>
        private byte CalculateWoodWallMemberTypeQty(IEnumerable<IEntity> sourceWalls, Guid calculatorId)
        {
            byte qty = 0;
            if (EstimationUtilities.EstimateCalculators.TryGetValue(calculatorId, out var calculator))
            {
                // The second argument is passed as null. The estimate is cast explicitly to byte
                // because every quantity field on the wall data is stored in that type, which
                // holds 0 to 255.
                qty = (byte)calculator.CalculateEstimate(sourceWalls, null);
            }
            return qty;
        }

        /// <summary>
        /// Builds roof-plane data with converted pitch and area, then adds its lines, child items
        /// and battens in that order. Planes that are not roofs give null.
        /// </summary>
        private Integration.FramingModel.IRoofPlane CreatePlane(IPlane plane, FramingModelCreationInfo createInfo)
        {
            try
            {
                if (plane.Properties.IsRoof)
                {
                    var planeData = new Integration.FramingModel.RoofPlane();
                    planeData.Pitch = UnitsFactory.DefaultInstance.AngleToSuite(plane.Properties.Pitch);
                    // Math.Abs makes the area non-negative whatever sign GetArea returns, and only
                    // then is it converted.
                    planeData.Area = UnitConverter.ConvertArea(Math.Abs(plane.GetArea()));
                    AddLinesToPlane(plane, planeData);
                    CreateItemChildren(plane as IEntityParent, planeData.SubitemList, createInfo);
                    AddBattensToPlane(plane, planeData);
                    return planeData;
                }
            }
            catch (Exception e)
            {
                // Any exception while building the plane is added to BrokenRules with the plane's
                // name and the exception message, and the method then returns null like a non-roof
                // plane.
                createInfo.BrokenRules.Add(new("Failed to create Plane: " + plane.EntityName, new[] { e.Message }));
            }

            return null;
        }

        /// <summary>
        /// Converts the attachables mapped to the item, and any extra attachables created with them, into framing model objects and adds them to the item's AttachedObjects
        /// </summary>
        private void AddAttachables(Integration.FramingModel.ModelEntityItem item, Dictionary<Guid, List<IEntity>> attachableMap, FramingModelCreationInfo createInfo)
        {
            // Uses the item's own ID as the key into the attachable map.
            AddAttachables(item, item.ID, attachableMap, createInfo);
        }

        /// <inheritdoc cref="AddAttachables"/>
        private void AddAttachables(Integration.FramingModel.ModelEntityItem item, Guid sourceID, Dictionary<Guid, List<IEntity>> attachableMap, 
                                                                                FramingModelCreationInfo createInfo)
        {
            // Guid.Empty is the parent ID when no parent is given.
            AddAttachables(item, sourceID, attachableMap, createInfo, Guid.Empty);
        }

        /// <inheritdoc cref="AddAttachables"/>
        private void AddAttachables(Integration.FramingModel.ModelEntityItem item, Guid sourceID, Dictionary<Guid, List<IEntity>> attachableMap,
                                     FramingModelCreationInfo createInfo, Guid parentID)
        {
            // An item with no entry in the map gets nothing added.
            if (!attachableMap.TryGetValue(sourceID, out var iEntityAttachables)) return;
            var extraAttachables = new List<Integration.FramingModel.Implementation.Attachable>();
            foreach(IEntity attachable in iEntityAttachables)
            {
                // One buffer is reused for the whole loop and cleared for each attachable, so only
                // the extras created together with the current main attachable are added after it.
                extraAttachables.Clear();
                var mainAttachable = CreateAttachable(attachable, true, createInfo, parentID, extraAttachables);
                item.AttachedObjects.Add(mainAttachable);

                // Each main attachable goes into AttachedObjects before the extras created with
                // it, so the list keeps that grouping in order.
                extraAttachables.ForEach(extra => item.AttachedObjects.Add(extra));
            }
        }
    }
}
