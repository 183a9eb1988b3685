using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The side of a floor panel its output is seen from when the frame is taken from its floor's
    /// layout line (part 058): from inside the floor, above the decking the nails are driven through.
    /// </summary>
    public enum FastenerTransformationSide
    {
        Inside
    }

    /// <summary>
    /// The floor panel exports' nail-line engine (parts 015, 058, 170, 171, 185): the output frame
    /// of a panel (x and y in the panel, its joists along one axis, the panel's lowest corner at the
    /// origin), the rows of its members and decking in that frame and in the export's length unit,
    /// and the lines of nails that fasten each decking row to the members under it. Written from
    /// its callers; the frame is a PlanViewTransformer (Move: output to plan, Reverse: plan to
    /// output), as the exports use it.
    /// </summary>
    public static class FloorFastenerHelper
    {
        /// <summary>How far two directions may differ (radians) and still count as one.</summary>
        private const float AngleTolerance = 0.001f;

        /// <summary>How close (in the output unit) lengths count as equal in the nail-line work.</summary>
        private const float OutputTolerance = 0.001f;

        #region The output frame

        /// <summary>
        /// The frame taken from the panel's joists and trusses: they run along the output's Y axis
        /// when joistsVertical, else along its X axis; the panel's gap outline starts at the origin.
        /// No joist or truss among the entities: NoJoist and InvalidJoistTransformation, and null.
        /// Joists that do not all run one way: InvalidJoistTransformation (the frame follows the
        /// way most of them run); no edge of the outline along them: NoParallelTruss; a decking
        /// sheet laid neither along nor across them: InvalidDeckingTransformation.
        /// </summary>
        public static PlanViewTransformer CalculateFloorTransformation(bool joistsVertical, PolygonN gapPolygon, List<IEntity> entities, ref TransformationErrors errors)
        {
            if (gapPolygon == null || gapPolygon.NumberOfSides < 3)
            {
                errors |= TransformationErrors.InvalidJoistTransformation;
                return null;
            }
            var joistAngles = new List<float>();
            var sheetAngles = new List<float>();
            foreach (IEntity entity in entities ?? new List<IEntity>())
            {
                if (entity is IFloorDeckingSheet sheet)
                {
                    if (sheet.SheetPolygon != null && sheet.SheetPolygon.NumberOfSides > 1)
                    {
                        sheetAngles.Add(LineAngle(sheet.SheetPolygon.Side(sheet.SheetPolygon.iIndexStartOfLongestSide())));
                    }
                    continue;
                }
                LineSeg direction = JoistDirection(entity);
                if (direction != null && direction.Length() > Units.ToleranceDistance)
                {
                    joistAngles.Add(LineAngle(direction));
                }
            }
            if (joistAngles.Count == 0)
            {
                errors |= TransformationErrors.NoJoist | TransformationErrors.InvalidJoistTransformation;
                return null;
            }

            // The way most of the joists run.
            float joistAngle = joistAngles
                .GroupBy(angle => joistAngles.First(other => SameDirection(other, angle)))
                .OrderByDescending(group => group.Count())
                .First().Key;
            if (joistAngles.Any(angle => !SameDirection(angle, joistAngle)))
            {
                errors |= TransformationErrors.InvalidJoistTransformation;
            }
            if (!gapPolygon.Sides.Cast<LineSeg>().Any(side => side.Length() > Units.ToleranceDistance && SameDirection(LineAngle(side), joistAngle)))
            {
                errors |= TransformationErrors.NoParallelTruss;
            }
            if (sheetAngles.Any(angle => !SameDirection(angle, joistAngle) && !SameDirection(angle, joistAngle + (float)(Math.PI / 2))))
            {
                errors |= TransformationErrors.InvalidDeckingTransformation;
            }

            float xAxisAngle = joistsVertical ? joistAngle - (float)(Math.PI / 2) : joistAngle;
            return FrameAtLowestCorner(xAxisAngle, new[] { gapPolygon });
        }

        /// <summary>
        /// The frame taken from the floor's layout line (its joists are laid out along it, so they
        /// run along the output's Y axis), seen from the side given; the panel's gap outline starts
        /// at the origin. With the fastener calculation off no joist direction is needed and the
        /// plan's own axes are taken. No layout line: NoJoist and InvalidJoistTransformation, and
        /// null; no edge of the outline along the layout line: WidthLengthErrors.
        /// </summary>
        public static PlanViewTransformer CalculateFloorTransformation(FastenerTransformationSide side, bool enableFastenerCalculation, PolygonN gapPolygon, LineSeg layoutSegment, ref TransformationErrors errors)
        {
            if (gapPolygon == null || gapPolygon.NumberOfSides < 3)
            {
                errors |= TransformationErrors.InvalidJoistTransformation;
                return null;
            }
            if (!enableFastenerCalculation)
            {
                return FrameAtLowestCorner(0f, new[] { gapPolygon });
            }
            if (layoutSegment == null || layoutSegment.Length() <= Units.ToleranceDistance)
            {
                errors |= TransformationErrors.NoJoist | TransformationErrors.InvalidJoistTransformation;
                return null;
            }
            float layoutAngle = LineAngle(layoutSegment);
            if (!gapPolygon.Sides.Cast<LineSeg>().Any(edge => edge.Length() > Units.ToleranceDistance && SameDirection(LineAngle(edge), layoutAngle)))
            {
                errors |= TransformationErrors.NoParallelTruss;
            }
            // Inside: seen from above the decking, so the layout line is the X axis as it runs.
            return FrameAtLowestCorner(LayoutDirection(layoutSegment), new[] { gapPolygon });
        }

        /// <summary>
        /// The frame of the panel's output origin: X along its floor's layout line (the plan's X
        /// axis when the panel lies in no floor), the lowest corner of what the panel outputs (its
        /// gap outline and the outlines of its members) at the origin. Null for a panel with no
        /// outline.
        /// </summary>
        public static PlanViewTransformer CalculateFloorTransformationByOutputOrigin(FloorPanelEntity floorPanel)
        {
            if (floorPanel == null)
            {
                throw new ArgumentNullException(nameof(floorPanel));
            }
            PolygonN gapPolygon = floorPanel.GapPolygon;
            if (gapPolygon == null || gapPolygon.NumberOfSides < 3)
            {
                return null;
            }
            LineSeg layout = floorPanel.GetLayoutSegment();
            float angle = layout == null || layout.Length() <= Units.ToleranceDistance ? 0f : LayoutDirection(layout);
            var outlines = new List<PolygonN> { gapPolygon };
            foreach (IStructural member in floorPanel.AssociatedEntities.OfType<IStructural>())
            {
                if (!FilterEntities(member) && member.PlanPolygon != null && member.PlanPolygon.NumberOfSides >= 3)
                {
                    outlines.Add(member.PlanPolygon);
                }
            }
            return FrameAtLowestCorner(angle, outlines);
        }

        /// <summary>The frame whose X axis runs at the angle, with the lowest corner of the outlines in it at the origin.</summary>
        private static PlanViewTransformer FrameAtLowestCorner(float xAxisAngle, IEnumerable<PolygonN> outlines)
        {
            float cos = (float)Math.Cos(xAxisAngle);
            float sin = (float)Math.Sin(xAxisAngle);
            var turned = new PlanViewTransformer(0f, 0f, cos, sin);
            float minX = float.MaxValue, minY = float.MaxValue;
            foreach (PolygonN outline in outlines)
            {
                turned.Reverse(outline).CalcBounds(out float left, out float right, out float bottom, out float top);
                minX = Math.Min(minX, left);
                minY = Math.Min(minY, bottom);
            }
            FPoint origin = turned.Move(new FPoint(minX, minY));
            return new PlanViewTransformer(origin.X, origin.Y, cos, sin);
        }

        /// <summary>The direction a joist or truss runs in plan; null for any other entity.</summary>
        private static LineSeg JoistDirection(IEntity entity)
        {
            if (entity is IAddinFloorJoist joist && joist.RefSegment != null)
            {
                return joist.RefSegment;
            }
            if (entity is IStructural structural && structural.ReferenceEdge != null &&
                (entity is IFloorTruss || structural.StructureType == StructuralType.Joist || structural.StructureType == StructuralType.FloorTruss))
            {
                return new LineSeg(structural.ReferenceEdge.StartPoint.Point2D(), structural.ReferenceEdge.EndPoint.Point2D());
            }
            return null;
        }

        /// <summary>The angle of a line (either way along it), in [0, pi).</summary>
        private static float LineAngle(LineSeg line)
        {
            float angle = line.FindAngleToHorizontal(0f);
            return angle >= (float)Math.PI - AngleTolerance ? angle - (float)Math.PI : angle;
        }

        /// <summary>The angle of the layout line as it runs, from its start to its end.</summary>
        private static float LayoutDirection(LineSeg layout)
        {
            return (float)Math.Atan2(layout.EndPoint.Y - layout.StartPoint.Y, layout.EndPoint.X - layout.StartPoint.X);
        }

        /// <summary>Whether two line angles give one line direction (either way along it).</summary>
        private static bool SameDirection(float angle, float other)
        {
            double difference = Math.Abs(angle - other) % Math.PI;
            return difference <= AngleTolerance || Math.PI - difference <= AngleTolerance;
        }

        #endregion

        #region The rows

        /// <summary>
        /// Whether the entity is left out of the panel's member rows: nothing, the decking (its
        /// sheets and regions, written as decking rows), lifting points, and whatever is neither a
        /// structural with an outline, an accessory nor a container of them.
        /// </summary>
        public static bool FilterEntities(IEntity entity)
        {
            if (entity == null || entity is IFloorDeckingSheet || entity is IDeckingSheet || entity is FloorDeckingContainer || entity is IFloorSheathing || entity is ILiftingPoint)
            {
                return true;
            }
            if (entity is IStructural structural)
            {
                return structural.PlanPolygon == null || structural.PlanPolygon.NumberOfSides < 3;
            }
            if (entity is IBeam beam)
            {
                return beam.PlanPolygon == null || beam.PlanPolygon.NumberOfSides < 3;
            }
            if (entity is IAccessory accessory)
            {
                return accessory.PlanPolygon == null || accessory.PlanPolygon.NumberOfSides < 3;
            }
            return !(entity is IAddinCommonAccessoryContainer || entity is IAddinAccessoryContainer);
        }

        /// <summary>
        /// The rows of a member of the panel (each of an accessory container's members in turn):
        /// its outline within the clip polygon (a piece a row; none when it lies outside), turned
        /// into the output frame, its heights above the floor's bottom, all in the length unit;
        /// each row carries the panel's spacing and offsets (in the same unit) for its nailing.
        /// </summary>
        public static List<FloorMemberObj> GetFloorMembersData(IEntity entity, float bottomHeight, PlanViewTransformer transformer, PolygonN clipPolygon, SpacingAndOffsets spacingAndOffsets, Units.LengthUnits lengthUnit)
        {
            var rows = new List<FloorMemberObj>();
            if (transformer == null)
            {
                throw new ArgumentNullException(nameof(transformer));
            }
            if (FilterEntities(entity))
            {
                return rows;
            }
            if (!(entity is IStructural) && !(entity is IBeam) && !(entity is IAccessory) && entity is IEntityParent container)
            {
                foreach (IEntity member in container.Entities ?? Enumerable.Empty<IEntity>())
                {
                    rows.AddRange(GetFloorMembersData(member, bottomHeight, transformer, clipPolygon, spacingAndOffsets, lengthUnit));
                }
                return rows;
            }

            PolygonN plan;
            float memberBottom, memberTop;
            LineSeg reference;
            IMaterial material;
            string label;
            int structureType;
            string structureTypeName;
            string type;
            if (entity is IStructural structural)
            {
                plan = structural.PlanPolygon;
                memberBottom = structural.BottomHeight;
                memberTop = structural.TopHeight;
                reference = structural.ReferenceEdge == null ? null : new LineSeg(structural.ReferenceEdge.StartPoint.Point2D(), structural.ReferenceEdge.EndPoint.Point2D());
                material = structural.GetMaterial();
                label = structural.GetLabel();
                structureType = (int)structural.StructureType;
                structureTypeName = structural.StructureType.ToString();
                type = entity is IFloorTruss ? StructuralType.FloorTruss.ToString() : structureTypeName;
            }
            else if (entity is IBeam beam)
            {
                plan = beam.PlanPolygon;
                memberBottom = beam.BottomHeight;
                memberTop = beam.TopHeight;
                reference = beam.RefSegment;
                material = beam.GetMaterial();
                label = entity.EntityName;
                structureType = (int)StructuralType.Beam;
                structureTypeName = StructuralType.Beam.ToString();
                type = structureTypeName;
            }
            else
            {
                var accessory = (IAccessory)entity;
                plan = accessory.PlanPolygon;
                memberBottom = accessory.BottomHeight;
                memberTop = accessory.BottomHeight + accessory.GetDepth();
                reference = accessory.RefSegment;
                material = null;
                label = entity.EntityName;
                structureType = (int)StructuralType.BlockingBand;
                structureTypeName = StructuralType.BlockingBand.ToString();
                type = entity.EntityTypeName;
            }

            Units units = UnitsFactory.DefaultInstance;
            foreach (PolygonN piece in ClipToPolygon(plan, clipPolygon))
            {
                PolygonN local = transformer.Reverse(piece);
                local.CalcBounds(out float minX, out float maxX, out float minY, out float maxY);
                bool alongY = reference != null
                    ? transformer.Reverse(reference).IsVertical(1e-5f)
                    : (maxY - minY) > (maxX - minX);
                float lengthInternal = alongY ? maxY - minY : maxX - minX;
                float widthInternal = alongY ? maxX - minX : maxY - minY;
                float depthInternal = memberTop - memberBottom;

                var row = new FloorMemberObj
                {
                    MemberLabel = label,
                    MemberID = entity.ID.ToString(),
                    Type = type,
                    OCMStructureType = structureType,
                    OCMStructureTypeName = structureTypeName,
                    ReferenceLineSeg = reference,
                    Quality = material != null && !string.IsNullOrEmpty(material.ProductName) ? material.ProductName : label,
                    MaterialDescription = material?.ProductName ?? string.Empty,
                    Length = units.InternalToDisplayString(lengthInternal, Units.Type.Distance, false),
                    ActualLength = units.InternalToDistance(lengthInternal, lengthUnit),
                    SpacingAndOffsets = spacingAndOffsets
                };
                SetExtent(row, local, memberBottom - bottomHeight, memberTop - bottomHeight, units, lengthUnit);
                row.PartIsVertical = alongY ? 1 : 0;
                row.PartIsHorizontal = alongY ? 0 : 1;
                // As the cutting files give a member's section: the thinner side its thickness.
                float planWidth = units.InternalToDistance(widthInternal, lengthUnit);
                float depth = units.InternalToDistance(depthInternal, lengthUnit);
                row.ActualThickness = Math.Min(planWidth, depth);
                row.ActualWidth = Math.Max(planWidth, depth);
                row.NominalThickness = row.ActualThickness;
                row.NominalWidth = row.ActualWidth;
                row.NominalLength = row.ActualLength;
                row.Measurements = SizeText(row.ActualWidth, row.ActualThickness);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>The decking rows of the panel's decking regions: each sheet of each region.</summary>
        public static List<FloorMemberObj> GetDeckingMembersData(List<FloorDeckingContainer> sheathingRegions, float bottomHeight, PlanViewTransformer transformer, Units.LengthUnits lengthUnit)
        {
            var sheets = new List<IFloorDeckingSheet>();
            foreach (FloorDeckingContainer region in sheathingRegions ?? new List<FloorDeckingContainer>())
            {
                if (region == null)
                {
                    continue;
                }
                foreach (IFloorDeckingSheet sheet in region.InternalEntities.OfType<IFloorDeckingSheet>())
                {
                    if (!sheets.Contains(sheet))
                    {
                        sheets.Add(sheet);
                    }
                }
            }
            return GetAllDeckingMembersData(bottomHeight, sheets, transformer, lengthUnit);
        }

        /// <summary>
        /// The decking rows of the sheets: each sheet's outline turned into the output frame, from
        /// its bottom to its top above the floor's bottom, in the length unit; its full size (the
        /// sheet material's length and width, along the way it is laid) as its nominal size.
        /// </summary>
        public static List<FloorMemberObj> GetAllDeckingMembersData(float bottomHeight, List<IFloorDeckingSheet> sheets, PlanViewTransformer transformer, Units.LengthUnits lengthUnit)
        {
            if (transformer == null)
            {
                throw new ArgumentNullException(nameof(transformer));
            }
            var rows = new List<FloorMemberObj>();
            Units units = UnitsFactory.DefaultInstance;
            foreach (IFloorDeckingSheet sheet in sheets ?? new List<IFloorDeckingSheet>())
            {
                if (sheet == null || sheet.SheetPolygon == null || sheet.SheetPolygon.NumberOfSides < 3)
                {
                    continue;
                }
                IMaterial material = sheet.Material?.SelectedInstanceMaterial;
                float thickness;
                if (sheet is IStructural structural && structural.TopHeight > structural.BottomHeight)
                {
                    thickness = structural.TopHeight - structural.BottomHeight;
                }
                else if (material is ISheetMaterial sheetMaterial && sheetMaterial.Thickness > 0f)
                {
                    thickness = sheetMaterial.Thickness;
                }
                else if (material != null)
                {
                    thickness = Math.Min(material.ActualWidth, material.ActualDepth);
                }
                else
                {
                    thickness = 0f;
                }

                PolygonN local = transformer.Reverse(sheet.SheetPolygon);
                local.CalcBounds(out float minX, out float maxX, out float minY, out float maxY);
                bool alongX = (maxX - minX) >= (maxY - minY);
                string label = sheet.Label?.Text ?? sheet.EntityName;
                var row = new FloorMemberObj
                {
                    MemberLabel = label,
                    MemberID = sheet.ID.ToString(),
                    Type = sheet.EntityTypeName,
                    OCMStructureType = (int)StructuralType.Floor,
                    OCMStructureTypeName = StructuralType.Floor.ToString(),
                    ReferenceLineSeg = sheet.SheetPolygon.Side(sheet.SheetPolygon.iIndexStartOfLongestSide()),
                    Quality = material != null && !string.IsNullOrEmpty(material.ProductName) ? material.ProductName : label,
                    MaterialDescription = material?.ProductName ?? string.Empty,
                    Length = units.InternalToDisplayString(Math.Max(maxX - minX, maxY - minY), Units.Type.Distance, false),
                    ActualLength = units.InternalToDistance(Math.Max(maxX - minX, maxY - minY), lengthUnit),
                    PartIsVertical = alongX ? 0 : 1,
                    PartIsHorizontal = alongX ? 1 : 0
                };
                SetExtent(row, local, sheet.BottomHeight - bottomHeight, sheet.BottomHeight + thickness - bottomHeight, units, lengthUnit);
                row.ActualWidth = units.InternalToDistance(Math.Min(maxX - minX, maxY - minY), lengthUnit);
                row.ActualThickness = units.InternalToDistance(thickness, lengthUnit);
                row.NominalThickness = row.ActualThickness;

                // The uncut sheet: its length along the way it is laid, its width across.
                float fullLength = material is ISheetMaterial full && full.Length > 0f ? full.Length : Math.Max(maxX - minX, maxY - minY);
                float fullWidth = material != null ? Math.Max(material.ActualWidth, material.ActualDepth) : Math.Min(maxX - minX, maxY - minY);
                if (fullWidth <= thickness)
                {
                    fullWidth = Math.Min(maxX - minX, maxY - minY);
                }
                float fullAlongX = units.InternalToDistance(alongX ? fullLength : fullWidth, lengthUnit);
                float fullAlongY = units.InternalToDistance(alongX ? fullWidth : fullLength, lengthUnit);
                row.NominalWidth = fullAlongX;
                row.NominalLength = fullAlongY;
                row.Measurements = SizeText(row.ActualWidth, row.ActualThickness);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// One decking row over all the rows given: their combined extent (the panel's decking
        /// as one piece), with no nail lines yet; its other values are the first row's.
        /// </summary>
        public static FloorMemberObj GetPanelDeckingExtent(List<FloorMemberObj> decking)
        {
            if (decking == null || decking.Count == 0)
            {
                throw new ArgumentException("No decking to take the extent of.", nameof(decking));
            }
            FloorMemberObj first = decking[0];
            var extent = new FloorMemberObj
            {
                MemberLabel = first.MemberLabel,
                MemberID = first.MemberID,
                Type = first.Type,
                Quality = first.Quality,
                OCMStructureType = first.OCMStructureType,
                OCMStructureTypeName = first.OCMStructureTypeName,
                CoordXStart = decking.Min(d => Math.Min(d.CoordXStart, d.CoordXStop)),
                CoordXStop = decking.Max(d => Math.Max(d.CoordXStart, d.CoordXStop)),
                CoordYStart = decking.Min(d => Math.Min(d.CoordYStart, d.CoordYStop)),
                CoordYStop = decking.Max(d => Math.Max(d.CoordYStart, d.CoordYStop)),
                CoordZStart = decking.Min(d => Math.Min(d.CoordZStart, d.CoordZStop)),
                CoordZStop = decking.Max(d => Math.Max(d.CoordZStart, d.CoordZStop)),
                ActualThickness = first.ActualThickness,
                NominalThickness = first.NominalThickness
            };
            float sizeX = extent.CoordXStop - extent.CoordXStart;
            float sizeY = extent.CoordYStop - extent.CoordYStart;
            extent.PartIsHorizontal = sizeX >= sizeY ? 1 : 0;
            extent.PartIsVertical = sizeX >= sizeY ? 0 : 1;
            extent.ActualLength = Math.Max(sizeX, sizeY);
            extent.ActualWidth = Math.Min(sizeX, sizeY);
            extent.NominalWidth = sizeX;
            extent.NominalLength = sizeY;
            extent.Measurements = SizeText(extent.ActualWidth, extent.ActualThickness);
            extent.PlanPolygon = Rectangle(extent.CoordXStart, extent.CoordYStart, extent.CoordXStop, extent.CoordYStop);
            return extent;
        }

        private static IEnumerable<PolygonN> ClipToPolygon(PolygonN plan, PolygonN clipPolygon)
        {
            if (plan == null || plan.NumberOfSides < 3)
            {
                return Enumerable.Empty<PolygonN>();
            }
            if (clipPolygon == null || clipPolygon.NumberOfSides < 3 || clipPolygon.CompletelyContains(plan))
            {
                return new[] { plan };
            }
            if (!clipPolygon.Intersect(plan) && !clipPolygon.Overlaps(plan))
            {
                return Enumerable.Empty<PolygonN>();
            }
            return PolygonN.GenericClip(clipPolygon, plan).OfType<PolygonN>().Where(piece => piece.NumberOfSides >= 3).ToList();
        }

        /// <summary>Sets the row's extent (and outline) from its outline in the output frame and its heights, in the length unit.</summary>
        private static void SetExtent(FloorMemberObj row, PolygonN local, float bottom, float top, Units units, Units.LengthUnits lengthUnit)
        {
            local.CalcBounds(out float minX, out float maxX, out float minY, out float maxY);
            row.CoordXStart = units.InternalToDistance(minX, lengthUnit);
            row.CoordXStop = units.InternalToDistance(maxX, lengthUnit);
            row.CoordYStart = units.InternalToDistance(minY, lengthUnit);
            row.CoordYStop = units.InternalToDistance(maxY, lengthUnit);
            row.CoordZStart = units.InternalToDistance(bottom, lengthUnit);
            row.CoordZStop = units.InternalToDistance(top, lengthUnit);
            row.PlanPolygon = new PolygonN(local.Points.Cast<FPoint>()
                .Select(point => new FPoint(units.InternalToDistance(point.X, lengthUnit), units.InternalToDistance(point.Y, lengthUnit)))
                .ToArray());
        }

        private static PolygonN Rectangle(float minX, float minY, float maxX, float maxY)
        {
            return new PolygonN(new FPoint(minX, minY), new FPoint(maxX, minY), new FPoint(maxX, maxY), new FPoint(minX, maxY));
        }

        private static string SizeText(float width, float thickness)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.###}X{1:0.###}", width, thickness);
        }

        #endregion

        #region Nail lines

        /// <summary>
        /// Adds to the decking row the line of nails that fastens it to the member under it, when
        /// the member runs along an axis of the output and lies under the decking: along the
        /// member's middle, or, where an edge of the decking lies over the member, at the edge
        /// distance inside that edge (a tongue-and-groove edge, along the decking's length, or a
        /// square edge, across it) at the edge spacing; from the member's ends kept by the
        /// distance from a member's end (in an end zone, by the end zone's distance and at its
        /// spacing), and within the decking's ends kept by their edge distance; at the decking's
        /// top. Blocking is nailed only when the spacing asks it. Whether a line was added.
        /// All values are in the output's frame and unit, as the spacing's are.
        /// </summary>
        public static bool CalculateMemberNailLine(FloorMemberObj member, FloorMemberObj decking, SpacingAndOffsets spacingAndOffsets, bool isInEndZone)
        {
            if (member == null || decking == null || spacingAndOffsets == null)
            {
                return false;
            }
            if (member.OCMStructureTypeName == StructuralType.BlockingBand.ToString() && !spacingAndOffsets.ProvideNailingForBlocking)
            {
                return false;
            }
            bool alongY = member.PartIsVertical == 1;
            if (!alongY && member.PartIsHorizontal != 1)
            {
                return false;
            }
            // The member bears the decking: its top reaches the decking's bottom (a member lower
            // down, as a dropped beam, is not nailed through it).
            float deckingBottom = Math.Min(decking.CoordZStart, decking.CoordZStop);
            float deckingThickness = Math.Abs(decking.CoordZStop - decking.CoordZStart);
            if (Math.Max(member.CoordZStart, member.CoordZStop) < deckingBottom - Math.Max(deckingThickness, OutputTolerance))
            {
                return false;
            }

            // Across the member (a) and along it (b), for the member and the decking.
            float memberA0 = alongY ? Math.Min(member.CoordXStart, member.CoordXStop) : Math.Min(member.CoordYStart, member.CoordYStop);
            float memberA1 = alongY ? Math.Max(member.CoordXStart, member.CoordXStop) : Math.Max(member.CoordYStart, member.CoordYStop);
            float memberB0 = alongY ? Math.Min(member.CoordYStart, member.CoordYStop) : Math.Min(member.CoordXStart, member.CoordXStop);
            float memberB1 = alongY ? Math.Max(member.CoordYStart, member.CoordYStop) : Math.Max(member.CoordXStart, member.CoordXStop);
            float deckA0 = alongY ? Math.Min(decking.CoordXStart, decking.CoordXStop) : Math.Min(decking.CoordYStart, decking.CoordYStop);
            float deckA1 = alongY ? Math.Max(decking.CoordXStart, decking.CoordXStop) : Math.Max(decking.CoordYStart, decking.CoordYStop);
            float deckB0 = alongY ? Math.Min(decking.CoordYStart, decking.CoordYStop) : Math.Min(decking.CoordXStart, decking.CoordXStop);
            float deckB1 = alongY ? Math.Max(decking.CoordYStart, decking.CoordYStop) : Math.Max(decking.CoordXStart, decking.CoordXStop);

            // The decking's length runs along its longer side: the edges along it are its
            // tongue-and-groove edges, those across it its square edges.
            bool deckingRunsAlongMember = (deckB1 - deckB0) >= (deckA1 - deckA0);
            float sideEdgeDistance = deckingRunsAlongMember ? spacingAndOffsets.DistanceFromTGEdge : spacingAndOffsets.DistanceFromSquareEdge;
            float endEdgeDistance = deckingRunsAlongMember ? spacingAndOffsets.DistanceFromSquareEdge : spacingAndOffsets.DistanceFromTGEdge;

            // Where across the member the nails go.
            float nailA0 = Math.Max(memberA0, deckA0 + sideEdgeDistance);
            float nailA1 = Math.Min(memberA1, deckA1 - sideEdgeDistance);
            if (nailA0 > nailA1 + OutputTolerance)
            {
                return false;
            }
            float middle = (memberA0 + memberA1) / 2f;
            float lineA = Math.Min(Math.Max(middle, nailA0), nailA1);
            bool underEdge = (deckA0 > memberA0 + OutputTolerance && deckA0 < memberA1 - OutputTolerance) ||
                             (deckA1 > memberA0 + OutputTolerance && deckA1 < memberA1 - OutputTolerance);

            // Where along the member the nails go.
            float endDistance = isInEndZone ? spacingAndOffsets.DistanceFromMemberEndInEndZone : spacingAndOffsets.DistanceFromMemberEnd;
            float lineB0 = Math.Max(memberB0 + endDistance, deckB0 + endEdgeDistance);
            float lineB1 = Math.Min(memberB1 - endDistance, deckB1 - endEdgeDistance);
            if (lineB1 - lineB0 <= OutputTolerance)
            {
                return false;
            }

            float spacing = isInEndZone ? spacingAndOffsets.EndZoneFastenerSpacing
                          : underEdge ? spacingAndOffsets.EdgeSpacing
                          : spacingAndOffsets.FieldSpacing;
            float height = Math.Max(decking.CoordZStart, decking.CoordZStop);
            decking.NailingLines.Add(new NailingLineObj
            {
                NailLineStartX = alongY ? lineA : lineB0,
                NailLineStartY = alongY ? lineB0 : lineA,
                NailLineStartZ = height,
                NailLineEndX = alongY ? lineA : lineB1,
                NailLineEndY = alongY ? lineB1 : lineA,
                NailLineEndZ = height,
                NailSpacing = spacing
            });
            return true;
        }

        #endregion
    }
}
