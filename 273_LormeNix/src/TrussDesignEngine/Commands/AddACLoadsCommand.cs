namespace LormeNix.TrussDesignEngine.Commands
{
    using System.Collections.Generic;
    using LormeNix.DisplayProperties;
    using LormeNix.ModeledTruss;

    /// <summary>
    /// Defines extensions to a <see cref="TrussDesignEngineCommand"/> that adds AC loads to a truss.
    /// </summary>
    public abstract class AddACLoadsCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier"/>.AddACLoads
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                // The identifier is sealed, so subclasses cannot route this command under another
                // ID.
                return TrussDesignEngineCommandIdentifier.AddACLoads;
            }
        }

        /// <summary>
        /// Determines if the <paramref name="modeledTruss"/> can be executed
        /// </summary>
        /// <param name="modeledTruss">the truss to test</param>
        /// <returns>true if the command can execute</returns>
        public abstract bool CanExecute(LormeNix.ModeledTruss.IModeledTrussFrame modeledTruss);

        /// <summary>
        /// Determines if the <paramref name="modeledTrusses"/> can be executed
        /// </summary>
        /// <param name="modeledTrusses">the trusses to test</param>
        /// <param name="displayProperties">out load properties for user prompt</param>
        /// <returns>true if the command can execute</returns>
        public abstract bool CanExecute(List<IModeledTrussFrame> modeledTrusses, out IDisplayProperties displayProperties);

        /// <summary>
        /// Executes this command with the given <paramref name="modeledTrusses"/>
        /// </summary>
        /// <param name="modeledTrusses">the trusses to test</param>
        /// <param name="displayProperties">load properties for apply</param>
        /// <returns>true if the command succeeds</returns>
        public abstract bool Execute(List<IModeledTrussFrame> modeledTrusses, IDisplayProperties displayProperties);
    }
}
