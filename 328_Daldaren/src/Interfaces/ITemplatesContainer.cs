namespace Daldaren.Interfaces
{
    /// <summary>
    /// A container of named setting templates (schemes).
    /// </summary>
    public interface ITemplatesContainer
    {
        /// <summary>
        /// Whether a template of that label is used in the job.
        /// </summary>
        bool TemplateLabelInUse(string name);
    }

    /// <summary>
    /// Makes a new, default container of templates.
    /// </summary>
    public interface ITemplatesContainerFactory
    {
        ITemplatesContainer CreateContainerInstance();
    }
}
