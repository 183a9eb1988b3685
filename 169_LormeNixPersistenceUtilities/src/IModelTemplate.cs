namespace LormeNix.Persistence.Utilities
{
    /// <summary>
    /// Holds model template data.
    /// </summary>
    public interface IModelTemplate
    {
        /// <summary>
        /// Gets the name of the template.
        /// </summary>
        /// <value>
        /// The name of the template.
        /// </value>
        string TemplateName { get; }
    }
}
