namespace LormeNix.Truss
{
    ///<summary>
    ///Indicates what operations need to be performed to import a truss.
    ///</summary>
    public enum RequiredImportMethod
    {
        /// <summary>
        /// Truss should be built and designed.
        /// </summary>
        BuildAndDesign,
        /// <summary>
        /// Truss only needs to be designed.
        /// </summary>
        DesignOnly,
        /// <summary>
        /// Truss should be built/designed and then have its LBR values validated.
        /// </summary>
        Validate,
        /// <summary>
        /// Truss may or may not need to run.
        /// </summary>
        CanSkip
    }
}
