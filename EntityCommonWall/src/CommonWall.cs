using System;
using System.Collections;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// The common wall entity that the wood wall (part 204) is built on. So far its plan geometry: the
    /// reference segment it was input along, its two faces (left and right looking from the start to
    /// the end), the end segments and outline they make, and the frame that moves points between the
    /// wall's own elevation frame (x along the reference segment from its start) and plan.
    /// </summary>
    [Serializable]
    public abstract partial class CommonWall : EntityBase, IWall, ISerializable
    {
        private LineSeg refSegment;
        private LineSeg leftSegment;
        private LineSeg rightSegment;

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
        }

        /// <summary>Writes the wall's identity and plan geometry; the wall kinds add theirs.</summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("id", ID);
            info.AddValue("refSegment", refSegment);
            info.AddValue("leftSegment", leftSegment);
            info.AddValue("rightSegment", rightSegment);
        }

        private static LineSeg Copy(LineSeg segment)
        {
            return segment == null ? null : new LineSeg(segment);
        }

        /// <summary>The wall's thickness from face to face.</summary>
        public abstract float Thickness { get; }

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
    }
}
