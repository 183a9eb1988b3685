using System;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Settings;

// The members of the entities' base that the assistants' entities override and call (written from
// part 190's callers; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase : ICloneable, ISupportedModes, IEntityID
    {
        /// <summary>
        /// The view the entity was made in.
        /// </summary>
        public ViewType ViewTypeCreatedIn { get; set; }

        /// <summary>
        /// The views in which the entity is not drawn.
        /// </summary>
        public virtual ViewType ViewsNotValidForDrawing
        {
            get { return ViewType.None; }
        }

        /// <summary>
        /// The primitives the entity draws in a view (none by default).
        /// </summary>
        public virtual DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            return new DrawingBuffer();
        }

        /// <summary>
        /// The buffer the view last drew for the entity; hit tests go through it.
        /// </summary>
        public DrawingBuffer LastDrawnBuffer { get; set; }

        /// <summary>
        /// Registers the entity's line enumerations and colours with the masks; false when it has
        /// none.
        /// </summary>
        public virtual bool RegisterLocalMaskEnums()
        {
            return false;
        }

        public virtual InputMode SupportedInputModes
        {
            get { return InputMode.Standard; }
        }

        public virtual UserMode SupportedUserModes
        {
            get { return UserMode.AllUserModesSupported; }
        }

        /// <summary>
        /// A copy of the entity.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public int HierarchicalLevel
        {
            get { return EntityHierarchy.LevelOf(this); }
        }

        public bool IsDescendantOf(IEntity possibleParent)
        {
            return EntityHierarchy.IsBelow(this, possibleParent);
        }

        /// <summary>
        /// Takes the entity out of the container (or level) that holds it; false when none does.
        /// </summary>
        public bool RemoveFromParentContainer()
        {
            if (Parent is IEntityContainer container)
                return container.RemoveEntity(this);
            if (Parent is BribeLio level)
                return level.RemoveEntity(this);
            return false;
        }

        /// <summary>
        /// Fills what the program shows about the entity (its name by default).
        /// </summary>
        public virtual void UpdateEntityInfo(EntityInfo entityInfo)
        {
            entityInfo.Name = EntityName;
        }

        /// <summary>
        /// The selectable entities' hit test: by default, against what the entity last drew (an
        /// entity that tests otherwise declares its own).
        /// </summary>
        public virtual float HitTest(ref HitTestDetail detail)
        {
            return HitTestLastDrawnPrimitiveBuffer(ref detail);
        }

        /// <summary>
        /// Hit-tests the last drawn primitives against the pick: the distance from the pick to the
        /// closest of their lines (the detail takes it when it is the closest so far).
        /// </summary>
        protected float HitTestLastDrawnPrimitiveBuffer(ref HitTestDetail detail)
        {
            float closest = float.MaxValue;
            foreach (LineSeg segment in LastDrawnSegments())
            {
                float distance = segment.ConstrainPoint(detail.RequestedSelectionPoint, true).Distance(detail.RequestedSelectionPoint);
                closest = Math.Min(closest, distance);
                detail.CheckSeg(segment, detail.ClosestTypeMask);
            }
            return closest;
        }

        /// <summary>
        /// The same hit test; the groups' lines are among the last drawn lines it tests either way.
        /// </summary>
        protected float HitTestLastDrawnPrimitiveBuffer(ref HitTestDetail detail, bool useGroupPrimitives)
        {
            return HitTestLastDrawnPrimitiveBuffer(ref detail);
        }

        /// <summary>
        /// Whether a line of the last drawn primitives crosses the given segment.
        /// </summary>
        protected bool LineTestLastDrawnPrimitiveBuffer(ref HitTestDetail detail, LineSeg lineSegment)
        {
            foreach (LineSeg segment in LastDrawnSegments())
            {
                if (segment.Distance(lineSegment) <= Units.ToleranceDistance)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Whether the last drawn primitives are in the rectangle (all inside, or any part of them).
        /// </summary>
        protected bool RectangleHitTestLastDrawn(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            bool any = false;
            foreach (LineSeg segment in LastDrawnSegments())
            {
                bool startIn = rectangle.PtInRect(segment.StartPoint);
                bool endIn = rectangle.PtInRect(segment.EndPoint);
                if (onlyInside && !(startIn && endIn))
                    return false;
                any |= startIn || endIn;
            }
            return any;
        }

        /// <summary>
        /// Whether the segment crosses a handle's outline (part 196's chalk line origin).
        /// </summary>
        protected bool LineHitTestHandle(ref HitTestDetail detail, Primitive handle, LineSeg lineSegment)
        {
            return handle.LineHitTest(detail, lineSegment);
        }

        /// <summary>
        /// Whether a handle's outline is in the rectangle (all inside, or any part of it).
        /// </summary>
        protected bool RectangleHitTestHandle(ref HitTestDetail detail, Primitive handle, FRect rectangle, bool onlyInside)
        {
            bool closed;
            System.Drawing.PointF[] points = handle.ConvertToPoints(out closed);
            System.Func<System.Drawing.PointF, bool> inside = p => rectangle.PtInRect(new FPoint(p.X, p.Y));
            return onlyInside ? System.Linq.Enumerable.All(points, inside) : System.Linq.Enumerable.Any(points, inside);
        }

        private System.Collections.Generic.IEnumerable<LineSeg> LastDrawnSegments()
        {
            foreach (Line line in GetLastDrawnLines())
                yield return new LineSeg(line.Start, line.End);
        }

        /// <summary>
        /// The lines of the primitives the view last drew for the entity.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Line> GetLastDrawnLines()
        {
            if (LastDrawnBuffer == null)
                yield break;
            foreach (Primitive primitive in LastDrawnBuffer.Primitives)
            {
                bool closed;
                Line[] lines = primitive.ConvertToLines(out closed);
                if (lines == null)
                    continue;
                foreach (Line line in lines)
                    yield return line;
            }
        }
    }
}
