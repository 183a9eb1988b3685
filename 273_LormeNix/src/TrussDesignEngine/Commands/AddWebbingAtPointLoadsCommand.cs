namespace LormeNix.TrussDesignEngine.Commands
{
    using LormeNix.ModeledTruss;
    using LormeNix.ModeledTruss.Details;

    /// <summary>
    /// Defines extensions to a <see cref="TrussDesignEngineCommand"/> that adds webbing at point load locations.
    /// </summary>
    public abstract class AddWebbingAtPointLoadsCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier"/>.AddWebbingAtPointLoads
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                return TrussDesignEngineCommandIdentifier.AddWebbingAtPointLoads;
            }
        }

        /// <summary>
        /// Determines if the <paramref name="trussFrame"/> can execute with the given <paramref name="webbingOptions"/>
        /// </summary>
        /// <param name="trussFrame">theh truss</param>
        /// <param name="webbingOptions">the option</param>
        /// <returns>true if able</returns>
        public abstract bool CanExecute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame, 
            PossibleWebbingOptions webbingOptions);

        /// <summary>
        /// Executes this command with the <paramref name="minimumLoad"/> specified
        /// </summary>
        /// <param name="trussFrame">the truss</param>
        /// <param name="minimumLoad">minimum load to use when finding point loads</param>
        /// <returns>true if the command succeeds</returns>
        public abstract bool Execute(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            float minimumLoad);
    }
}
