using System.Windows;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
    /// <summary>
    /// An interface that should be implemented by a class instance that contains the
    /// user interaction logic for sohwing a Custom dialog to configure a CRI in the
    /// Report Designer
    /// </summary>
    public interface IConfigurableCri
    {
        /// <summary>
        /// Show the parameters used to configure a CRI
        /// </summary>
        /// <param name="owner">The owner of the parameter window</param>
        void ShowConfiguration(Window owner);
    }
}
