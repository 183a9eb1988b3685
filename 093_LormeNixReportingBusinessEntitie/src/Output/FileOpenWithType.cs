namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// Program used to open a file after it is written; Nothing, the first value, is also the
    /// default for the type.
    /// </summary>
    public enum FileOpenWithType
    {
        Nothing,

        /// <summary>
        /// Use the associated program that is physically defined and specified by the program name.
        /// </summary>
        PhysicalProgram,

        /// <summary>
        /// Lets us specify which application to launch from a list to open the specified file type.
        /// </summary>
        LogicalProgram,

        /// <summary>
        /// Uses the specified file name to look throughout the registry for its associated program.
        /// </summary>
        AssociatedProgram
    }
}
