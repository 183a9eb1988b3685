using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.Geometry;

namespace LormeNix.Truss
{
    /// <summary>
    /// Holds the gable infill areas of a structure; serialized through SerializationHelper, which
    /// reads and writes the fields directly.
    /// </summary>
    [Serializable()]
    public class SturctureGableInfillAreas : ISerializable
    {
        #region Fields (3)

        private List<SturctureGableInfillArea> infillAreas = new List<SturctureGableInfillArea>();

        #endregion Fields

        #region Constructors (4)
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SturctureGableInfillAreas"/> class.
        /// </summary>
        public SturctureGableInfillAreas() 
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="SturctureGableInfillAreas"/> class.
        /// </summary>
        /// <param name="infills">The infills.</param>
        public SturctureGableInfillAreas(IEnumerable<IInfill> infills)
        {
            foreach (IInfill infill in infills)
            {
                infillAreas.Add(new SturctureGableInfillArea(infill));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SturctureGableInfillAreas"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public SturctureGableInfillAreas(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// Gets or sets the infill areas.
        /// </summary>
        /// <value>
        /// The infill areas.
        /// </value>
        public List<SturctureGableInfillArea> InfillAreas
        {
            get
            {
                // Lazily replaces a null list with an empty one, so callers never see null even
                // after deserializing a list that was written out as null.
                return infillAreas = infillAreas ?? new List<SturctureGableInfillArea>();
            }

            set
            {
                infillAreas = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="SturctureGableInfillArea"/> with the specified index.
        /// </summary>
        /// <value>
        /// The <see cref="SturctureGableInfillArea"/>.
        /// </value>
        /// <param name="Index">The index.</param>
        /// <returns></returns>
        public SturctureGableInfillArea this[int Index]
        {
            get 
            {
                return InfillAreas[Index];
            }
            set
            {
                InfillAreas[Index] = value;
            }
        }
        #endregion Properties

        #region Methods (10)

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public Int32 Count 
        {
            get { return InfillAreas.Count; }
        }

        /// <summary>
        /// Adds the specified infill area.
        /// </summary>
        /// <param name="InfillArea">The infill area.</param>
        public void Add(SturctureGableInfillArea InfillArea)
        {
            InfillAreas.Add(InfillArea);
        }

        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        public void insert(int index, SturctureGableInfillArea item)
        {
            InfillAreas.Insert(index, item);
        }

        /// <summary>
        /// Removes at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemoveAt(Int32 index)
        {
            InfillAreas.RemoveAt(index);
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            InfillAreas.Clear();
        }

        /// <summary>
        /// Returns a point meant to lie inside the polygon: the centroid when it falls inside,
        /// otherwise a midpoint built from two adjacent edges. If no candidate is inside, the last
        /// one tried is still returned.
        /// </summary>
        private Point2D CalcPointInPolygon(Polygon2D poly)
        {
            Point2D testPoint = Polygon2DUtils.CalcCentroid(poly);
            if (!Polygon2DUtils.IsPointInExPolygon(testPoint, poly))
            {
                // Point is not inside so generate another point.
                // This point is the mid point for the edit of the polgon.
                for (int i = 0; i < poly.Count; ++i)
                {
                    // Wraps to vertex 0 past the last vertex. For a 4-point polygon, i = 3 gives
                    // n1 = 0 and n2 = 1.
                    int n1 = i < poly.Count - 1 ? i + 1 : 0;
                    int n2 = n1 < poly.Count - 1 ? n1 + 1 : 0;
                    Point2D point1 = Point2DUtils.CalcMidpoint(poly[i], poly[n1]);
                    Point2D point2 = Point2DUtils.CalcMidpoint(poly[n1], poly[n2]);
                    // The midpoint of two adjacent edge midpoints lies near the shared vertex n1,
                    // which lands inside for a convex corner even when the centroid is outside.
                    testPoint = Point2DUtils.CalcMidpoint(point1, point2);
                    if (Polygon2DUtils.IsPointInExPolygon(testPoint, poly))
                    {
                        // Found a good point so stop.
                        break;
                    }
                }
            }

            return testPoint;
        }

        /// <summary>
        /// Updates the infill.
        /// </summary>
        /// <param name="originalInfillArea">The original infill area.</param>
        /// <param name="newInfillArea">The new infill area.</param>
        /// <param name="offset">The offset.</param>
        /// <returns></returns>
        public bool UpdateInfill(IInfill originalInfillArea, IInfill newInfillArea, Point2D offset)
        {
            SturctureGableInfillArea foundInfillArea = null;

            // make a new poly
            Polygon2D poly = new Polygon2D();
            // The stored boundaries are relative to offset, so the new boundary is shifted by
            // -offset. For example, (10, 5) with offset (2, 1) becomes (8, 4).
            foreach (Point2D pos in newInfillArea.Boundary)
            {
                poly.Add(new Point2D(pos.X - offset.X, pos.Y - offset.Y));
            }

            Point2D testPoint = CalcPointInPolygon(originalInfillArea.Boundary);
            // The test point gets the same shift so it is compared in the same frame as the stored
            // boundaries.
            testPoint = new Point2D(testPoint.X - offset.X, testPoint.Y - offset.Y);
            foreach (SturctureGableInfillArea oldInfillArea in this.InfillAreas)
            {
                //check to see if test point is in the polygon
                if (Polygon2DUtils.IsPointInExPolygon(testPoint, oldInfillArea.Boundary))
                {
                    foundInfillArea = oldInfillArea;
                    break;
                }
            }
            
            // If no stored area contains the point, the collection is left unchanged.
            if (foundInfillArea != null)
            {
                //remove the found
                infillAreas.Remove(foundInfillArea);
                //make new one from the found one, but with new polygon
                SturctureGableInfillArea newGableInfill = new SturctureGableInfillArea(newInfillArea);
                // The constructor takes the unshifted boundary from newInfillArea, so it is
                // overwritten here with the shifted one.
                newGableInfill.Boundary = poly;
                //add to collection of Infill Areas
                infillAreas.Add(newGableInfill);
            }

            return foundInfillArea != null;
        }

        /// <summary>
        /// Ares the same.
        /// </summary>
        /// <param name="checkInfillareas">The check infillareas.</param>
        /// <returns></returns>
        public Boolean AreSame(SturctureGableInfillAreas checkInfillareas)
        {
            bool retValue = true;

            // Checks the field and not the property, so a null list is seen here before the getter
            // would replace it.
            if (infillAreas == null && checkInfillareas == null)
            {
                return true;
            }
            else if (infillAreas == null && checkInfillareas != null)
            {
                if (checkInfillareas.InfillAreas.Count > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (checkInfillareas == null && infillAreas != null)
            {
                if (infillAreas.Count > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            //if not equal return false
            else if (this.InfillAreas.Count != checkInfillareas.InfillAreas.Count)
            {
                retValue = false;
            }
            else
            {
                foreach (SturctureGableInfillArea item in this.InfillAreas)
                {
                    bool found = false;
                    foreach (SturctureGableInfillArea check in checkInfillareas.InfillAreas)
                    {
                        if (item.AreSame(check))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        retValue = false;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Sheath areas changed only.
        /// </summary>
        /// <param name="checkInfillareas">The check infillareas.</param>
        /// <returns></returns>
        public Boolean SheathAreasChangedOnly(SturctureGableInfillAreas checkInfillareas)
        {
            bool retValue = true;

            if (infillAreas == null && checkInfillareas == null)
            {
                return true;
            }
            else if (infillAreas == null && checkInfillareas != null)
            {
                if (checkInfillareas.InfillAreas.Count > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (checkInfillareas == null && infillAreas != null)
            {
                if (infillAreas.Count > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            //if not equal return false
            else if (this.InfillAreas.Count != checkInfillareas.InfillAreas.Count)
            {
                retValue = false;
            }
            else
            {
                foreach (SturctureGableInfillArea item in this.InfillAreas)
                {
                    bool found = false;
                    bool nonSheathAreaFound = false;
                    foreach (SturctureGableInfillArea check in checkInfillareas.InfillAreas)
                    {
                        if (item.SheathAreaChangedOnly(check))
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            //anything besides sheath area changed returns false, might just be hip
                            nonSheathAreaFound = true;
                        }
                    }
                    if (!found || nonSheathAreaFound) // something needs to be changed or like hit it has been turned off then on again.
                    {
                        retValue = false;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Reverses the left and right part of the structure in a truss, hip mirror.
        /// </summary>
        /// <param name="span">the spans for the truss</param>
        public void ReverseLeftRight(Single span)
        {
            //mirror about the span (horizontal dimension) of the plate
            foreach (SturctureGableInfillArea fia in this.InfillAreas)
            {
                List<Point2D> poly = new List<Point2D>();

                foreach (Point2D pt in fia.Boundary)
                {
                    //mirror the point about the center of the truss
                    poly.Add(new Point2D(span - pt.X, pt.Y));
                }

                //make the new polygon
                fia.Boundary = new Polygon2D(poly);

                // swap the right and left extensions for sheathing
                Single tmp = fia.FillerLeftExtension;
                fia.FillerLeftExtension = fia.FillerRightExtension;
                fia.FillerRightExtension = tmp;

                if (fia.SpacingMethod == SpacingMethod.LeftToRight)
                {
                    fia.SpacingMethod = SpacingMethod.RightToLeft;
                }
                else if (fia.SpacingMethod == SpacingMethod.RightToLeft)
                {
                    fia.SpacingMethod = SpacingMethod.LeftToRight;
                }

                if (fia.SheathArea == SheathArea.Left)
                {
                    fia.SheathArea = SheathArea.Right;
                }
                else if (fia.SheathArea == SheathArea.Right)
                {
                    fia.SheathArea = SheathArea.Left;
                }
            }
        }

        /// <summary>
        /// Copies the specified from.
        /// </summary>
        /// <param name="from">From.</param>
        public void Copy(SturctureGableInfillAreas from)
        {
            if (from == null || this == from)
                return;

            // Builds new items from copies of the source items, so the two collections share no
            // area objects.
            InfillAreas.Clear();
            foreach (SturctureGableInfillArea source in from.InfillAreas)
            {
                SturctureGableInfillArea newInfill = new SturctureGableInfillArea();
                newInfill.Copy(source);
                InfillAreas.Add(newInfill);
            }
        }
        #endregion Methods

        #region ISerializable Members

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // An empty list is written out as null, which the InfillAreas getter turns back into
            // an empty list. As a side effect, this instance's field becomes null.
            if (infillAreas != null && infillAreas.Count == 0)
            {
                infillAreas = null;
            }
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
