using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;

namespace LormeNix.ModelApp.Interfaces
{
    /// <summary>
    /// UI component to allow the editing of job properties
    /// </summary>
    public interface IJobPropertiesProvider
    {
        /// <summary>
        /// Gets the element to display when editing job properties
        /// </summary>
        FrameworkElement ContentToDisplay { get; }

        /// <summary>
        /// Can be called before Initialize to find out whether the model has any properties to
        /// edit.
        /// </summary>
        bool DoesJobPropertiesExist(Guid modelId);

        /// <summary>
        /// Initializes the provider
        /// </summary>
        /// <param name="modelId">The guid of the model currently displayed in the model app control</param>
        /// <param name="mode">The mode to use on the control, generally for modal dialogs</param>
        /// <returns>True if the properties were initialized.</returns>
        bool Initialize(Guid modelId, Mode mode);

        /// <summary>
        /// Saves any changes made to the template data via the model app control
        /// </summary>
        /// <param name="modelId">The guid of the model currently displayed in the model app control</param>
        /// <returns>Any brokend rules with the model.</returns>
        IList<BrokenRule> Save(Guid modelId);
    }
}
