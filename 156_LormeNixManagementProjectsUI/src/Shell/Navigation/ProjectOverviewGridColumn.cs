/*
 * Extends the DevExpress grid column with three dependency properties, so columns built in code
 * can carry a cell template selector key, a tracking point key and a tracking point flag for
 * bindings or styles. Marking a column as a tracking point column also points its template
 * selector at the tracking point date-time template selector resource key.
 */
using System.Windows;
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.Resources;

namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    public sealed class ProjectOverviewGridColumn : GridColumn
    {
        public string CellTemplateSelector
        {
            get => (string)GetValue(_cellTemplateSelectorProperty);
            set => SetValue(_cellTemplateSelectorProperty, value);
        }

        public string TrackingPointKey
        {
            get => (string)GetValue(_trackingPointKeyProperty);
            set => SetValue(_trackingPointKeyProperty, value);
        }

        public bool IsTrackingPointColumn
        {
            get
            {
                return (bool)GetValue(_isTrackingPointColumnProperty);
            }
            set
            {
                // This runs for either value, so setting the flag to false still assigns the
                // tracking point selector key.
                SetValue(_cellTemplateSelectorProperty, DevExpressResourceKeys.TrackingPointDateTimeDataTemplateSelector);
                SetValue(_isTrackingPointColumnProperty, value);
            }
        }

        /// <summary>
        /// Registered under the public property names so bindings resolve them; the flag defaults
        /// to false and both string properties default to null.
        /// </summary>
        private static readonly DependencyProperty _isTrackingPointColumnProperty = DependencyProperty.Register("IsTrackingPointColumn", typeof(bool), typeof(ProjectOverviewGridColumn), new PropertyMetadata(false));

        private static readonly DependencyProperty _cellTemplateSelectorProperty = DependencyProperty.Register("CellTemplateSelector", typeof(string), typeof(ProjectOverviewGridColumn), new PropertyMetadata(default(string)));

        private static readonly DependencyProperty _trackingPointKeyProperty = DependencyProperty.Register("TrackingPointKey", typeof(string), typeof(ProjectOverviewGridColumn), new PropertyMetadata(default(string)));
    }
}
