// ReSharper disable RedundantUsingDirective
using System;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.Entry;
using LormeNix.Reporting.BusinessEntities.Output;
using System.Globalization;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.SelectionLists;

namespace LormeNix.Reporting.View.Converters
{
    /// <summary>
    /// Multi-binding converter that expects at least two values: values[0] is an output report (or,
    /// for delivery receipts, a language) and values[1] the ListCollectionView of languages. It
    /// sets that view's Filter and current item and then returns the same view, so the changes
    /// apply to the bound view itself.
    /// </summary>
    public class OutputReportToLanguageListConverter : IMultiValueConverter
    {
        /// <summary>
        /// Stricter filter used when the inherit choice must not be offered.
        /// </summary>
        private class LanguageSelectionListItemFilter
        {
            public bool Filter(object obj)
            {
                ReportingLanguage reportLanguage = obj as ReportingLanguage;
                // Keeps an item only if it is a ReportingLanguage that is active and that
                // ReportingLanguageBC.IsInheritItem does not flag; any other item type is dropped.
                return reportLanguage != null && (reportLanguage.IsActive && !ReportingLanguageBC.IsInheritItem(reportLanguage));
            }
        }
       #region Converter Members

       public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            OutputReport outputReport = values[0] as OutputReport;
            var listCollectionView = values[1] as ListCollectionView;

            // Without a list view there is nothing to filter or select, so the binding gets null.
            if (listCollectionView == null)
                return null;

            // The stricter filter applies when the report has an empty Id or an empty
            // OutputSchemeId, or when the parameter text equals "ExcludeInherit" (case-sensitive),
            // and the view has at least one item. An empty view, or any other case, falls to
            // IsActiveFilter.
            if (((outputReport != null && (outputReport.Id == Guid.Empty || outputReport.OutputSchemeId == Guid.Empty)) || (parameter != null && parameter.ToString().Equals("ExcludeInherit"))) && listCollectionView.Count > 0)
            {
                var langSelectionListItemFilter = new LanguageSelectionListItemFilter();
                listCollectionView.Filter = langSelectionListItemFilter.Filter;
            }
            else
            {
                listCollectionView.Filter = IsActiveFilter;

            }
            //Select the language of the output report's delivery definition
            if (outputReport != null && outputReport.DeliveryDefinition != null)
            {
                // Makes the language of the report's delivery definition the view's current item.
                listCollectionView.MoveCurrentTo(outputReport.DeliveryDefinition.Language);
            }
            else
            {
                //delivery receipt default selection
                var reportLanguage = values[0] as ReportingLanguage;
                // When values[0] is itself a ReportingLanguage, that language becomes the current
                // item instead.
                if (reportLanguage != null)
                    listCollectionView.MoveCurrentTo(reportLanguage);
            }
            return listCollectionView;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
        #region Private

        private static bool IsActiveFilter(object obj)
        {
            BaseLormeNixOwnedListEntity item = obj as BaseLormeNixOwnedListEntity;

            // Items that are not BaseLormeNixOwnedListEntity always pass; owned list items pass
            // only when IsActive is true.
            return item == null || item.IsActive == true;
        }

        #endregion
    }
}
