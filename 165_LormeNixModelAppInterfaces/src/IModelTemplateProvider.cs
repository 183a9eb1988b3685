using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Common.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Persistence.Utilities;

namespace LormeNix.ModelApp.Interfaces
{
    /// <summary>
    /// Aviable template providers in the application
    /// </summary>
    public enum ModelView
    {
        /// <summary>
        /// Plan view
        /// </summary>
        Plan,

        /// <summary>
        /// Elevation view
        /// </summary>
        Elevation,

        /// <summary>
        /// Projection view
        /// </summary>
        Projection,

        /// <summary>
        /// Layout Sheet view
        /// </summary>
        LayoutSheet,

        /// <summary>
        /// Job Overview view
        /// </summary>
        JobOverview,
        // Part 185's model views: the floor and wall framing, a heel, and a truss profile.
        FloorFraming,
        WallFraming,
        Heel,
        Profile
    }

    /// <summary>
    /// UI component to allow the display of a model template by name
    /// </summary>
    public interface IModelTemplateProvider : IDisposable
    {
        /// <summary>
        /// Initializes the shared library for this instance of modeling
        /// </summary>
        void Initialize();

        /// <summary>
        /// Indicates that we need to initialize the template, this should happen when the model app control's edit button is selected
        /// </summary>
        /// <param name="modelId">The guid of the model currently displayed in the model app control</param>
        /// <param name="organizationId">The organization guid the current model belongs to</param>
        /// <param name="mode">The mode to use on the control, generally for modal dialogs; by default an existing model (the callers that name none open a structure's model).</param>
        /// <returns>True if the template was initialized.</returns>
        bool Initialize(Guid modelId, Guid organizationId, Mode mode = Mode.Edit);

        /// <summary>
        /// The nullable flag separates "not given" from an explicit true or false.
        /// </summary>
        bool Initialize(Guid modelId, Guid organizationId, Mode mode, bool? isUnknownTemplateSelected);

        /// <summary>
        /// Removes the current template data
        /// </summary>
        /// <param name="modelId">The modelId of the borrowed template data to remove from memory</param>
        void Remove(Guid modelId);

        /// <summary>
        /// Removes all of the template data held in memory
        /// </summary>
        void RemoveAll();

        /// <summary>
        /// Saves any changes made to the template data via the model app control
        /// </summary>
        /// <returns>If there were any broken rules in the current model.</returns>
        IList<BrokenRule> SaveTemplates(IList<Guid> modelIds);

        /// <summary>
        /// Gets whether an instance of template data based on the provided model exists in memory currently
        /// </summary>
        /// <param name="modelId">The modelId of the borrowed template data</param>
        /// <returns>True if the template data exists</returns>
        bool DoesInstanceOfTemplateDataExist(Guid modelId);

        /// <summary>
        /// Returns the current template that is selected for display in the model view
        /// </summary>
        /// <returns></returns>
        IModelTemplate GetCurrentTemplate();

        /// <summary>
        /// Raised when the data in the view changed.
        /// </summary>
        event EventHandler<DataChangedEventArgs> DataChanged;

        /// <summary>
        /// Gets the element to display when editing the templates
        /// </summary>
        FrameworkElement ContentToDisplay { get; }

    }
}
