using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Specifies a command that can be used to dump the selected plate's Rolling Shear Info.
    /// </summary>
    public abstract class PlateRollingShearReportCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every rolling shear report host answers to the same identifier.
            get
            {
                // Both the check and the action take the plated connection, so the report is per
                // plate, not per truss.
                return TrussDesignEngineCommandIdentifier.PlateRollingShearReport;
            }
        }


        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <returns>
        ///   <c>true</c> if the command can be executed; <c>false</c> if not.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss, IPlatedConnection plate);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame modeledTruss, IPlatedConnection plate);

    }
}
