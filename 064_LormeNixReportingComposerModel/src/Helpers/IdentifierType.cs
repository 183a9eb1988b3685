namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// Sentence Analysis Classification for identifier.
    /// </summary>
    public enum IdentifierType
    {
        /// <summary>
        /// Enum field member.
        /// </summary>
        Enum,
        /// <summary>
        /// Structure type identifier.
        /// </summary>
        Structure,
        /// <summary>
        /// Class type identifier.
        /// </summary>
        Class,
        /// <summary>
        /// Instance of a class type identifier.
        /// </summary>
        ClassInstance,
        /// <summary>
        /// Field type identifier associated with preceding identifier.
        /// </summary>
        Field,
        /// <summary>
        /// Property type identifier associated with proceeding identifier.
        /// </summary>
        Property,
        /// <summary>
        /// Method type identifier associated with preceding identifier and optional arguments.
        /// </summary>
        Method
    }
}
