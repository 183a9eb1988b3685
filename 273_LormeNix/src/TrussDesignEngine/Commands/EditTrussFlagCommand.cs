using LormeNix.ModeledTruss;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Contract for reading and setting one truss flag at a time. CanExecute also returns the
    /// flag's current value through its out parameter, so a caller can show it before calling
    /// Execute.
    /// </summary>
    public abstract class EditTrussFlagCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the truss flags can be edited.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="flagType"></param>
        /// <param name="flagValue"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, TrussFlagType flagType, out bool flagValue);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="flagType"></param>
        /// <param name="flagValue"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, TrussFlagType flagType, bool flagValue);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public override TrussDesignEngineCommandIdentifier CommandID
        {
            // Not sealed, unlike most commands here, so a subclass may override this and report a
            // different identifier.
            get { return TrussDesignEngineCommandIdentifier.EditTrussFlag; }
        }
    }
}
