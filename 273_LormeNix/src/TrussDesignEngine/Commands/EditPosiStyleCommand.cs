using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command for editing the posi style of the specified member.
    /// </summary>
    public abstract class EditPosiStyleCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the posi style for the given member can be edited.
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
        /// <param name="posiStyle"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, PosiStyle posiStyle);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports EditPosiStyle no matter which plug-in supplies the
            // implementation.
            get { return TrussDesignEngineCommandIdentifier.EditPosiStyle; }
        }
    }
}
