using LormeNix.Foundation.PluginsAPI;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.Builder.Interfaces
{
    /// <summary>
    /// A plug-in that builds the stored engineering properties of one material class from a source.
    /// </summary>
    public interface IEngineeringPropertiesBuilder : IPlugin
    {
        MaterialClassType? PropertyType { get; }

        /// <summary>
        /// The source it reads, such as the workbook's file name.
        /// </summary>
        string SourceString { get; }
    }
}
