// ReSharper disable RedundantUsingDirective
using System;
using System.ComponentModel;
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
    /// Multi-binding converter like the language list one, but for unit sets. values[0] is the
    /// output report and values[1] the ListCollectionView; it filters and sorts that view, selects
    /// the report's unit and returns the same view.
    /// </summary>
    public class OutputReportToUnitsListConverter : IMultiValueConverter
    {
        private class UnitsSelectionListItemFilter
        {
            public bool Filter(object obj)
            {
                ReportingUnitSet reportUnit = obj as ReportingUnitSet;
                // Keeps only active ReportingUnitSet items that ReportingUnitSetBC.IsInheritItem
                // does not flag; other item types are dropped.
                return reportUnit != null && (reportUnit.IsActive && ! ReportingUnitSetBC.IsInheritItem(reportUnit));
            }
        }
        #region Converter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            OutputReport outputReport = values[0] as OutputReport;
            var listCollectionView = values[1] as ListCollectionView;
            if (listCollectionView == null)
                return null;
            // Stricter filter when the report has an empty Id or empty OutputSchemeId, or the
            // parameter text is "ExcludeInherit", and the view is not empty; otherwise
            // IsActiveFilter.
            if (((outputReport != null && (outputReport.Id == Guid.Empty || outputReport.OutputSchemeId == Guid.Empty)) || (parameter != null && parameter.ToString().Equals("ExcludeInherit")))  && listCollectionView.Count > 0)
            {
                var unitsSelectionListItemFilter = new UnitsSelectionListItemFilter();
                listCollectionView.Filter = unitsSelectionListItemFilter.Filter;
            }
            else
            {
                listCollectionView.Filter = IsActiveFilter;
            }
            // Orders the units by DisplayName ascending; the description is appended to the view's
            // existing SortDescriptions.
            listCollectionView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

            if (outputReport != null && outputReport.DeliveryDefinition != null)
            {
                // Selects the delivery definition's unit. Unlike the language converter, there is
                // no fallback selection when values[0] is not a report.
                listCollectionView.MoveCurrentTo(outputReport.DeliveryDefinition.Unit);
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

            // Items that are not BaseLormeNixOwnedListEntity pass; owned list items pass only when
            // active.
            return item == null || item.IsActive == true;
        }

        #endregion
    }
}
