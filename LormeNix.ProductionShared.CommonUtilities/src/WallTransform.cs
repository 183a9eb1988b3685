// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part of the suite holds; written from the callers in the CDT and WUP writers (parts 176,
// 177) with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>
    /// Moves and turns a copy of a wall panel: its members' outlines and side views, and its
    /// openings, obstructions and nailing lines. The steps apply in this order: the turns about
    /// the origin (y, then z), the translations, and last the shift that puts the members' least
    /// corner at the expected point. A member's elevation is its x-y plane; its face 1 side view
    /// holds its depth as y, which is turned as z.
    /// </summary>
    public partial class WallTransform
    {
        private readonly IOutputWallPanelRecord _panelRecord;
        private Point3D _origin = new Point3D();
        private Point3D _expectedMinPoint;
        private float _angleY;
        private float _angleZ;
        private float _x;
        private float _y;
        private float _z;
        private LineSeg.Direction? _segmentDirection;

        public WallTransform(IOutputWallPanelRecord panelRecord)
        {
            _panelRecord = panelRecord;
        }

        /// <summary>The point the members' least corner is moved to.</summary>
        public void SetExpectedMinPoint(Point3D point)
        {
            _expectedMinPoint = point;
        }

        /// <summary>The point the turns are about; the other points are given for the same wall and not needed to turn it.</summary>
        public void SetOrigin(Point3D origin, List<Point3D> excludedOriginPoints)
        {
            _origin = origin;
        }

        /// <summary>The winding that each member outline is given after the turns.</summary>
        public void SetSegmentDirection(LineSeg.Direction direction)
        {
            _segmentDirection = direction;
        }

        public void RotateY(float angle)
        {
            _angleY += angle;
        }

        public void RotateZ(float angle)
        {
            _angleZ += angle;
        }

        public void Translate(float x, float y, float z)
        {
            _x += x;
            _y += y;
            _z += z;
        }

        /// <summary>The moved copy of the panel; the panel handed in is not changed.</summary>
        public IOutputWallPanelRecord Transform()
        {
            var panel = (IOutputWallPanelRecord)_panelRecord.Clone();
            var transform = new Transform3D();
            transform.Translate(-_origin.X, -_origin.Y, -_origin.Z);
            transform.RotateY(_angleY);
            transform.RotateZ(_angleZ);
            transform.Translate(_origin.X + _x, _origin.Y + _y, _origin.Z + _z);
            Apply(panel, transform);

            if (_expectedMinPoint != null)
            {
                List<IOutputMemberRecord> members = panel.GetAssemblyAllMemberList().Where(m => m.SideViews != null && m.SideViews.Any()).ToList();
                if (members.Any())
                {
                    var shift = new Transform3D();
                    shift.Translate(
                        (float)(_expectedMinPoint.X - members.GetMembersMinX()),
                        (float)(_expectedMinPoint.Y - members.GetMembersMinY()),
                        (float)(_expectedMinPoint.Z - members.GetMembersMinZ()));
                    Apply(panel, shift);
                }
            }

            return panel;
        }

        private void Apply(IOutputAssemblyRecord assembly, Transform3D transform)
        {
            foreach (IOutputMemberRecord member in assembly.MemberList ?? Enumerable.Empty<IOutputMemberRecord>())
            {
                member.Points = Plan(member.Points, transform);
                foreach (ISideView view in member.SideViews ?? Enumerable.Empty<ISideView>())
                {
                    view.PointList = view.Face == 1 ? Depth(view.PointList, transform) : Plan(view.PointList, transform);
                }
            }

            foreach (IOutputAssemblyFeature feature in assembly.AssemblyFeatures ?? Enumerable.Empty<IOutputAssemblyFeature>())
            {
                if (feature is IOutputOpeningHole opening)
                {
                    opening.CoordinateList = Plan(opening.CoordinateList, transform, false);
                }
                else if (feature is IOutputAssemblyObstructionRecord obstruction)
                {
                    obstruction.Polygon = Plan(obstruction.Polygon, transform, false);
                    obstruction.CenterPoint = Moved(obstruction.CenterPoint, transform);
                }
                else if (feature is IOutputNailingLineRecord nailingLine && nailingLine.NailLine != null)
                {
                    nailingLine.NailLine = new Line3(Moved(nailingLine.NailLine.StartPoint, transform), Moved(nailingLine.NailLine.EndPoint, transform));
                }
            }

            foreach (IOutputAssemblyRecord component in assembly.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>())
            {
                Apply(component, transform);
            }
        }

        private List<Point2> Plan(IEnumerable<Point2> points, Transform3D transform, bool isOutline = true)
        {
            if (points == null)
            {
                return null;
            }

            List<Point2> moved = points.Select(p => transform.Transform(new Point3D((float)p.X, (float)p.Y, 0))).Select(p => new Point2(p.X, p.Y)).ToList();
            if (isOutline && _segmentDirection.HasValue && moved.Count >= 3)
            {
                PolygonN outline = moved.ToPolygon();
                outline.MakeClockwiseOrAntiClockwise(_segmentDirection.Value != LineSeg.Direction.CounterClockwise);
                moved = outline.Points.Select(p => new Point2(p.X, p.Y)).ToList();
            }

            return moved;
        }

        private static List<Point2> Depth(IEnumerable<Point2> points, Transform3D transform)
        {
            return points?.Select(p => transform.Transform(new Point3D((float)p.X, 0, (float)p.Y))).Select(p => new Point2(p.X, p.Z)).ToList();
        }

        private static Point3 Moved(Point3 point, Transform3D transform)
        {
            if (point == null)
            {
                return null;
            }

            Point3D moved = transform.Transform(new Point3D((float)point.X, (float)point.Y, (float)point.Z));
            return new Point3(moved.X, moved.Y, moved.Z);
        }
    }
}
