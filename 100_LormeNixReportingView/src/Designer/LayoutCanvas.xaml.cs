using System.Windows.Controls;


namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// A class which arranges the LivePreviewControls on the DesignerPane.
    /// </summary>
    public partial class LayoutCanvas : Canvas
    {
        public LayoutCanvas()
        {
            // Loads the XAML; the canvas positions children by their attached Canvas.Left and
            // Canvas.Top.
            InitializeComponent();
        }
    }
}
