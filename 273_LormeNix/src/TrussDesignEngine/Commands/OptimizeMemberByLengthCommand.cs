namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines extensions to a <see cref="TrussDesignEngineCommand"/> that optimizes a member's
    /// end to a given length.
    /// </summary>
    public abstract class OptimizeMemberByLengthCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier"/>.OptimizeMemberByLength
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                return TrussDesignEngineCommandIdentifier.OptimizeMemberByLength;
            }
        }

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to optimize</param>
        /// <param name="start">true for the member's start, false for its end</param>
        /// <param name="canApplyDetachToMemberOptimization">out - whether detaching can be applied</param>
        /// <returns>true if the command can be executed</returns>
        public abstract bool CanExecute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member,
            bool start,
            out bool canApplyDetachToMemberOptimization);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to optimize</param>
        /// <param name="start">true for the member's start, false for its end</param>
        /// <param name="length">the length to set</param>
        /// <param name="detach">whether to detach</param>
        /// <returns>true if command succeeds</returns>
        public abstract bool Execute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member,
            bool start,
            float length,
            bool detach);

        /// <summary>
        /// Determines whether the command can be executed while maintaining verticals.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to optimize</param>
        /// <param name="start">true for the member's start, false for its end</param>
        /// <param name="maintainVerticals">whether verticals are maintained</param>
        /// <param name="canApplyDetachToMemberOptimization">out - whether detaching can be applied</param>
        /// <returns>true if the command can be executed</returns>
        public virtual bool CanExecute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member,
            bool start,
            bool maintainVerticals,
            out bool canApplyDetachToMemberOptimization)
        {
            // The default ignores maintainVerticals and forwards to the four-argument overload.
            return this.CanExecute(trussFrame, member, start, out canApplyDetachToMemberOptimization);
        }

        /// <summary>
        /// Executes the command while maintaining verticals.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to optimize</param>
        /// <param name="start">true for the member's start, false for its end</param>
        /// <param name="length">the length to set</param>
        /// <param name="detach">whether to detach</param>
        /// <param name="maintainVerticals">whether verticals are maintained</param>
        /// <param name="deltaXLocation">out - the change of the horizontal location</param>
        /// <returns>true if command succeeds</returns>
        public virtual bool Execute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member,
            bool start,
            float length,
            bool detach,
            bool maintainVerticals,
            out float deltaXLocation)
        {
            // The default reports no horizontal shift and ignores maintainVerticals, forwarding
            // the length and detach as given.
            deltaXLocation = 0f;
            return this.Execute(trussFrame, member, start, length, detach);
        }
    }
}
