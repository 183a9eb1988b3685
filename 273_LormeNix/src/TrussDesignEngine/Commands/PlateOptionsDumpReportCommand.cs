using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Specifies a command that can be used to dump the selected plate options info in a text file.
    /// </summary>
    public abstract class PlateOptionsDumpReportCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every plate options report host answers to the same identifier.
            get
            {
                // The report covers the whole truss frame; no plate is passed, unlike the rolling
                // shear report.
                return TrussDesignEngineCommandIdentifier.PlateOptionsDumpReport;
            }
        }


        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <returns>
        ///   <c>true</c> if the command can be executed; <c>false</c> if not.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame modeledTruss);

    }
}
