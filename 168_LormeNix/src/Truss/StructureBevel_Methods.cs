/*
 * Stores bevels, each made of a point, a plane and a 2D segment, and a structure's list of bevels,
 * with tolerance-based comparison, deep copies and serialization. StructureBevel.AreSame compares
 * the three parts with separate tolerances, and StructureBevels.AreSame looks for an equal bevel
 * in the other list for each bevel in this one. StructureBevels creates its list on demand, copies
 * each bevel through StructureBevel.Copy and writes an empty list as null when serialized.
 */
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Truss
{
    [Serializable()]
    public class StructureBevel
    {
        #region variables
        private Point2D point;
        private Plane plane;
        private LineSeg2D segment;
        #endregion variables

        #region constructors
        public StructureBevel()
        {
            point = new Point2D(point);
            plane = new Plane();
            this.segment = new LineSeg2D();
        }

        /// <summary>
        /// Copies the point and, when a segment is given, the segment into new objects owned by
        /// this bevel; a null segment leaves an empty default segment. When the plane's A is
        /// positive, its four coefficients are set one by one on a new plane; otherwise Plane's
        /// copy constructor is used.
        /// </summary>
        public StructureBevel(Point2D pt, Plane pl, LineSeg2D seg)
        {
            this.point = new Point2D();
            this.point.Copy(pt);
            this.plane = new Plane();

            // Did this to appease NET Core. For some reason it (correctly) thinks pl could be null and
            // emits a warning. So I check pl.A here instead.
            if (pl.A > 0f)
            {
                this.plane.A = pl.A;
                this.plane.B = pl.B;
                this.plane.C = pl.C;
                this.plane.D = pl.D;
            }
            else
            {
                this.plane = new Plane(pl);

            }
            this.segment = new LineSeg2D();
            if (seg != null)
            {
                this.segment.Copy(seg);
            }



        }
        #endregion constructors

        #region properties
        public Point2D Point
        {
            get { return this.point; }
            set { this.point = value; }
        }

        public Plane Plane
        {
            get { return this.plane; }
            set { this.plane = value; }
        }

        public LineSeg2D Segment
        {
            get { return this.segment; }
            set { this.segment = value; }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Returns false at the first mismatch: points within 0.0004, plane presence and each
        /// coefficient A to D within the default tolerance, then segment presence, length within
        /// 0.001, and start and end within Tolerance.Distance. Ends are compared start to start, so
        /// the same segment in the opposite direction does not match. other must not be null, since
        /// its point is read first.
        /// </summary>
        public bool AreSame(StructureBevel other)
        {
            if (!Point2DUtils.AreSame(this.point, other.point, 0.0004f)) return false;

            if (this.plane == null && other.plane != null) return false;
            if (this.plane != null && other.plane == null) return false;
            if (this.plane != null && other.plane != null)
            {
                if (!Tolerance.IsNearEqual(this.plane.A, other.plane.A)) return false;
                if (!Tolerance.IsNearEqual(this.plane.B, other.plane.B)) return false;
                if (!Tolerance.IsNearEqual(this.plane.C, other.plane.C)) return false;
                if (!Tolerance.IsNearEqual(this.plane.D, other.plane.D)) return false;
            }

            if (this.segment == null && other.segment != null) return false;
            if (this.segment != null && other.segment == null) return false;
            if (this.segment != null && other.segment != null)
            {
                if (!Tolerance.IsNearEqual(this.segment.Length, other.segment.Length, 0.001f)) return false;
                if (!Point2DUtils.AreSame(this.segment.Start, other.segment.Start, Tolerance.Distance)) return false;
                if (!Point2DUtils.AreSame(this.segment.End, other.segment.End, Tolerance.Distance)) return false;
            }

            return true;
        }
        #endregion methods

        #region Copy
        /// <summary>
        /// Replaces point and plane with new copies of the source's; when the source has no
        /// segment, this bevel keeps the segment it already had. A null source or this object
        /// itself changes nothing.
        /// </summary>
        public void Copy(StructureBevel from)
        {
            if (from == null || (ReferenceEquals(this, from)))
            {
                return;
            }

            else
            {
                this.point = new Point2D(from.point);
                this.plane = new Plane(from.plane);
                if (from.segment != null)
                {
                    this.segment = new LineSeg2D(from.segment);
                }
                
            }
        }
        #endregion

    }

    [Serializable()]
    public class StructureBevels : System.Runtime.Serialization.ISerializable
    {
        private List<StructureBevel> bevels = new List<StructureBevel>();

        #region construction

        public StructureBevels()
        {
        }

        public StructureBevels(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
        }

        #endregion construction

        #region properties

        /// <summary>
        /// Returns the live list, creating it if deserialization or GetObjectData left it null.
        /// </summary>
        public List<StructureBevel> GetBevels
        {
            get
            {
                if (bevels == null)
                {
                    bevels = new List<StructureBevel>();
                }

                return bevels;
            }
        }

        public int Count
        {
            get
            {
                return GetBevels.Count;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Requires equal counts, then each bevel here must find some equal bevel in the other
        /// list. A match is not marked as used, so [A, A] compared with [A, B] is reported as the
        /// same.
        /// </summary>
        public bool AreSame(StructureBevels structureBevels)
        {
            if (this.GetBevels.Count != structureBevels.GetBevels.Count)
                return false;

            foreach (StructureBevel thisBevel in GetBevels)
            {
                bool found = false;
                foreach (StructureBevel otherBevel in structureBevels.GetBevels)
                {
                    if (thisBevel.AreSame(otherBevel))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Iterator over the list by index; the null check and list creation run at the first
        /// MoveNext, not when Bevels is called.
        /// </summary>
        public IEnumerable Bevels()
        {
            if (bevels == null)
            {
                bevels = new List<StructureBevel>();
            }

            for (int i = 0; i < bevels.Count; i++)
                yield return bevels[i];

        }
        #endregion methods

        #region Copy

        /// <summary>
        /// Clears or creates this list, then adds a new bevel for each source bevel, filled by
        /// StructureBevel.Copy; a null source or this object itself leaves the list unchanged.
        /// </summary>
        public void Copy(StructureBevels from)
        {
            if (from == null || (ReferenceEquals(this, from)))
            {
                return;
            }

            else

            {
                if (bevels == null)
                {
                    bevels = new List<StructureBevel>();
                }
                else
                {
                    this.bevels.Clear();
                }
                foreach (StructureBevel bvl in from.Bevels())
                {
                    StructureBevel fromBevel = new StructureBevel();
                    fromBevel.Copy(bvl);
                    this.bevels.Add(fromBevel);
                }
            }
        }

        #endregion

        #region ISerializable members
        /// <summary>
        /// An empty list is written as null, leaving the field null until GetBevels or Bevels
        /// recreates it.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (bevels != null && bevels.Count == 0)
            {
                bevels = null;
            }
            Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

    }
}
