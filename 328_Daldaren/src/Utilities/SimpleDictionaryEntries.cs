namespace Daldaren.Utilities
{
    /// <summary>
    /// The Enumerations constants that define the existing entries in the simple dictionary.
    /// </summary>
    public enum SimpleDictionaryEntries
    {
        /// <summary>
        /// Only one entry is defined.
        /// </summary>
        ImageName
    }
}
