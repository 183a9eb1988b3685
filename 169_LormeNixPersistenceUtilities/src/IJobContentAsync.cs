using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LormeNix.Common.BusinessEntities;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace LormeNix.Persistence.Utilities
{
    #region Interface - IJobContentAsync

    /// <summary>
    ///     Encapsulates file items.  A wrapper around the data sections saved in a file -
    ///     that is 'content' of the file asynchronously.  The file is a collection of 1 or more persisted objects.
    /// </summary>
    public interface IJobContentAsync
    {
        #region Methods - Accessors

        /// <summary>Gets the modelId of this content.</summary>
        Task<Guid> GetModelIDAsync();

        /// <summary>Gets the model part of this content.</summary>
        Task<IModel> GetModelAsync();

        /// <summary>Gets the truss list part of this content.</summary>
        Task<IEnumerable<ITrussList>> GetTrussesAsync();

        /// <summary>Gets the image data part of this content.</summary>
        Task<IEnumerable<IModelImage>> GetImagesAsync();

        /// <summary>Gets the application defaults data part of this content.</summary>
        Task<ISettingsContainer<ICommonJobSettings>> GetDefaultsAsync();

        /// <summary>Gets the annotations part of this content.</summary>
        Task<IEnumerable<IAnnotation>> GetAnnotationsAsync();

        /// <summary>Gets the creation data node part of this content.</summary>
        Task<IModelTemplate> GetCreationDataAsync();

        /// <summary>Gets the BCC data section.</summary>
        Task<IBCCModelData> GetBCCSectionAsync();

        /// <summary>Gets the engineering settings for the designer of the file data section.</summary>
        Task<IUserEngineeringSettings> GetUserEngineeringSettingsAsync();

        /// <summary>Gets the design results for the model.</summary>
        Task<ITrussDesignsResults> GetDesignsResultsAsync();

        #endregion Methods - Accessors
    }

    #endregion Interface - IJobContentAsync
}
