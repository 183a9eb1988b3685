using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command for editing the structural status of the specified member.
    /// </summary>
    public abstract class EditMemberStructuralCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the structural status can be edited for the specified member.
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
        /// <param name="isStructural"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool isStructural);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every implementation of this contract reports EditMemberStructural.
            get { return TrussDesignEngineCommandIdentifier.EditMemberStructural; }
        }
    }
}
