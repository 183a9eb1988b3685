using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.Services.PageProcessingService.Processing;

namespace LormeNix.Reporting.View.Selectors
{
    /// <summary>
    /// A template selector that differentiates REAL pages from FAKED pages.
    /// </summary>
    public class PageRenderingTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// A template selector that differentiates REAL pages from FAKED pages.
        /// </summary>
        /// <remarks>
        /// Due to requirements for blend friendly control signatures, this class cannot reference the control.
        /// </remarks>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
                return null;

            // Maps an item to a PageType; items that are not thumbnails must already be PageType
            // values.
            var pageType = PageType.Unknown;
            var page = item as PageThumbnail;
            if (page == null)
            {
                // This cast throws InvalidCastException for any item that is neither a
                // PageThumbnail nor a boxed PageType.
                pageType = (PageType)item;
            }

            else if (page.OrgPage == null)
            {
                pageType = PageType.Unknown;
            }
            else if (page.OrgPage is FakePage)
            {
                // A fake page with a non-null SubPages list counts as multiple even when the list
                // is empty.
                if (((FakePage)page.OrgPage).SubPages != null)
                {
                    pageType = PageType.FakedMultiplePage;
                }
                else
                {
                    pageType = PageType.FakedSinglePage;
                }
            }
            else
            {
                pageType = PageType.Real;
            }

            return SelectTemplateFromPageType(pageType, container);

        }


        /// <summary>
        /// Selects the template from page type.
        /// </summary>
        /// <param name="pageType">Type of the page.</param>
        /// <param name="container">The container.</param>
        /// <returns>The data template.</returns>
        private static DataTemplate SelectTemplateFromPageType(PageType pageType, DependencyObject container)
        {
            // ProcessingCommandOnly and NoOutput are reached only when a PageType value is passed
            // directly as the item.
            var element = container as FrameworkElement;

            switch (pageType)
            {
                case PageType.Real:
                    return element.TryFindResource("PageRenderingTemplate") as DataTemplate;

                case PageType.FakedSinglePage:
                    return element.TryFindResource("FakedPageSingleRenderingTemplate") as DataTemplate;

                case PageType.FakedMultiplePage:
                    return element.TryFindResource("FakedPageMultipleRenderingTemplate") as DataTemplate;

                case PageType.ProcessingCommandOnly:
                    return element.TryFindResource("_processingCommandOnlyTemplate") as DataTemplate;

                case PageType.NoOutput:
                    return element.TryFindResource("_noOutputTemplate") as DataTemplate;

                case PageType.Unknown:
                default:
                    return element.TryFindResource("UnknownPageItemRenderingTemplate") as DataTemplate;
            }
        }
    }
}
