using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;

// What part 324's truss elevation commands (the dado cuts, the gusset line type, the strongback)
// and the truss design manager's entity handlers stand on, written from their calls.
namespace Daldaren.EntityManager
{
    /// <summary>
    /// A command that works on the truss shown in the job's current view, a truss elevation.
    /// </summary>
    public abstract class TrussElevationCommand : BaseCommand
    {
        protected TrussElevationCommand(int cmdID, IJobPortalEx theJobPortal, TrussDesignManager manager)
            : base(cmdID, theJobPortal, manager)
        {
            Manager = manager;
        }

        /// <summary>
        /// The truss design manager that runs the command (the gusset line type command aborts
        /// through it).
        /// </summary>
        public TrussDesignManager Manager { get; }

        /// <summary>
        /// Whether the job's current view is an elevation of a truss: the truss it shows and its
        /// modeled truss.
        /// </summary>
        public static bool InTrussElevation(IJobPortalEx jobPortal, out ITrussProfile truss, out IModeledTrussFrame modeledTruss)
        {
            IView view = jobPortal?.CurrentView;
            truss = view != null && (view.ViewType & ViewType.Elevation) != ViewType.None ? view.CurrentContainer as ITrussProfile : null;
            modeledTruss = truss?.ModeledTrussFrame();
            return truss != null;
        }

        public bool InTrussElevation(out IModeledTrussFrame modeledTruss)
        {
            return InTrussElevation(JobPortal, out _, out modeledTruss);
        }

        /// <summary>
        /// The command runs in an elevation of a truss only.
        /// </summary>
        public override bool StartCommand(ViewType viewType)
        {
            return InTrussElevation(out IModeledTrussFrame modeledTruss) && modeledTruss != null;
        }
    }

    /// <summary>
    /// Primitives a command draws for the moment over its view, and the click on one of them:
    /// the click goes to the topmost primitive under it (the first drawn: closed outlines inside,
    /// an image within its bounds).
    /// </summary>
    public class TemporaryDrawingManager
    {
        public delegate void TemporaryPrimitiveClickedHandler(Primitive closestPrimitive, FPoint clickedPoint);

        private readonly IJobPortalEx jobPortal;

        public TemporaryDrawingManager(IJobPortalEx jobPortal)
        {
            this.jobPortal = jobPortal;
        }

        public event TemporaryPrimitiveClickedHandler TemporaryPrimitiveClicked;

        /// <summary>Whether a command listens to the clicks.</summary>
        public bool EventsAreHookedUp => TemporaryPrimitiveClicked != null;

        /// <summary>The primitives drawn now.</summary>
        public PrimitiveBuffer Primitives { get; private set; } = new PrimitiveBuffer();

        /// <summary>
        /// Draws the primitives in place of those drawn before; the job's views draw again.
        /// </summary>
        public void StartInteractiveDrawing(PrimitiveBuffer primitives)
        {
            Primitives = primitives ?? new PrimitiveBuffer();
            jobPortal?.UpdateAllViewRouters(true);
        }

        /// <summary>
        /// A click at the point: the primitive under it hears of it; false when none is.
        /// </summary>
        public bool Click(FPoint clickedPoint)
        {
            Primitive hit = Primitives.Cast<Primitive>().FirstOrDefault(primitive => Contains(primitive, clickedPoint));
            if (hit == null)
            {
                return false;
            }
            TemporaryPrimitiveClicked?.Invoke(hit, clickedPoint);
            return true;
        }

        private static bool Contains(Primitive primitive, FPoint point)
        {
            if (primitive is PolyLine line && line.Closed)
            {
                PointF[] points = line.Points;
                bool inside = false;
                for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                {
                    if ((points[i].Y > point.Y) != (points[j].Y > point.Y)
                        && point.X < (points[j].X - points[i].X) * (point.Y - points[i].Y) / (points[j].Y - points[i].Y) + points[i].X)
                    {
                        inside = !inside;
                    }
                }
                return inside;
            }
            return primitive.WorldBounds().Contains(point.X, point.Y);
        }
    }

    /// <summary>
    /// A handler of one kind of the truss design manager's entities.
    /// </summary>
    public abstract class TrussDesignEntityHandlerBase
    {
        protected TrussDesignEntityHandlerBase(TrussDesignManager parent)
        {
            ParentManager = parent;
        }

        public TrussDesignManager ParentManager { get; }

        public abstract bool IsMyEntity(IEntity entity);

        public virtual void InitializeManagerDefaults()
        {
        }

        public virtual DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            return null;
        }

        public virtual bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
        {
            return false;
        }

        public virtual bool Delete(ISimpleModify myEntity)
        {
            return false;
        }

        public virtual void JobEntityChanged(IEntityChangeToken changedToken)
        {
        }
    }

    /// <summary>
    /// Where the marks beside a member's edge go (a dado cut's delete icon).
    /// </summary>
    internal static class DimensionSeparatorLineDrawingHelper
    {
        /// <summary>
        /// The unit vector from the member's edge opposite the location (the one of the two
        /// further from it) through the location: away from the member across the near edge.
        /// </summary>
        internal static FPoint GetVectorFromOppositeEdgeThroughLocation(ITrussProfile truss, LineSeg lowerEdge, LineSeg upperEdge, FPoint location)
        {
            LineEq lower = new LineEq(lowerEdge), upper = new LineEq(upperEdge);
            FPoint onLower = lower.Project(location), onUpper = upper.Project(location);
            FPoint foot = onLower.Distance(location) >= onUpper.Distance(location) ? onLower : onUpper;
            float length = foot.Distance(location);
            return new FPoint((location.X - foot.X) / length, (location.Y - foot.Y) / length);
        }
    }
}
