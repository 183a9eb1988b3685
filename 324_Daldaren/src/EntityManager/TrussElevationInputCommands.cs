using Daldaren.ServiceInterfaces;

// What part 324's strongback and gusset line type commands stand on besides the truss elevation
// command, written from their calls.
namespace Daldaren.EntityManager
{
    /// <summary>
    /// A truss elevation command whose input may be mirrored on a symmetric truss (the gusset line
    /// type command); it starts as a truss elevation command does.
    /// </summary>
    public abstract class TrussElevationSymmetryCommand : TrussElevationCommand
    {
        protected TrussElevationSymmetryCommand(int cmdID, IJobPortalEx theJobPortal, TrussDesignManager manager)
            : base(cmdID, theJobPortal, manager)
        {
        }
    }

    /// <summary>
    /// The primitives the web input commands (the strongback input) draw for the moment over the
    /// truss elevation, and the clicks on them, as the truss design manager's temporary drawing.
    /// </summary>
    public class TemporaryWebInputDrawingManager : TemporaryDrawingManager
    {
        public TemporaryWebInputDrawingManager(IJobPortalEx jobPortal)
            : base(jobPortal)
        {
        }
    }
}
