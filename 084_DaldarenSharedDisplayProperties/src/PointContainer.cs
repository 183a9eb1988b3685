using System.Collections;
using Daldaren.Geometry;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A corner of the job's roof lines, or of a recognizer's template: its point and the roof lines that
    /// meet or pass there (part 088's auto-frame matches template corners to job corners by them). A copy
    /// has its own line list.
    /// </summary>
    public class PointContainer
    {
        public PointContainer()
        {
        }

        public PointContainer(Point3D point)
        {
            Point = point;
        }

        public PointContainer(PointContainer source)
        {
            Point = source.Point;
            Lines.AddRange(source.Lines);
        }

        public Point3D Point { get; set; }

        public TrussSetGeometricLineCollection Lines { get; } = new TrussSetGeometricLineCollection();
    }

    /// <summary>
    /// The corners of a set of roof lines, one container a point. A copy holds copies of the containers.
    /// </summary>
    public class PointContainerCollection : CollectionBase
    {
        public PointContainerCollection()
        {
        }

        public PointContainerCollection(PointContainerCollection source)
        {
            foreach (PointContainer container in source)
            {
                List.Add(new PointContainer(container));
            }
        }

        public PointContainer this[int index]
        {
            get { return (PointContainer)List[index]; }
        }

        public int Add(PointContainer container)
        {
            return List.Add(container);
        }

        /// <summary>
        /// Adds the container, or, where one already stands at its point (within the distance tolerance),
        /// adds to that one the lines it lacks (so the containers held do not change while the collection is enumerated).
        /// </summary>
        public void AddUnique(PointContainer container)
        {
            foreach (PointContainer existing in List)
            {
                if (existing.Point != null && container.Point != null && existing.Point.Equal(container.Point, Units.ToleranceDistance))
                {
                    foreach (TrussSetGeometricLine line in container.Lines)
                    {
                        if (!existing.Lines.Contains(line))
                        {
                            existing.Lines.Add(line);
                        }
                    }
                    return;
                }
            }
            List.Add(container);
        }
    }
}
