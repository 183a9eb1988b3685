/*
 * Turns a navigation node into its display text by asking a navigation selection service for the
 * node's label; both arrive as the two values of a multi-binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Services;

namespace LormeNix.Management.Projects.UI.Converters
{

    public sealed class NavigationNodeNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string hierarchyString = string.Empty;
            // Expects exactly two values, the service first and then the node; any other count or
            // order, or a null value, yields an empty string, so the text stays blank until both
            // bindings resolve.
            if (values.Length == 2)
            {
                if (values[0] is INavigationSelectionService selectionService)
                {
                    if (values[1] is INavigationNode node)
                    {
                        return selectionService.GetLabel(node);
                    }
                }
            }

            return hierarchyString;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
