using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Contract for user-defined notes, keyed by note type. CanExecute returns the current text for
    /// that type through its out parameter, and Execute writes the new text back.
    /// </summary>
    public abstract class EditUserDefinedTrussNotesCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the user-defined truss notes can be edited.
        /// </summary>
        /// <param name="truss">Truss</param>
        /// <param name="noteType">Note type</param>
        /// <param name="userDefinedTrussNotes">User-defined truss notes</param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame truss, UserDefinedTrussNotes noteType, out string userDefinedTrussNotes);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="truss">Modeled truss</param>
        /// <param name="noteType">Note type</param>
        /// <param name="userDefinedTrussNotes">User-defined truss notes</param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame truss, UserDefinedTrussNotes noteType, string userDefinedTrussNotes);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every implementation reports EditUserDefinedTrussNotes.
            get { return TrussDesignEngineCommandIdentifier.EditUserDefinedTrussNotes; }
        }
    }
}
