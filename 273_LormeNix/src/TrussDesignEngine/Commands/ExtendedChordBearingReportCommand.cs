using LormeNix.Bearings;
using LormeNix.ModeledTruss;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command for running the Chord Extended Distance Bearing Report for a specified bearing.
    /// </summary>
    public abstract class ExtendedChordBearingReportCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the Chord Extended Distance Bearing Report can be run against the specified bearing.
        /// </summary>
        /// <param name="modeledTruss"></param>
        /// <param name="bearing"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss, IBearing bearing);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTruss"></param>
        /// <param name="bearing"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame modeledTruss, IBearing bearing);

        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports ExtendedChordBearingReportCommand.
            get { return TrussDesignEngineCommandIdentifier.ExtendedChordBearingReportCommand; }
        }
    }
}
