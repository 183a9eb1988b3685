using System;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces.CAD
{
    /// <summary>
    /// A traced drawing (a PDF page or drawing items turned into one): the page's primitives, held
    /// in page space from 0,0, placed in the world by its position, scale and rotation.
    /// </summary>
    [Serializable]
    public class PDFTraceEntity : EntityBase, IDraw, ISelectable, IPDFTrace
    {
        private PrimitiveBuffer pagePrimitives = new PrimitiveBuffer();
        private string name;

        public PDFTraceEntity(PrimitiveBuffer primitives, PDFTraceEntityArgs args)
        {
            name = args.Name;
            Properties = new PDFTraceProperties
            {
                Position = args.Position,
                PageWidth = args.PageSize.Width,
                PageHeight = args.PageSize.Height
            };
            Scale = args.Scale;
            SetPrimitiveStream(primitives);
        }

        public PDFTraceProperties Properties { get; set; }

        public override string EntityName
        {
            get { return name; }
        }

        public override string EntityTypeName
        {
            get { return "PDF Trace"; }
        }

        public PointF Position
        {
            get { return Properties.Position; }
            set { Properties.Position = value; }
        }

        public PointF Scale { get; set; }

        public float AngleRadians { get; set; }

        public float AngleDegrees
        {
            get { return (float)(AngleRadians * 180.0 / Math.PI); }
            set { AngleRadians = (float)(value * Math.PI / 180.0); }
        }

        /// <summary>
        /// Takes copies of the primitives (in page space) as the trace's page.
        /// </summary>
        public void SetPrimitiveStream(PrimitiveBuffer primitives)
        {
            pagePrimitives = new DrawingBuffer(primitives).Primitives;
        }

        /// <summary>
        /// The page's primitives placed in the world: scaled, turned by the angle, then moved to the
        /// position.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer buffer = new DrawingBuffer(pagePrimitives);
            Transform placement = new Transform();
            placement.Translate(new FPoint(Position.X, Position.Y));
            placement.Rotate(AngleRadians);
            placement.Scale(new FPoint(Scale.X, Scale.Y));
            buffer.GeometricTransform(placement);
            return buffer;
        }

        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        /// <summary>
        /// Whether the line crosses what the trace last drew (so a pick selects the trace).
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg line)
        {
            return Selectable && LineTestLastDrawnPrimitiveBuffer(ref detail, line);
        }

        /// <summary>
        /// Whether what the trace last drew lies in the rectangle (wholly, when onlyInside).
        /// </summary>
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return Selectable && RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside);
        }

        /// <summary>
        /// A new trace (own identity, in no container yet) with the same page and placement.
        /// </summary>
        public object Copy()
        {
            PDFTraceEntity copy = (PDFTraceEntity)MemberwiseClone();
            copy.ID = Guid.NewGuid();
            copy.Parent = null;
            copy.Properties = new PDFTraceProperties(Properties);
            copy.SetPrimitiveStream(pagePrimitives);
            return copy;
        }

        /// <summary>
        /// Tells the trace's parent that the entity changed (nothing while the trace is in none).
        /// </summary>
        public void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            if (Parent != null)
                Parent.EntityChanged(entity, changeType);
        }

        /// <summary>
        /// Deletes the trace from its parent; false when it is in none.
        /// </summary>
        public bool Delete()
        {
            return Parent != null && Parent.InitiateEntityDelete(this);
        }

        /// <summary>
        /// Moves the trace out of its container into the given one (a level, or the job).
        /// </summary>
        public void AssignToContainer(IEntityContainer container)
        {
            if (container == null || ReferenceEquals(container, Parent))
                return;
            RemoveFromParentContainer();
            container.AddEntity(this);
            Parent = container;
        }

        /// <summary>
        /// Whether a pick selects the trace (the thumbnail view's menu turns it off and on): a
        /// trace that is not selectable is passed over by the hit tests.
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// The thumbnail view groups traces by the level they are on (the rule is named by the
        /// level's kind); a trace on no level has no rule.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ThumbnailView.ThumbnailGroupRule> GroupRules
        {
            get
            {
                var level = ContainingLevel;
                if (level != null)
                    yield return new ThumbnailView.ThumbnailGroupRule(level.EntityTypeName, level);
            }
        }
    }
}
