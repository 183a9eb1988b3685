using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.ModeledTruss;
using System.Collections.Generic;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command used to import a design from the selected design library.
    /// </summary>
    public abstract class ImportTrussDesignCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <returns></returns>
        public abstract bool CanExecute();


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTrussFrames"></param>
        /// <param name="replacementTruss"></param>
        /// <param name="maintainDescriptiveFlag">If true, the descriptive flag from the truss will not be updated if it differs from the
        /// descriptive flag value in the design library.</param>
        /// <param name="performReplace">If true, the selected design will be completely replaced. If false, the selected design will be merged
        /// against the design item. Merging is only supported against wood members, connectors, notes, load cases, structural tags, pitchbreaks, and
        /// the end connection details.</param>
        /// <returns></returns>
        public abstract bool Execute(List<IModeledTrussFrame> modeledTrussFrames, IDesignTruss replacementTruss, bool maintainDescriptiveFlag = false, bool performReplace = false);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports ImportTrussDesign.
            get { return TrussDesignEngineCommandIdentifier.ImportTrussDesign; }
        }
    }
}
