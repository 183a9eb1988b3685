using System;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// The reporting context of the shell (the counterpart of <c>ReportingDataContext</c>).
    /// </summary>
    public sealed partial class ProjectsController
    {
        /// <summary>
        /// The context reports run against: the entity that the active screen of the working region
        /// names (a screen that is IReportingContextAware, such as the tract quotes), else the
        /// selected entity; built by the reporting context builder from the entity's business
        /// object type (its type's name) and database id. Null where there is no entity, it is not
        /// stored yet, or reports have no context for its type.
        /// </summary>
        private DataContextPart GetReportingContext()
        {
            BaseEntity entity = null;
            object activeView = _mainWorkingRegion?.ActiveViews.Cast<object>().FirstOrDefault();
            IReportingContextAware contextAware = activeView as IReportingContextAware ?? (activeView as FrameworkElement)?.DataContext as IReportingContextAware;
            if (contextAware != null)
            {
                entity = contextAware.GetReportingContext();
            }

            if (entity == null)
            {
                entity = _cachedSelectedObject as BaseEntity;
            }

            if (entity == null || !Enum.TryParse(entity.GetType().Name, out BusinessObjectType businessObjectType))
            {
                return null;
            }

            return _reportingContextBuilder.BuildDataContext(businessObjectType, entity.DatabaseId);
        }
    }
}
