/*
 * Builds framing-model data for floor panels and walls from the Daldaren entity model. For floor
 * panels it gathers the walls, beams and posts above and below the panel, the nail lines where
 * decking crosses joists, holes cut by vertical obstructions, and lifting points. For members it
 * gathers holes cut by horizontal obstructions, and for walls it copies the shared wall
 * properties. The floor-panel methods each write one property of the same FloorPanelContainer and
 * do not read one another's results. Lengths go through
 * UnitsFactory.DefaultInstance.DistanceToSuite, and geometry is worked out in model units before
 * that conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Integration.FramingModel;
using LormeNix.Materials.Common;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Holes;
using Daldaren.Shared;

namespace LormeNix.Structure.Integration
{
    public partial class ModelExtractor : IModelManager
    {
        /// <summary>
        /// Runs only under the floor program configuration and only for a FloorPanelEntity. In
        /// every other case ContactingMembers is set to an empty list rather than null, so readers
        /// can enumerate it without a null check.
        /// </summary>
        private void CreateContactingMembers(Daldaren.ServiceInterfaces.IFloorPanel floorPanel, LormeNix.Integration.FramingModel.FloorPanelContainer floorPanelContainerData)
        {
            List<LormeNix.Integration.FramingModel.IContactingMember> contactingMembers = new List<LormeNix.Integration.FramingModel.IContactingMember>();
            if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.LormeNixFloor))
            {
                var floorBoardEntity = floorPanel as Daldaren.Entity.FloorPanelEntity;
                if (floorBoardEntity != null)
                {
                    // The filter drops the panel's own AssociatedEntities, so only members outside
                    // the panel are recorded as contacting it.
                    IEnumerable<IEntity> supports = floorBoardEntity.ContainingJob.ConnectionManager.GetSupportedsFromConnections(floorBoardEntity, true)
                        .Filter<IEntity>(false, (e) => { return !floorBoardEntity.AssociatedEntities.Contains(e); });

                    // Both calls append to the same list, so the duplicate check in
                    // GetContactingMembers covers supported and supporting entities together.
                    // Supported entities are tagged Above and supporting entities Below.
                    GetContactingMembers(contactingMembers, supports, LormeNix.Integration.FramingModel.Enums.RelativeLocation.Above,
                        floorBoardEntity.BottomHeight, floorBoardEntity.TopHeight);

                    IEnumerable<IEntity> supporters = floorBoardEntity.ContainingJob.ConnectionManager.GetSupportersFromConnections(floorBoardEntity, true)
                        .Filter<IEntity>(false, (e) => { return !floorBoardEntity.AssociatedEntities.Contains(e); });

                    GetContactingMembers(contactingMembers, supporters, LormeNix.Integration.FramingModel.Enums.RelativeLocation.Below,
                        floorBoardEntity.BottomHeight, floorBoardEntity.TopHeight);
                }
            }

            floorPanelContainerData.ContactingMembers = contactingMembers;
        }

        /// <summary>
        /// Appends one ContactingMember for each IStructural that is a wall, beam or post. Any
        /// other entity is skipped without comment. The member is stored as a flat line: X and Y
        /// come from the reference edge and both Z values are the same panel height.
        /// </summary>
        private void GetContactingMembers(List<LormeNix.Integration.FramingModel.IContactingMember> contactingMembers, IEnumerable<IEntity> entities,
            LormeNix.Integration.FramingModel.Enums.RelativeLocation relativeLocation, float floorPanelBottomHeight, float floorPanelTopHeight)
        {
            foreach (Daldaren.ServiceInterfaces.IStructural ds in entities.Filter<Daldaren.ServiceInterfaces.IStructural>(false))
            {
                if (ds.IsWall() || ds.IsBeam() || ds.IsPost())
                {
                    Daldaren.Geometry.Point3D point0 = ds.ReferenceEdge.StartPoint;
                    Daldaren.Geometry.Point3D point1 = ds.ReferenceEdge.EndPoint;
                    // The Z of the reference edge is discarded. For example, with a panel bottom
                    // of 110 and top of 120, an Above member gets z1 = z2 = 120 and a Below member
                    // gets 110, both before unit conversion.
                    float location = relativeLocation == LormeNix.Integration.FramingModel.Enums.RelativeLocation.Above ? floorPanelTopHeight : floorPanelBottomHeight;

                    float x1 = UnitsFactory.DefaultInstance.DistanceToSuite(point0.X);
                    float y1 = UnitsFactory.DefaultInstance.DistanceToSuite(point0.Y);
                    float z1 = UnitsFactory.DefaultInstance.DistanceToSuite(location);
                    float x2 = UnitsFactory.DefaultInstance.DistanceToSuite(point1.X);
                    float y2 = UnitsFactory.DefaultInstance.DistanceToSuite(point1.Y);
                    float z2 = UnitsFactory.DefaultInstance.DistanceToSuite(location);

                    LormeNix.Geometry.Point3D memberPosition1 = new LormeNix.Geometry.Point3D(x1, y1, z1);
                    LormeNix.Geometry.Point3D memberPosition2 = new LormeNix.Geometry.Point3D(x2, y2, z2);

                    // These are hard casts. An entity that does not implement IEntityLabel, or
                    // whose Label is not ILabelProperties, throws InvalidCastException here
                    // instead of being skipped.
                    string entityName = ((Daldaren.Shared.DisplayProperties.ILabelProperties)((IEntityLabel)ds).Label).Text;
                    // Undefined is passed to the mapper as the default StructuralType for this
                    // structure type.
                    LormeNix.Integration.FramingModel.Enums.StructuralType structureType = EnumNameMapper.Map(ds.StructureType, LormeNix.Integration.FramingModel.Enums.StructuralType.Undefined);

                    LormeNix.Integration.FramingModel.Implementation.ContactingMember contactingMember =
                        new LormeNix.Integration.FramingModel.Implementation.ContactingMember(entityName, structureType, memberPosition1, memberPosition2, relativeLocation);

                    // Duplicates are dropped through List.Contains, so what counts as a duplicate
                    // depends on how ContactingMember defines equality.
                    if (!contactingMembers.Contains(contactingMember))
                    {
                        contactingMembers.Add(contactingMember);
                    }
                }
            }
        }

        /// <summary>
        /// Leaves an empty NailingLines list unless all of these hold: floor configuration, a
        /// FloorPanelEntity, fastener properties on the parent floor, a selected material that is
        /// an IFastener, and no joist or decking transformation error.
        /// </summary>
        private void CreateNailingLineInformation(Daldaren.ServiceInterfaces.IFloorPanel floorPanel, LormeNix.Integration.FramingModel.FloorPanelContainer floorPanelContainerData)
        {
            List<LormeNix.Integration.FramingModel.INailingLine> nailingLines = new List<LormeNix.Integration.FramingModel.INailingLine>();
            if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.LormeNixFloor))
            {
                Daldaren.Entity.FloorPanelEntity floorPanelEntity = floorPanel as Daldaren.Entity.FloorPanelEntity;
                if (floorPanelEntity != null)
                {
                    // The panel's Parent must be an IFloorContainerEntity reached through
                    // EntityBase. Anything else throws InvalidCastException before the null check
                    // on FastenerProps runs.
                    global::Daldaren.Shared.DisplayProperties.FloorFastenerProperties floorFastenerProperties = ((Daldaren.Entity.IFloorContainerEntity)((Daldaren.ServiceInterfaces.EntityBase)floorPanel).Parent).Properties.FastenerProps;
                    if (floorFastenerProperties != null)
                    {
                        // The material is read only once FastenerProps is known to be set.
                        global::Daldaren.Materials.IMaterial material = ((global::Daldaren.Materials.MaterialSelectionBase)floorFastenerProperties.Material).SelectedInstanceMaterial;
                        global::Daldaren.Materials.IFastener fastener = material as global::Daldaren.Materials.IFastener;
                        if (fastener != null)
                        {
                            // The fastener type, length and width are read once here and shared by
                            // every nail line this panel produces.
                            FastenerType fastenerType = EnumNameMapper.Map(fastener.TypeFastener, FastenerType.Undefined);
                            float fastenerLength = UnitsFactory.DefaultInstance.DistanceToSuite(fastener.Length);
                            float fastenerWidth = UnitsFactory.DefaultInstance.DistanceToSuite(fastener.ActualWidth);

                            List<Daldaren.Entity.FloorMemberObj> memberData = new List<Daldaren.Entity.FloorMemberObj>();
                            Daldaren.Entity.TransformationErrors errors = Daldaren.Entity.TransformationErrors.None;
                            // Builds the plan-view transform from the gap polygon and a copy of
                            // the associated entities. Problems are reported through the errors
                            // flags passed by ref, which must start at None.
                            Daldaren.Geometry.PlanViewTransformer optiPlanViewTransformer = Daldaren.Entity.FloorFastenerHelper.CalculateFloorTransformation(true, floorPanelEntity.GapPolygon, new List<IEntity>(floorPanelEntity.AssociatedEntities) , ref errors);
                            // Only the joist and decking transformation flags stop processing. Any
                            // other flag set on errors is ignored.
                            if (!errors.HasFlag(Daldaren.Entity.TransformationErrors.InvalidJoistTransformation) && !errors.HasFlag(Daldaren.Entity.TransformationErrors.InvalidDeckingTransformation))
                            {
                                // Every spacing and offset is converted to suite units before the
                                // fastener helper sees it. The blocking and combine-decking
                                // switches are passed through unchanged.
                                Daldaren.Entity.SpacingAndOffsets spacingAndOffsets = new Daldaren.Entity.SpacingAndOffsets(UnitsFactory.DefaultInstance.DistanceToSuite(floorFastenerProperties.FieldSpacing), UnitsFactory.DefaultInstance.DistanceToSuite(floorFastenerProperties.EdgeSpacing),
                                UnitsFactory.DefaultInstance.DistanceToSuite(floorFastenerProperties.DistanceFromTGEdge), UnitsFactory.DefaultInstance.DistanceToSuite(floorFastenerProperties.DistanceFromSquareEdge),
                                UnitsFactory.DefaultInstance.DistanceToSuite(floorFastenerProperties.DistanceFromMemberEnd), floorFastenerProperties.ProvideNailingForBlocking, floorFastenerProperties.CombineDecking, UnitsFactory.DefaultInstance.DistanceToSuite(floorFastenerProperties.DistanceFromMemberEndInEndZone), UnitsFactory.DefaultInstance.DistanceToSuite(floorFastenerProperties.EndZoneFastenerSpacing));

                                foreach (var entity in floorPanelEntity.AssociatedEntities)
                                {
                                    // FilterEntities returning true excludes an entity, so only
                                    // entities it rejects contribute joist data.
                                    if (!Daldaren.Entity.FloorFastenerHelper.FilterEntities(entity))
                                    {
                                        // Joist data and decking data both use the parent floor's
                                        // bottom height, the same transformer and inches, so the
                                        // nail-line calculation compares them in one frame.
                                        memberData.AddRange(Daldaren.Entity.FloorFastenerHelper.GetFloorMembersData(entity, ((IStructural)floorPanelEntity.ParentFloor).BottomHeight, optiPlanViewTransformer, floorPanelEntity.GapPolygon, spacingAndOffsets, global::Daldaren.Shared.Units.LengthUnits.Inches));
                                    }
                                }

                                var deckingData = Daldaren.Entity.FloorFastenerHelper.GetDeckingMembersData(floorPanelEntity.SheathingRegions, ((IStructural)floorPanelEntity.ParentFloor).BottomHeight, optiPlanViewTransformer, global::Daldaren.Shared.Units.LengthUnits.Inches);

                                // With the MemberGeneralPanelExtent placement method, the
                                // individual decking sheets are replaced by one keep-out spanning
                                // the whole panel's decking. Nail lines are then found per joist
                                // against the panel extent rather than per sheet.
                                if (spacingAndOffsets.NailPlacementMethod == Daldaren.ServiceInterfaces.NailPlacementMethod.MemberGeneralPanelExtent)
                                {
                                    Daldaren.Entity.FloorMemberObj floorwideDeckingKeepout = Daldaren.Entity.FloorFastenerHelper.GetPanelDeckingExtent(deckingData);
                                    deckingData.Clear();
                                    deckingData.Add(floorwideDeckingKeepout);
                                }

                                // Every decking member is paired with every joist.
                                // CalculateMemberNailLine writes its result into the decking
                                // member's NailingLines, which is read back straight after each
                                // call.
                                foreach (var deckingMember in deckingData)
                                {
                                    foreach (var joistMember in memberData)
                                    {
                                        Daldaren.Entity.FloorFastenerHelper.CalculateMemberNailLine(joistMember, deckingMember, spacingAndOffsets, false);

                                        // Each row read here is labelled with the current joist.
                                        // The endpoint check further down keeps only the first
                                        // line recorded for a given start and end point.
                                        if (deckingMember.NailingLines.Any())
                                        {
                                            foreach (var row in deckingMember.NailingLines)
                                            {
                                                LormeNix.Geometry.Point2D startPoint = new LormeNix.Geometry.Point2D(row.NailLineStartX, row.NailLineStartY);
                                                LormeNix.Geometry.Point2D endPoint = new LormeNix.Geometry.Point2D(row.NailLineEndX, row.NailLineEndY);
                                                // Each row's NailLineStartZ is passed to NailingLine
                                                // as its own spacing value, separate from
                                                // nailLineSpacing below.
                                                float spacing = row.NailLineStartZ;
                                                string deckingMemberLabel = deckingMember.MemberLabel;
                                                string joistMemberLabel = joistMember.MemberLabel;
                                                // The larger of the two spacings is used. For
                                                // example, an edge spacing of 6 and a field spacing
                                                // of 12 give 12.
                                                float nailLineSpacing = Math.Max(spacingAndOffsets.EdgeSpacing, spacingAndOffsets.FieldSpacing);

                                                LormeNix.Integration.FramingModel.INailingLine nailingLine = new LormeNix.Integration.FramingModel.NailingLine(fastenerType, fastenerLength,
                                                    fastenerWidth, startPoint, endPoint, nailLineSpacing, spacing, deckingMemberLabel, joistMemberLabel);

                                                // Duplicates are matched by exact float equality of
                                                // both endpoints in the same order. A line with its
                                                // start and end swapped counts as a different line.
                                                if (!nailingLines.Where(p => p.StartPoint.X == startPoint.X && p.StartPoint.Y == startPoint.Y && p.EndPoint.X == endPoint.X && p.EndPoint.Y == endPoint.Y).Any())
                                                {
                                                    nailingLines.Add(nailingLine);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Assigned on every path, so the container gets an empty list whenever an earlier
            // condition failed.
            floorPanelContainerData.NailingLines = nailingLines;
        }

        /// <summary>
        /// Adds one MemberHole for each vertical obstruction that overlaps the panel both in plan
        /// and in height. Its two points are expressed in a panel-local frame whose origin is the
        /// first plan-polygon point at the panel's bottom height.
        /// </summary>
        private void CreateVerticalMemberHoles(Daldaren.ServiceInterfaces.IFloorPanel floorPanel, LormeNix.Integration.FramingModel.FloorPanelContainer floorPanelContainerData)
        {
            List<LormeNix.Integration.FramingModel.IMemberHole> memberHoles = new List<LormeNix.Integration.FramingModel.IMemberHole>();

            var floorBoardEntity = floorPanel as Daldaren.Entity.FloorPanelEntity;
            // With no vertical obstructions, or a panel that is not a FloorPanelEntity,
            // MemberHoles is set to an empty list.
            if (floorBoardEntity != null && VerticalObstructions.Any())
            {
                // The segment runs from the first plan-polygon point to the second; the points are
                // turned back by its angle, so the panel's first edge runs along local X.
                LineSeg lineSeg = new Daldaren.Geometry.LineSeg(floorBoardEntity.PlanPolygon[0], floorBoardEntity.PlanPolygon[1]);
                foreach (var verticalObstruction in VerticalObstructions)
                {
                    // Each obstruction is cast with `as` and used without a null check, so every
                    // item in VerticalObstructions must implement IStructural here and
                    // IObstructionBase below.
                    IStructural structural = verticalObstruction as IStructural;
                    // The height test is inclusive, so an obstruction whose top exactly meets the
                    // panel bottom still counts when the plan polygons overlap.
                    if (structural.TopHeight >= floorBoardEntity.BottomHeight && structural.BottomHeight <= floorBoardEntity.TopHeight && floorBoardEntity.PlanPolygon.Overlaps(structural.PlanPolygon))
                    {
                        Daldaren.Geometry.FPoint pointCentre = structural.PlanPolygon.Centre();
                        Daldaren.ServiceInterfaces.IObstructionBase obstructionBase = verticalObstruction as Daldaren.ServiceInterfaces.IObstructionBase;

                        float diameter = UnitsFactory.DefaultInstance.DistanceToSuite(verticalObstruction.Radius * 2);
                        float depth = UnitsFactory.DefaultInstance.DistanceToSuite(verticalObstruction.Depth);
                        float width = UnitsFactory.DefaultInstance.DistanceToSuite(verticalObstruction.Width);

                        // Math.Cos and Math.Sin take radians. For example, a first edge at 30
                        // degrees gives an angle of -30 degrees, so cos is about 0.866 and sin is
                        // -0.5, and the points are turned back by 30 degrees.
                        float angle = -lineSeg.FindAngleToHorizontal();
                        float cosInSuite = (float)Math.Cos(angle);
                        float sinInSuite = (float)Math.Sin(angle);

                        Daldaren.Geometry.Point3D referenceOrigin = new Daldaren.Geometry.Point3D(floorBoardEntity.PlanPolygon[0].X, floorBoardEntity.PlanPolygon[0].Y, floorBoardEntity.BottomHeight);
                        // The obstruction axis is clipped to the panel's thickness. For example,
                        // an axis from Z 0 to 300 on a panel from 100 to 112 gives 100 and 112,
                        // which become 0 and 12 after the origin is subtracted.
                        Daldaren.Geometry.Point3D scalarPoint1 = new Daldaren.Geometry.Point3D(pointCentre.X, pointCentre.Y, Math.Max(floorBoardEntity.BottomHeight, Math.Min(obstructionBase.MainAxisSegment.EndPoint.Z, obstructionBase.MainAxisSegment.StartPoint.Z)))
                            .Translation(-referenceOrigin.X, -referenceOrigin.Y, -referenceOrigin.Z)
                            .RotationZ(cosInSuite, sinInSuite);
                        Daldaren.Geometry.Point3D scalarPoint2 = new Daldaren.Geometry.Point3D(pointCentre.X, pointCentre.Y, Math.Min(floorBoardEntity.TopHeight, Math.Max(obstructionBase.MainAxisSegment.EndPoint.Z, obstructionBase.MainAxisSegment.StartPoint.Z)))
                            .Translation(-referenceOrigin.X, -referenceOrigin.Y, -referenceOrigin.Z)
                            .RotationZ(cosInSuite, sinInSuite);

                        // Conversion to suite units happens only after translation and rotation,
                        // which are done in model units.
                        float x1 = UnitsFactory.DefaultInstance.DistanceToSuite(scalarPoint1.X);
                        float y1 = UnitsFactory.DefaultInstance.DistanceToSuite(scalarPoint1.Y);
                        float z1 = UnitsFactory.DefaultInstance.DistanceToSuite(scalarPoint1.Z);
                        float x2 = UnitsFactory.DefaultInstance.DistanceToSuite(scalarPoint2.X);
                        float y2 = UnitsFactory.DefaultInstance.DistanceToSuite(scalarPoint2.Y);
                        float z2 = UnitsFactory.DefaultInstance.DistanceToSuite(scalarPoint2.Z);

                        LormeNix.Geometry.Point3D memberPosition1 = new LormeNix.Geometry.Point3D(x1, y1, z1);
                        LormeNix.Geometry.Point3D memberPosition2 = new LormeNix.Geometry.Point3D(x2, y2, z2);

                        // An unrecognised cross-section string gives a Circle profile.
                        LormeNix.Integration.FramingModel.ProfileShapeType crossSectionShape = GetObstructionShape(verticalObstruction.CrossSectionString);

                        LormeNix.Integration.FramingModel.Implementation.MemberHole memberHole = new LormeNix.Integration.FramingModel.Implementation.MemberHole(verticalObstruction.EntityName,
                            floorBoardEntity.EntityName, memberPosition1, memberPosition2, diameter, width, depth, crossSectionShape);

                        memberHoles.Add(memberHole);
                    }
                }
            }
            floorPanelContainerData.MemberHoles = memberHoles;
        }

        /// <summary>
        /// Returns the framing-model holes for one member, or an empty list when member is null.
        /// Only holes cut by horizontal obstructions become records, and only when the member
        /// exposes a MemberProblem to map points into its local frame.
        /// </summary>
        private List<LormeNix.Integration.FramingModel.IMemberHole> CreateMemberHoles(Daldaren.ServiceInterfaces.Holes.IContainMemberHoles member)
        {
            List<LormeNix.Integration.FramingModel.IMemberHole> memberHoles = new List<LormeNix.Integration.FramingModel.IMemberHole>();

            if (member != null)
            {
                var memberWithHoles = member as IContainMemberHoles;
                List<Daldaren.ServiceInterfaces.Holes.IMemberHole> holes = new List<Daldaren.ServiceInterfaces.Holes.IMemberHole>();

                // The holes are the member's child entities that implement the hole interface, so
                // the member must also be an IEntityParent.
                holes.AddRange(((IEntityParent)memberWithHoles).Entities.Filter<Daldaren.ServiceInterfaces.Holes.IMemberHole>(false).ToList());

                foreach (var hole in holes)
                {
                    // Holes cut by vertical obstructions are left out of this list.
                    if (!(hole.ImpactingMember is IVerticalObstructionBase))
                    {
                        // These defaults are never emitted, because a hole is recorded only on the
                        // path that assigns every one of them.
                        float diameter = 0;
                        float x1 = 0;
                        float x2 = 0;
                        float y1 = 0;
                        float z1 = 0;
                        float z2 = 0;
                        LormeNix.Integration.FramingModel.ProfileShapeType crossSectionShape = LormeNix.Integration.FramingModel.ProfileShapeType.Circle;

                        string memberLabel = member.EntityName;

                        float height = UnitsFactory.DefaultInstance.DistanceToSuite(hole.Properties.Height);
                        float width = UnitsFactory.DefaultInstance.DistanceToSuite(hole.Properties.Width);

                        if (member as IExposesMemberProblem != null)
                        {
                            IHorizontalObstructionBase impactingObstruction = hole.ImpactingMember as IHorizontalObstructionBase;
                            if (impactingObstruction != null)
                            {
                                IStructural s1 = member as IStructural;
                                IStructural s2 = impactingObstruction as IStructural;

                                if (s1.PlanPolygon.Overlaps(s2.PlanPolygon))
                                {
                                    // Clipping the member's plan polygon to the obstruction's
                                    // gives the overlap area. Its sides parallel to the member's
                                    // reference edge are the overlap's long edges, and their
                                    // midpoints are mapped to the member's local frame at the
                                    // hole's Z.
                                    var clipped = s1.PlanPolygon.ClipConvexToConvex(s2.PlanPolygon);
                                    List<LineSeg> largestLine = new List<LineSeg>();
                                    List<Daldaren.Geometry.Point3D> projectedPoints = new List<Daldaren.Geometry.Point3D>();

                                    foreach (var item in clipped.Sides)
                                    {
                                        if (item.IsParallel(s1.ReferenceEdge.GetProjectedTo2DLnSeg()))
                                        {
                                            var point = (member as IExposesMemberProblem).MemberProblem.TransformToLocal3D(new Daldaren.Geometry.Point3D(item.MidPoint.X, item.MidPoint.Y, hole.Properties.Location.Z));
                                            projectedPoints.Add(point);
                                            largestLine.Add(item);
                                        }
                                    }

                                    // This needs at least two clipped sides parallel to the
                                    // member's reference edge. If fewer are found, the hole is
                                    // skipped.
                                    if (projectedPoints.Count < 2)
                                    {
                                        // Any two qualifying sides are used in the order the clip
                                        // returns them, and sides after the second are ignored.
                                        continue;
                                    }
                                    // The values are placed out of name order. Position 1 is
                                    // (first X, first local Z, 0) and position 2 is (second X,
                                    // first local Z, gap between the two parallel sides). For
                                    // example, sides 3.5 apart give third coordinates 0 and 3.5.
                                    x1 = UnitsFactory.DefaultInstance.DistanceToSuite(projectedPoints[0].X);
                                    x2 = UnitsFactory.DefaultInstance.DistanceToSuite(projectedPoints[1].X);
                                    z1 = UnitsFactory.DefaultInstance.DistanceToSuite(projectedPoints[0].Z);
                                    z2 = UnitsFactory.DefaultInstance.DistanceToSuite(0);
                                    y1 = UnitsFactory.DefaultInstance.DistanceToSuite(largestLine[0].Distance(largestLine[1]));
                                    crossSectionShape = GetObstructionShape(impactingObstruction.CrossSectionString);
                                    diameter = UnitsFactory.DefaultInstance.DistanceToSuite(impactingObstruction.Radius * 2);

                                    LormeNix.Geometry.Point3D memberPosition1 = new LormeNix.Geometry.Point3D(x1, z1, z2);
                                    LormeNix.Geometry.Point3D memberPosition2 = new LormeNix.Geometry.Point3D(x2, z1, y1);

                                    LormeNix.Integration.FramingModel.Implementation.MemberHole memberHole = new LormeNix.Integration.FramingModel.Implementation.MemberHole(hole.ImpactingMember.EntityName,
                                        memberLabel, memberPosition1, memberPosition2, diameter, width, height, crossSectionShape);

                                    memberHoles.Add(memberHole);
                                }
                            }
                        }
                    }
                }
            }

            return memberHoles;
        }

        /// <summary>
        /// The match is exact and case-sensitive. Any other string, including null, falls to the
        /// default and gives Circle.
        /// </summary>
        private static LormeNix.Integration.FramingModel.ProfileShapeType GetObstructionShape(string shape)
        {
            switch (shape)
            {
                case "Circular":
                    return LormeNix.Integration.FramingModel.ProfileShapeType.Circle;
                case "Rectangular":
                    return LormeNix.Integration.FramingModel.ProfileShapeType.Rectangle;
                case "Ellipse":
                    return LormeNix.Integration.FramingModel.ProfileShapeType.Ellipse;
                case "Obround":
                    return LormeNix.Integration.FramingModel.ProfileShapeType.Obround;
                case "RoundedRectangular":
                    return LormeNix.Integration.FramingModel.ProfileShapeType.RoundedRectangular;
                default:
                    return LormeNix.Integration.FramingModel.ProfileShapeType.Circle;
            }
        }

        /// <summary>
        /// Sets FloorPanelLiftingPoints to null when the panel has no lifting-point children.
        /// Unlike the other floor-panel methods, it does not store an empty container in that case.
        /// </summary>
        private void CreateFloorPanelLiftingPoints(Daldaren.ServiceInterfaces.IFloorPanel floorPanel, LormeNix.Integration.FramingModel.FloorPanelContainer floorPanelContainerData)
        {
            LormeNix.Integration.FramingModel.FloorPanelLiftingPoints floorPanelLiftingPoints = new LormeNix.Integration.FramingModel.FloorPanelLiftingPoints();

            IEnumerable<Daldaren.ServiceManager.PanelLifting.ILiftingPoint> liftPoints = ((IEntityParent)floorPanel).Entities.OfType<Daldaren.ServiceManager.PanelLifting.ILiftingPoint>();

            if (liftPoints.Any())
            {
                foreach (var liftingPoint in liftPoints)
                {
                    // CalculateLocationInfo is called once per lifting point and supplies the
                    // angle, outline points, location kind and the entity under the point.
                    Daldaren.ServiceManager.PanelLifting.LiftPointLocationInfo location = liftingPoint.CalculateLocationInfo();

                    LormeNix.Integration.FramingModel.FloorPanelLiftingPoint floorPanelLiftingPoint = new LormeNix.Integration.FramingModel.FloorPanelLiftingPoint();

                    var centerXInSuite = UnitsFactory.DefaultInstance.DistanceToSuite(liftingPoint.Center.X);
                    var centerYInSuite = UnitsFactory.DefaultInstance.DistanceToSuite(liftingPoint.Center.Y);
                    var centerZInSuite = UnitsFactory.DefaultInstance.DistanceToSuite(liftingPoint.Center.Z);

                    floorPanelLiftingPoint.Shape = liftingPoint.Properties.TopHoleShape.ToString();
                    floorPanelLiftingPoint.NumberOfHoles = liftingPoint.Properties.NumberOfHoles.ToString();
                    floorPanelLiftingPoint.Diameter = UnitsFactory.DefaultInstance.DistanceToSuite(liftingPoint.Diameter);
                    floorPanelLiftingPoint.Width = UnitsFactory.DefaultInstance.DistanceToSuite(liftingPoint.Width);
                    floorPanelLiftingPoint.Length = UnitsFactory.DefaultInstance.DistanceToSuite(liftingPoint.Length);
                    floorPanelLiftingPoint.Center = new LormeNix.Geometry.Point3D(centerXInSuite, centerYInSuite, centerZInSuite);
                    floorPanelLiftingPoint.Angle = UnitsFactory.DefaultInstance.AngleToSuite(location.Angle);

                    // The outline points keep only X and Y and are stored as System.Drawing.PointF
                    // in suite units.
                    foreach (Daldaren.Geometry.FPoint point in location.Points)
                    {
                        float pointXInSuite = UnitsFactory.DefaultInstance.DistanceToSuite(point.X);
                        float pointYInSuite = UnitsFactory.DefaultInstance.DistanceToSuite(point.Y);
                        floorPanelLiftingPoint.Points.Add(new System.Drawing.PointF(pointXInSuite, pointYInSuite));
                    }

                    // MemberLabel is left unset when the lifting point is not over any entity.
                    if (location.EntityOver != null)
                    {
                        floorPanelLiftingPoint.MemberLabel = location.EntityOver.EntityName;
                    }

                    // The location kind and the hole shape are stored as enum names through
                    // ToString, not as numeric values.
                    floorPanelLiftingPoint.LocationType = location.Location.ToString();

                    floorPanelLiftingPoints.LiftingPoints.Add(floorPanelLiftingPoint);
                }
                floorPanelContainerData.FloorPanelLiftingPoints = floorPanelLiftingPoints;
            }
            else
            {
                floorPanelContainerData.FloorPanelLiftingPoints = null;
            }
        }

        /// <summary>
        /// Returns null when the wall matches no requested section. The wood-wall test runs first,
        /// so a wood wall whose section was not requested still falls through to the solid-wall
        /// test if it is also an IWall.
        /// </summary>
        private LormeNix.Integration.FramingModel.IWall CreateWall(Daldaren.Interfaces.ISharedWall wall, FramingModelCreationInfo createInfo)
        {
            if (wall is Daldaren.Entity.IWoodWall && createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.WoodWalls))
            {
                return CreateWoodWall(wall as Daldaren.Entity.IWoodWall, createInfo);
            }
            if (wall is Daldaren.Entity.IWall && createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.SolidWalls))
            {
                return CreateSolidWall(wall as Daldaren.Entity.IWall, createInfo);
            }
            return null;
        }

        /// <summary>
        /// Copies the properties shared by the wall kinds into wallData, then adds attachables and
        /// child items. The wall must also implement ICommonWallStructural, which is cast without a
        /// null check.
        /// </summary>
        private void PopulateCommonWallProperties(Wall wallData, Daldaren.Entity.IWall optiWall, FramingModelCreationInfo createInfo)
        {
            wallData.ID = optiWall.ID;
            wallData.Name = optiWall.EntityName;
            wallData.LevelName = optiWall.ContainingLevel.Name;
            wallData.ApplicationCategoryId = MatCatMapper.MapApplicationCategory(Daldaren.Materials.MaterialApplicationCategory.WallMembers_Wall, null);
            // The area is that of the elevation polygon returned for argument 0, converted with
            // UnitConverter rather than UnitsFactory.
            wallData.Area = UnitConverter.ConvertArea(optiWall.GetWallElevPolygon(0).Area());
            wallData.IsInterior = !(optiWall as Daldaren.ServiceInterfaces.ICommonWallStructural).IsExterior;
            wallData.IsLoadBearing = optiWall.IsLoadBearing;
            wallData.Thickness = UnitsFactory.DefaultInstance.DistanceToSuite(optiWall.Thickness);
            wallData.Length = UnitsFactory.DefaultInstance.DistanceToSuite(optiWall.WallLength);
            wallData.IsGrounded = optiWall.WallProperties.Grounded;
            wallData.EntityTypeId = optiWall.WallProperties.EntityTypeId;
            wallData.EntityTypeResults = null;
            Daldaren.ServiceInterfaces.FabricatedType fabType = MapWallFabricationType(optiWall);
            wallData.FabricatedType = MapFabricatedType(fabType);

            // SimpleDesignStatus is set only when the wall's MemberProblem is a wall problem.
            // Otherwise it keeps whatever value wallData already holds.
            if ((optiWall as Daldaren.ServiceInterfaces.IExposesMemberProblem)?.MemberProblem is Daldaren.ServiceInterfaces.IMemberProblemWall memberProblem)
            {
                LormeNix.Defaults.DesignStatus status = memberProblem.GetWorstDesignStatus();
                wallData.SimpleDesignStatus = LormeNix.Defaults.Interfaces.Desinfo.DesignUtilities.GetSimpleDesignStatus(status);
            }

            var optiWallStructural = optiWall as Daldaren.ServiceInterfaces.ICommonWallStructural;

            // A wall counts as raked if either the true or the false rake check passes. The Rake
            // angle is taken only from the first top rake segment, so a wall that passes only the
            // false check has IsRaked true and Rake 0.
            bool isRakeTop = optiWallStructural.IsRaked(true);
            wallData.IsRaked = isRakeTop || optiWallStructural.IsRaked(false);
            if (isRakeTop)
            {
                var line = (Daldaren.Geometry.LineSeg)optiWall.TopRakeSegments[0];
                wallData.Rake = UnitsFactory.DefaultInstance.AngleToSuite(line.FindAngleToHorizontal());
            }
            else
            {
                wallData.Rake = 0;
            }

            Daldaren.Geometry.Polygon4 planPolygon = optiWall.GetWallPlanPolygon();
            // The plan polygon always has exactly four points, copied in order through
            // UnitConverter.
            wallData.WallPlanPolygon = new LormeNix.Geometry.Polygon2D(4);
            for (int i = 0; i < 4; i++)
            {
                wallData.WallPlanPolygon[i] = UnitConverter.ConvertPoint(planPolygon[i]);
            }

            wallData.IsFirstPlanPolygonPointOnFront = optiWall.IsFirstPlanPolygonPointOnFront;

            Daldaren.Geometry.FPoint elevLeftEnd = optiWall.GetElevationLeftEndPoint();
            wallData.ElevationLeftEndPoint = UnitConverter.ConvertPoint(elevLeftEnd);

            // Attachables come from the class's attachableMap and are added before the wall's
            // child items are created into SubitemList.
            AddAttachables(wallData, attachableMap, createInfo);
            CreateItemChildren(optiWall, wallData.SubitemList, createInfo);
        }
    }
}
