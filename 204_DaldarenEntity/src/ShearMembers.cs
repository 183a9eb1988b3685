using System;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    /// <summary>
    /// A member of a shear component held as a box in the wall's elevation frame (x along the wall,
    /// y through it, z up): bottom corners 0 to 3 (0 start and 1 end on the face it starts from, 2
    /// and 3 behind them), top corners 4 to 7 above them. The component that holds it sizes it and
    /// moves its corners into place.
    /// </summary>
    [Serializable]
    public abstract class ShearMemberEntity : EntityBase, IShearMember, IPortalChildMember
    {
        private Point3D[] memberPoints = Box(0f, 0f, 0f);

        protected ShearMemberEntity()
        {
        }

        protected ShearMemberEntity(ShearMemberEntity toCopy)
        {
            memberPoints = toCopy.memberPoints.Select(p => new Point3D(p)).ToArray();
        }

        public Point3D[] MemberPoints => memberPoints;

        /// <summary>Makes the member a box of this size with its bottom start corner at the origin.</summary>
        public void Create(float width, float thickness, float height)
        {
            memberPoints = Box(width, thickness, height);
        }

        private static Point3D[] Box(float width, float thickness, float height)
        {
            return new[]
            {
                new Point3D(0f, 0f, 0f), new Point3D(width, 0f, 0f), new Point3D(0f, thickness, 0f), new Point3D(width, thickness, 0f),
                new Point3D(0f, 0f, height), new Point3D(width, 0f, height), new Point3D(0f, thickness, height), new Point3D(width, thickness, height)
            };
        }

        public float GetStartOfMember() => memberPoints.Min(p => p.X);

        public float GetEndOfMember() => memberPoints.Max(p => p.X);

        public float GetBottomHeightOfMember() => memberPoints.Min(p => p.Z);

        public float GetTopHeightOfMember() => memberPoints.Max(p => p.Z);

        public float Center => (GetStartOfMember() + GetEndOfMember()) / 2f;

        /// <summary>The member's face in elevation (x along the wall, y up): corners 0, 1, 5 and 4.</summary>
        public Polygon4 MemberPolygon => new Polygon4(memberPoints[0].X, memberPoints[0].Z, memberPoints[1].X, memberPoints[1].Z,
            memberPoints[5].X, memberPoints[5].Z, memberPoints[4].X, memberPoints[4].Z);

        /// <summary>The face in elevation, mirrored along its wall when mirrored.</summary>
        public PolygonN ElevationPolygon(bool mirrored)
        {
            PolygonN polygon = new PolygonN(MemberPolygon);
            IWall wall = ParentWall;
            if (!mirrored || wall == null)
                return polygon;
            return new PolygonN(polygon.Points.Select(p => new FPoint(wall.Length - p.X, p.Y)).Reverse().ToArray());
        }

        /// <summary>The wall the member's component stands in.</summary>
        public IWall ParentWall
        {
            get
            {
                IEntityParent parent = Parent;
                while (parent != null && !(parent is IWall))
                    parent = (parent as IEntity)?.Parent;
                return parent as IWall;
            }
        }

        /// <summary>
        /// Draws the member's footprint in the wall's bottom plate view (x along the wall, y through
        /// it), along the wall from its end when the wall starts at its right end.
        /// </summary>
        public void AddPlanPrimitives(GroupPrimitive group, Mask colorMask, Mask switchMask, bool startsAtRightEnd, DrawingBufferArgs args)
        {
            float start = GetStartOfMember(), end = GetEndOfMember();
            float front = memberPoints.Min(p => p.Y), back = memberPoints.Max(p => p.Y);
            IWall wall = ParentWall;
            if (startsAtRightEnd && wall != null)
            {
                float mirroredStart = wall.Length - end;
                end = wall.Length - start;
                start = mirroredStart;
            }
            PolyLine outline = new PolyLine(switchMask, new PolygonN(new FPoint(start, front), new FPoint(end, front), new FPoint(end, back), new FPoint(start, back)));
            outline.ColorMask = colorMask;
            group.Primitives.Add(outline);
        }

        public override string EntityName => string.Empty;
    }

    /// <summary>A manufactured shear panel: of a shear panel component, or at a side of a portal.</summary>
    [Serializable]
    public class ShearPanelMember : ShearMemberEntity, IShearPanelMember
    {
        public ShearPanelMember()
        {
        }

        protected ShearPanelMember(ShearPanelMember toCopy) : base(toCopy)
        {
        }

        public override object Clone() => new ShearPanelMember(this);

        public override string EntityTypeName => "ShearPanelMember";
    }

    /// <summary>A column at a side of a portal: a box the portal fills with the vertical members it holds.</summary>
    [Serializable]
    public class GenericColumnMember : ShearMemberEntity, IGenericColumnMember
    {
        private readonly EntityCollection entities = new EntityCollection();

        public GenericColumnMember()
        {
        }

        public EntityCollection InternalEntities => entities;

        public bool AddEntity(IEntity e)
        {
            if (entities.Contains(e))
                return false;
            entities.Add(e);
            e.Parent = this;
            EntityAdded(e);
            return true;
        }

        public bool AddEntityWithoutSettingParentContainer(IEntity e)
        {
            if (entities.Contains(e))
                return false;
            entities.Add(e);
            return true;
        }

        public IEntity FindClosestOfType(ref HitTestDetail detail)
        {
            return EntityEnumerableUtilities.FindClosestOfType(entities, ref detail);
        }

        public bool RemoveEntity(IEntity e)
        {
            if (!entities.Remove(e))
                return false;
            EntityRemoved(e);
            e.Parent = null;
            return true;
        }

        public override string EntityTypeName => "GenericColumnMember";
    }
}
