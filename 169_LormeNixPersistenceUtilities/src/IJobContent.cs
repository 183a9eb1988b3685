using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace LormeNix.Persistence.Utilities
{
    /// <summary>
    ///     Encapsulates file items.  A wrapper around the data sections saved in a file -
    ///     that is 'content' of the file.  The file is a collection of 1 or more persisted objects.
    /// </summary>
    public interface IJobContent
    {
        #region Methods - Accessors

        /// <summary>Gets the modelId of this content.</summary>
        Guid ModelID { get; }

        /// <summary>Gets the model part of this content.</summary>
        IModel Model { get; }

        /// <summary>Gets the truss list part of this content.</summary>
        IEnumerable<ITrussList> Trusses { get; }

        /// <summary>Gets the image data part of this content.</summary>
        IEnumerable<IModelImage> Images { get; }

        /// <summary>Gets the application defaults data part of this content.</summary>
        ISettingsContainer<ICommonJobSettings> Defaults { get; }

        /// <summary>Gets the annotations part of this content.</summary>
        IEnumerable<IAnnotation> Annotations { get; }

        /// <summary>Gets the creation data node part of this content.</summary>
        IModelTemplate CreationData { get; }

        /// <summary>Gets the BCC data section.</summary>
        IBCCModelData BCCSection { get; }

        /// <summary>Gets the engineering settings for the designer of the file data section.</summary>
        IUserEngineeringSettings UserEngineeringSettings { get; }

        /// <summary>Gets the design results for the model.</summary>
        ITrussDesignsResults DesignsResults { get; }

        #endregion Methods - Accessors
    }
}
