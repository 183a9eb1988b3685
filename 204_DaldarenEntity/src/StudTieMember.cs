using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
using LormeNix.DisplayProperties;
using Units = Daldaren.Shared.Units;

namespace Daldaren.Entity
{
    /// <summary>
    /// A stud tie (made by StudTieFactory for the wall's stud tie component): a strap of its
    /// material, its width about its position along the wall, its length running up or down the
    /// member from the edge its settings name: down from the top (Top), up from the bottom of the
    /// stud (BottomOfStud), across the bottom of a header (Lintel). The edge is the member it is
    /// placed by (a stud, a header) or else the wall's outline at its position. In the bottom
    /// plate view it stands at the member's centre (given, or that of the member it is placed by)
    /// with the strap's thickness. Written from its callers (the stud tie component and factory,
    /// part 185's export and part 186's reports).
    /// </summary>
    [Serializable]
    public partial class StudTieMember : EntityBase, IStudTieMember
    {
        private float position;
        private readonly StudTieProperties properties;
        private float memberBottomPlateViewCenterLoc;
        private readonly IEntity locationEntity;
        private readonly bool isManuallyAdded;
        private PolygonN basePolygon;
        private PolygonN elevationViewPolygon;
        private DisplayPropertiesBase memberDisplayProperties;

        public StudTieMember(float position, StudTieProperties props, bool isManuallyAdded)
            : this(position, props, float.NaN, null, isManuallyAdded)
        {
        }

        public StudTieMember(float position, StudTieProperties props, float memberBottomPlateViewCenterLoc, bool isManuallyAdded)
            : this(position, props, memberBottomPlateViewCenterLoc, null, isManuallyAdded)
        {
        }

        public StudTieMember(float position, StudTieProperties props, IEntity locationEntity, bool isManuallyAdded)
            : this(position, props, float.NaN, locationEntity, isManuallyAdded)
        {
        }

        private StudTieMember(float position, StudTieProperties props, float memberBottomPlateViewCenterLoc, IEntity locationEntity, bool isManuallyAdded)
        {
            this.position = position;
            this.properties = props ?? new StudTieProperties();
            this.locationEntity = locationEntity;
            this.isManuallyAdded = isManuallyAdded;
            IWoodWallMember member = locationEntity as IWoodWallMember;
            if (float.IsNaN(memberBottomPlateViewCenterLoc) && member != null && member.BottomPlateViewPolygon != null)
            {
                memberBottomPlateViewCenterLoc = member.BottomPlateViewPolygon.Centre().Y;
            }
            this.memberBottomPlateViewCenterLoc = float.IsNaN(memberBottomPlateViewCenterLoc) ? 0f : memberBottomPlateViewCenterLoc;
        }

        public StudTieMember(StudTieMember source)
            : this(source.position, source.properties, source.memberBottomPlateViewCenterLoc, source.locationEntity, source.isManuallyAdded)
        {
            basePolygon = source.basePolygon == null ? null : new PolygonN(source.basePolygon);
            elevationViewPolygon = source.elevationViewPolygon == null ? null : new PolygonN(source.elevationViewPolygon);
            memberDisplayProperties = source.memberDisplayProperties;
        }

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "StudTieMember";

        public IEntity CreateCopy()
        {
            return new StudTieMember(this);
        }

        public StudTieProperties Properties => properties;

        public bool IsManuallyAdded => isManuallyAdded;

        public float MemberBottomPlateViewCenterLoc => memberBottomPlateViewCenterLoc;

        /// <summary>Stud ties are straps (part 021 files them with the tie straps).</summary>
        public MemberType MemberType => MemberType.Tie_Strap;

        public IMaterial StudTieMaterial => properties.StudTieMaterialSelector?.SelectedInstanceMaterial as IMaterial;

        private IAngleAndStrap Strap => StudTieMaterial as IAngleAndStrap;

        /// <summary>The strap's width along the wall.</summary>
        private float Width => StudTieMaterial == null ? 0f : StudTieMaterial.ActualWidth;

        /// <summary>The strap's thickness (its gauge; else the material's depth).</summary>
        public float Thickness
        {
            get
            {
                if (Strap != null && Strap.Gauge > 0f)
                {
                    return Strap.Gauge;
                }
                return StudTieMaterial == null ? 0f : StudTieMaterial.ActualDepth;
            }
        }

        /// <summary>The strap's length (the material's depth where it gives none).</summary>
        private float Length
        {
            get
            {
                if (Strap != null && Strap.Length > 0f)
                {
                    return Strap.Length;
                }
                return StudTieMaterial == null ? 0f : StudTieMaterial.ActualDepth;
            }
        }

        public DisplayPropertiesBase MemberDisplayProperties
        {
            get { return memberDisplayProperties; }
            set { memberDisplayProperties = value; }
        }

        public PolygonN ElevationViewPolygon
        {
            get
            {
                if (elevationViewPolygon == null)
                {
                    UpdateElevationPolygon(true);
                }
                return elevationViewPolygon;
            }
        }

        /// <summary>The tie in the bottom plate view: its width about its position, its thickness about the member's centre.</summary>
        public PolygonN LocalPlanPolygon
        {
            get
            {
                float half = Width / 2f;
                float halfThickness = Thickness / 2f;
                return Rectangle(position - half, memberBottomPlateViewCenterLoc - halfThickness, position + half, memberBottomPlateViewCenterLoc + halfThickness);
            }
        }

        public Region2DCollection Regions => new Region2DCollection(ElevationViewPolygon);

        /// <summary>
        /// Places the tie in the wall's elevation again; with recalculateBasePolygon the outline it
        /// is placed by (its member's, else the wall's) is read again first.
        /// </summary>
        public void UpdateElevationPolygon(bool recalculateBasePolygon)
        {
            if (recalculateBasePolygon || basePolygon == null)
            {
                basePolygon = LocationPolygon();
            }
            float top;
            float bottom;
            if (!VerticalExtentsAt(basePolygon, position, out bottom, out top))
            {
                top = 0f;
                bottom = 0f;
            }
            float half = Width / 2f;
            float length = Length;
            switch (properties.ElevationLocation)
            {
                case StudTieProperties.ZLocationReference.Top:
                    elevationViewPolygon = Rectangle(position - half, top - length, position + half, top);
                    break;
                case StudTieProperties.ZLocationReference.BottomOfStud:
                    elevationViewPolygon = Rectangle(position - half, bottom, position + half, bottom + length);
                    break;
                default:
                    // A lintel tie laps the joint at the bottom of the header it ties.
                    elevationViewPolygon = Rectangle(position - half, bottom - length / 2f, position + half, bottom + length / 2f);
                    break;
            }
        }

        /// <summary>After a job is read, the tie is placed again from what it is placed by.</summary>
        public void CleanUpAfterJobLoad()
        {
            UpdateElevationPolygon(true);
        }

        public float GetLongestLength()
        {
            PolygonN poly = ElevationViewPolygon;
            return poly == null ? 0f : Math.Max(poly.Top() - poly.Bottom(), poly.Right() - poly.Left());
        }

        /// <summary>The tie's line in the wall's cut list: one strap of its material.</summary>
        public MaterialListItem MaterialListEntry
        {
            get
            {
                MaterialListItem item = new MaterialListItem(ID);
                item.considerList = properties.StudTieMaterialSelector?.SelectedInventoryConsiderList;
                item.material = properties.StudTieMaterialSelector?.SelectedMaterialName ?? string.Empty;
                item.length = Length;
                item.width = Width;
                item.depth = Thickness;
                item.type = MemberType;
                item.reductions = MemberReduction.None;
                item.attachment = properties.Attachment;
                PolygonN poly = ElevationViewPolygon;
                item.labelLineSegment = new LineSeg(new FPoint(position, poly.Bottom()), new FPoint(position, poly.Top()));
                return item;
            }
        }

        private PolygonN LocationPolygon()
        {
            IWoodWallMember member = locationEntity as IWoodWallMember;
            if (member != null && member.Poly != null)
            {
                return new PolygonN(member.Poly);
            }
            IWall wall = FindParent<IWall>();
            return wall == null ? null : wall.GetWallElevPolygon(0f);
        }

        /// <summary>The lowest and highest points of the outline on the vertical line at x (its whole height when x misses it).</summary>
        private static bool VerticalExtentsAt(PolygonN poly, float x, out float bottom, out float top)
        {
            bottom = float.MaxValue;
            top = float.MinValue;
            if (poly == null || poly.Points == null || poly.Points.Length == 0)
            {
                return false;
            }
            FPoint[] points = poly.Points;
            for (int i = 0; i < points.Length; i++)
            {
                FPoint a = points[i];
                FPoint b = points[(i + 1) % points.Length];
                float minX = Math.Min(a.X, b.X);
                float maxX = Math.Max(a.X, b.X);
                if (x < minX - Units.ToleranceDistance || x > maxX + Units.ToleranceDistance)
                {
                    continue;
                }
                if (Math.Abs(b.X - a.X) <= Units.ToleranceDistance)
                {
                    bottom = Math.Min(bottom, Math.Min(a.Y, b.Y));
                    top = Math.Max(top, Math.Max(a.Y, b.Y));
                }
                else
                {
                    float y = a.Y + (b.Y - a.Y) * (x - a.X) / (b.X - a.X);
                    bottom = Math.Min(bottom, y);
                    top = Math.Max(top, y);
                }
            }
            if (top < bottom)
            {
                bottom = poly.Bottom();
                top = poly.Top();
            }
            return true;
        }

        private static PolygonN Rectangle(float left, float bottom, float right, float top)
        {
            return new PolygonN(new FPoint(left, bottom), new FPoint(right, bottom), new FPoint(right, top), new FPoint(left, top));
        }
    }
}
