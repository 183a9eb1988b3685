using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// An object of a roofscape's or recognizer's preview image (part 088 fills the image from the lines
    /// and planes a recognizer found and draws it, turned, in the plan tool window): what it draws, in
    /// plan, under the image's mask.
    /// </summary>
    [Serializable]
    public abstract class RoofscapeContainerBase
    {
        /// <summary>
        /// The mask the object's lines are drawn under (none set: the window shows the whole buffer).
        /// </summary>
        public Mask Mask { get; set; }

        /// <summary>
        /// The lines the object draws, in plan.
        /// </summary>
        protected abstract IEnumerable<LineSeg> Segments { get; }

        /// <summary>
        /// The object's lines moved by the transform (the image turned to the view).
        /// </summary>
        public IEnumerable<Primitive> GetTransformedBuffer(Transform transform)
        {
            foreach (LineSeg segment in Segments)
            {
                FPoint start = transform.TransformPoint(segment[0]);
                FPoint end = transform.TransformPoint(segment[1]);
                yield return new Line(Mask, (PointF)start, (PointF)end);
            }
        }

        /// <summary>
        /// The sides of a closed outline.
        /// </summary>
        protected static IEnumerable<LineSeg> OutlineSegments(PolygonN outline)
        {
            if (outline == null || outline.Points.Length < 2)
                yield break;
            FPoint[] points = outline.Points;
            for (int i = 0; i < points.Length; i++)
                yield return new LineSeg(points[i], points[(i + 1) % points.Length]);
        }
    }

    /// <summary>
    /// A wall that defines a plane of the image: its outline, and whether it is an outside wall and
    /// bears load.
    /// </summary>
    [Serializable]
    public class RoofscapeWallContainer : RoofscapeContainerBase
    {
        public RoofscapeWallContainer(PolygonN planPolygon, bool isExterior, bool isLoadBearing)
        {
            PlanPolygon = planPolygon;
            IsExterior = isExterior;
            IsLoadBearing = isLoadBearing;
        }

        public PolygonN PlanPolygon { get; private set; }

        public bool IsExterior { get; private set; }

        public bool IsLoadBearing { get; private set; }

        protected override IEnumerable<LineSeg> Segments
        {
            get { return OutlineSegments(PlanPolygon); }
        }
    }

    /// <summary>
    /// Another structural (a beam, a truss) that defines a plane of the image: its outline.
    /// </summary>
    [Serializable]
    public class RoofscapeStructuralEntityContainer : RoofscapeContainerBase
    {
        public RoofscapeStructuralEntityContainer(PolygonN planPolygon)
        {
            PlanPolygon = planPolygon;
        }

        public PolygonN PlanPolygon { get; private set; }

        protected override IEnumerable<LineSeg> Segments
        {
            get { return OutlineSegments(PlanPolygon); }
        }
    }

    /// <summary>
    /// A roof line of the image, with the name the recognizer gives it.
    /// </summary>
    [Serializable]
    public class RoofscapeLineContainer : RoofscapeContainerBase
    {
        public RoofscapeLineContainer(RoofLine line, string name)
        {
            Line = line;
            Name = name;
        }

        public RoofLine Line { get; private set; }

        public string Name { get; private set; }

        protected override IEnumerable<LineSeg> Segments
        {
            get
            {
                if (Line != null)
                    yield return Line.ToLineSeg2D;
            }
        }
    }

    /// <summary>
    /// A plane of the image by the name the recognizer gives it: its overhang (the image writes the name
    /// by it) and its cut outline in plan. The planes of the image are kept in plan as they were when the
    /// image was made.
    /// </summary>
    [Serializable]
    public class RoofscapePlaneContainer : RoofscapeContainerBase
    {
        private readonly List<FPoint> outline = new List<FPoint>();

        public RoofscapePlaneContainer(string name, Dictionary<IComplexPlane, string> planeNames)
        {
            Name = name;
            IComplexPlane plane = planeNames?.FirstOrDefault(pair => pair.Value == name).Key;
            if (plane == null)
                return;
            OverhangSegment = plane.OverhangSeg == null ? null : new LineSeg(plane.OverhangSeg);
            if (plane.CutPlanePoly != null)
                outline.AddRange(plane.CutPlanePoly.Select(point => point.Point2D()));
        }

        public string Name { get; private set; }

        /// <summary>
        /// The plane's overhang in plan (null when the plane was not found).
        /// </summary>
        public LineSeg OverhangSegment { get; private set; }

        protected override IEnumerable<LineSeg> Segments
        {
            get { return outline.Count < 2 ? Enumerable.Empty<LineSeg>() : OutlineSegments(new PolygonN(outline.ToArray())); }
        }
    }

    /// <summary>
    /// The objects of a preview image, in the order drawn.
    /// </summary>
    [Serializable]
    public class RoofscapeContainerCollection : CollectionBase
    {
        public RoofscapeContainerBase this[int index]
        {
            get { return (RoofscapeContainerBase)List[index]; }
        }

        public int Add(RoofscapeContainerBase item)
        {
            return List.Add(item);
        }
    }

    /// <summary>
    /// The roofscapes of a library, in order.
    /// </summary>
    [Serializable]
    public class RoofscapeCollection : CollectionBase
    {
        public Roofscape this[int index]
        {
            get { return (Roofscape)List[index]; }
        }

        public int Add(Roofscape roofscape)
        {
            return List.Add(roofscape);
        }

        /// <summary>
        /// Puts the roofscapes in the order of their sequence numbers (those of one number in the order
        /// they were).
        /// </summary>
        public void SortBySequenceNumber()
        {
            List<Roofscape> sorted = InnerList.Cast<Roofscape>().OrderBy(r => r.Properties.SequenceNumber).ToList();
            InnerList.Clear();
            InnerList.AddRange(sorted);
        }
    }
}
