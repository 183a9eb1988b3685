/*
 * Contract for validating an item and computing its Size.
 */
namespace LormeNix.Reporting.Controls
{
    using System.Windows;

    public interface IItemSizeCalculator
    {
        bool IsValidItem(object item, out string message);
        Size CalculateItemSize(object item);
    }
}
