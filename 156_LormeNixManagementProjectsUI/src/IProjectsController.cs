using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Management.Common.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Reporting.ReportEngine.DataContext;
namespace LormeNix.Management.Projects.UI
{
    /// <summary>
    /// Interface for the main module controller.
    /// </summary>
    public interface IProjectsController : IShellController, ICleanupable, INotifyPropertyChanged
    {
        /// <summary>
        /// Locks held for the current and secondary levels of the open project.
        /// </summary>
        EntityLock CurrentLevelLock { get; }

        bool HasChanges { get; set; }

        EntityLock SecondaryLevelLock { get; }

        DataContextPart ReportingContext { get; }

        /// <summary>
        /// Gets the collection of suppressible features.
        /// </summary>
        /// <value>The suppressible features.</value>
        Dictionary<string, FeatureSuppressionTypes> SuppressibleFeatures { get; }
    }
}
