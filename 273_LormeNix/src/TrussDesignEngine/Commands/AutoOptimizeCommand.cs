namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines extensions to a <see cref="TrussDesignEngineCommand"/> that optimizes a selected
    /// group of truss members.
    /// </summary>
    public abstract class AutoOptimizeCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier"/>.AutoOptimize
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                return TrussDesignEngineCommandIdentifier.AutoOptimize;
            }
        }

        /// <summary>
        /// Determines whether command can be executed.
        /// </summary>
        /// <param name="trussFrame">The truss to be optimized.</param>
        /// <returns>true if the command can be executed.</returns>
        public abstract bool CanExecute(LormeNix.ModeledTruss.IModeledTrussFrame trussFrame);

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <returns>true if succeeds</returns>
        public abstract bool Execute(LormeNix.ModeledTruss.IModeledTrussFrame trussFrame);
    }
}
