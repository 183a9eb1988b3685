/*
 * Chooses the mouse cursor shown over an item in the report composer. The choice depends on the
 * item's kind, its parent and, for stacked containers, whether another container shares its page.
 * Floating alternate containers get the move-all cursor, stacked containers get the vertical
 * resize cursor, and report blocks in a multi-block alternate container get the horizontal one.
 * Anything else keeps the arrow.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;

namespace LormeNix.Reporting.View.Converters
{
    public class ComposerItemCursorConverter : IValueConverter
    {
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Arrow is the fallback for null input, unknown item kinds and any case below that
            // does not qualify.
            var result = Cursors.Arrow;
            if (value is ComposerBase currentItem)
            {
                if (currentItem is AlternateBlockContainer)
                {
                    // An alternate container inside a floating block can be moved freely, so it
                    // gets the four-way cursor.
                    if (currentItem.Parent is FloatingBlock)
                    {
                        result = Cursors.SizeAll;
                    }
                    else if (currentItem.Parent is ComposedReportPart && !IsContainerAloneOnPage(currentItem as ReportBlockContainer))
                    {
                        // A null container, from an item that is not a ReportBlockContainer,
                        // counts as alone, so the arrow stays.
                        result = Cursors.SizeNS;
                    }
                }
                else if (currentItem is ReportBlockInstance)
                {
                    var container = AlternateBlockContainer.GetContainer(currentItem);
                    // Switching between blocks only makes sense when the alternate container holds
                    // at least two blocks; with one block the arrow stays.
                    if (container != null && container.ReportBlocks.Count > 1)
                    {
                        result = Cursors.SizeWE;
                    }
                }
                else if (currentItem is FloatingBlockContainer)
                {
                    var container = currentItem as FloatingBlockContainer;
                    // Page block containers never get a resize cursor, nor does a container that
                    // is the only one on its page.
                    if (!container.IsPageBlockContainer && !IsContainerAloneOnPage(container))
                    {
                        result = Cursors.SizeNS;
                    }
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns true for a null container, or when neither directly adjacent container in the
        /// stacked list has the same page number.
        /// </summary>
        private static bool IsContainerAloneOnPage(ReportBlockContainer container)
        {
            var result = true;
            if (container != null)
            {
                var reportPart = ComposedReportPart.GetReportPart(container);

                var report = ComposedReport.GetReport(reportPart);
                int index = reportPart.StackedContainers.IndexOf(container);
                int lasIndex = reportPart.StackedContainers.Count - 1;
                var pageNumber = container.PageNumber;
                // Only the neighbours just before and after are compared, so this relies on
                // StackedContainers being in page order. Example: page numbers [1, 1, 2] at index
                // 2 compare 2 with 1 and find no next item, so the result is alone (true); index 0
                // finds a page-1 next item, so it is not alone.
                if ((index > 0 && reportPart.StackedContainers[index - 1].PageNumber == pageNumber) ||
                    (index < lasIndex && reportPart.StackedContainers[index + 1].PageNumber == pageNumber))
                {
                    result = false;
                }
            }

            return result;
        }

        #endregion
    }
}
