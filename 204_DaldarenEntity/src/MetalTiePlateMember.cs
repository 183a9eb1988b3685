using System;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A metal tie plate on a wall plate (made by MetalTiePlateFactory for its component): it
    /// stands at a place on its parent member of a plate row, on the faces its settings name, less
    /// those a header over it blocks. Written from its component and factory.
    /// </summary>
    [Serializable]
    public partial class MetalTiePlateMember : EntityBase, IMetalTiePlateMember
    {
        private readonly PlateFaceApplication requestedApplication;
        private FPoint location;
        private IWoodWallMember parentMember;
        private PlateRow parentRow;
        private IMetalTiePlateComponent parentComponent;
        private MetalTiePlateProperties properties;

        public MetalTiePlateMember(FPoint referenceLocation, IWoodWallMember parentMember, PlateRow parentRow, MetalTiePlateProperties props, IMetalTiePlateComponent parentComponent)
        {
            location = referenceLocation;
            this.parentMember = parentMember;
            this.parentRow = parentRow;
            this.parentComponent = parentComponent;
            properties = props ?? new MetalTiePlateProperties();
            requestedApplication = properties.Application;
        }

        public MetalTiePlateMember(MetalTiePlateMember source)
            : this(source.location, source.parentMember, source.parentRow, new MetalTiePlateProperties { Application = source.properties.Application }, source.parentComponent)
        {
            requestedApplication = source.requestedApplication;
        }

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "MetalTiePlateMember";

        public IEntity CreateCopy()
        {
            return new MetalTiePlateMember(this);
        }

        /// <summary>Where the plate stands in the wall's plan.</summary>
        public FPoint Location
        {
            get { return location; }
            set { location = value; }
        }

        public IWoodWallMember ParentMember
        {
            get { return parentMember; }
            set { parentMember = value; }
        }

        public PlateRow ParentRow => parentRow;

        public IMetalTiePlateComponent ParentComponent => parentComponent;

        /// <summary>The wall the plate stands in (through its component), or else its parent member's.</summary>
        public IWall ParentWall
        {
            get { return FindParent<IWall>() ?? parentMember?.ContainingWall as IWall; }
        }

        public MetalTiePlateProperties Properties => properties;

        public MemberType MemberType => MemberType.MetalTiePlate;

        /// <summary>Metal tie plates are picked by their settings alone: they carry no material.</summary>
        public IMaterial PlateMaterial => null;

        /// <summary>The plate's settings are not shown as a member's.</summary>
        public DisplayPropertiesBase MemberDisplayProperties => null;

        // The size of the plate along and across its member: its member's width across the wall.
        private float PlateSize
        {
            get
            {
                PolygonN memberPoly = (parentMember as CommonWallMember)?.Poly;
                WallMemberProperties memberProperties = (parentMember as CommonWallMember)?.Properties;
                if (memberProperties != null && memberProperties.ThinDepth > 0f)
                    return memberProperties.ThinDepth;
                return memberPoly == null ? 0f : memberPoly.Top() - memberPoly.Bottom();
            }
        }

        /// <summary>The plate in the wall's plan: a square of its size about where it stands.</summary>
        public PolygonN PlatePolygon
        {
            get
            {
                float half = PlateSize / 2f;
                return Rectangle(location.X - half, location.Y - half, location.X + half, location.Y + half);
            }
        }

        public PolygonN LocalPlanPolygon => PlatePolygon;

        /// <summary>The plate in the wall's elevation: its length along the wall over its member's height.</summary>
        public PolygonN ElevationViewPolygon
        {
            get
            {
                PolygonN memberPoly = (parentMember as CommonWallMember)?.Poly;
                float half = PlateSize / 2f;
                float bottom = memberPoly == null ? 0f : memberPoly.Bottom();
                float top = memberPoly == null ? 0f : memberPoly.Top();
                return Rectangle(location.X - half, bottom, location.X + half, top);
            }
        }

        /// <summary>The plate's line in the wall's cut list.</summary>
        public MaterialListItem MaterialListEntry
        {
            get
            {
                MaterialListItem item = new MaterialListItem(ID);
                item.type = MemberType;
                item.reductions = MemberReduction.None;
                item.length = PlateSize;
                item.width = PlateSize;
                item.labelLineSegment = new LineSeg(new FPoint(location.X - PlateSize / 2f, location.Y), new FPoint(location.X + PlateSize / 2f, location.Y));
                return item;
            }
        }

        /// <summary>
        /// Works out again which of the faces asked for are free: a header over the plate (one
        /// whose span along the wall takes in the plate) blocks the face it is built on.
        /// </summary>
        public void UpdateBlockedApplications()
        {
            bool primary = requestedApplication == PlateFaceApplication.Primary || requestedApplication == PlateFaceApplication.Both;
            bool secondary = requestedApplication == PlateFaceApplication.Secondary || requestedApplication == PlateFaceApplication.Both;
            IEntityParent wall = ParentWall as IEntityParent;
            if (wall != null)
            {
                foreach (HeaderBase header in wall.Entities.GetAllEntitiesOfType(typeof(HeaderBase), true).Cast<HeaderBase>())
                {
                    FPoint[] poly = header.HeaderPoly;
                    if (poly == null || poly.Length == 0)
                        continue;
                    float left = poly.Min(p => p.X), right = poly.Max(p => p.X);
                    if (location.X < left || location.X > right)
                        continue;
                    if (header.BuildOnPrimary)
                        primary = false;
                    else
                        secondary = false;
                }
            }
            properties.Application = primary && secondary ? PlateFaceApplication.Both
                : primary ? PlateFaceApplication.Primary
                : secondary ? PlateFaceApplication.Secondary
                : PlateFaceApplication.None;
        }

        private static PolygonN Rectangle(float left, float bottom, float right, float top)
        {
            return new PolygonN(new FPoint(left, bottom), new FPoint(right, bottom), new FPoint(right, top), new FPoint(left, top));
        }

        /// <summary>Takes the plate out of its component.</summary>
        public bool Delete()
        {
            return RemoveFromParentContainer();
        }
    }
}
