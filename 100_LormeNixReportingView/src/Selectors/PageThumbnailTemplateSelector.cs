/*
 * Picks a thumbnail template for a PageThumbnail, using the processing template while
 * IsProgressPage is set and the completed template otherwise, with both keys taken from
 * ResourceKeys.
 */
using System.Windows;
using System.Windows.Controls;

using LormeNix.Reporting.Services.PageProcessingService.Processing;

namespace LormeNix.Reporting.View.Selectors
{
    public class PageThumbnailTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate theTemplate = null;
            if (item is PageThumbnail)
            {
                if ((item as PageThumbnail).IsProgressPage)
                {
                    theTemplate = (container as FrameworkElement).TryFindResource(ResourceKeys.ProcessingPageThumbnailDataTemplateKey) as DataTemplate;
                }
                else
                {
                    theTemplate = (container as FrameworkElement).TryFindResource(ResourceKeys.CompletedPageThumbnailDataTemplateKey) as DataTemplate;
                }
            }
            // Null is returned for items that are not PageThumbnail and when TryFindResource finds
            // nothing under the key.
            return theTemplate;
        }
    }
}
