/*
 * Resolves the value shown in a DevExpress grid group row from its row handle and the GridControl.
 * The value can optionally pass through another converter before display.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class DxGridGroupRowValueConverter : OneWayToTargetMultiValueConverter
    {
        /// <summary>
        /// Optional converter applied to the group value; when unset, the raw value is returned.
        /// </summary>
        private IValueConverter _secondaryConverter;
        public IValueConverter SecondaryConverter
        {
            get { return _secondaryConverter; }
            set { _secondaryConverter = value; }
        }

        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // Needs at least the handle and the grid, and extra values are ignored. A handle that
            // is not a boxed int, or a missing grid, gives null.
            if (values != null && values.Length >= 2)
            {
                object groupRowHandle = values[0];
                if (groupRowHandle is int)
                {
                    int handle = (int)groupRowHandle;
                    GridControl dataView = values[1] as GridControl;

                    if (dataView != null)
                    {
                        object groupRowValue = dataView.GetGroupRowValue(handle);

                        if (_secondaryConverter != null)
                        {
                            return _secondaryConverter.Convert(groupRowValue, targetType, parameter, culture);
                        }

                        return groupRowValue;
                    }
                }
            }

            return null;
        }
    }
}
