namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Specifies the command used to open a truss from the library.
    /// </summary>
    public abstract class OpenFromLibraryCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every library opener reports the same identifier. The check method takes
            // no arguments, so availability cannot depend on a particular truss.
            get
            {
                // This command has no execute member here; the identifier is all the engine uses
                // to find it.
                return TrussDesignEngineCommandIdentifier.OpenFromLibrary;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the command can be executed; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool CanExecute();
    }
}
