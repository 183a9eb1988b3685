/*
 * A user control for a printer delivery target's fields whose only state is ShowLastDivider, a
 * plain flag set to true after the markup loads. Because it is a field rather than a dependency
 * property, changing it raises no notification.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LormeNix.Reporting.Helper;


namespace LormeNix.Reporting.View.Viewer {
    /// <summary>
    /// Interaction logic for ConfigurePrinterDeliveryTargetUC.xaml
    /// </summary>
    public partial class ConfigurePrinterDeliveryTargetUC : UserControl {

        private bool _showLastDivider;

        public ConfigurePrinterDeliveryTargetUC()
        {
            this.InitializeComponent();
            _showLastDivider = true;
        }


        //
        // Show the last field divider
        //
        public bool ShowLastDivider
        {
            get { return _showLastDivider; }
            set { _showLastDivider = value; }
        }

    }
}
