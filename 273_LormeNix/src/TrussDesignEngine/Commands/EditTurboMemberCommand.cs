using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command for applying turbo treatment to a member.
    /// </summary>
    public abstract class EditTurboMemberCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the turbo treatment can be edited on the specified member.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="member"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="member"></param>
        /// <param name="isTurbo"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool isTurbo);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports EditTurboMemberCommand.
            get { return TrussDesignEngineCommandIdentifier.EditTurboMemberCommand; }
        }
    }
}
