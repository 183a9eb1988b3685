namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines extensions to a <see cref="TrussDesignEngineCommand"/> that changes a
    /// chord member's construction to two ply and back.
    /// </summary>
    public abstract class ChangeChordMemberPlyCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier"/>.ChangeChordMemberPly
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                return TrussDesignEngineCommandIdentifier.ChangeChordMemberPly;
            }
        }

        /// <summary>
        /// Returns the type of chord the member is in (single, double, triple)
        /// </summary>
        /// <param name="modeledFrame">the modeled frame</param>
        /// <param name="member">the member to look for</param>
        /// <returns>the chord kind of the chord member</returns>
        public abstract int GetChordMemberPly(
            LormeNix.ModeledTruss.IModeledTrussFrame modeledFrame,
            LormeNix.FabricatedItems.ITrussMember member);

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to look for</param>
        /// <returns>true if the command can be executed</returns>
        public abstract bool CanExecute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to change</param>
        /// <param name="plies">the number of plies to set</param>
        /// <returns>true if command succeeds</returns>
        public abstract bool Execute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame, 
            LormeNix.FabricatedItems.ITrussMember member,
            int plies);
    }
}
