/*
 * Maps the quick-search window mode to the DevExpress grid's selection mode: only
 * SaveSelectedSearchResults allows selecting rows.
 */
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class QuickSearchWindowModeToDxGridSelectionTypeConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or a value that is not a window mode turns selection off, the same as any mode
            // not listed below.
            if ((value == null) || (!(value is QuickSearchWindowMode)))
            {
                return DevExpress.Xpf.Grid.TableViewSelectMode.None;
            }

            var mode = (QuickSearchWindowMode)value;

            return mode switch
            {
                QuickSearchWindowMode.DisplaySelectedSearchResults => DevExpress.Xpf.Grid.TableViewSelectMode.None,
                QuickSearchWindowMode.SaveSelectedSearchResults => DevExpress.Xpf.Grid.TableViewSelectMode.Row,
                _ => DevExpress.Xpf.Grid.TableViewSelectMode.None
            };
        }
    }
}
