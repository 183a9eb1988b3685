/*
 * Switches the right toolbar panel between a one-row and a two-row grid layout, depending on
 * whether both panels fit side by side, and sets the border height to match.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View
{
    internal static class ToolbarHelper
    {
        public static void AdjustTwoPartToolbar(Border toolbarBorder, StackPanel leftToolbarStackPanel, StackPanel rightToolbarStackPanel, double availableWidth)
        {
            double leftActualWidth = leftToolbarStackPanel.ActualWidth;
            double rightActualWidth = rightToolbarStackPanel.ActualWidth;

            // The check is strict: with a left width of 300 and a right width of 200, an available
            // width of 600 keeps one row, but exactly 500 wraps.
            if ((leftActualWidth + rightActualWidth) < availableWidth)
            {
                // Changes are made only when the current row differs, so repeated calls with the
                // same result leave the layout untouched.
                if ((int)rightToolbarStackPanel.GetValue(Grid.RowProperty) != 0)
                {
                    rightToolbarStackPanel.SetValue(Grid.RowProperty, 0);
                    rightToolbarStackPanel.SetValue(Grid.ColumnProperty, 2);
                    rightToolbarStackPanel.SetValue(Grid.ColumnSpanProperty, 1);
                    toolbarBorder.Height = ResourceKeys.ToolbarBorderBoxHeightSingleRow;
                }
            }
            else
            {
                if ((int)rightToolbarStackPanel.GetValue(Grid.RowProperty) != 1)
                {
                    rightToolbarStackPanel.SetValue(Grid.RowProperty, 1);
                    // On the second row the right panel starts at column 0 and spans all three
                    // columns.
                    rightToolbarStackPanel.SetValue(Grid.ColumnProperty, 0);
                    rightToolbarStackPanel.SetValue(Grid.ColumnSpanProperty, 3);
                    toolbarBorder.Height = ResourceKeys.ToolbarBorderBoxHeightDoubleRow;
                }
            }
        }
    }
}
