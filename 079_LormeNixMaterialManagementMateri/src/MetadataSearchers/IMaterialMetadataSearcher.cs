using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    /// <summary>
    /// Finds the material that a material's metadata text describes, for one material class type.
    /// DefinitionsAPI keeps one per "type" attribute of a Material element.
    /// </summary>
    internal interface IMaterialMetadataSearcher
    {
        /// <summary>
        /// The translator that writes and reads the metadata of this class type.
        /// </summary>
        IMaterialMetadataTranslator Translator { get; }

        /// <summary>
        /// The material with this id, or else the stored material that the metadata (the inner
        /// XML of the Material element) describes; null when neither is found.
        /// </summary>
        IMaterial FindOrCreate(Guid materialId, string metadata);
    }
}
