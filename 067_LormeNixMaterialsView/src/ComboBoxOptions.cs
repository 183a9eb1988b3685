/*
 * Six combo-box option values; All is zero, the enum default.
 */
using System.Windows;

namespace LormeNix.Materials.View
{
    internal enum ComboBoxOptions
    {
        All = 0,
        Both = 1,
        Yes = 2,
        No = 3,
        Active = 4,
        Inactive = 5
    }
}
