using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A closed plan polygon of any number of points; the last point joins the first.</summary>
    public class PolygonN
    {
        private readonly List<FPoint> _points = new List<FPoint>();

        public PolygonN()
        {
        }

        public PolygonN(IEnumerable<FPoint> points)
        {
            _points.AddRange(points);
        }

        public FPoint this[int index]
        {
            get { return _points[index]; }
            set { _points[index] = value; }
        }

        /// <summary>A copy of the points, in order.</summary>
        public FPoint[] Points => _points.ToArray();

        public int NumPoints => _points.Count;

        /// <summary>The sides in order, the closing side last; none for fewer than two points.</summary>
        public IEnumerable<LineSeg> Sides
        {
            get
            {
                if (NumPoints < 2)
                {
                    yield break;
                }

                for (int index = 0; index < NumPoints; index++)
                {
                    yield return new LineSeg(_points[index], _points[(index + 1) % NumPoints]);
                }
            }
        }

        public void AddPoint(FPoint point)
        {
            _points.Add(point);
        }

        /// <summary>Twice the signed area by the shoelace formula: positive when the points run counter-clockwise.</summary>
        private double DoubleAreaCounterClockwise()
        {
            double sum = 0.0;
            for (int index = 0; index < NumPoints; index++)
            {
                FPoint p0 = _points[index];
                FPoint p1 = _points[(index + 1) % NumPoints];
                sum += ((double)p0.X * p1.Y) - ((double)p1.X * p0.Y);
            }

            return sum;
        }

        /// <summary>Whether the points run clockwise, with y up.</summary>
        public bool IsClockwise()
        {
            return DoubleAreaCounterClockwise() < 0.0;
        }

        public float Left()
        {
            return NumPoints > 0 ? _points.Min(p => p.X) : 0.0f;
        }

        public float Right()
        {
            return NumPoints > 0 ? _points.Max(p => p.X) : 0.0f;
        }

        public float Top()
        {
            return NumPoints > 0 ? _points.Max(p => p.Y) : 0.0f;
        }

        public float Bottom()
        {
            return NumPoints > 0 ? _points.Min(p => p.Y) : 0.0f;
        }
    }
}
