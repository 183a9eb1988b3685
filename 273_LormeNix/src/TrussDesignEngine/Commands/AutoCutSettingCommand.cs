namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines extensions to a <see cref="TrussDesignEngineCommand"/> that changes the 
    /// auto cutting setting of webs on design change.
    /// </summary>
    public abstract class AutoCutSettingCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier"/>.AutoCutSettingCommand
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                return TrussDesignEngineCommandIdentifier.AutoCutSettingCommand;
            }
        }

        /// <summary>
        /// Determines whether command can be executed.
        /// </summary>
        /// <param name="shouldAutoCut">out - should auto cut or not</param>
        /// <returns>true if the command can be executed.</returns>
        public abstract bool CanExecute(out bool shouldAutoCut);

        /// <summary>
        /// Executes the auto cut setting command.
        /// </summary>
        /// <param name="shouldAutoCut">whether we should auto cut.</param>
        /// <returns>true if the command succeeds.</returns>
        public abstract bool Execute(bool shouldAutoCut);
    }
}
