/*
 * Picks TrackingPointItemTemplate for TrackingPointItem instances and falls back to the base
 * selector for every other item.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Shared.Tracking
{
    public class TrackingPointWrapperTemplateSelector : DataTemplateSelector
    {
        public TrackingPointWrapperTemplateSelector()
        {
        }

        public DataTemplate TrackingPointItemTemplate
        {
            get; set;
        }

        public override DataTemplate SelectTemplate(
            object item, DependencyObject container)
        {
            // When the template property has not been set, a TrackingPointItem gets null.
            if(item is TrackingPointItem)
                return TrackingPointItemTemplate;

            return base.SelectTemplate(
                item, container);
        }
    }
}
