namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines extensions to a <see cref="TrussDesignEngineCommand"/> that optimizes a member's
    /// end by moving it in a direction.
    /// </summary>
    public abstract class OptimizeMemberByDirectionCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The direction to move the member's end
        /// </summary>
        public enum Direction
        {
            /// <summary>
            /// The command moves a member end only along these two directions.
            /// </summary>
            Left,
            Right
        }

        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier"/>.OptimizeMemberByDirection
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                return TrussDesignEngineCommandIdentifier.OptimizeMemberByDirection;
            }
        }

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to optimize</param>
        /// <param name="start">true for the member's start, false for its end</param>
        /// <param name="direction">the direction to move</param>
        /// <param name="canApplyDetachToMemberOptimization">out - whether detaching can be applied</param>
        /// <param name="optimizedLength">out - the optimized length</param>
        /// <param name="minLength">out - the minimum length</param>
        /// <param name="maxLength">out - the maximum length</param>
        /// <returns>true if the command can be executed</returns>
        public abstract bool CanExecute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member,
            bool start,
            Direction direction,
            out bool canApplyDetachToMemberOptimization,
            out float optimizedLength,
            out float minLength,
            out float maxLength);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to optimize</param>
        /// <param name="start">true for the member's start, false for its end</param>
        /// <param name="direction">the direction to move</param>
        /// <param name="detach">whether to detach</param>
        /// <returns>true if command succeeds</returns>
        public abstract bool Execute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member,
            bool start,
            Direction direction,
            bool detach);

        /// <summary>
        /// Determines whether the command can be executed while maintaining verticals.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to optimize</param>
        /// <param name="start">true for the member's start, false for its end</param>
        /// <param name="direction">the direction to move</param>
        /// <param name="maintainVerticals">whether verticals are maintained</param>
        /// <param name="canApplyDetachToMemberOptimization">out - whether detaching can be applied</param>
        /// <param name="optimizedLength">out - the optimized length</param>
        /// <param name="minLength">out - the minimum length</param>
        /// <param name="maxLength">out - the maximum length</param>
        /// <returns>true if the command can be executed</returns>
        public virtual bool CanExecute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member,
            bool start,
            Direction direction,
            bool maintainVerticals,
            out bool canApplyDetachToMemberOptimization,
            out float optimizedLength,
            out float minLength,
            out float maxLength)
        {
            // The default ignores maintainVerticals and forwards to the abstract overload, so
            // verticals are only kept if a subclass overrides this.
            return this.CanExecute(
                trussFrame,
                member,
                start,
                direction,
                out canApplyDetachToMemberOptimization,
                out optimizedLength,
                out minLength,
                out maxLength);
        }

        /// <summary>
        /// Determines whether the command can be executed in either direction.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to optimize</param>
        /// <param name="start">true for the member's start, false for its end</param>
        /// <param name="maintainVerticals">whether verticals are maintained</param>
        /// <param name="canMoveLeft">out - whether the end can move left</param>
        /// <param name="canApplyDetachToMemberOptimizationLeft">out - whether detaching can be applied moving left</param>
        /// <param name="optimizedLengthLeft">out - the optimized length moving left</param>
        /// <param name="minLengthLeft">out - the minimum length moving left</param>
        /// <param name="maxLengthLeft">out - the maximum length moving left</param>
        /// <param name="canMoveRight">out - whether the end can move right</param>
        /// <param name="canApplyDetachToMemberOptimizationRight">out - whether detaching can be applied moving right</param>
        /// <param name="optimizedLengthRight">out - the optimized length moving right</param>
        /// <param name="minLengthRight">out - the minimum length moving right</param>
        /// <param name="maxLengthRight">out - the maximum length moving right</param>
        /// <returns>true if the end can move in either direction</returns>
        public virtual bool CanExecute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member,
            bool start,
            bool maintainVerticals,
            out bool canMoveLeft,
            out bool canApplyDetachToMemberOptimizationLeft,
            out float optimizedLengthLeft,
            out float minLengthLeft,
            out float maxLengthLeft,
            out bool canMoveRight,
            out bool canApplyDetachToMemberOptimizationRight,
            out float optimizedLengthRight,
            out float minLengthRight,
            out float maxLengthRight)
        {
            // Both directions are always checked, and each fills its own set of out values.
            canMoveLeft = this.CanExecute(
                trussFrame,
                member,
                start,
                Direction.Left,
                maintainVerticals,
                out canApplyDetachToMemberOptimizationLeft,
                out optimizedLengthLeft,
                out minLengthLeft,
                out maxLengthLeft);

            // The right check runs even when left succeeded, so every out value is filled in for
            // the caller.
            canMoveRight = this.CanExecute(
                trussFrame,
                member,
                start,
                Direction.Right,
                maintainVerticals,
                out canApplyDetachToMemberOptimizationRight,
                out optimizedLengthRight,
                out minLengthRight,
                out maxLengthRight);

            // This is true when either side can move; callers need canMoveLeft and canMoveRight to
            // know which.
            return canMoveLeft || canMoveRight;
        }

        /// <summary>
        /// Executes the command while maintaining verticals.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="member">the member to optimize</param>
        /// <param name="start">true for the member's start, false for its end</param>
        /// <param name="direction">the direction to move</param>
        /// <param name="detach">whether to detach</param>
        /// <param name="maintainVerticals">whether verticals are maintained</param>
        /// <param name="deltaXLocation">out - the change of the horizontal location</param>
        /// <returns>true if command succeeds</returns>
        public virtual bool Execute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.FabricatedItems.ITrussMember member,
            bool start,
            Direction direction,
            bool detach,
            bool maintainVerticals,
            out float deltaXLocation)
        {
            // The default moves nothing that it reports and ignores maintainVerticals, so a caller
            // shifting by deltaXLocation gets 0 here.
            deltaXLocation = 0f;
            return this.Execute(trussFrame, member, start, direction, detach);
        }
    }
}
