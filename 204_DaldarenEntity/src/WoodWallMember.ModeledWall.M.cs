using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.ModeledWall;

namespace Daldaren.Entity
{
    /// <summary>
    /// A wood wall member as the wall design reads it (the member problem's members, design groups,
    /// contact areas, tie-downs, loads): in suite units, in the design's elevation frame (mirrored
    /// along the wall when the wall's elevation starts at its right end, as GetElevationPolys(true)
    /// gives it), x along the wall, y up and z through the wall from its primary (front) face. Its
    /// depth is its size across the wall, its thickness its width in the elevation.
    /// </summary>
    public partial class WoodWallMember : IModeledWallMember
    {
        private static float ToSuite(float distance)
        {
            return UnitsFactory.DefaultInstance.DistanceToSuite(distance);
        }

        private PolygonN DesignPoly
        {
            get
            {
                System.Collections.ArrayList polys = GetElevationPolys(true);
                return polys.Count > 0 ? polys[0] as PolygonN : null;
            }
        }

        private static LormeNix.Geometry.Polygon2D ToSuitePolygon(PolygonN poly)
        {
            LormeNix.Geometry.Polygon2D result = new LormeNix.Geometry.Polygon2D();
            if (poly == null)
                return result;
            for (int i = 0; i < poly.NumPoints; i++)
                result.Add(new LormeNix.Geometry.Point2D(ToSuite(poly[i].X), ToSuite(poly[i].Y)));
            return result;
        }

        private MaterialSelectionBase Picker
        {
            get { return Properties == null ? null : Properties.MaterialPicker; }
        }

        /// <summary>The member's kind as the framing model names it: the entity kind of the same name
        /// (stud, top plate, ...), else a wall member.</summary>
        public LormeNix.EntityTypes.EntityTypeMember EntityMemberType
        {
            get
            {
                LormeNix.EntityTypes.EntityTypeMember kind;
                if (Properties != null && Enum.TryParse(Type.ToString(), out kind))
                    return kind;
                return LormeNix.EntityTypes.EntityTypeMember.WallMember;
            }
        }

        /// <summary>The piece's label: the member's material list callout (its tag label's text),
        /// else its name.</summary>
        string IPiece.Label
        {
            get { return DesignTagLabel != null && !string.IsNullOrEmpty(DesignTagLabel.Text) ? DesignTagLabel.Text : EntityName; }
        }

        /// <summary>The suite material of the member's selected inventory material (none when the
        /// suite has no material for it).</summary>
        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material
        {
            get
            {
                IInventoryMaterial inventory = Picker == null ? null : Picker.SelectedInventoryMaterial;
                return inventory == null ? null : Daldaren.SuiteHelpers.Materials.GetMaterial(inventory);
            }
        }

        /// <summary>The material product (the data handle) of the selected inventory material.</summary>
        public LormeNix.Materials.ModelAccess.Interface.IMaterialProduct MaterialProduct
        {
            get
            {
                IInventoryMaterial inventory = Picker == null ? null : Picker.SelectedInventoryMaterial;
                return inventory == null ? null : Daldaren.SuiteHelpers.Materials.GetMaterialHandle(inventory);
            }
        }

        public LormeNix.Materials.Common.MaterialKey MaterialKey
        {
            get
            {
                LormeNix.Materials.ModelAccess.Interface.IMaterialProduct product = MaterialProduct;
                return product == null ? null : product.MaterialKey;
            }
        }

        /// <summary>The suite consider list of the member's selected consider list, read through the
        /// member's facility.</summary>
        public LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList
        {
            get
            {
                ConsiderList considerList = Picker == null ? null : Picker.SelectedInventoryConsiderList;
                if (considerList == null || FacilityAccessor == null)
                    return null;
                return Daldaren.SuiteHelpers.Materials.GetIConsiderList(considerList.ID, FacilityAccessor);
            }
        }

        /// <summary>How far the member's front face stands from the wall's primary (front) face.</summary>
        public float OffsetFromFront
        {
            get { return ToSuite(LocalPlanPolygon[0].Y); }
        }

        public bool IsThinned
        {
            get { return Properties != null && Properties.IsThinned; }
        }

        /// <summary>Whether the member's material lies flat (as its material selection says).</summary>
        public bool IsOnFlat
        {
            get { return Picker != null && Picker.SelectedMaterialIsFlat; }
        }

        /// <summary>The member's elevation outline as framed.</summary>
        public LormeNix.Geometry.Polygon2D Polygon
        {
            get { return ToSuitePolygon(DesignPoly); }
        }

        /// <summary>
        /// The elevation outline over the member's full material width: a member thinned in the
        /// elevation gets back what its thinning took off its long sides (on the side away from the
        /// side kept, or half on each side when centred); else its outline as framed.
        /// </summary>
        public LormeNix.Geometry.Polygon2D FullPolygon
        {
            get
            {
                PolygonN poly = DesignPoly;
                float depthCut, widthCut;
                if (poly == null || CenterSegment == null || !ThinnedBy(out depthCut, out widthCut) || widthCut <= Units.ToleranceDistance)
                    return ToSuitePolygon(poly);
                WoodWallMember full = new WoodWallMember(this);
                full.Thin(false, Properties.ThinDepth, Properties.ThinWidth + widthCut, Properties.ThinDepthFixedSide,
                    Properties.ThinWidthFixedSide, Properties.MaterialPicker, Properties.MbrOrientationModification);
                if (poly == Poly)
                    return ToSuitePolygon(full.Poly);
                FPoint[] points = new FPoint[full.Poly.NumPoints];
                for (int i = 0; i < points.Length; i++)
                    points[i] = MirrorPoint(full.Poly[i]);
                return ToSuitePolygon(new PolygonN(points));
            }
        }

        // A point of the member's own elevation where the design's mirrored elevation has it.
        private FPoint MirrorPoint(FPoint point)
        {
            CommonWall wall = ParentWall as CommonWall;
            if (wall == null)
                return point;
            return wall.MirrorElevation(point);
        }

        /// <summary>
        /// The cuts the member's thinning takes off: across the wall (from its back face when its
        /// front face is kept, from its front face when its back face is kept, half from each when
        /// centred) and in the elevation (from its right side when its left side is kept, and so on).
        /// </summary>
        public IEnumerable<IThinningCut> ThinningCutList
        {
            get
            {
                List<IThinningCut> cuts = new List<IThinningCut>();
                float depthCut, widthCut;
                if (!ThinnedBy(out depthCut, out widthCut))
                    return cuts;
                if (depthCut > Units.ToleranceDistance)
                {
                    float amount = ToSuite(depthCut);
                    switch (Properties.ThinDepthFixedSide)
                    {
                        case ThinDepthFixedSideType.Left:
                        case ThinDepthFixedSideType.LowerLeft:
                        case ThinDepthFixedSideType.Interior:
                            cuts.Add(new LormeNix.Integration.FramingModel.ThinningCut(ThinningSide.Back, amount));
                            break;
                        case ThinDepthFixedSideType.Right:
                        case ThinDepthFixedSideType.Exterior:
                            cuts.Add(new LormeNix.Integration.FramingModel.ThinningCut(ThinningSide.Front, amount));
                            break;
                        default:
                            cuts.Add(new LormeNix.Integration.FramingModel.ThinningCut(ThinningSide.Front, amount / 2f));
                            cuts.Add(new LormeNix.Integration.FramingModel.ThinningCut(ThinningSide.Back, amount / 2f));
                            break;
                    }
                }
                if (widthCut <= Units.ToleranceDistance)
                    return cuts;
                float widthAmount = ToSuite(widthCut);
                switch (Properties.ThinWidthFixedSide)
                {
                    case ThinWidthFixedSideType.Left:
                    case ThinWidthFixedSideType.Top:
                        cuts.Add(new LormeNix.Integration.FramingModel.ThinningCut(ThinningSide.Right, widthAmount));
                        break;
                    case ThinWidthFixedSideType.Right:
                    case ThinWidthFixedSideType.Bottom:
                        cuts.Add(new LormeNix.Integration.FramingModel.ThinningCut(ThinningSide.Left, widthAmount));
                        break;
                    default:
                        cuts.Add(new LormeNix.Integration.FramingModel.ThinningCut(ThinningSide.Left, widthAmount / 2f));
                        cuts.Add(new LormeNix.Integration.FramingModel.ThinningCut(ThinningSide.Right, widthAmount / 2f));
                        break;
                }
                return cuts;
            }
        }

        // What the member's thinning took off its material across the wall and in the elevation;
        // false when it is not thinned.
        private bool ThinnedBy(out float depthCut, out float widthCut)
        {
            depthCut = widthCut = 0f;
            if (Properties == null || !Properties.IsThinned)
                return false;
            float materialDepth, materialWidth;
            WallMemberProperties.CalculateThinnedDimensions(Properties.MaterialPicker, Properties.MbrOrientationModification, out materialDepth, out materialWidth);
            depthCut = Math.Max(0f, materialDepth - Properties.ThinDepth);
            widthCut = Math.Max(0f, materialWidth - Properties.ThinWidth);
            return true;
        }

        /// <summary>The design tag the wall's design put on the member's tag label.</summary>
        string IModeledWallMember.DesignTag
        {
            get { return DesignTagLabel == null ? string.Empty : DesignTagLabel.DesignTag ?? string.Empty; }
        }

        /// <summary>The label of the sub component (plate row, stud pack, ...) that holds the member,
        /// when it carries one.</summary>
        public string SubComponentLabel
        {
            get
            {
                IEntityLabel component = FindParent<WoodWallSubComponent>() as IEntityLabel;
                return component == null || component.Label == null ? string.Empty : component.Label.Text;
            }
        }

        /// <summary>The member's slope to the horizontal along its centre, as the design measures it.</summary>
        public float Slope
        {
            get
            {
                PolygonN poly = DesignPoly;
                if (CenterSegment == null)
                    return 0f;
                LineSeg center = poly == Poly || poly == null ? CenterSegment : new LineSeg(MirrorPoint(CenterSegment[0]), MirrorPoint(CenterSegment[1]));
                return UnitsFactory.DefaultInstance.InternalToAngle(center.FindAngleToHorizontal());
            }
        }

        /// <summary>The member's width in the elevation.</summary>
        float IModeledWallMember.Thickness
        {
            get { return ToSuite(Width); }
        }

        /// <summary>The member's size across the wall.</summary>
        float IModeledWallMember.Depth
        {
            get { return ToSuite(FabricationDepth); }
        }

        /// <summary>The elevation outline on the member's front face (z its offset from the wall's front face).</summary>
        public LormeNix.Geometry.Ring ElevationRing
        {
            get
            {
                LormeNix.Geometry.Ring ring = new LormeNix.Geometry.Ring();
                float z = OffsetFromFront;
                foreach (LormeNix.Geometry.Point2D point in Polygon)
                    ring.Vertices.Add(new LormeNix.Geometry.Point3D(point.X, point.Y, z));
                return ring;
            }
        }

        /// <summary>The corners of the member's solid: its elevation outline on its front face and on its back face.</summary>
        public IEnumerable<LormeNix.Geometry.Point3D> Vertices
        {
            get
            {
                List<LormeNix.Geometry.Point3D> vertices = new List<LormeNix.Geometry.Point3D>();
                float front = OffsetFromFront;
                float back = front + ToSuite(FabricationDepth);
                LormeNix.Geometry.Polygon2D polygon = Polygon;
                foreach (LormeNix.Geometry.Point2D point in polygon)
                    vertices.Add(new LormeNix.Geometry.Point3D(point.X, point.Y, front));
                foreach (LormeNix.Geometry.Point2D point in polygon)
                    vertices.Add(new LormeNix.Geometry.Point3D(point.X, point.Y, back));
                return vertices;
            }
        }

        /// <summary>The plane of the member's start cut, square to the elevation, facing out of the member.</summary>
        public IEnumerable<LormeNix.Geometry.Plane> StartCutPlanes
        {
            get { return CutPlanes(true); }
        }

        public IEnumerable<LormeNix.Geometry.Plane> EndCutPlanes
        {
            get { return CutPlanes(false); }
        }

        private IEnumerable<LormeNix.Geometry.Plane> CutPlanes(bool start)
        {
            List<LormeNix.Geometry.Plane> planes = new List<LormeNix.Geometry.Plane>();
            if (Poly == null || CenterSegment == null)
                return planes;
            LineSeg cut = start ? StartSegment : EndSegment;
            FPoint a = cut.StartPoint, b = cut.EndPoint;
            FPoint inside = start ? CenterSegment.EndPoint : CenterSegment.StartPoint;
            if (DesignPoly != Poly)
            {
                a = MirrorPoint(a);
                b = MirrorPoint(b);
                inside = MirrorPoint(inside);
            }
            float nx = b.Y - a.Y, ny = a.X - b.X;
            float length = (float)Math.Sqrt(nx * nx + ny * ny);
            if (length <= 0f)
                return planes;
            nx /= length;
            ny /= length;
            // The normal points away from the member's other end.
            if (nx * (inside.X - a.X) + ny * (inside.Y - a.Y) > 0f)
            {
                nx = -nx;
                ny = -ny;
            }
            planes.Add(new LormeNix.Geometry.Plane(nx, ny, 0f, -(nx * ToSuite(a.X) + ny * ToSuite(a.Y))));
            return planes;
        }

        /// <summary>The holes through the member that the panel's elevation lists: none on a framed member.</summary>
        public IEnumerable<IModeledWallObstructionHoles> PanelObstructionHoles
        {
            get { return new List<IModeledWallObstructionHoles>(); }
        }
    }
}
