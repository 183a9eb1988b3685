using System;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public interface IModelStructure
    {
        /// <summary>
        /// Time the model was last saved.
        /// </summary>
        DateTime ModelSavedDateTime { get; }
        /// <summary>
        /// True when only part of the structure was loaded.
        /// </summary>
        bool ShallowLoaded { get; }
        bool IsArchived { get; }
        Guid? ModelId { get; }
        /// <summary>
        /// True when the structure's data has been purged.
        /// </summary>
        bool IsPurged { get; }
    }
}
