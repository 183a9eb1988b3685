using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.UI.Ribbons
{
    /// <summary>
    /// Delegate for ribbon pre-processing
    /// </summary>
    /// <returns></returns>
    public delegate bool PreProcessMethod();
}
