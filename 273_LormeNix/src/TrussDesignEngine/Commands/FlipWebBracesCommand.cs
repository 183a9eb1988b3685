using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using System.Collections.Generic;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command used for flipping web braces form top to bottom or vice versa.
    /// </summary>
    public abstract class FlipWebBracesCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the command can execute assuming that there are no contraindications with 
        /// selected web braces
        /// </summary>
        /// <returns></returns>
        public abstract bool CanExecute();

        /// <summary>
        /// Determines if the command can execute.
        /// </summary>
        /// <param name="modeledTruss"></param>
        /// <param name="braceMembers"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss, IEnumerable<ITrussMember> braceMembers);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTruss"></param>
        /// <param name="braceMembers"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame modeledTruss, IEnumerable<ITrussMember> braceMembers);

        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports FlipWebBraces.
            get { return TrussDesignEngineCommandIdentifier.FlipWebBraces; }
        }

        /// <summary>
        /// Determines if the command can execute through the given points
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="bracingPoints">Points through which the braces flipped</param>
        /// <returns>True if the braces through the points can be flipped</returns>
        public virtual bool CanExecute(IModeledTrussFrame modeledTrussFrame, IEnumerable<Point2D> bracingPoints)
        {
            // Point-based overload. Its default returns false, so flipping through points is
            // unavailable unless a subclass overrides it; the member-based overloads are abstract
            // and always implemented.
            return false;
        }

        /// <summary>
        /// Executes the command through the given points
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="bracingPoints">Points through which the braces flipped</param>
        /// <returns>True if the braces through the points are flipped</returns>
        public virtual bool Execute(IModeledTrussFrame modeledTrussFrame, IEnumerable<Point2D> bracingPoints)
        {
            // Default returns false and changes nothing. A subclass that overrides CanExecute for
            // points should also override this, or the command will look available but fail.
            return false;
        }
    }
}
