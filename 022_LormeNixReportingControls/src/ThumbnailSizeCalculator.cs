using System;
using System.Windows;
using System.Windows.Markup;
using SR = LormeNix.Reporting.Resources.SIReportingHelper; 
using LormeNix.Reporting.Services.PageProcessingService.Processing;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// XAML markup extension that always hands out the same shared size calculator.
    /// </summary>
    public class ThumbnailSizeCalculator : MarkupExtension
    {
        #region Markup Extension API overrides

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ThumbnailSizeCalculatorInternal.Instance;
        }

        #endregion Markup Extension API overrides


        /// <summary>
        /// Stateless, so one shared instance serves every consumer.
        /// </summary>
        private class ThumbnailSizeCalculatorInternal : IItemSizeCalculator
        {
            // Padding for the progress pages only has height and width
            const double _progressPageHeightPadding = 4.0;
            const double _progressPageWidthPadding = 5.0;

            // Padding for the real pages includes the header in addition to the equivilent height and width
            const double _pageThumbnailHeightPadding = 28.65;
            const double _pageThumbnailWidthPadding = 20.0;

            static ThumbnailSizeCalculatorInternal _instance;

            #region Constructor

            private ThumbnailSizeCalculatorInternal() { }  // Since it is essentially a static class, the constructor is made private to avoid creation of the class.

            #endregion

            #region Public Instance Singleton

            internal static ThumbnailSizeCalculatorInternal Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new ThumbnailSizeCalculatorInternal();
                    }

                    return _instance;
                }
            }

            #endregion
        
            #region IItemSizeCalculator Members

            /// <summary>
            /// The message is null when the item is valid.
            /// </summary>
            public bool IsValidItem(object item, out string message)
            {
                // here we need to see if the item is a valid type
                message = null;
                if (!(item is PageThumbnail))
                {
                    message = "ThumbnailSizeCalculator can only be used to calculate the size of PageThumbnail objects.";
                    return false;
                }

                return true;
            }

            public System.Windows.Size CalculateItemSize(object item)
            {
                PageThumbnail pageThumbnail = item as PageThumbnail;

                if (pageThumbnail != null)
                {
                    if (pageThumbnail.IsProgressPage)
                    {
                        // Progress pages are sized from the original dimensions plus a small
                        // border, e.g. 100×140 gives 105×144.
                        return new System.Windows.Size(pageThumbnail.OrgWidth + _progressPageWidthPadding, pageThumbnail.OrgHeight + _progressPageHeightPadding);
                    }

                    return new System.Windows.Size(pageThumbnail.ThumbnailWidth + _pageThumbnailWidthPadding, pageThumbnail.ThumbnailHeight + _pageThumbnailHeightPadding);
                }

                // Any other item type gets Size.Empty rather than an exception.
                return System.Windows.Size.Empty;
            }

            #endregion
        }
    }
}
