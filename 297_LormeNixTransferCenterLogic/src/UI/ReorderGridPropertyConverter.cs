/*
 * Builds a ReorderGridPropertyRequest from a multi-binding's values. Each value is picked out by
 * its type, not by its position.
 */
using System;
using System.Globalization;
using System.Linq;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// This class implements the IMultiValueConverter interface to build a command request from a supplied grid column and optional row.
    /// </summary>
    internal class ReorderGridPropertyConverter : OneWayToTargetMultiValueConverter
    {
        #region OneWayToTargetMultiValueConverter / IMultiValueConverter Members

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ReorderGridPropertyRequest request = null;

            if (values != null)
            {
                // The first GridRow, GridProperty and GridControl found are used, and the order or
                // any extra values do not matter.
                var row = values.OfType<GridRow>().FirstOrDefault();
                var gridProperty = values.OfType<GridProperty>().FirstOrDefault();

                // Without a GridProperty no request is built and the converter returns null.
                if (gridProperty != null)
                {
                    // A found row becomes a one-element array; with no row, null is passed and the
                    // request's constructor turns it into an empty selection.
                    request = new ReorderGridPropertyRequest(gridProperty, row != null ? new[] {row} : null)
                    {
                        GridControl = values.OfType<DevExpress.Xpf.Grid.GridControl>().FirstOrDefault()
                    };
                }
            }

            return request;
        }

        #endregion
    }
}
