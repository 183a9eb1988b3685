using System.Windows;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI
{
    /// <summary>
    /// Dialog to select filter in the report command editor.
    /// </summary>
    public interface ISelectFilterConfiguration : IDialog, IClosableWindow
    {
        /// <summary>
        /// The ViewModel of the dialog.
        /// </summary>
        SelectFilterConfiguartionViewModel ViewModel { get; set; }
    }
}
