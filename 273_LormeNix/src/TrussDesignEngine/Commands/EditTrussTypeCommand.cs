using LormeNix.ModeledTruss;
using System.Collections.Generic;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Contract for changing the truss type. CanExecute returns the current type and the list of
    /// all types through out parameters, and Execute takes one type name as a plain string.
    /// </summary>
    public abstract class EditTrussTypeCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the truss types can be edited.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="selectedType"></param>
        /// <param name="allTrussTypes"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, out string selectedType, out List<string> allTrussTypes);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="newTrussType"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, string newTrussType);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public override TrussDesignEngineCommandIdentifier CommandID
        {
            // Not sealed, so a subclass may override this identifier.
            get { return TrussDesignEngineCommandIdentifier.EditTrussType; }
        }
    }
}
