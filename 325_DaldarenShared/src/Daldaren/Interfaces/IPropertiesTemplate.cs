using System;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// Settings that are kept as named templates (schemes) in a container of templates.
    /// </summary>
    public interface IPropertiesTemplate
    {
        /// <summary>
        /// The name of the container the template is kept in.
        /// </summary>
        string ContainerName { get; }

        string Name { get; set; }

        /// <summary>
        /// The scheme the template belongs to (empty for none).
        /// </summary>
        Guid SchemeID { get; }
    }
}
