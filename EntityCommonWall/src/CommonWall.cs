using System;
using System.Collections;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The common wall entity that the wood wall (part 204) is built on. So far its plan geometry: the
    /// reference segment it was input along, its two faces (left and right looking from the start to
    /// the end), the end segments and outline they make, and the frame that moves points between the
    /// wall's own elevation frame (x along the reference segment from its start) and plan.
    /// </summary>
    [Serializable]
    public abstract partial class CommonWall : EntityParentBase, IWall, ISerializable
    {
        private LineSeg refSegment;
        private LineSeg leftSegment;
        private LineSeg rightSegment;
        private EntityCollection entities = new EntityCollection();

        [NonSerialized]
        private PlanViewTransformer planViewTransformer;

        protected CommonWall()
        {
        }

        protected CommonWall(CommonWall wallToCopy)
        {
            refSegment = Copy(wallToCopy.refSegment);
            leftSegment = Copy(wallToCopy.leftSegment);
            rightSegment = Copy(wallToCopy.rightSegment);
        }

        protected CommonWall(SerializationInfo info, StreamingContext context)
        {
            ID = (Guid)info.GetValue("id", typeof(Guid));
            refSegment = (LineSeg)info.GetValue("refSegment", typeof(LineSeg));
            leftSegment = (LineSeg)info.GetValue("leftSegment", typeof(LineSeg));
            rightSegment = (LineSeg)info.GetValue("rightSegment", typeof(LineSeg));
            entities = (EntityCollection)info.GetValue("entities", typeof(EntityCollection));
        }

        /// <summary>Writes the wall's identity and plan geometry; the wall kinds add theirs.</summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("id", ID);
            info.AddValue("refSegment", refSegment);
            info.AddValue("leftSegment", leftSegment);
            info.AddValue("rightSegment", rightSegment);
            info.AddValue("entities", entities);
        }

        /// <summary>The wall's components, openings and members.</summary>
        public override EntityCollection InternalEntities
        {
            get { return entities; }
        }

        private static LineSeg Copy(LineSeg segment)
        {
            return segment == null ? null : new LineSeg(segment);
        }

        /// <summary>The wall's thickness from face to face.</summary>
        public abstract float Thickness { get; }

        /// <summary>True when the wall stands on the building's outside, as its settings say.</summary>
        public bool IsExterior
        {
            get { return WallProperties.LocationIntExt == WallLocation.External; }
        }

        /// <summary>True when the wall carries the loads above it; each kind of wall says so from
        /// its own settings.</summary>
        public abstract bool IsLoadBearing { get; }

        /// <summary>The segment the wall was input along, from its start to its end.</summary>
        public LineSeg RefSegment
        {
            get { return refSegment; }
            set
            {
                refSegment = value;
                ResetPlanViewTransformer();
            }
        }

        public LineEq RefLine
        {
            get { return new LineEq(RefSegment); }
        }

        public float Length
        {
            get { return RefSegment.Length(); }
        }

        /// <summary>The face on the left looking from the wall's start to its end.</summary>
        public virtual LineSeg LeftSegment
        {
            get { return leftSegment; }
            set { leftSegment = value; }
        }

        /// <summary>The face on the right looking from the wall's start to its end.</summary>
        public virtual LineSeg RightSegment
        {
            get { return rightSegment; }
            set { rightSegment = value; }
        }

        public LineEq LeftLine
        {
            get { return new LineEq(LeftSegment); }
        }

        public LineEq RightLine
        {
            get { return new LineEq(RightSegment); }
        }

        /// <summary>The wall's start, from its left face to its right face.</summary>
        public LineSeg StartSegment
        {
            get { return new LineSeg(LeftSegment[0], RightSegment[0]); }
        }

        /// <summary>The wall's end, from its left face to its right face.</summary>
        public LineSeg EndSegment
        {
            get { return new LineSeg(LeftSegment[1], RightSegment[1]); }
        }

        /// <summary>The wall's outline in plan: along the left face, back along the right one.</summary>
        public virtual PolygonN PlanPolygon
        {
            get { return new PolygonN(LeftSegment[0], LeftSegment[1], RightSegment[1], RightSegment[0]); }
        }

        /// <summary>Moves points from the wall's own frame (x along the reference segment from its start,
        /// y to its left) into plan, and back.</summary>
        public PlanViewTransformer PlanViewTransformer
        {
            get
            {
                if (planViewTransformer == null)
                {
                    FPoint direction = RefSegment.LineDirection;
                    planViewTransformer = new PlanViewTransformer(RefSegment[0].X, RefSegment[0].Y, direction.X, direction.Y);
                }
                return planViewTransformer;
            }
        }

        /// <summary>Drops the frame so that it is worked out again from the reference segment.</summary>
        public void ResetPlanViewTransformer()
        {
            planViewTransformer = null;
        }

        /// <summary>The wall's outline in plan as a four-sided polygon.</summary>
        public Polygon4 GetWallPlanPolygon()
        {
            return new Polygon4(LeftSegment[0], LeftSegment[1], RightSegment[1], RightSegment[0]);
        }

        /// <summary>The straight runs of the wall's top and bottom in its own frame (x along it, y the
        /// height), from its start.</summary>
        public ArrayList TopRakeSegments { get; protected set; } = new ArrayList();

        public ArrayList BottomRakeSegments { get; protected set; } = new ArrayList();

        /// <summary>The point at x along the wall on its top (or bottom) rake, placed in plan on the
        /// reference line (or the left face); an x past the rake's ends takes the nearest end when
        /// clampToEnds, else there is no point (null).</summary>
        public Point3D GetPoint3DAtX(float x, bool top, bool clampToEnds, bool onReferenceLine)
        {
            ArrayList rake = top ? TopRakeSegments : BottomRakeSegments;
            if (rake == null || rake.Count == 0)
                return null;
            LineSeg first = (LineSeg)rake[0];
            LineSeg last = (LineSeg)rake[rake.Count - 1];
            if (x < first.StartPoint.X || x > last.EndPoint.X)
            {
                if (!clampToEnds)
                    return null;
                x = Math.Max(first.StartPoint.X, Math.Min(last.EndPoint.X, x));
            }
            float height = last.EndPoint.Y;
            foreach (LineSeg segment in rake)
            {
                if (x <= segment.EndPoint.X)
                {
                    float run = segment.EndPoint.X - segment.StartPoint.X;
                    height = run == 0 ? Math.Max(segment.StartPoint.Y, segment.EndPoint.Y)
                        : segment.StartPoint.Y + (x - segment.StartPoint.X) / run * (segment.EndPoint.Y - segment.StartPoint.Y);
                    break;
                }
            }
            FPoint plan = PlanViewTransformer.Move(new FPoint(x, 0));
            if (!onReferenceLine)
                plan = LeftLine.Project(plan);
            return new Point3D(plan, height);
        }

        /// <summary>True when the other wall runs parallel to this one.</summary>
        public bool IsParallel(IWall other)
        {
            CommonWall wall = other as CommonWall;
            return wall != null && RefLine.IsParallel(wall.RefLine);
        }

        /// <summary>Takes the wall out of the level or container that holds it.</summary>
        public virtual bool Delete()
        {
            return RemoveFromParentContainer();
        }

        /// <summary>True when an opening from start to end (along the reference segment) lies
        /// within the wall; the wall kinds add their own limits.</summary>
        public virtual bool CheckOpeningPlacement(float start, float end)
        {
            return start < end && start >= 0f && end <= Length;
        }

        /// <summary>Reverses the wall: its start becomes its end, and its left face its right one.</summary>
        public virtual bool SwitchEdges()
        {
            LineSeg oldLeft = LeftSegment;
            RefSegment = new LineSeg(RefSegment[1], RefSegment[0]);
            LeftSegment = new LineSeg(RightSegment[1], RightSegment[0]);
            RightSegment = new LineSeg(oldLeft[1], oldLeft[0]);
            EntityChanged(this, EntityChangeType.Geometry);
            return true;
        }

        /// <summary>Lengthens the wall at one end (0 its start, 1 its end) by the distance along
        /// it, or shortens it when the distance is negative; its components follow.</summary>
        public virtual bool ExtendByLength(int end, int otherEnd, float distance)
        {
            FPoint step = RefSegment.LineDirection * (end == 0 ? -distance : distance);
            return ExtendTo(end, RefSegment[end] + step, LeftSegment[end] + step, RightSegment[end] + step, distance);
        }

        /// <summary>Takes the wall's end to the line (each face to where it meets the line); false
        /// when the wall runs parallel to it.</summary>
        public virtual bool ExtendToLine(WallInputEnd wallEnd, LineEq line)
        {
            int end = wallEnd == WallInputEnd.Start ? 0 : 1;
            FPoint onRef, onLeft, onRight;
            if (line == null || !RefLine.Intersect(line, out onRef) || !LeftLine.Intersect(line, out onLeft)
                || !RightLine.Intersect(line, out onRight))
                return false;
            // Lengthening when the new end lies farther from the other end than the old one.
            FPoint other = RefSegment[1 - end];
            float distance = other.Distance(onRef) - other.Distance(RefSegment[end]);
            return ExtendTo(end, onRef, onLeft, onRight, distance);
        }

        private bool ExtendTo(int end, FPoint refEnd, FPoint leftEnd, FPoint rightEnd, float distance)
        {
            RefSegment = WithEnd(RefSegment, end, refEnd);
            LeftSegment = WithEnd(LeftSegment, end, leftEnd);
            RightSegment = WithEnd(RightSegment, end, rightEnd);
            if (end == 0)
                UpdateWallComponentsForWallStartChange(distance);
            else
                UpdateWallComponentsForWallEndChange(distance);
            EntityChanged(this, EntityChangeType.Geometry);
            return true;
        }

        private static LineSeg WithEnd(LineSeg segment, int end, FPoint point)
        {
            LineSeg moved = new LineSeg(segment);
            moved[end] = point;
            return moved;
        }
    }
}