using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Persistence.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// A framing member of a common wall (part 204's wood wall member derives from it): its outline
    /// in the wall's elevation frame (x along the wall from its start, y the height) and the segment
    /// through its middle along its length. The kind of member builds both; the wall's components
    /// move them along the wall when the wall is broken, merged or shifted.
    /// </summary>
    [Serializable]
    public abstract partial class CommonWallMember : EntityBase, IWallMember, ISerializable, ISpecializedUndoRedoMemento
    {
        private PolygonN poly;
        private LineSeg centerSegment;

        protected CommonWallMember()
        {
        }

        protected CommonWallMember(IEntityParent parent)
        {
            Parent = parent;
        }

        protected CommonWallMember(CommonWallMember memberToCopy)
        {
            Parent = memberToCopy.Parent;
            poly = memberToCopy.poly == null ? null : new PolygonN(memberToCopy.poly);
            centerSegment = memberToCopy.centerSegment == null ? null : new LineSeg(memberToCopy.centerSegment);
        }

        protected CommonWallMember(SerializationInfo info, StreamingContext context)
        {
            ID = (Guid)info.GetValue("id", typeof(Guid));
            poly = (PolygonN)info.GetValue("poly", typeof(PolygonN));
            centerSegment = (LineSeg)info.GetValue("centerSegment", typeof(LineSeg));
        }

        /// <summary>Writes the member's identity and outline; the kinds of member add theirs.</summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("id", ID);
            info.AddValue("poly", poly);
            info.AddValue("centerSegment", centerSegment);
        }

        /// <summary>The settings the member is made from; the kinds of member keep them.</summary>
        public abstract WallMemberProperties Properties { get; set; }

        /// <summary>The kind of member its settings make it.</summary>
        public abstract MemberType Type { get; }

        /// <summary>The member's outline in the wall's elevation frame.</summary>
        public PolygonN Poly
        {
            get { return poly; }
            protected set { poly = value; }
        }

        /// <summary>The segment through the member's middle, from its start to its end.</summary>
        public LineSeg CenterSegment
        {
            get { return centerSegment; }
            protected set { centerSegment = value; }
        }

        /// <summary>True when the member lies along the wall (a plate or a block), not up it.</summary>
        public bool IsHorizontal
        {
            get { return centerSegment != null && centerSegment.IsHorizontal(Units.ToleranceDistance); }
        }

        /// <summary>True when the member stands up the wall (a stud).</summary>
        public bool IsVertical
        {
            get { return centerSegment != null && centerSegment.IsVertical(Units.ToleranceDistance); }
        }

        /// <summary>The ends of the segment through the member's middle.</summary>
        public FPoint Start
        {
            get { return centerSegment.StartPoint; }
        }

        public FPoint End
        {
            get { return centerSegment.EndPoint; }
        }

        /// <summary>How far along the wall the member's outline starts and ends.</summary>
        public float SmallestX
        {
            get { return poly.Left(); }
        }

        public float GreatestX
        {
            get { return poly.Right(); }
        }

        /// <summary>The height of the outline's lowest point.</summary>
        public float BottomHeight
        {
            get { return poly.Bottom(); }
        }

        /// <summary>The height of the outline's highest point.</summary>
        public float TopHeight
        {
            get { return poly.Top(); }
        }

        public void XExtents(out float start, out float end)
        {
            start = SmallestX;
            end = GreatestX;
        }

        /// <summary>The length of the longest side of the member's outline.</summary>
        public float LongestLength()
        {
            int start = poly.iIndexStartOfLongestSide();
            return poly[start].Distance(poly[(start + 1) % poly.NumPoints]);
        }

        /// <summary>
        /// Moves one end of the member onto a line: the end asked for, or the one nearer the line.
        /// The outline's points at that end slide along the member onto the line; false when the
        /// member runs parallel to it.
        /// </summary>
        public virtual bool ExtendToLine(LineEq intersectionLine, HitTestDetail.End end)
        {
            if (poly == null || centerSegment == null)
            {
                return false;
            }
            FPoint start = centerSegment.StartPoint;
            FPoint finish = centerSegment.EndPoint;
            FPoint newEnd;
            if (!new LineEq(start, finish).Intersect(intersectionLine, out newEnd))
            {
                return false;
            }
            bool atStart = end == HitTestDetail.End.Beginning
                || (end == HitTestDetail.End.NearestEnd && intersectionLine.Distance(start) < intersectionLine.Distance(finish));
            FPoint movedEnd = atStart ? start : finish;
            FPoint keptEnd = atStart ? finish : start;
            float dx = finish.X - start.X;
            float dy = finish.Y - start.Y;
            for (int i = 0; i < poly.NumPoints; i++)
            {
                FPoint point = poly[i];
                FPoint moved;
                if (point.Distance(movedEnd) < point.Distance(keptEnd)
                    && new LineEq(point, new FPoint(point.X + dx, point.Y + dy)).Intersect(intersectionLine, out moved))
                {
                    poly[i] = moved;
                }
            }
            centerSegment = atStart ? new LineSeg(newEnd, finish) : new LineSeg(start, newEnd);
            return true;
        }

        /// <summary>Moves the member's start (startEnd) or its end onto the line.</summary>
        public bool ExtendToLine(LineEq intersectionLine, bool startEnd)
        {
            return ExtendToLine(intersectionLine, startEnd ? HitTestDetail.End.Beginning : HitTestDetail.End.End);
        }

        /// <summary>A copy of the member, for the same parent.</summary>
        public abstract IEntity CreateCopy();

        /// <summary>Moves the member along the wall.</summary>
        public void ShiftHorizontally(float distance)
        {
            HorizontalTransform(distance, false);
        }

        /// <summary>
        /// Moves the member into another wall's frame: x becomes x + distance, or distance - x
        /// when the other wall runs the other way.
        /// </summary>
        public virtual void HorizontalTransform(float distance, bool reversed)
        {
            if (poly != null)
            {
                for (int i = 0; i < poly.NumPoints; i++)
                {
                    poly[i] = Transform(poly[i], distance, reversed);
                }
                if (reversed)
                {
                    // Mirroring turns the outline's winding round; reversing turns it back.
                    poly.Reverse();
                }
            }
            if (centerSegment != null)
            {
                centerSegment = new LineSeg(Transform(centerSegment.StartPoint, distance, reversed), Transform(centerSegment.EndPoint, distance, reversed));
            }
        }

        private static FPoint Transform(FPoint point, float distance, bool reversed)
        {
            return new FPoint((reversed ? -point.X : point.X) + distance, point.Y);
        }

        /// <summary>The member's state for undo: its outline and middle segment (the kinds of
        /// member append theirs after these).</summary>
        public virtual UndoRedoMemento GetData()
        {
            return new UndoRedoMemento(new object[]
            {
                poly == null ? null : new PolygonN(poly),
                centerSegment == null ? null : new LineSeg(centerSegment)
            });
        }

        public virtual void SetData(UndoRedoMemento memento)
        {
            poly = (PolygonN)memento.StateData[0];
            centerSegment = (LineSeg)memento.StateData[1];
        }
    }
}
