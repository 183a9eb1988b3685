namespace LormeNix.TrussDesignEngine.Commands
{
    using LormeNix.Geometry;
    
    /// <summary>
    /// Moves the jigging origin to a point
    /// </summary>
    public abstract class ChangeJiggingOriginCommand : LormeNix.TrussDesignEngine.Commands.TrussDesignEngineCommand
    {
        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier"/>.ChangeJiggingOrigin
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                // The identifier is sealed, so every subclass reports the same command.
                return LormeNix.TrussDesignEngine.Commands.TrussDesignEngineCommandIdentifier.ChangeJiggingOrigin;
            }
        }

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        /// <param name="truss">the truss whose jigging origin changes</param>
        /// <returns>true if the command can be executed</returns>
        public abstract bool CanExecute(LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Executes the command moving the jigging origin of <paramref name="truss"/> to <paramref name="newOrigin"/>.
        /// </summary>
        /// <param name="truss">the truss whose jigging origin changes</param>
        /// <param name="newOrigin">the new jigging origin</param>
        /// <returns>true if command succeeds</returns>
        public abstract bool Execute(LormeNix.ModeledTruss.IModeledTrussFrame truss, Point2D newOrigin);

    }
}
