/*
 * Tree style selector that gives gadget display entries the GadgetItemStyle set in XAML; any other
 * item falls back to the base selector, which returns null.
 */
using System.Windows.Controls;
using System.Windows;

namespace LormeNix.Dashboard.UI.Docking
{
    public class GadgetsTreeStyleSelector : StyleSelector
    {
        public Style GadgetItemStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (!(item is GadgetToolboxDisplayModel))
            {
                return base.SelectStyle(item, container);
            }

            return GadgetItemStyle;
        }
    }
}
